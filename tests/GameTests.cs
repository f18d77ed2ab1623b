// One short test a job, through the scene that play/ builds. Engine's state is static, so all tests
// stand in this one class, which xunit runs one test at a time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test first calls Program.Build, directly or through EnemyBesideAnAlly, to reset the shared
/// static scene to time 0.
/// </summary>
public class GameTests
{
    static GameObject[] Find(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// The y coordinate is dropped, as the camera looks straight down.
    /// </summary>
    static void ClickAt(Vector3 world) => Program.ClickAt(world.x, world.z);

    static string ShownButtons() => string.Join(" ", Program.click.alliesBtn.Where(b => b.activeSelf).Select(b => b.name));

    // Clicks the first coin, spawned at 5 s, at 6 s, once it has slowed near its target.
    static GameObject ClickTheFirstCoin()
    {
        while (Time.time < 6) Engine.Frame();
        // Single also checks that exactly one coin exists at 6 s.
        var coin = Find("Coin").Single();
        ClickAt(coin.transform.position);
        return coin;
    }

    // A click puts the selected ally (id 5) on the centre quad; an enemy of that id stands at x.
    static EnemyController EnemyBesideAnAlly(int id, float x)
    {
        Program.Build();
        // The click at the origin hits the centre quad, at column 0 and row 0.
        ClickAt(new Vector3(0, 0, 0));
        // Instantiating the enemy directly skips the spawner and its wave timing.
        return Object.Instantiate(Program.enemySpawner.enemies[id - 1], new Vector3(x, 0, 0), Quaternion.identity).GetComponent<EnemyController>();
    }

    // Runs frames for that many seconds and gives the times from now, to a tenth, at which life changed.
    static List<double> Hits(System.Func<int> life, float seconds)
    {
        var times = new List<double>();
        float start = Time.time;
        // last is read again after each frame, so every frame is compared with the value just
        // before it. A change at frame 150 after start is recorded as 3.0.
        for (int last = life(); Time.time < start + seconds; last = life())
        {
            Engine.Frame();
            if (life() != last) times.Add(System.Math.Round(Time.time - start, 1));
        }
        return times;
    }

    [Fact]
    public void ClickOnACoinAddsTwoToMoneyAndTakesItAway()
    {
        Program.Build();
        var coin = ClickTheFirstCoin();
        // The starting money of 3 plus 2 gives 5.
        Assert.Equal(5, Program.click.money);
        Assert.Equal("x 5", Program.click.TextScore.text);
        // The implicit bool is false because the coin is destroyed.
        Assert.False(coin);
        Assert.Empty(Find("Coin"));
    }

    [Fact]
    public void ButtonsShowTheUnitsThatMoneyAffords()
    {
        Program.Build();
        // One frame runs Start and Update, so the buttons reflect the money.
        Engine.Frame();
        Assert.Equal("2 2", ShownButtons());
        ClickTheFirstCoin();
        Assert.Equal("2 2 5", ShownButtons());
    }

    [Fact]
    public void ClickOnAFreeQuadPlacesTheSelectedUnitThereOnce()
    {
        Program.Build();
        // This point is the quad at column 1 and row 1.
        ClickAt(new Vector3(0.3f, 0, 0.3f));
        var quad = Program.click.clickedObject.GetComponent<QuadController>();
        var ally = Find("Ally").Single();
        Assert.Same(ally, quad.quadChild);
        Assert.Equal(5, ally.GetComponent<AllyController>().id);
        Assert.Equal(quad.transform.position, ally.transform.position);
        Program.click.selectedUnit = Program.allies[0];
        // A second placement on the taken quad must keep the first ally and create no other.
        Program.click.SetTargetChild();
        Assert.Same(ally, quad.quadChild);
        Assert.Single(Find("Ally"));
    }

    [Fact]
    public void ClickOnEmptyGroundClearsTheClickedObjectAndKeepsMoney()
    {
        Program.Build();
        ClickAt(new Vector3(0, 0, 0));
        // The point (3, 3) lies outside the quad grid, so the raycast hits nothing.
        ClickAt(new Vector3(3, 0, 3));
        Assert.Null(Program.click.clickedObject);
        Assert.Equal(3, Program.click.money);
    }

    [Fact]
    public void AttackQuadHitsAnEnemyInItsTriggerOnceEachThreeSecondsDownToZero()
    {
        // At x 0.1 the enemy's box overlaps the centre quad, since 0.1 * 2 < 0.2 + 0.3.
        var enemy = EnemyBesideAnAlly(1, 0.1f);
        Engine.Frame();
        var ally = Find("Ally").Single().GetComponent<AllyController>();
        Assert.Equal((20, 5), (ally.life, ally.damage));
        // Only two changes are recorded, because the asserted life ends at 0 and stays there.
        Assert.Equal(new[] { 3.0, 6.0 }, Hits(() => enemy.life, 12));
        Assert.Equal(0, enemy.life);
    }

    [Fact]
    public void EnemyStopsAtAnAllyHitsItOnceASecondDownToZeroThenWalksOn()
    {
        var enemy = EnemyBesideAnAlly(2, 0.19f);
        Engine.Frame();
        // The tuple compares the float speed exactly.
        Assert.Equal((20, 4, 0.0028f), (enemy.life, enemy.damage, enemy.speed));
        float x = enemy.transform.position.x;
        var ally = Find("Ally").Single().GetComponent<AllyController>();
        // Life 20 at damage 4 takes 20 / 4 = 5 hits, one each second.
        Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0, 5.0 }, Hits(() => ally.life, 8));
        Assert.Equal(0, ally.life);
        // After the last hit at 5 s, 3 s remain. At 0.0028 per frame that is 50 * 0.0028 = 0.14 a
        // second, so the enemy moves 0.42 toward negative x.
        Assert.Equal(x - 3 * 0.14f, enemy.transform.position.x, 0.01f);
    }

    [Fact]
    public void CoinsSpawnEveryFiveSecondsDriftToTheirTargetAndLeaveAfterTheirLifeTime()
    {
        Program.Build();
        // The query is lazy and reads the spawn positions on each Contains.
        var locations = Program.coinsSpawner.coinSpawnLocations.Select(l => l.position);
        var coins = new List<GameObject>();
        // The leading 0 makes the first gap the time from start to the first spawn.
        var spawned = new List<double> { 0 };
        void Frame()
        {
            Engine.Frame();
            foreach (var added in Find("Coin").Except(coins))
            {
                Assert.Contains(added.transform.position, locations);
                coins.Add(added);
                spawned.Add(Time.time);
            }
        }
        while (coins.Count == 0) Frame();
        var coin = coins[0];
        Frame();
        float firstStep = Time.time, target = coin.GetComponent<CoinController>().targetPos;
        Assert.InRange(target, -0.9f, 0.6f);
        while (coin && Time.time < firstStep + 11)
        {
            float distance = System.Math.Abs(target - coin.transform.position.z);
            Frame();
            // Each frame leaves 95% of the distance, so 0.5 becomes 0.475.
            if (coin) Assert.Equal(distance * 0.95f, System.Math.Abs(target - coin.transform.position.z), 1e-5f);
        }
        // The tolerance allows a frame or so around the coin's 10 s life.
        Assert.Equal(10, Time.time - firstStep, 0.03);
        while (Time.time < 16) Frame();
        // Spawn times 0, 5, 10 and 15 give gaps of 5, 5 and 5.
        Assert.Equal(new[] { 5.0, 5.0, 5.0 }, spawned.Zip(spawned.Skip(1), (before, time) => System.Math.Round(time - before, 1)));
    }

    [Fact]
    public void EnemySpawnerRunsThreeWavesWithCooldownsThenStops()
    {
        Program.Build();
        var spawner = Program.enemySpawner;
        // Smaller wave and cooldown values let three waves finish within 30 s.
        spawner.wave = 6;
        spawner.cooldown = 1;
        var spawns = new List<(float time, int wave, int id)>();
        while (Time.time < 30)
        {
            Engine.Frame();
            // Engine.Add appends, so new enemies appear after those already counted.
            foreach (var enemy in Find("Enemy").Skip(spawns.Count))
                spawns.Add((Time.time, spawner.actWave, enemy.GetComponent<EnemyController>().id));
        }
        var first = spawns.FindAll(s => s.wave == 1);
        Assert.All(first, s => Assert.InRange(s.id, 1, 3));
        // A gap of 0.2 s is 10 frames between spawns.
        Assert.All(first.Skip(1).Zip(first, (s, before) => s.time - before.time), gap => Assert.Equal(0.2, gap, 0.03));
        Assert.InRange(spawns.Find(s => s.wave == 2).time - first.Last().time, 1, 1.3);
        Assert.Equal(new[] { 1, 2, 3 }, spawns.Select(s => s.wave).Distinct());
        Assert.False(spawner.canProcess);
    }
}
