// The host: starts the engine stand-in on scene 0 and runs the text commands typed on the console, one per call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The same point Scenes.Canvas gives the UI root, so "tap" presses and releases at the canvas
    /// origin, and "swipe" keeps this y of 640 while varying x.
    /// </summary>
    static readonly Vector3 Centre = new Vector3(360, 640, 0);
    /// <summary>
    /// Counts the engine frames run through Frames since the last Boot. Show divides it by 60 to
    /// print seconds, matching the 60 frames per second that "wait" converts with.
    /// </summary>
    static int frames;

    /// <summary>A fresh engine saving to saveFolder, with scene 0 loaded.</summary>
    public static void Boot(string saveFolder)
    {
        // Clearing the prefabs makes Scenes.Build, when the engine starts, build fresh ones for
        // this Boot instead of reusing those of an earlier Boot.
        Prefabs.Clear();
        // Restarts the clock that Show prints.
        frames = 0;
        EngineHost.Start(saveFolder, Scenes.Build);
    }

    /// <summary>Runs one command; false once the app has quit.</summary>
    public static bool Run(string commandLine)
    {
        // Once the app has quit, every later command is refused without being echoed, and the
        // false return ends the caller's read loop.
        if (EngineHost.HasQuit) return false;
        // RemoveEmptyEntries collapses runs of spaces, so "wait  2" still has "2" as its argument.
        // A blank or all-space line gives no words and is skipped silently.
        string[] words = commandLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        Console.WriteLine("> " + commandLine.Trim());
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // Each guarded case falls through to default when its guard fails. For example, "wait"
            // with no number or "wait abc" prints the incomplete-command message. "wait 0.5" runs
            // Math.Round(30) = 30 frames.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Frames((int)Math.Round(seconds * 60));
                break;
            // Any words after "tap" are ignored; the press has no target and counts as a touch.
            case "tap":
                Press(Centre, null, true, Centre);
                break;
            // The remaining words are rejoined with single spaces, so a button name containing
            // spaces can be clicked.
            case "click":
                Click(string.Join(" ", words.Skip(1)));
                break;
            // Needs exactly two numbers: the press starts at x1 and releases at x2 on the same
            // row, as a mouse press rather than a touch.
            case "swipe" when words.Length == 3 && float.TryParse(words[1], out float x1) && float.TryParse(words[2], out float x2):
                Press(new Vector3(x1, 640, 0), null, false, new Vector3(x2, 640, 0));
                break;
            // Case is ignored, so "key escape" parses. One frame is run so the key is processed
            // before the next command.
            case "key" when Enum.TryParse(arg, true, out KeyCode key):
                EngineHost.KeyDown(key);
                Frames(1);
                break;
            // Pause and resume run no frames; they take effect at the next command that does.
            case "pause":
                EngineHost.Pause(true);
                break;
            case "resume":
                EngineHost.Pause(false);
                break;
            // Reseeding Unity's random generator makes later random choices repeat when the same
            // commands follow.
            case "seed" when int.TryParse(arg, out int seed):
                UnityEngine.Random.InitState(seed);
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown or incomplete command: " + commandLine.Trim());
                break;
        }
        // A quit can also happen during a frame run by wait, tap or click, not only through
        // "quit", so the result is read afresh here.
        return !EngineHost.HasQuit;
    }

    static void Frames(int count)
    {
        // Stops early once the app quits, so a long wait ends on the quitting frame and frames
        // counts only the frames actually run.
        for (int i = 0; i < count && !EngineHost.HasQuit; i++, frames++) EngineHost.Frame();
    }

    // A press this frame and its release the next.
    static void Press(Vector3 down, GameObject target, bool touch, Vector3 up)
    {
        // Down and up fall on separate frames, so scripts see the press in one frame and the
        // release in the next.
        EngineHost.Press(down, target, touch);
        // The down frame.
        Frames(1);
        EngineHost.Release(up);
        Frames(1);
    }

    static void Click(string name)
    {
        // Takes the first match in Active's parents-first order. Buttons under an inactive parent
        // are never searched, and a Button component that is disabled does not match.
        GameObject go = Active().FirstOrDefault(g => g.name == name && g.GetComponent<Button>() != null && g.GetComponent<Button>().enabled);
        // "click" with no name searches for an empty name and reports it here.
        if (go == null) Console.WriteLine("no active, enabled button named " + name);
        else Press(go.transform.position, go, true, go.transform.position);
    }

    /// <summary>The loaded scene's active objects, parents first.</summary>
    static IEnumerable<GameObject> Active() =>
        SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.activeSelf).SelectMany(g => Tree(g.transform));

    /// <summary>
    /// Walks depth first, each object before its children. A child that is inactive is skipped
    /// together with its whole subtree. The object passed in is yielded unchecked, which is why
    /// Active filters the roots.
    /// </summary>
    static IEnumerable<GameObject> Tree(Transform t)
    {
        // The object passed in is yielded first, unchecked.
        yield return t.gameObject;
        // Only children that are themselves active are descended into.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) foreach (GameObject g in Tree(t.GetChild(i))) yield return g;
    }

    // `show`: one line per active object, indented under its parent.
    static void Show()
    {
        // For example, 90 frames and a normal time scale print "1.5 s, timeScale 1".
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, {F(frames / 60f)} s, timeScale {F(Time.timeScale)}");
        // Only a root not named "Canvas" prints world positions, and its descendants inherit that
        // choice, so UI objects print without coordinates.
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            if (root.activeSelf) ShowObject(root.transform, 1, root.name != "Canvas");
    }

    static void ShowObject(Transform t, int depth, bool world)
    {
        // Depth 1 has no indent and each deeper level adds two spaces, so depth 3 gets four.
        var line = new List<string> { new string(' ', 2 * depth - 2) + t.gameObject.name };
        if (world) line.Add($"({F(t.position.x)}, {F(t.position.y)})");
        // eulerAngles.z lies in 0 to 360.
        float angle = t.rotation.eulerAngles.z;
        // Rounds before taking the modulo, so 359.6 becomes 360 and is omitted as no rotation,
        // while 90.2 prints "rot 90".
        if (Math.Round(angle) % 360 != 0) line.Add($"rot {Math.Round(angle)}");
        Text text = t.GetComponent<Text>();
        // Colours are compared exactly. The black that Scenes.Label gives every label adds nothing
        // to the line; only pure red or gray is named.
        if (text != null) line.Add($"\"{text.text}\"" + (text.color.Equals(Color.red) ? " red" : text.color.Equals(Color.gray) ? " gray" : "") + (text.enabled ? "" : " hidden"));
        Image image = t.GetComponent<Image>();
        // A missing sprite prints as empty brackets. Alpha appears only below 1, so the splash
        // logo, which starts at alpha 0, shows "alpha 0".
        if (image != null) line.Add($"[{image.sprite?.name}{(image.enabled ? "" : ", hidden")}{(image.color.a < 1 ? ", alpha " + F(image.color.a) : "")}]");
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null && !sprite.enabled) line.Add("[sprite hidden]");
        Button button = t.GetComponent<Button>();
        if (button != null && !button.enabled) line.Add("[button disabled]");
        AudioSource audio = t.GetComponent<AudioSource>();
        if (audio != null && !audio.enabled) line.Add("[audio off]");
        PlayerController player = t.GetComponent<PlayerController>();
        if (player != null) line.Add($"{player.character}, colour {player.M_Color}");
        Rigidbody2D body = t.GetComponent<Rigidbody2D>();
        // Only vertical velocity is printed; an unsimulated body shows "not simulated" instead.
        if (body != null) line.Add(body.simulated ? $"velocity {F(body.velocity.y)}" : "not simulated");
        Animator animator = t.GetComponent<Animator>();
        // Each entry prints as key=value, with float values rounded through F.
        if (animator != null && animator.Values.Count > 0)
            line.Add("{" + string.Join(", ", animator.Values.Select(p => p.Key + "=" + (p.Value is float f ? F(f) : p.Value))) + "}");
        Circle ring = t.GetComponent<Circle>();
        if (ring != null)
        {
            // The pieces are summed up: which colour lets the player through.
            var open = ring.Colliders.Where(c => !c.enabled).Select(c => c.tag).Distinct().ToList();
            // Distinct tags count a colour as open if any of its eight colliders is disabled. Four
            // distinct tags therefore means every colour piece has at least one disabled collider.
            line.Add(open.Count == 4 ? "ring, all open" : open.Count == 0 ? "ring, all closed" : "ring, open to " + string.Join(", ", open));
        }
        Console.WriteLine(string.Join(" ", line));
        // The summary stands in place of the ring's pieces, so they are not listed beneath it.
        if (ring != null) return;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) ShowObject(t.GetChild(i), depth + 1, world);
    }

    /// <summary>
    /// Rounds to two decimals; adding 0 turns a negative zero into positive zero, so -0.001 prints
    /// "0", not "-0". The invariant culture keeps "." as the decimal separator.
    /// </summary>
    static string F(float v) => (Math.Round(v, 2) + 0).ToString(CultureInfo.InvariantCulture);
}
