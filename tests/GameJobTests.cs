// Jobs of the game scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameJobTests
{
    /// <summary>A challenge run scoring 1 (candy, taps through the first ring), then the revive given up.</summary>
    static void ScoreOneAndGiveUp(int lives)
    {
        Game("ChallengeBtn", 1, SavedLives(lives));
        Run("key F1");
        Taps(5);
        Assert.Equal("1", Text("ScoreTxt"));
        Assert.True(WaitFor("RebornPnl"));
        Run("click GiveUpRebornBtn");
        Assert.True(WaitFor("OverPnl", 2));
    }

    [Fact]
    public void PlayerWaitsThenTapsUpThroughSpinningRingsScoringAndDiesOutOfView()
    {
        Game("ChallengeBtn");
        Run("wait 1");
        Assert.False(Body.simulated);
        // With no tap, the body is still not simulated after a second and rests at y of about
        // -2.92, checked to two decimal places.
        Assert.Equal(-2.92f, Player.transform.position.y, 2);
        float[] rings = Find("Circles").transform.Cast<Transform>().Select(t => t.position.y).ToArray();
        Assert.True(rings.Length >= 3);
        // Neighbouring rings under Circles, in child order, must be 14 to 20 units apart in y, and
        // there must be at least three.
        for (int i = 1; i < rings.Length; i++) Assert.InRange(rings[i] - rings[i - 1], 14, 20);
        Transform ring = Find("Circles").transform.GetChild(0);
        float angle = ring.rotation.eulerAngles.z;
        Run("key F1", "tap");
        Assert.True(Body.velocity.y > 8);
        // The tap must give an upward speed above 8, and the first ring must have turned since its
        // angle was read.
        Assert.NotEqual(angle, ring.rotation.eulerAngles.z);
        Taps(4);
        Assert.Equal("1", Text("ScoreTxt"));
        float top = Camera.main.transform.position.y;
        // The camera follows the rise above y 10 and then, a second later, must not be more than
        // 0.2 below that top.
        Assert.True(top > 10);
        Run("wait 1");
        Assert.True(Camera.main.transform.position.y >= top - 0.2f);
        // Waits in 0.02 s steps, up to 300 steps or 6 s, until control is lost; the player must
        // then be 14.5 to 16 units below the camera.
        for (int i = 0; i < 300 && Player.canControl; i++) Run("wait 0.02");
        Assert.InRange(Camera.main.transform.position.y - Player.transform.position.y, 14.5f, 16);
        Assert.True(WaitFor("RebornPnl"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TimeModeCountsDown30sWithTicksAndTimePropsAddTime(bool pickUp)
    {
        Game("TimeBtn");
        Assert.Equal("30", Text("TimeTxt"));
        Run("wait 10");
        Assert.Equal("20", Text("TimeTxt"));
        if (pickUp)
        {
            Run("key F1");
            Taps(8);
            // With pickups, eight taps after F1 must leave the clock between 20 and 24 rather than
            // lower.
            Assert.InRange(int.Parse(Text("TimeTxt")), 20, 24);
            return;
        }
        // The ninth AudioSource under AudioController is the one the test treats as the tick.
        AudioSource tick = Find("AudioController").GetComponentsInChildren<AudioSource>()[8];
        Run("wait 16.5");
        // At 26.5 s (10 + 16.5) no tick plays and the game is not over; by 27.5 s the tick plays,
        // and the over panel must show within 4 s more, with the clock at 0.
        Assert.False(tick.isPlaying || Shown("OverPnl"));
        Run("wait 1");
        Assert.True(tick.isPlaying);
        Assert.True(WaitFor("OverPnl", 4));
        Assert.Equal("0", Text("TimeTxt"));
    }

    [Fact]
    public void PropModeShowsThePropPanelAndCandyLiftsTheNinjaUntouchable()
    {
        Boot(1, () => { PlayerPrefs.SetInt("FirstPlay", 1); PlayerPrefs.SetString("LastCharacter", "ChaNinja"); });
        Run("tap", "wait 0.1", "click PropBtn", "wait 0.1");
        Assert.True(Shown("PropPnl"));
        Run("key F1", "wait 0.1");
        // F1 with the ninja gives an upward speed of 20 (to one decimal place) and no control, and
        // every collider of the spawned ring is disabled; 3 s later control returns with gravity
        // 1.5.
        Assert.Equal(20, Body.velocity.y, 1);
        Assert.False(Player.canControl);
        Assert.All(Find("Circle(Clone)").GetComponent<Circle>().Colliders, c => Assert.False(c.enabled));
        Run("wait 3");
        Assert.True(Player.canControl);
        Assert.Equal(1.5f, Body.gravityScale);
        Run("key F2");
        // F2 must then turn on the player's first child.
        Assert.True(Player.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void PropPanelBrowsesTheFourPropsAndClosesToItsTipButton()
    {
        Boot(1, () => PlayerPrefs.SetInt("FirstPlay", 1));
        Run("tap", "wait 0.1", "click PropBtn", "wait 0.1");
        Assert.Equal("糖果", Text("NameTxt"));
        Assert.False(Shown("LeftBtn"));
        Run("click RightBtn", "click RightBtn", "click RightBtn");
        // Three Right clicks go from the first prop to the fourth; Left is hidden on the first
        // page and Right on the last.
        Assert.Equal("炸弹", Text("NameTxt"));
        Assert.False(Shown("RightBtn"));
        Run("click LeftBtn");
        Assert.Equal("分数", Text("NameTxt"));
        Assert.True(Shown("RightBtn"));
        Run("click ClosePropBtn");
        Assert.False(Shown("PropPnl"));
        Run("click PropTipBtn");
        // Closing the panel leaves PropTipBtn, which must open it again.
        Assert.True(Shown("PropPnl"));
    }

    [Fact]
    public void TeachModeRefillsLivesAndReplaysFromTheEggWithoutALife()
    {
        Boot(1, SavedLives(2));
        Run("wait 3.7");
        Assert.True(Shown("NewbeeTip"));
        Assert.NotNull(Find("TeachCircle(Clone)"));
        Run("tap");
        Assert.False(Shown("NewbeeTip"));
        Assert.True(TapUntil("TeachOverPnl"));
        Assert.Equal(5, Lives);
        // Lives saved at 2 must be back at 5 by the teach over panel, and every child of Props
        // must be a RewardProp clone.
        Assert.True(Find("Props").transform.Cast<Transform>().All(p => p.name == "RewardProp(Clone)"));
        Run("click TeachAgainBtn");
        Assert.True(WaitFor("Player", 5));
        Assert.False(Shown("TeachOverPnl"));
        // Replaying with TeachAgainBtn spends no life, so the count is still 5.
        Assert.Equal(5, Lives);
        Assert.True(TapUntil("TeachOverPnl"));
        Run("click TeachMenuBtn", "wait 0.1");
        Assert.Equal(1, Scene);
        // Back in scene 1, the log must hold the event line for two lives spent.
        Assert.Contains("[event] 消耗2生命", Log);
    }

    [Fact]
    public void FirstDeathRevivesByVideoThenTheAddScoreVideoDashes()
    {
        Game("ChallengeBtn", 2);
        Assert.True(TapUntil("RebornPnl"));
        // The first death opens the revive panel with time slowed to 0.1; after the video, the
        // number reads 3, 2, 1, 0, one second apart.
        Assert.Equal(0.1f, Time.timeScale);
        Run("click WatchRebornBtn");
        foreach (string n in new[] { "3", "2", "1", "0" })
        {
            Assert.Equal(n, Text("NumberTxt"));
            Run("wait 1");
        }
        Assert.False(Shown("NumberTxt"));
        Assert.True(Body.simulated && Player.hasReborn && Player.canControl);
        // After the revive, invisibleTimes is between 1.5 and 2; the add-score video then gives
        // upward speed 20 and raises it to between 4.5 and 5.
        Assert.InRange(Player.invisibleTimes, 1.5f, 2);
        Assert.True(TapUntil("AddScorePnl"));
        Run("click WatchAddScoreBtn", "wait 0.1");
        Assert.Equal(20, Body.velocity.y, 1);
        Assert.InRange(Player.invisibleTimes, 4.5f, 5);
        Assert.True(WaitFor("OverPnl", 8));
    }

    [Theory]
    [InlineData(5)]
    [InlineData(1)]
    public void GameOverKeepsTheBestAddsCoinsAndShowsLivesLeft(int lives)
    {
        ScoreOneAndGiveUp(lives);
        Assert.Equal("1", Text("NowTxt"));
        Assert.Equal(Color.red, Find("NowTxt").GetComponent<Text>().color);
        Assert.Equal("1", Text("MaxTxt"));
        Assert.Equal(1, PlayerPrefs.GetInt("MaxScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Coin"));
        // Heart1 up to Heart(lives - 1) show: with 5 lives Heart1 to Heart4, and with 1 life none;
        // the no-life tip shows only when 1 life was saved.
        for (int i = 1; i <= 5; i++) Assert.Equal(i < lives, Shown("Heart" + i));
        Assert.Equal(lives == 1, Shown("NoLifeTips"));
    }

    [Theory]
    [InlineData(5)]
    [InlineData(1)]
    public void AgainSpendsALifeAndHatchesANewRunOrAsksForLives(int lives)
    {
        ScoreOneAndGiveUp(lives);
        Run("click AgainBtn", "wait 0.5");
        Assert.Equal(lives == 1, Shown("AddLifePnl"));
        if (lives == 1) return;
        // With 5 saved lives, 3 must be left after Again, two fewer than saved; with 1 life the
        // add-life panel shows instead and the check ends there.
        Assert.Equal(lives - 2, Lives);
        Assert.Equal("0", Text("ScoreTxt"));
        Assert.NotNull(Find("Egg(Clone)"));
        Assert.True(WaitFor("Player", 5));
        Assert.False(Shown("OverPnl"));
        Run("tap", "wait 0.1");
        Assert.True(Body.velocity.y > 5);
    }

    [Fact]
    public void MenuButtonGoesBackToTheMenuAtNormalSpeed()
    {
        ScoreOneAndGiveUp(5);
        Run("click MenuBtn", "wait 0.1");
        Assert.Equal(1, Scene);
        // The run passed through the revive panel, which slows time; MenuBtn must land in scene 1
        // with timeScale back at 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void UsePanelGivesAPowerUpAndLeavesThePlayerWaitingForATap()
    {
        Game("ChallengeBtn");
        Run("tap", "click UseBtn");
        Assert.True(Shown("UsePnl"));
        Run("click UseShieldBtn");
        Assert.False(Shown("UsePnl"));
        Assert.True(Player.transform.GetChild(0).gameObject.activeSelf);
        // The shield button turns on the player's first child but leaves the body unsimulated
        // until the next tap.
        Assert.False(Body.simulated);
        Run("tap");
        Assert.True(Body.simulated);
    }
}
