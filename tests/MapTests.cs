/*
 * Checks the map modes the main screen opens: deploying soldiers on grid cells and the fortress
 * wall, selling and repairing units at a quoted price, and what the save holds afterwards. Records
 * counts the save's entries for one UnitID, so a test can tell when a mode writes the save.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MapTests
{
    static int Records(int unitId) { return Regex.Matches(Game.Save, "\"UnitID\":" + unitId + ",").Count; }

    [Fact]
    public void DeployOnGridAndWallThenPackUp()
    {
        Game.Start();
        Game.Run("click DeployButton");
        Assert.DoesNotContain("[BeginGameButton]", Game.Screen);
        Assert.Contains("[SellButton] (off)", Game.Screen);
        // Each 3001 costs 100: two taps place soldiers, while the third, at 4.5 4, places nothing,
        // leaving 800 gold and population 2.
        Game.Run("click Soldier3001", "tap 4 4", "tap 17 5", "tap 4.5 4");
        Assert.Equal(800, Game.Gold);
        Assert.Contains("PopulationText: 2", Game.Screen);
        Assert.Single(Game.All<Fortress>().Single().TopUnits);
        Assert.Equal(2, BattleSystem.Instance.Soldiers.Count);
        Assert.Equal(0, Records(3001));
        // Nothing is saved while deploying; PackupButton then writes both soldiers.
        Game.Run("click PackupButton");
        Assert.Contains("[BeginGameButton]", Game.Screen);
        Assert.Equal(2, Records(3001));

        Game.Run("click DeployButton", "key Escape");
        Assert.Contains("[BeginGameButton]", Game.Screen);
        Assert.DoesNotContain("PackupButton", Game.Screen);
    }

    [Fact]
    public void DeployWithTooLittleGoldIsRefused()
    {
        Game.Start();
        // 50 gold is left, less than the 100 a 3001 costs, so the tap is refused and the gold
        // stays at 50.
        GamingManager.Instance.AddGold(-950);
        Game.Run("click DeployButton", "click Soldier3001", "tap 4 4");
        Assert.Contains("MessageText: 金钱不足", Game.Screen);
        Assert.Equal(50, Game.Gold);
        Assert.Empty(Game.All<MeleeSoldier>());
    }

    [Fact]
    public void SellSoldiersBuildingAndFortressForTheQuotedPrice()
    {
        Game.Start();
        // Three 3001 soldiers cost 300, one at (4, 4) and two on the wall, since 17 5 is tapped
        // twice; selling one returns 80 of its 100, so 700 becomes 780.
        Game.Run("click DeployButton", "click Soldier3001", "tap 4 4", "tap 17 5", "tap 17 5", "click PackupButton");
        Game.Run("click SellButton", "tap 4 4");
        Assert.Contains("ConfirmText: 是否要回收该单位\n回收价格:80", Game.Screen);
        Game.Run("click SureButton");
        Assert.Equal(780, Game.Gold);
        Assert.False(UIManager.Instance.GetGridByIndex(22).HasUnit);

        var second = Game.All<Fortress>().Single().TopUnits[1];
        // This tap sells a wall soldier for another 80; the soldier that was second in TopUnits is
        // then at (18.5, 2, 3.8).
        Game.Run("tap 18.5 3.8", "click SureButton");
        Assert.Equal(860, Game.Gold);
        Assert.Equal(new UnityEngine.Vector3(18.5f, 2, 3.8f).ToString(), second.transform.position.ToString());

        Game.Run("tap 10 6");
        Assert.Contains("回收价格:160", Game.Screen);
        Game.Run("click SureButton", "tap 17 5");
        Assert.Contains("回收价格:320", Game.Screen);
        // Building 160 and fortress 320 bring the gold to 860 + 160 + 320 = 1340.
        Game.Run("click SureButton");
        Assert.Equal(1340, Game.Gold);
        Assert.Contains("PopulationText: 0", Game.Screen);
        Assert.Empty(Game.All<MeleeSoldier>());
        Assert.Empty(Game.All<Fortress>());
        // The save still holds the sold soldiers until sell mode is left with SellButton, which
        // then saves none of them, nor the building or the fortress.
        Assert.True(Records(3001) > 0);

        Game.Run("click SellButton");
        Assert.Equal((0, 0, 0), (Records(3001), Records(2001), Records(1001)));
        Assert.Contains("\"Gold\":1340", Game.Save);
    }

    [Fact]
    public void SellRefusesGoldMineAndHeroesAndCanBeCancelled()
    {
        Game.Start();
        // Soldier3016 costs 600, leaving 400; the unit at (4, 2) and this soldier both refuse to
        // be sold, and cancelling the building's sale changes nothing.
        Game.Run("click DeployButton", "click Soldier3016", "tap 4 4", "click PackupButton", "click SellButton", "tap 4 2");
        Assert.Contains("MessageText: 该单位无法出售", Game.Screen);
        Game.Run("click ConfirmButton", "tap 4 4");
        Assert.Contains("MessageText: 该单位无法出售", Game.Screen);
        Game.Run("click ConfirmButton", "tap 10 6", "click CancelButton");
        Assert.Equal(400, Game.Gold);
        Assert.Equal(3, Game.All<BuildingBase>().Length);
        Assert.Single(Game.All<MeleeSoldier>());
    }

    [Fact]
    public void RepairBuildingAndFortressForTheQuotedCost()
    {
        Game.Start();
        Game.Run("click DeployButton", "click Soldier3001", "tap 4 4", "click PackupButton");
        var building = Game.All<Building>().Single(b => b.UnitID == 2001);
        var fortress = Game.All<Fortress>().Single();
        building.OnTakeDamage(null, 400);
        fortress.OnTakeDamage(null, 300);
        // 400 damage takes the building from full to 0 and Death; the fortress drops from 600 to
        // 300.
        Assert.Equal(UnitStatus.Death, building.uStatus);

        Game.Run("click RepairButton", "tap 10 6");
        Assert.Contains("ConfirmText: 是否要回维修单位\n维修费用:160", Game.Screen);
        Game.Run("click SureButton", "tap 17 5");
        // Repairs cost 160 for the building's 400 lost HP and 150 for the fortress's 300, taking
        // the gold from 900 to 740 and then to 590.
        Assert.Equal((400, UnitStatus.Idle, 740), (building.HP, building.uStatus, Game.Gold));
        Assert.Contains("维修费用:150", Game.Screen);
        Game.Run("click SureButton", "tap 10 6");
        Assert.Equal((600, 590), (fortress.HP, Game.Gold));
        Assert.Contains("MessageText: 该单位无需维修", Game.Screen);
        Game.Run("click ConfirmButton", "tap 4 4");
        Assert.Contains("MessageText: 该单位无法操作", Game.Screen);

        GamingManager.Instance.AddGold(-550);
        building.OnTakeDamage(null, 200);
        // ConfirmButton first closes the previous message; with only 40 gold the repair is refused
        // and the HP stays at 200.
        Game.Run("click ConfirmButton", "tap 10 6", "click SureButton");
        Assert.Contains("MessageText: 金钱不足!无法完成维修", Game.Screen);
        Assert.Equal((200, 40), (building.HP, Game.Gold));
        Game.Run("click RepairButton");
        Assert.Contains("\"HP\":200", Game.Save);
        Assert.Contains("[BeginGameButton]", Game.Screen);
    }
}
