/*
 * Plays battles through typed commands and checks the screen text, the save and the units: PP
 * cost, win and loss, stone and arrow hits, speed and pause, PP recovery, target choice and damage
 * rules. Each test starts a fresh game with Game.Start, deploys with DeployButton, a unit button
 * and taps, then clicks BeginGameButton. A tap at (x, y) lands on ground point (x, 0, y), and 17 5
 * puts a soldier on the fortress wall. Where waiting is not enough, tests call OnTakeDamage or set
 * private fields by reflection to force a case.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void BattleNeedsTenPP()
    {
        Game.Start();
        // Start gives 30 PP and a battle leaves 20 of it, so removing 21 leaves 9, one short of a
        // battle's cost of 10.
        GamingManager.Instance.AddPP(-21);
        Game.Run("click BeginGameButton");
        Assert.Contains("MessageText: 你的体力不足!", Game.Screen);
        Assert.False(BattleSystem.Instance.IsBattling);
    }

    [Fact]
    public void BattleWonPaysTheRewardAndOpensTheNextLevel()
    {
        Game.Start();
        // Two 3001 soldiers at (14, 4) and (14, 6), a 3002 at (12, 4) and one more on the wall
        // make the four units SelfInfo counts.
        Game.Run("click DeployButton", "click Soldier3001", "tap 14 4", "tap 14 6", "click Soldier3002", "tap 12 4", "tap 17 5", "click PackupButton");
        Game.Run("click BeginGameButton");
        var screen = Game.Screen;
        Assert.Contains("LevelInfo: 第 <color=#FF25F1>一</color> 关", screen);
        Assert.Contains("EnemyInfo: 敌方单位:<color=red>3/3</color>", screen);
        Assert.Contains("SelfInfo: 我方单位:<color=#20FF20>4</color>", screen);
        Assert.Contains("BuildingInfo: 我方建筑:<color=#40A0EE>3</color>", screen);
        Assert.Equal(20, GamingManager.Instance.PlayerPP);

        var fallen = Game.SoldierAt(14, 6);
        // Only the soldier at (14, 6) is killed by hand; the rest fight until the result, and
        // afterwards the save has no record of the fallen one.
        fallen.OnTakeDamage(BattleSystem.Instance.Enemies[0].gameObject, 10000);
        Game.WaitForResult();
        Assert.Contains("ResultTitle: 胜利!", Game.Screen);
        Assert.Contains("RewardText: +180", Game.Screen);
        int gold = Game.Gold;
        Game.Run("click ObtainButton");
        Assert.Equal(gold + 180, Game.Gold);
        Assert.Contains("LevelText: 第 二 关", Game.Screen);
        Assert.DoesNotContain("\"InstanceID\":" + fallen.InstanceID + ",", Game.Save);
        Assert.Contains("\"Level\":2", Game.Save);
        Assert.Empty(Game.All<EnemySoldier>());
        Assert.Equal(new Vector3(14, 0, 4).ToString(), Game.SoldierAt(14, 4).transform.position.ToString());
    }

    [Fact]
    public void BattleLostByABaseWithoutSoldiers()
    {
        Game.Start();
        Game.Run("click BeginGameButton");
        Game.WaitForResult();
        Assert.Contains("ResultTitle: 失败!", Game.Screen);
        Assert.Contains("BuildingInfo: 我方建筑:<color=#40A0EE>0</color>", Game.Screen);
        Game.Run("click ObtainButton");
        Assert.Contains("LevelText: 第 一 关", Game.Screen);
    }

    [Fact]
    public void StoneHurtsEveryUnitInItsAreaAndArrowsHitOrGo()
    {
        Game.Start();
        Game.Run("click DeployButton", "click Soldier3001", "tap 16 4", "tap 16 6", "tap 12 8", "click Soldier3002", "tap 17 5", "click PackupButton", "click BeginGameButton");
        var thrower = BattleSystem.Instance.Enemies.First(e => e.AttackType == AttackType.Remote);
        // The stone lands at (16, 0, 5) for 30 damage: two soldiers drop to 270, and the fortress
        // at (17, 5) drops from 600 to 570.
        var stone = Utils.CreateGameObject(thrower.ThrowObject, new Vector3(16, 1, 5));
        stone.GetComponent<ThrowStone>().SetTarget(thrower.gameObject, 30, new Vector3(16, 0, 5));
        var archer = Game.All<MeleeSoldier>().Single(s => s.IsOnWall);
        var building = Game.All<Building>().Single(b => b.UnitID == 2001);
        var arrow = Utils.CreateGameObject(archer.ThrowObject, new Vector3(14, 3, 6));
        arrow.GetComponent<NormalArrow>().SetTarget(archer.gameObject, building.transform, 30);
        // This arrow's target is destroyed before any frame runs; the arrow itself is gone within
        // 0.5 s.
        var lost = Utils.CreateGameObject(archer.ThrowObject, new Vector3(14, 1, 6));
        var mark = new GameObject("Mark");
        lost.GetComponent<NormalArrow>().SetTarget(archer.gameObject, mark.transform, 30);
        Object.Destroy(mark);
        Player.Wait(0.5f);
        Assert.Equal(2, Game.All<MeleeSoldier>().Count(s => s.HP == 270));
        Assert.Equal(570, Game.All<Fortress>().Single().HP);
        // The aimed arrow has not landed after 0.5 s; a second later the building has lost 30 of
        // its 400 HP and the arrow is gone.
        Assert.Equal(400, building.HP);
        Assert.True(lost == null);
        Player.Wait(1);
        Assert.Equal(370, building.HP);
        Assert.True(arrow == null);
    }

    [Fact]
    public void SpeedIsKeptAndPauseFreezesTime()
    {
        Game.Start();
        Game.Run("click BeginGameButton");
        // SpeedSwitchButton cycles 1x, 2x, 4x and back to 1x, each showing its mark image; the
        // loop ends on 2x.
        foreach (var (scale, mark) in new[] { (2, "SpeedMark2x"), (4, "SpeedMark4x"), (1, "SpeedMark1x"), (2, "SpeedMark2x") })
        {
            Game.Run("click SpeedSwitchButton");
            Assert.Equal(scale, Time.timeScale);
            Assert.Contains("<" + mark + ">", Game.Screen);
        }
        Game.Run("click PauseButton");
        var enemy = BattleSystem.Instance.Enemies[0].transform;
        var position = enemy.position;
        // Paused, a second of waiting leaves the enemy where it was; after resuming at 2x it moves
        // within half a second.
        Game.Run("wait 1");
        Assert.Equal(position, enemy.position);
        Game.Run("click ResumeButton", "wait 0.5");
        Assert.Equal(2, Time.timeScale);
        Assert.NotEqual(position, enemy.position);

        // Leaving the fight resets timeScale to 1 and clears the enemies within 1.5 s, but the
        // next battle starts at 2x again, so the chosen speed is kept.
        Game.Run("click PauseButton", "click ExitFightButton");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("[BeginGameButton]", Game.Screen);
        Assert.False(BattleSystem.Instance.IsBattling);
        Game.Run("wait 1.5");
        Assert.Empty(Game.All<EnemySoldier>());
        Game.Run("click BeginGameButton");
        Assert.Equal(2, Time.timeScale);
    }

    [Fact]
    public void PPComesBackOverTime()
    {
        Game.Start();
        Game.Run("click BeginGameButton", "click PauseButton", "click ExitFightButton");
        // The battle took 10 of 30 PP; one point comes back per minute, so the timer starts at
        // 01:00 and the count is 21 after 61.5 s.
        Assert.Contains("PPText: 20/30", Game.Screen);
        Assert.Contains("PPTimer: 01:00", Game.Screen);
        Game.Run("wait 1");
        Assert.Contains("PPTimer: 00:59", Game.Screen);
        Game.Run("wait 60.5");
        Assert.Contains("PPText: 21/30", Game.Screen);
    }

    [Fact]
    public void SoldiersTakeTheNearestTargetThenTheNext()
    {
        Game.Start();
        Game.Run("click DeployButton", "click Soldier3001", "tap 14 8", "click Soldier3002", "tap 17 5", "click PackupButton", "click BeginGameButton", "wait 0.1");
        // Both are private fields of SoldierBase; AttackTimer is set to 9 before each 0.1 s wait
        // that must show a new target.
        var target = typeof(SoldierBase).GetField("mTarget", BindingFlags.Instance | BindingFlags.NonPublic);
        var timer = typeof(SoldierBase).GetField("AttackTimer", BindingFlags.Instance | BindingFlags.NonPublic);
        var soldier = Game.SoldierAt(14, 8);
        var first = BattleSystem.Instance.Enemies[2].transform;
        Assert.Same(first, target.GetValue(soldier));

        // On the wall: a target out of reach gives way to one in reach.
        var wall = Game.All<MeleeSoldier>().Single(s => s.IsOnWall);
        var far = (Transform)target.GetValue(wall);
        // The wall soldier's target is moved out to x 60, after which the soldier must switch to
        // another target and be attacking.
        far.position = new Vector3(60, 0, 5);
        Player.Frame();
        timer.SetValue(wall, 9f);
        Game.Run("wait 0.1");
        Assert.NotSame(far, target.GetValue(wall));
        Assert.Equal(UnitStatus.Attacking, wall.uStatus);

        // On the ground: a dead target gives way to the next, which the soldier walks to.
        for (int i = 0; i < 1200 && soldier.uStatus != UnitStatus.Attacking; i++)
            Player.Frame();
        first.GetComponent<EnemySoldier>().OnTakeDamage(soldier.gameObject, 10000);
        timer.SetValue(soldier, 9f);
        Game.Run("wait 0.1");
        var next = (Transform)target.GetValue(soldier);
        Assert.False(next == null || next == first);
        next.position = soldier.transform.position + new Vector3(0, 0, 5);
        var position = soldier.transform.position;
        Game.Run("wait 0.2");
        Assert.NotEqual(position, soldier.transform.position);
    }

    [Fact]
    public void WallSoldierTakesNoDamageAndTheDeadTakeNoMoreHits()
    {
        Game.Start();
        Game.Run("click DeployButton", "click Soldier3001", "tap 17 5", "tap 4 4", "click PackupButton", "click BeginGameButton");
        var enemy = BattleSystem.Instance.Enemies[0].gameObject;
        var wall = Game.All<MeleeSoldier>().Single(s => s.IsOnWall);
        wall.OnTakeDamage(enemy, 100);
        Assert.Equal(wall.MaxHP, wall.HP);

        var ground = Game.SoldierAt(4, 4);
        // The second 1000-point hit on an already dead soldier changes nothing: of the two
        // deployed soldiers, population drops once, to 1, and HP stays 0.
        ground.OnTakeDamage(enemy, 1000);
        ground.OnTakeDamage(enemy, 1000);
        Assert.Equal((0, UnitStatus.Death, 1), (ground.HP, ground.uStatus, GamingManager.Instance.Population));
    }
}
