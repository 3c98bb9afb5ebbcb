/*
 * Checks the main screen: its starting values, reloading a save, opening and closing panels and
 * dialogs, a few helper methods, level numbers in Chinese numerals, and CoroutineAssisant's
 * delayed and repeating calls. Most tests start through Game.Start and read the screen text that
 * Game.Screen lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainScreenTests
{
    [Fact]
    public void StartShowsLevelGoldPPAndPopulation()
    {
        Game.Start();
        var screen = Game.Screen;
        Assert.Contains("LevelText: 第 一 关", screen);
        Assert.Contains("MoneyText: 1000", screen);
        Assert.Contains("PPText: 30/30", screen);
        Assert.Contains("PopulationText: 0", screen);
        // PP is full at 30/30, so no recovery timer is shown.
        Assert.DoesNotContain("PPTimer", screen);
        Assert.Equal(3, Game.All<BuildingBase>().Length);
    }

    [Fact]
    public void SavedGameComesBackWithItsWallSoldier()
    {
        Game.Start();
        Game.Run("click DeployButton", "click Soldier3002", "tap 4 4", "tap 17 5", "click PackupButton");
        // keepSave restarts over the same PlayerPrefs: the two 3002 soldiers cost 300 of 1000 gold
        // and come back, one on the fortress and one on grid 22, the cell at (4, 4).
        Game.Start(keepSave: true);
        Assert.Contains("MoneyText: 700", Game.Screen);
        Assert.Contains("PopulationText: 2", Game.Screen);
        var wall = Game.All<MeleeSoldier>().Single(s => s.IsOnWall);
        Assert.Same(wall.gameObject, Game.All<Fortress>().Single().TopUnits.Single());
        Assert.True(UIManager.Instance.GetGridByIndex(22).HasUnit);
        Assert.Contains(Game.SoldierAt(4, 4), BattleSystem.Instance.Soldiers);
    }

    [Fact]
    public void PanelsOpenAndClose()
    {
        Game.Start();
        Game.Run("click ShopButton");
        Assert.Contains("ShopText", Game.Screen);
        Game.Run("click CloseButton", "click GuidButton");
        Assert.DoesNotContain("ShopText", Game.Screen);
        Assert.Contains("TipsText", Game.Screen);
        Game.Run("click CloseButton", "click SettingsButton", "slide NotchSlider 0.4", "click CloseButton");
        // The notch setting moves both panels' left edge in, to 30 at slider value 0.4, checked to
        // three decimal places.
        Assert.Equal(30, UIManager.Instance.MainPanel.GetComponent<RectTransform>().offsetMin.x, 3);
        Assert.Equal(30, UIManager.Instance.GamingPanel.GetComponent<RectTransform>().offsetMin.x, 3);
        Assert.DoesNotContain("TipsText", Game.Screen);

        foreach (var button in new[] { "AddGoldButton", "AddPPButton" })
        {
            Game.Run("click " + button);
            Assert.Contains("MessageText: 奖励功能暂未开启", Game.Screen);
            Game.Run("click ConfirmButton");
            Assert.DoesNotContain("MessageText", Game.Screen);
        }

        Game.Run("key Escape");
        Assert.Contains("ExitText", Game.Screen);
        Game.Run("click BackButton");
        Assert.DoesNotContain("ExitText", Game.Screen);
        Game.Run("key Escape", "click QuitButton");
        Assert.False(Player.running);
    }

    [Fact]
    public void BasicExtendHelpers()
    {
        Game.Start();
        var building = Game.All<Building>().First();
        Assert.Same(building, building.gameObject.GetComponentSafe<Building>());
        var list = Game.All<Building>().Select(b => b.gameObject).ToList();
        // DeleteAll empties the list it is given; GetPostion is then read from a building whose
        // object was in that list.
        list.DeleteAll();
        Player.Frame();
        Assert.Empty(list);
        Assert.Equal(Vector3.zero, building.GetPostion());
    }

    [Theory]
    [InlineData(1, "一"), InlineData(10, "十"), InlineData(11, "十一"), InlineData(20, "二十"), InlineData(35, "三十五"), InlineData(100, "100")]
    public void NumToLevel(int num, string level)
    {
        // In the cases here, 1 to 35 become Chinese numerals, while 100 comes back as plain
        // digits.
        Assert.Equal(level, ConstData.NumToLevel(num));
    }

    [Fact]
    public void CoroutineAssisantDelaysAndRepeats()
    {
        Player.Reset();
        var assistant = CoroutineAssisant.Instance;
        int delayed = 0, counted = 0, indexed = 0;
        assistant.StartCoroutineDelay(1f, () => delayed++);
        assistant.StartCoroutineRepeat(0.5f, 3, () => counted++);
        assistant.StartCoroutineRepeat(1f, () => indexed++, 7);
        // A second repeat under index 7 would add 100 per tick, yet indexed ends at 2, so only the
        // first repeat under that index runs, at 1 s and 2 s.
        assistant.StartCoroutineRepeat(1f, () => indexed += 100, 7);
        Player.Wait(0.9f);
        Assert.Equal((0, 1, 0), (delayed, counted, indexed));
        Player.Wait(1.2f);
        // At 2.1 s the delay has fired once at 1 s, the 0.5 s repeat has used all three of its
        // ticks, and index 7 has ticked twice.
        Assert.Equal((1, 3, 2), (delayed, counted, indexed));
        assistant.StopRepeatCoroutine(7);
        Player.Wait(2f);
        Assert.Equal((1, 3, 2), (delayed, counted, indexed));
    }
}
