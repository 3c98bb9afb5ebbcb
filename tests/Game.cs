using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and feeds it the player's commands.</summary>
static class Game
{
    public static void Start(bool keepSave = false)
    {
        Player.Reset();
        if (!keepSave)
            PlayerPrefs.DeleteAll();
        GameLauncher.Launch();
        Player.Wait(0.3f);
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Player.Run(command);
    }

    public static string Screen { get { return Player.Show(); } }
    public static string Save { get { return PlayerPrefs.GetString("GAME_SAVE"); } }
    public static int Gold { get { return GamingManager.Instance.PlayerGold; } }
    public static T[] All<T>() where T : Component { return Object.FindObjectsOfType<T>(); }
    public static MeleeSoldier SoldierAt(float x, float z) { return All<MeleeSoldier>().Single(s => s.GetMapData()?.PosX == x && s.GetMapData().PosZ == z); }

    /// <summary>Waits until the battle's result dialog offers its obtain button.</summary>
    public static void WaitForResult()
    {
        for (int i = 0; i < 120 && !Screen.Contains("[ObtainButton]"); i++)
            Player.Wait(1);
        Assert.Contains("[ObtainButton]", Screen);
    }
}
