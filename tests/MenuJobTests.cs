// Jobs reached from the splash and the menu.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each test starts from a fresh temporary save folder through Play.Boot or Play.Menu, then drives
/// the game with host commands and checks scene index, PlayerPrefs keys, UI texts and the captured
/// log.
/// </summary>
public class MenuJobTests
{
    /// <summary>
    /// A fresh save that waits out the splash lands in scene 2 in Teach mode, a save with FirstPlay
    /// set lands in scene 1, and a tap after one second reaches scene 1 even on a fresh save.
    /// </summary>
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SplashFadesThenOpensMenuOrTeachOnFirstLaunch(bool playedBefore, bool tap)
    {
        Boot(1, playedBefore ? () => PlayerPrefs.SetInt("FirstPlay", 1) : null);
        Run("wait 1");
        if (tap) Run("tap");
        else
        {
            // One second in, the logo alpha is checked to one decimal place against 0.5, so the
            // fade is partway through.
            Assert.Equal(0.5f, Find("Logo").GetComponent<Image>().color.a, 1);
            Run("wait 2.4");
            // At 3.4 s the splash is still up and at 3.7 s the scene has changed, which puts the
            // end of the splash between those two times.
            Assert.Equal(0, Scene);
            Run("wait 0.3");
        }
        Assert.Equal(playedBefore || tap ? 1 : 2, Scene);
        if (Scene == 2) Assert.Equal(GameMode.Teach, Gc.Gamemode);
    }

    [Fact]
    public void LivesAreSpentRefilledShownAndKeptAcrossARestart()
    {
        // Menu sets FirstPlay and FirstShowProp before the start, so the splash tap leads to the
        // menu with the starting five lives and no countdown shown.
        Menu();
        Assert.Equal("5", Text("LifeTxt"));
        Assert.False(Find("LifeTimeTxt").GetComponent<Text>().enabled);
        // Starting a challenge spends one life; pause, resume and quit then end the game without
        // giving it back.
        Run("click ChallengeBtn", "wait 20", "pause", "resume");
        Assert.Equal(4, Lives);
        Run("quit");
        // Restart reuses the same save folder, so the life count and countdown must come back from
        // PlayerPrefs.
        Restart();
        Run("tap", "wait 0.1");
        Assert.Equal("4", Text("LifeTxt"));
        // After roughly twenty seconds of play since the life was spent, the refill countdown
        // reads 37 to 40. The next forty-second wait refills the fifth life and hides the
        // countdown again.
        Assert.InRange(int.Parse(Text("LifeTimeTxt")), 37, 40);
        Assert.True(Find("LifeTimeTxt").GetComponent<Text>().enabled);
        Run("wait 40");
        Assert.Equal("5", Text("LifeTxt"));
        Assert.False(Find("LifeTimeTxt").GetComponent<Text>().enabled);
    }

    /// <summary>
    /// With three lives, each mode button opens scene 2 in its mode and leaves two lives. With zero
    /// lives the prop button stays in scene 1, shows the add-life panel and leaves the count at
    /// zero.
    /// </summary>
    [Theory]
    [InlineData("ChallengeBtn", 3, GameMode.CHALLENGE)]
    [InlineData("TimeBtn", 3, GameMode.TIME)]
    [InlineData("PropBtn", 3, GameMode.PROP)]
    [InlineData("PropBtn", 0, null)]
    public void ModeButtonSpendsALifeAndOpensThatModeOrTheAddLifePanel(string button, int lives, GameMode? mode)
    {
        // SavedLives writes the life count, a 60-second countdown and a time stamp of now before
        // the game starts.
        Menu(1, SavedLives(lives));
        Run("click " + button, "wait 0.5");
        if (mode == null)
        {
            Assert.Equal(1, Scene);
            Assert.True(Shown("AddLifePnl"));
            Assert.Equal(0, Lives);
            return;
        }
        Assert.Equal(2, Scene);
        Assert.Equal(mode, Gc.Gamemode);
        Assert.Equal(lives - 1, Lives);
    }

    [Fact]
    public void RankingOpensAfterItsAnimationWithTheThreeBests()
    {
        Menu(1, () => { PlayerPrefs.SetInt("MaxScoreProp", 7); PlayerPrefs.SetInt("MaxScoreTime", 8); PlayerPrefs.SetInt("MaxScore", 9); });
        Run("click RankBtn");
        Assert.True(Shown("Rank"));
        // At the click the Rank animation object is shown with its Play parameter set, while the
        // panel itself stays hidden.
        Assert.Equal(true, Find("Rank").GetComponent<Animator>().Values["Play"]);
        Assert.False(Shown("RankPnl"));
        // Half a second later the animation object is gone and the panel shows each mode's best.
        Run("wait 0.5");
        Assert.False(Shown("Rank"));
        Assert.Equal(new[] { "7", "8", "9" }, new[] { Text("PropBestTxt"), Text("TimeBestTxt"), Text("ChallengeBestTxt") });
        Run("click CloseRankBtn");
        Assert.False(Shown("RankPnl"));
        Assert.True(Shown("RankBtn"));
    }

