// Faults fixed in src/, one test each.
using UnityEngine;
using Xunit;
using static Play;

public class FixedFaultTests
{
    [Fact]
    public void AfterAShieldSavesFromARingThePlayerFallsAgain()
    {
        Game("ChallengeBtn");
        Freeze(1);
        Run("key F2");
        GameObject shield = Player.transform.GetChild(0).gameObject;
        // Taps every 0.1 s, at most 20 times, and stops as soon as the player's first child is
        // turned off.
        for (int i = 0; i < 20 && shield.activeSelf; i++) Run("tap", "wait 0.1");
        Assert.False(shield.activeSelf);
        Run("wait 0.5");
        // Half a second later, gravityScale must be back at 1.5 and the player must be falling
        // faster than 3 units per second, with no revive panel shown.
        Assert.Equal(1.5f, Body.gravityScale);
        Assert.True(Body.velocity.y < -3);
        Assert.False(Shown("RebornPnl"));
    }

    [Fact]
    public void DashSetsTheColorNumParameter()
    {
        Game("ChallengeBtn", 2, () => PlayerPrefs.SetString("LastCharacter", "ChaNinja"));
        Assert.True(TapUntil("RebornPnl"));
        Run("click WatchRebornBtn", "wait 4");
        Assert.True(TapUntil("AddScorePnl"));
        var values = Player.GetComponent<Animator>().Values;
        // The parameter must be absent before the add-score button is clicked and present after
        // it, under this exact lowercase name; the capitalised name must never be set.
        Assert.False(values.ContainsKey("colorNum"));
        Run("click WatchAddScoreBtn");
        Assert.True(values.ContainsKey("colorNum"));
        Assert.False(values.ContainsKey("ColorNum"));
    }

    [Theory]
    [InlineData("UseCandyBtn")]
    [InlineData("UseDoubleBtn")]
    public void UsePanelButtonsGiveTheirPowerUpWithoutException(string button)
    {
        Game("ChallengeBtn");
        Run("click UseBtn", "click " + button);
        Assert.False(Shown("UsePnl"));
        // The candy button must raise invisibleTimes above 4, and the double button must leave
        // isInDouble true.
        Assert.True(button == "UseCandyBtn" ? Player.invisibleTimes > 4 : Gc.isInDouble);
    }

    [Fact]
    public void QuittingATeachGameLogsItsLifeCost()
    {
        Boot();
        Run("wait 3.7");
        Assert.Equal(GameMode.Teach, Gc.Gamemode);
        // The quit command must give false, and the log must then hold the event line for the life
        // spent.
        Assert.False(Run("quit"));
        Assert.Contains("[event] 消耗1生命", Log);
    }

    [Fact]
    public void AGameOverDuringDoubleScoreEndsIt()
    {
        Game("PropBtn");
        Run("click UseBtn", "click UseDoubleBtn");
        Assert.True(TapUntil("RebornPnl"));
        Run("click GiveUpRebornBtn", "wait 2", "click AgainBtn");
        Assert.True(WaitFor("Player", 8));
        Run("key F1");
        Taps(5);
        // After the revive is given up and a new run starts, five taps from F1 must score 1, not
        // 2.
        Assert.Equal("1", Text("ScoreTxt"));
    }

    [Fact]
    public void AMouseClickWithNoTouchBouncesThePlayer()
    {
        Game("ChallengeBtn");
        Run("swipe 360 360", "wait 0.1");
        Assert.True(Body.simulated);
        // A lone swipe, with no tap command, must start the body and send it upward within 0.1 s.
        Assert.True(Body.velocity.y > 0);
    }

    [Fact]
    public void ABombDeathDuringTheCandyRiseLeavesThePlayerWithoutControl()
    {
        Game("TimeBtn", 2, () => PlayerPrefs.SetString("LastCharacter", "ChaNinja"));
        Run("tap", "wait 0.3");
        // Moves the first bomb onto the player 0.3 s into the run; half a second after F1 the
        // player must still have no control and zero gravity.
        Gc.bombList[0].transform.position = Player.transform.position;
        Run("wait 0.1", "key F1", "wait 0.5");
        Assert.False(Player.canControl);
        Assert.Equal(0, Body.gravityScale);
    }
}
