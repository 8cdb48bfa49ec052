// Shared helper: starts the game as the start does and drives it with the host's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static StringWriter log = new StringWriter();
    public static string Folder;
    /// <summary>Everything printed since the last Boot.</summary>
    public static string Log => log.ToString();

    /// <summary>A new save folder; prefs, when given, are saved by a first start, then the game starts again on it.</summary>
    public static void Boot(int seed = 1, Action prefs = null)
    {
        if (Folder != null && Directory.Exists(Folder)) Directory.Delete(Folder, true);
        Folder = Path.Combine(Path.GetTempPath(), "rings-" + Guid.NewGuid().ToString("N"));
        if (prefs != null) Restart(() => { Host.Boot(Folder); prefs(); PlayerPrefs.Save(); });
        Restart(() => Host.Boot(Folder));
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>The game started again on the same save folder.</summary>
    public static void Restart(Action boot = null)
    {
        log = new StringWriter();
        Console.SetOut(log);
        (boot ?? (() => Host.Boot(Folder)))();
    }

    /// <summary>A played-before save (menu, not teach), tapped past the splash to the menu.</summary>
    public static void Menu(int seed = 1, Action prefs = null)
    {
        Boot(seed, () => { PlayerPrefs.SetInt("FirstPlay", 1); PlayerPrefs.SetInt("FirstShowProp", 1); prefs?.Invoke(); });
        Run("tap", "wait 0.1");
    }

    /// <summary>The menu, then a mode button.</summary>
    public static void Game(string modeBtn, int seed = 1, Action prefs = null)
    {
        Menu(seed, prefs);
        Run("click " + modeBtn, "wait 0.1");
    }

    /// <summary>Runs commands; fails on a script exception, a missing button or a bad command.</summary>
    public static bool Run(params string[] commands)
    {
        bool on = true;
        foreach (string c in commands)
        {
            on = Host.Run(c);
            foreach (string bad in new[] { "[exception]", "no active, enabled button", "unknown or incomplete" })
                Assert.DoesNotContain(bad, Log);
        }
        return on;
    }

    /// <summary>Taps n times, a given time apart.</summary>
    public static void Taps(int n, float gap = 0.3f)
    {
        for (int i = 0; i < n; i++) Run("tap", "wait " + gap.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>Runs until the object is active (at most the given seconds); true if it came.</summary>
    public static bool WaitFor(string name, float seconds = 20)
    {
        for (float t = 0; t < seconds && Find(name) == null; t += 0.1f) Run("wait 0.1");
        return Find(name) != null;
    }

    /// <summary>Taps every 0.3 s until the object is active (at most n taps); true if it came.</summary>
    public static bool TapUntil(string name, int n = 40)
    {
        for (int i = 0; i < n && Find(name) == null; i++) Run("tap", "wait 0.3");
        return WaitFor(name, 3);
    }

    /// <summary>Stops the rings, each turned so the piece `offset` colours on from the player's own is at its bottom.</summary>
    public static void Freeze(int offset)
    {
        int own = Array.IndexOf(new[] { "Green", "Red", "Yellow", "Blue" }, Player.M_Color);
        foreach (Transform ring in Find("Circles").transform)
        {
            ring.GetComponent<Circle>().rotSpeed = 0;
            ring.rotation = Quaternion.Euler(0, 0, 219.375f - 90 * ((own + offset) % 4));
        }
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static bool Shown(string name) => Find(name) != null;
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static PlayerController Player => Find("Player")?.GetComponent<PlayerController>();
    public static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    public static GameController Gc => Find("GameController").GetComponent<GameController>();
    public static int Lives => LifeController.instance.lifeNum;
    public static int Count(string substring) => Log.Split('\n').Count(l => l.Contains(substring));

    /// <summary>A time stamp in LifeController's format, seconds ago.</summary>
    public static string Stamp(int secondsAgo)
    {
        DateTime t = DateTime.Now.AddSeconds(-secondsAgo);
        return $"Year {t.Year},Month {t.Month},Day {t.Day},Hour {t.Hour},Minute {t.Minute},Second {t.Second}";
    }

    /// <summary>Saved lives: count, countdown and when they were saved.</summary>
    public static Action SavedLives(int lives, float countdown = 60, int savedAgo = 0) => () =>
    {
        PlayerPrefs.SetInt("LifeNum", lives);
        PlayerPrefs.SetFloat("NextLifeTime", countdown);
        PlayerPrefs.SetString("LastTime", Stamp(savedAgo));
    };
}