    [Fact]
    public void ShopSellsAndSelectsCharactersForTheNextGame()
    {
        // With 120 coins, the warrior costs 100 and leaves 20. The coin text is padded to four
        // digits, so 120 reads "0120".
        Menu(1, () => PlayerPrefs.SetInt("Coin", 120));
        Run("click ShopBtn");
        Assert.Equal("0120", Text("CoinTxt"));
        Run("click ChaWarrior");
        Assert.True(Shown("BuyPnl"));
        Run("click BuyBtn");
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("0020", Text("CoinTxt"));
        Assert.True(Shown("UnlockPnl"));
        // A tap dismisses the unlock panel, and the bought character is saved as LastCharacter.
        Run("tap");
        Assert.False(Shown("UnlockPnl"));
        Assert.Equal("ChaWarrior", PlayerPrefs.GetString("LastCharacter"));
        // With only 20 coins left, clicking the ninja shows the shop tips and leaves its key at
        // zero, so the ninja stays locked.
        Run("click ChaNinja");
        Assert.True(Shown("ShopTips"));
        Assert.Equal(0, PlayerPrefs.GetInt("ChaNinja"));
        Run("click CloseShopBtn", "click ChallengeBtn", "wait 0.1");
        Assert.Equal(ENUM_CHARACTER.WARRIOR, Player.character);
    }

    [Fact]
    public void SoundButtonSavesTheChoiceAndTheAdPanelMutesOnlyForItself()
    {
        Menu();
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        Assert.True(music.enabled);
        // Opening and closing the ad panel after muting must not unmute, so the saved choice stays
        // at -1 and the static flag stays false.
        Run("click AudioBtn", "click AdBtn", "click CloseAdBtn");
        Assert.Equal(-1, PlayerPrefs.GetInt("IsPlayAudio"));
        Assert.False(AudioController.isPlayAudio);
        Run("quit");
        Restart();
        Run("tap", "wait 0.1");
        Assert.Equal("AudioOff", Find("AudioBtn").GetComponent<Image>().sprite.name);
        Assert.False(Find("Music").GetComponent<AudioSource>().enabled);
        // Turning sound back on saves 1. After that, the ad panel mutes only while it is open, and
        // closing it restores both the flag and the music source.
        Run("click AudioBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("IsPlayAudio"));
        Assert.Equal("AudioOn", Find("AudioBtn").GetComponent<Image>().sprite.name);
        Run("click AdBtn");
        Assert.False(AudioController.isPlayAudio);
        Run("click CloseAdBtn");
        Assert.True(AudioController.isPlayAudio);
        Assert.True(Find("Music").GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void ShareSendsTheScreenshotOnceUntilTheAppHasFocusAgain()
    {
        Menu();
        // The first share writes screenshot.png into the save folder and logs both the message and
        // the file name.
        Run("click ShareBtn", "wait 0.5");
        Assert.True(File.Exists(Path.Combine(Folder, "screenshot.png")));
        Assert.Contains("Can you beat my score?", Log);
        Assert.Contains("screenshot.png", Log);
        // A second click half a second later adds no new "[phone]" log line.
        Run("click ShareBtn", "wait 0.5");
        Assert.Equal(1, Count("[phone]"));
        // After a further two seconds, a click sends a second one.
        Run("wait 2", "click ShareBtn", "wait 0.5");
        Assert.Equal(2, Count("[phone]"));
    }

    [Fact]
    public void MenuCharacterSwapsToAnotherPictureWithASound()
    {
        Menu();
        Image face = Find("PlayerImg").GetComponent<Image>();
        // Each of five clicks must give a sprite different from the one just before it, not merely
        // a change overall.
        for (int i = 0; i < 5; i++)
        {
            Sprite before = face.sprite;
            Run("click PlayerImg");
            Assert.NotSame(before, face.sprite);
        }
        // Only the first two sources under AudioController are checked; either playing counts as
        // the swap sound.
        AudioSource[] sounds = Find("AudioController").GetComponentsInChildren<AudioSource>();
        Assert.True(sounds[0].isPlaying || sounds[1].isPlaying);
    }

    [Fact]
    public void AdButtonOpensTheAdPanelAndLogsIt()
    {
        Menu();
        Run("click AdBtn");
        Assert.True(Shown("AdPnl"));
        // The exact event text is matched as it is logged.
        Assert.Contains("[event] 点击加号弹出广告框", Log);
    }

    /// <summary>
    /// Run returns false for both commands once the app has ended. After a restart, the muted
    /// choice and the five lives are still saved.
    /// </summary>
    [Theory]
    [InlineData("key Escape")]
    [InlineData("click QuitBtn")]
    public void BackKeyOrQuitButtonEndsTheAppSavingLivesAndSettings(string command)
    {
        Menu();
        Run("click AudioBtn");
        Assert.False(Run(command));
        Restart();
        Assert.Equal(-1, PlayerPrefs.GetInt("IsPlayAudio"));
        Assert.Equal(5, PlayerPrefs.GetInt("LifeNum"));
    }

    [Fact]
    public void PressedModeTextIsRedDartsSpinWithUprightTipGrassTipShowsOnGrass()
    {
        Menu();
        Transform darts = Find("Darts").transform;
        float angle = darts.rotation.eulerAngles.z;
        GameObject time = Find("TimeBtn");
        Text label = time.GetComponentInChildren<Text>();
        // The button is pressed and held for one frame, then released for one frame, and the label
        // colour is checked on each side.
        EngineHost.Press(time.transform.position, time, true);
        EngineHost.Frame();
        Assert.Equal(Color.red, label.color);
        Assert.NotEqual(angle, darts.rotation.eulerAngles.z);
        // The darts turn while the button is held, but the tip's z rotation stays at zero to three
        // decimal places.
        Assert.Equal(0, Find("DartsTip").transform.rotation.eulerAngles.z, 3);
        EngineHost.Release(time.transform.position);
        EngineHost.Frame();
        Assert.Equal(Color.black, label.color);
        // On each of two jumps, the grass tip is hidden 0.3 s after the tap and shown again 1.4 s
        // later.
        for (int jump = 0; jump < 2; jump++)
        {
            Run("wait 0.1", "tap", "wait 0.2");
            Assert.False(Shown("GrassTip"));
            Run("wait 1.4");
            Assert.True(Shown("GrassTip"));
        }
    }
}
