// Stands in for the Unity engine's player loop (the stand-in's own, not Unity's API): the scene,
// its frames and the mouse.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
    static int frames;

    public static void Add(GameObject obj) => scene.Add(obj);

    // Empties the scene and sets the clock back to 0.
    public static void Clear()
    {
        scene.Clear();
        frames = 0;
        Time.time = 0;
    }

    // A click of "Fire1" at that screen point, seen in one frame.
    public static void Click(Vector3 screenPoint)
    {
        Input.mousePosition = screenPoint;
        Input.fire1Down = true;
        Frame();
        Input.fire1Down = false;
    }

    // One frame of 0.02 s in Unity's order; objects added during it join from the next frame.
    public static void Frame()
    {
        Time.time = ++frames * 0.02f;
        var behaviours = new List<MonoBehaviour>();
        var colliders = new List<Collider>();
        foreach (var obj in scene.FindAll(o => o.activeSelf))
        {
            foreach (var component in obj.components)
            {
                if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
                if (component is Collider collider) colliders.Add(collider);
            }
        }
        foreach (var behaviour in behaviours.FindAll(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        behaviours.ForEach(b => Send(b, "FixedUpdate"));
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Vector3 a = colliders[i].transform.position, b = colliders[j].transform.position;
                Vector3 sa = colliders[i].transform.localScale, sb = colliders[j].transform.localScale;
                if (Math.Abs(a.x - b.x) * 2 < sa.x + sb.x && Math.Abs(a.y - b.y) * 2 < sa.y + sb.y && Math.Abs(a.z - b.z) * 2 < sa.z + sb.z)
                {
                    Trigger(colliders[i], colliders[j]);
                    Trigger(colliders[j], colliders[i]);
                }
            }
        }
        behaviours.ForEach(b => Send(b, "Update"));
        scene.ForEach(o => o.destroyed |= o.destroyTime <= Time.time);
        scene.RemoveAll(o => o.destroyed);
    }

    static void Trigger(Collider collider, Collider other)
    {
        foreach (var component in collider.gameObject.components)
        {
            if (component is MonoBehaviour behaviour) Send(behaviour, "OnTriggerStay", other);
        }
    }

    // Calls a message method by name, as Unity does; each type's method is looked up once.
    static void Send(MonoBehaviour behaviour, string message, params object[] args)
    {
        var key = (behaviour.GetType(), message);
        if (!messages.TryGetValue(key, out var method))
        {
            messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
        method?.Invoke(behaviour, args);
    }
}
