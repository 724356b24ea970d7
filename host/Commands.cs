// The player's input, as typed commands: click, touch, hit, wait and screen, each followed by at
// least one frame.
using System;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each non-empty line other than quit ends with one StandInPlayer.RunFrame, even when the command
/// is unknown or has the wrong number of words and only the usage is printed.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line; false for quit.</summary>
    public static bool run(string line)
    {
        // RemoveEmptyEntries lets extra spaces through; a blank line gives no words and returns
        // true without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "click" when words.Length == 2:
                click(words[1]);
                break;
            // TryParse ignores case, so "began" and "Began" both work.
            case "touch" when words.Length == 4 && Enum.TryParse<TouchPhase>(words[1], true, out var phase):
                StandInPlayer.SetTouches(new Touch { phase = phase, position = new Vector2(number(words[2]), number(words[3])) });
                break;
            case "hit" when words.Length == 2:
                hit(words[1]);
                break;
            case "wait" when words.Length == 2:
                // Counting the frame at the end of run, wait gives Math.Round(seconds × 60)
                // frames: "wait 1" runs 59 here plus 1 below, and "wait 0.001" rounds to 0 and
                // runs only the one below.
                for (int i = 1; i < Math.Round(number(words[1]) * 60); i++) StandInPlayer.RunFrame();
                break;
            case "screen":
                foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) print(root, 0);
                break;
            default:
                Console.WriteLine("unknown command: " + line + " (click NAME, touch began|moved|ended|canceled X Y, hit NAME, wait SECONDS, screen, quit)");
                break;
        }
        StandInPlayer.RunFrame();
        return true;
    }

    /// <summary>
    /// Parsing uses the invariant culture, so decimals take a dot; a word that is not a number
    /// throws FormatException, which run does not catch.
    /// </summary>
    static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>The first active Button on an object named name; ignored while a CanvasGroup above it is not interactable.</summary>
    static void click(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
        if (button == null)
        {
            Console.WriteLine("no button " + name);
            return;
        }
        // Checks the button itself and every ancestor up to the root; one non-interactable
        // CanvasGroup anywhere on that path blocks the click.
        for (var t = button.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable)
            {
                Console.WriteLine("click " + name + " ignored: " + t.name + " is not interactable");
                return;
            }
        }
        // A listener that throws is only logged, so the command loop keeps going and the frame
        // still runs.
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>The ball meets the first active object named name with an enabled Collider2D.</summary>
    static void hit(string name)
    {
        var colliders = Object.FindObjectsOfType<Collider2D>();
        var target = colliders.FirstOrDefault(c => c.name == name && c.enabled);
        var ball = colliders.FirstOrDefault(c => c.name == "ball");
        if (target == null || ball == null)
        {
            Console.WriteLine("nothing to hit: " + name);
            return;
        }
        // A trigger gets OnTriggerEnter2D with the ball's Collider2D; a solid collider gets
        // OnCollisionEnter2D with a Collision2D that carries only the ball's gameObject.
        if (target.isTrigger)
            target.gameObject.SendMessage("OnTriggerEnter2D", ball);
        else
            target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = ball.gameObject });
    }

    static void print(Transform t, int depth)
    {
        // An inactive object hides its whole subtree, since the recursion below is never reached.
        if (!t.gameObject.activeSelf) return;
        var line = new string(' ', depth * 2) + t.name + " " + t.localPosition;
        if (t.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
        if (t.GetComponent<Button>() != null) line += " [button]";
        if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) line += " velocity " + body.velocity;
        if (t.GetComponent<Camera>() is Camera camera) line += " background " + camera.backgroundColor + " size " + camera.orthographicSize.ToString("0.00");
        if (t.GetComponent<SkeletonAnimation>()?.AnimationState.GetCurrent(0) is Spine.TrackEntry anim) line += " anim " + anim;
        if (t.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) line += " playing " + audio.clip.name;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) print(t.GetChild(i), depth + 1);
    }
}
