using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scene that example/ builds, as its user would, one frame at a time.</summary>
static class Drive
{
    public static GamePlayManager Game => GamePlayManager.Instance;

    public static void Launch(int seed = 1)
    {
        // Each test is a fresh launch: the statics that a new process would start with.
        GamePlayManager.isPlay = false;
        Time.timeScale = 1;
        UnityEngine.Random.InitState(seed);
        Host.Start();
    }

    /// <summary>Launches, clicks Play and waits out the ready sequence.</summary>
    public static void Play(int seed = 1)
    {
        Launch(seed);
        Host.Command("click Play");
        Host.Wait(2);
        Assert.True(GamePlayManager.isPlay);
    }

    public static bool Shown(string name) => Host.Find(name) != null;

    /// <summary>The lane of a row's gap, or -2 when the row has none.</summary>
    public static int Gap(Turn row) => Array.FindIndex(row.child, tile => !tile.gameObject.activeSelf) - 1;

    public static Func<Turn, int> Tile(string name) => row => Array.FindIndex(row.child, tile => tile.name == name && tile.gameObject.activeSelf) - 1;

    public static Func<Turn, int> TileOrGap(string name) => row => Tile(name)(row) is int lane && lane >= -1 ? lane : Gap(row);

    /// <summary>Runs frames until done, at most for the given seconds; with a lane, clicks Left and
    /// Right to put the ship in that lane of the next row coming down.</summary>
    public static bool Until(Func<bool> done, float seconds, Func<Turn, int> lane = null)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            var row = Game.wayPoint.lsTurn.Where(t => t.gameObject.activeSelf && t.transform.position.y > -2.75f)
                .OrderBy(t => t.transform.position.y).FirstOrDefault();
            int target = row != null && lane != null ? lane(row) : -2;
            if (target >= -1 && target != Game.way) Host.Command(target < Game.way ? "click Left" : "click Right");
            Engine.Step(Host.Frame);
        }
        return done();
    }
}
