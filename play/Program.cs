// The start: does the Unity host's part. It builds the scene and its prefabs in code, as the Inspector
// would hold them, then reads commands and prints what is on the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills these static fields, and Show and the tests read the scene through them.
/// </summary>
public static class Program
{
    public static ClickController click;
    public static CoinsSpawner coinsSpawner;
    public static EnemySpawner enemySpawner;
    public static GameObject[] allies;

    public static void Main()
    {
        // Invariant culture makes float.TryParse read "0.5" with a dot and makes At print dots,
        // whatever the machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets extra spaces pass, so "click  0.3   0.3" still gives three
            // words.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Each frame lasts 0.02 s, so "wait 1" runs Math.Round(1 / 0.02) = 50 frames.
            if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float z))
                ClickAt(x, z);
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
                for (int frame = 0; frame < Math.Round(seconds / 0.02f); frame++) Engine.Frame();
            else
            {
                // A bad line prints usage and skips Show, so the screen is printed only after a
                // valid command.
                Console.WriteLine("usage: click X Z | wait SECONDS");
                continue;
            }
            Show();
        }
    }

    // Builds the scene in an empty Engine at time 0; the tests call it too.
    public static void Build()
    {
        // Clearing first lets tests call Build again and again, each time from an empty scene at
        // time 0.
        Engine.Clear();
        allies = new GameObject[5];
        var enemies = new GameObject[5];
        for (int id = 1; id <= 5; id++)
        {
            // Unit never calls Engine.Add, so allies, enemies and the coin stay out of the scene
            // as prefabs. Frames never run them; Instantiate copies them, components included,
            // into the scene.
            allies[id - 1] = Unit("Ally " + id, "Ally", 0.2f);
            allies[id - 1].AddComponent<AllyController>().id = id;
            enemies[id - 1] = Unit("Enemy " + id, "Enemy", 0.2f);
            var enemy = enemies[id - 1].AddComponent<EnemyController>();
            enemy.id = id;
            enemy.attack = 1;
            enemies[id - 1].AddComponent<Rigidbody>();
        }
        var coin = Unit("Coin", "Coin", 0.1f);
        var coinController = coin.AddComponent<CoinController>();
        coinController.coinSpeed = 0.05f;
        coinController.lifeTime = 10;

        // Scene adds these objects to the Engine, so their behaviours get Start, FixedUpdate and
        // Update.
        click = Scene("Click Controller").AddComponent<ClickController>();
        click.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        // ClickAt subtracts this position from world points, because the camera's ray starts at
        // its own x and z.
        click.mainCamera.transform.position = new Vector3(0, 10, 0);
        click.TextScore = new GameObject("Score").AddComponent<Text>();
        click.money = 3;
        // Each button's name is its cost, which Show prints for the active buttons.
        click.alliesBtn = new[] { "2", "2", "5", "20", "25" }.Select(cost => new GameObject(cost)).ToArray();
        // allies[4] is the ally with id 5.
        click.selectedUnit = allies[4];

        coinsSpawner = Scene("Coins Spawner").AddComponent<CoinsSpawner>();
        coinsSpawner.coin = coin;
        coinsSpawner.coinSpawn = 5;
        coinsSpawner.coinSpawnLocations = new[] { -0.6f, 0, 0.6f }.Select(x => Place(new GameObject("Coin Spawn"), x, 1, 0.9f)).ToArray();

        enemySpawner = Scene("Enemy Spawner").AddComponent<EnemySpawner>();
        enemySpawner.wave = 60;
        enemySpawner.cooldown = 10;
        enemySpawner.actWave = 1;
        enemySpawner.canProcess = true;
        enemySpawner.enemies = enemies;
        // Enumerable.Range(-3, 6) gives rows -3 to 2, so the spawn points sit at z -0.9 to 0.6,
        // level with the quad rows, at x 1.5, past the last column at 1.2.
        enemySpawner.spawnLocations = Enumerable.Range(-3, 6).Select(row => Place(new GameObject("Enemy Spawn"), 1.5f, 0, row * 0.3f)).ToArray();

        // 6 rows by 9 columns give 54 quads 0.3 wide, which tile x from -1.35 to 1.35 and z from
        // -1.05 to 0.75.
        for (int row = -3; row < 3; row++)
        {
            for (int column = -4; column <= 4; column++)
            {
                var quad = Scene("Quad");
                quad.tag = "Quad";
                quad.AddComponent<QuadController>();
                quad.AddComponent<Collider>();
                // A quad's top is at y 0.005, lower than a 0.2 unit's top at 0.1. Raycast takes
                // the highest top, so a click on a placed unit hits the unit and not its quad.
                quad.transform.localScale = new Vector3(0.3f, 0.01f, 0.3f);
                Place(quad, column * 0.3f, 0, row * 0.3f);
            }
        }
    }

    // A click at world x, z, as the camera sees it.
    public static void ClickAt(float x, float z)
    {
        var camera = click.mainCamera.transform.position;
        // ScreenPointToRay adds (pos.x, 0, pos.y) to the camera position. With the camera at (0,
        // 10, 0), a click at x 0.3, z 0.6 sends (0.3, 0.6, 0).
        Engine.Click(new Vector3(x - camera.x, z - camera.z, 0));
    }

    static GameObject Scene(string name)
    {
        var obj = new GameObject(name);
        Engine.Add(obj);
        return obj;
    }

    static GameObject Unit(string name, string tag, float size)
    {
        var prefab = new GameObject(name) { tag = tag };
        prefab.AddComponent<Collider>();
        prefab.transform.localScale = new Vector3(size, size, size);
        return prefab;
    }

    /// <summary>
    /// Returns the transform so the spawn-point arrays can be built in a single Select.
    /// </summary>
    static Transform Place(GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
        return obj.transform;
    }

    /// <summary>
    /// "0.##" keeps at most two decimals and drops trailing zeros, giving "(1.5, 0, -0.9)".
    /// </summary>
    static string At(Vector3 p) => $"({p.x:0.##}, {p.y:0.##}, {p.z:0.##})";

    static void Show()
    {
        Console.WriteLine("label: " + click.TextScore.text);
        Console.WriteLine("buttons: " + string.Join(" ", click.alliesBtn.Where(b => b.activeSelf).Select(b => b.name)));
        Console.WriteLine("wave " + enemySpawner.actWave);
        // FindGameObjectsWithTag returns only active objects in the scene, so the prefabs are
        // never listed.
        foreach (var obj in new[] { "Coin", "Enemy", "Ally" }.SelectMany(GameObject.FindGameObjectsWithTag))
        {
            var ally = obj.GetComponent<AllyController>();
            var enemy = obj.GetComponent<EnemyController>();
            // The implicit bool is false for null, so allies and enemies show their life and coins
            // show nothing.
            Console.WriteLine(obj.name + " at " + At(obj.transform.position) + (ally ? " life " + ally.life : enemy ? " life " + enemy.life : ""));
        }
        foreach (var quad in GameObject.FindGameObjectsWithTag("Quad"))
        {
            // quadChild may be null or destroyed; the implicit bool skips both.
            var unit = quad.GetComponent<QuadController>().quadChild;
            if (unit) Console.WriteLine("quad at " + At(quad.transform.position) + " holds " + unit.name);
        }
        Console.WriteLine();
    }
}
