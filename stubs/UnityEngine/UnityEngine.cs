// Stands in for the Unity engine, which can't be had here: only the members that the game's scripts
// and the start call. Nothing is drawn; Engine.cs runs the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    public string name;
    internal float destroyTime = float.PositiveInfinity;
    internal bool destroyed;

    // A destroyed object tests false, as in Unity.
    public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

    // The clone gets a copy of each component, bound to it, and enters the scene.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        clone.SetActive(original.activeSelf);
        clone.components.Clear();
        foreach (var component in original.components)
        {
            var copy = (Component)component.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }
        clone.transform = clone.GetComponent<Transform>();
        clone.transform.position = position;
        Engine.Add(clone);
        return clone;
    }

    // The earliest time asked for counts; the object leaves the scene at the end of that frame.
    public static void Destroy(Object obj, float t = 0) => obj.destroyTime = Math.Min(obj.destroyTime, Time.time + t);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(o => o.activeSelf && o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
}

// A box: its transform's position and localScale.
public class Collider : Component
{
}

public class Rigidbody : Component
{
    public void MovePosition(Vector3 position) => transform.position = position;
}

public class Camera : Component
{
    // The camera looks straight down: a screen point is an offset in x and z from it.
    public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = transform.position + new Vector3(pos.x, 0, pos.y) };
}

// Points straight down, as the camera looks.
public struct Ray
{
    public Vector3 origin;
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    // Hits the active collider under the ray's origin whose top is highest.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = default;
        float nearest = float.PositiveInfinity;
        foreach (var obj in Engine.scene)
        {
            Vector3 p = obj.transform.position, s = obj.transform.localScale, o = ray.origin;
            float distance = o.y - p.y - s.y / 2;
            if (obj.activeSelf && obj.GetComponent<Collider>() && Math.Abs(o.x - p.x) * 2 <= s.x && Math.Abs(o.z - p.z) * 2 <= s.z
                && distance >= -s.y && distance < nearest)
            {
                nearest = distance;
                hitInfo.transform = obj.transform;
            }
        }
        return hitInfo.transform;
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + new Vector3(b.x - a.x, b.y - a.y, b.z - a.z) * t;
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public static class Time
{
    public static float time { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Input
{
    internal static bool fire1Down;

    public static Vector3 mousePosition { get; internal set; }
    public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && fire1Down;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}
