// The rules of lives (refill in play, catch-up after time away) and of the shop (coin display, pages).
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class LifeAndShopRuleTests
{
    [Fact]
    public void BelowFiveALifeComesBackEvery60Seconds()
    {
        Menu(1, SavedLives(3));
        // Starting from 3 lives, none returns within 58.5 s; by 60.5 s a fourth shows, and the
        // next countdown is already between 58 and 60.
        Run("wait 58.5");
        Assert.Equal(3, Lives);
        Run("wait 2");
        Assert.Equal("4", Text("LifeTxt"));
        Assert.InRange(LifeController.instance.nextLifeTime, 58, 60);
        // InvariantCulture keeps a dot as the decimal point in the command on any locale; waiting
        // until half a second before the countdown ends keeps 4 lives, and one second more makes
        // 5.
        Run("wait " + (LifeController.instance.nextLifeTime - 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(4, Lives);
        Run("wait 1");
        Assert.Equal(5, Lives);
    }

    [Theory]
    [InlineData(130, 2, 10)]
    [InlineData(10, 0, 10)]
    [InlineData(400, 5, 40)]
    public void TimeAwayGivesALifeWhenTheCountdownRunsOutThenOneAMinuteUpToFive(int secondsAway, int lives, int countdown)
    {
        if (DateTime.Now.AddSeconds(-secondsAway).Date != DateTime.Now.Date) return; // a new day refills all
        // Read from the expected values with a 20 s countdown: 130 s away gives lives at 20 and 80
        // s, leaving 10 s to the next at 140; 400 s reaches the cap of five, with 40 s left to the
        // minute mark at 440.
        Boot(1, SavedLives(0, 20, secondsAway));
        Run("wait 0.05");
        Assert.Equal(lives, Lives);
        Assert.InRange(LifeController.instance.nextLifeTime, countdown - 1.5f, countdown);
    }

    [Theory]
    [InlineData(0, "0000")]
    [InlineData(37, "0037")]
    [InlineData(12345, "9999")]
    public void ShopShowsCoinsAsFourDigitsAtMost9999(int coins, string shown)
    {
        Menu(1, () => PlayerPrefs.SetInt("Coin", coins));
        Run("click ShopBtn");
        Assert.Equal(shown, Text("CoinTxt"));
    }

    [Theory]
    [InlineData("click NextBtn", "ChaPanda ChaNoMouth")]
    [InlineData("swipe 500 300", "ChaPanda ChaNoMouth")]
    [InlineData("swipe 500 400", "ChaNormal ChaPirate ChaWarrior ChaNinja")]
    [InlineData("click NextBtn|click NextBtn|click PreBtn", "ChaNormal ChaPirate ChaWarrior ChaNinja")]
    [InlineData("swipe 300 500|swipe 500 300|swipe 300 500", "ChaNormal ChaPirate ChaWarrior ChaNinja")]
    public void ShopTurnsPagesOfFourByButtonsOrSwipesOver100Pixels(string commands, string shown)
    {
        Menu();
        Run("click ShopBtn");
        Run(commands.Split('|'));
        // Compares the names of the active children of ItemPnl, in order; by the data, swipe 500
        // 300 turns the page while swipe 500 400 does not.
        Assert.Equal(shown.Split(' '), Find("ItemPnl").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }
}
