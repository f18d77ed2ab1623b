// One short test a job, through the scene that play/ builds. Engine's state is static, so all tests
// stand in this one class, which xunit runs one test at a time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    static GameObject[] Find(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static void ClickAt(Vector3 world) => Engine.Click(new Vector3(world.x, world.z, 0));

    // Clicks the first coin, spawned at 5 s, at 6 s, once it has slowed near its target.
    static GameObject ClickTheFirstCoin()
    {
        while (Time.time < 6) Engine.Frame();
        var coin = Find("Coin").Single();
        ClickAt(coin.transform.position);
        return coin;
    }

    [Fact]
    public void ClickOnACoinAddsTwoToMoneyAndTakesItAway()
    {
        Program.Build();
        var coin = ClickTheFirstCoin();
        Assert.Equal(5, Program.click.money);
        Assert.Equal("x 5", Program.click.TextScore.text);
        Assert.False(coin);
        Assert.Empty(Find("Coin"));
    }
}
