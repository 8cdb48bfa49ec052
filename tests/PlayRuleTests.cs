// The rules of play the jobs rest on: tap speed, colour pass-through, spawn odds, scoring per mode.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using static Play;

public class PlayRuleTests
{
    [Theory]
    [InlineData("0.1", 12)]
    [InlineData("0.45", 10.9)]
    [InlineData("0.9", 9)]
    public void TapAddsNineToTheUpwardSpeedFlooredAtZeroAndCappedAt12(string wait, float speed)
    {
        Game("ChallengeBtn");
        Run("tap", "wait " + wait, "tap");
        // The release frame after the tap already had one frame of gravity.
        Assert.Equal(speed, Body.velocity.y + 9.81f * 1.5f / 60, 1);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void RingLetsOnlyThePlayersOwnColourThrough(int offset, bool passes)
    {
        Game("ChallengeBtn");
        Freeze(offset);
        // Taps stop early once control is lost or the player reaches a height of 7, whichever
        // comes first.
        for (int i = 0; i < 20 && Player.canControl && Player.transform.position.y < 7; i++) Run("tap", "wait 0.1");
        Run("wait 0.5");
        // The own colour passes and scores 1. The next colour on ends control and leaves the score
        // at 0.
        Assert.Equal(passes, Player.canControl);
        Assert.Equal(passes ? "1" : "0", Text("ScoreTxt"));
    }

    [Theory]
    [InlineData("TimeBtn", 54, 0.06, "BombProp .25 TimeProp .75")]
    [InlineData("PropBtn", 1000, 0.025, "BombProp .05 SandyProp .1 DoubleProp .1 ShieldProp .1 ChangeProp .15")]
    public void EachRingsPropFollowsTheModesOdds(string button, int rings, double margin, string odds)
    {
        Game(button);
        Transform player = Player.transform;
        Time.timeScale = 31; // a ring a frame: the spawn throttle is 0.5 s of game time
        var props = new List<string>();
        var seen = new HashSet<Transform>();
        for (int i = 0; i < rings; i++)
        {
            // Each step moves the player twenty units up and far to the side, so a new ring spawns
            // and the player never touches it.
            player.position = new Vector3(1000, player.position.y + 20, 0);
            Run("wait 0.02");
            foreach (Transform prop in Find("Props").transform)
                if (seen.Add(prop))
                {
                    props.Add(prop.name.Replace("(Clone)", ""));
                    Object.Destroy(prop.gameObject); // counted: keeps the scene small
                }
        }
        // Each prop's count is divided by the number of RewardProps. For example, 1000 prop-mode
        // rings should give about 0.05 bombs per reward, within ±0.025.
        double made = props.Count(p => p == "RewardProp");
        string[] words = odds.Split(' ');
        for (int i = 0; i < words.Length; i += 2)
        {
            double odd = double.Parse(words[i + 1], CultureInfo.InvariantCulture);
            Assert.InRange(props.Count(p => p == words[i]) / made, odd - margin, odd + margin);
        }
        // Every prop that is not a reward must be one of the names listed for the mode.
        Assert.Equal(props.Count - made, props.Count(p => words.Contains(p)));
    }

    [Theory]
    [InlineData("ChallengeBtn", "MaxScore", 50)]
    [InlineData("TimeBtn", "MaxScoreTime", 50)]
    [InlineData("PropBtn", "MaxScoreProp", 0)]
    public void GameOverKeepsTheModesBestAndAddsTheScoreToCoins(string button, string key, int best)
    {
        Game(button, 1, () => { PlayerPrefs.SetInt(key, best); PlayerPrefs.SetInt("Coin", 7); });
        Run("key F1");
        Taps(5);
        int score = int.Parse(Text("ScoreTxt"));
        Assert.True(score > 0);
        // Five taps must score before the reborn panel appears. Giving up leads to the game-over
        // panel within two seconds.
        Assert.True(WaitFor("RebornPnl"));
        Run("click GiveUpRebornBtn");
        Assert.True(WaitFor("OverPnl", 2));
        Assert.Equal(Math.Max(best, score), PlayerPrefs.GetInt(key));
        Assert.Equal(Math.Max(best, score).ToString(), Text("MaxTxt"));
        // Only the played mode's best key exists, because setup writes just that one and game over
        // writes no other mode's key.
        Assert.Equal(1, new[] { "MaxScore", "MaxScoreTime", "MaxScoreProp" }.Count(PlayerPrefs.HasKey));
        Assert.Equal(7 + score, PlayerPrefs.GetInt("Coin"));
    }
}
