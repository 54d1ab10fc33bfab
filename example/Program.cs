// The start: plays the host for the game's scripts. It loads the Menu, then reads commands a line
// at a time and prints what each one changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Animator parameter names that State reads on every object with an Animator, so each such
    /// object gets one key per name, and an unset one reads False.
    /// </summary>
    static readonly string[] parameters = { "Open", "OpenLevel", "Note", "Loading", "close", "Pause", "Load" };
    /// <summary>
    /// Values that Changes treats as unset for keys that were not there before: False for flags,
    /// the zero vector, empty text, and null for text never set.
    /// </summary>
    static readonly string[] defaults = { "False", "(0, 0, 0)", "", null };

    public static void Main()
    {
        // Appending nothing creates the file when it is missing and keeps whatever an earlier run
        // saved in it.
        File.AppendAllText("PlayerPrefs.txt", "");
        PlayerPrefs.Use("PlayerPrefs.txt");
        Console.Write(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Do(line));
    }

    /// <summary>Loads the Menu and runs a frame; returns the opening state.</summary>
    public static string Start()
    {
        // Frame sets deltaTime to the frame length times timeScale, so a scale left at 0 would
        // give frames in which nothing timed moves.
        Time.timeScale = 1;
        // The builder must be set before Load, which calls it to make the scene; index 0 is Menu
        // and index 1 is Game.
        Engine.buildList = new[] { "Menu", "Game" };
        Engine.build = Scenes.Build;
        Engine.Load("Menu");
        Engine.Frame();
        // Against an empty snapshot every key is new, so only values off their default are
        // printed.
        return Changes(new Dictionary<string, string>());
    }

    /// <summary>Runs one command; returns what changed, or why nothing was done.</summary>
    public static string Do(string line)
    {
        // The snapshot is taken before anything runs, so the reply holds only this command's
        // effects.
        Dictionary<string, string> before = State();
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        // The last word is read with the invariant culture, so 1.5 parses whatever the machine's
        // locale; "hold pushBtn 1.5" gives seconds = 1.5.
        bool timed = w.Length > 1 && float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
        bool hold = w.Length == 3 && w[0] == "hold" && timed;
        if (hold || (w.Length == 2 && w[0] == "click"))
        {
            // Only pushBtn is held; it has no click.
            Button b = Shown<Button>(w[1]);
            // A held button must have no onClick and a clicked one must have one: "click pushBtn"
            // answers is not clicked, and "hold startBtn 1" answers is not held.
            if (b == null || !b.interactable || hold != (b.onClick == null))
                return w[1] + (b == null ? " is no shown button" : !b.interactable ? " is not interactable" : hold ? " is not held" : " is not clicked") + "\n";
            if (hold)
            {
                // The press goes to the player, not the button; Run rounds seconds to whole
                // frames, so 1.5 s is 90 frames with the push held.
                PlayerController p = UnityEngine.Object.FindObjectOfType<PlayerController>();
                p.OnPushDown();
                Engine.Run(seconds);
                p.OnPushUp();
            }
            else
                b.onClick();
            // One more frame lets Update and LateUpdate react, and it runs any scene load that the
            // action asked for.
            Engine.Frame();
        }
        else if (w.Length == 2 && w[0] == "wait" && timed)
            Engine.Run(seconds);
        else if (w.Length == 2 && w[0] == "touch")
        {
            // This is null either way: in the Menu there is no PlayerController, and before a shot
            // there is no body.
            GameObject body = UnityEngine.Object.FindObjectOfType<PlayerController>()?.playerBody;
            Transform target = Shown<Transform>(w[1]);
            if (body == null || target == null)
                return (body == null ? "no body has been thrown" : w[1] + " is no shown object") + "\n";
            // Only the target's own behaviours get OnTriggerEnter, with the body's collider as the
            // other.
            Engine.Touch(target.gameObject, body.GetComponent<Collider>());
            Engine.Frame();
        }
        else
            return "commands: click NAME, hold pushBtn SECONDS, wait SECONDS, touch NAME\n";
        return Changes(before);
    }

    /// <summary>The component T of the first shown object of that name.</summary>
    public static T Shown<T>(string name)
    {
        // Objects hidden themselves or under a hidden parent are skipped; among same-named matches
        // the earliest made wins, and no match gives the default of T.
        return Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>Values changed since before; new ones where not at their default.</summary>
    static string Changes(Dictionary<string, string> before)
    {
        // A key seen before is printed when its value changed, and a new key only when its value
        // is not a default; keys that vanished are not printed.
        return string.Concat(State().Where(kv => before.TryGetValue(kv.Key, out string v) ? v != kv.Value : !defaults.Contains(kv.Value))
            .Select(kv => kv.Key + ": " + kv.Value + "\n"));
    }

    static Dictionary<string, string> State()
    {
        var s = new Dictionary<string, string> { ["scene"] = Engine.scene };
        // Each saved line is split at spaces into key and value; with no file set, /dev/null gives
        // no lines.
        foreach (string[] kv in File.ReadAllLines(PlayerPrefs.file ?? "/dev/null").Select(l => l.Split(' ')))
            s["PlayerPrefs." + kv[0]] = kv[1];
        foreach (GameObject o in Engine.objects)
        {
            // The key is the path from the root, as in gameLayer/pushBtn.
            string k = o.name;
            for (Transform t = o.transform.parent; t != null; t = t.parent)
                k = t.gameObject.name + "/" + k;
            // A repeated path gets one prime per repeat, in creation order: a level's two coins
            // are level0/coin and level0/coin'.
            while (s.ContainsKey(k + ".shown"))
                k += "'";
            // This is the object's own flag, so a child of a hidden panel can still read True.
            s[k + ".shown"] = o.activeSelf.ToString();
            s[k + ".position"] = o.transform.position.ToString();
            s[k + ".turn"] = o.transform.eulerAngles.ToString();
            if (o.GetComponent<Text>() is Text text)
                s[k + ".text"] = text.text;
            if (o.GetComponent<Button>() is Button b)
                s[k + ".interactable"] = b.interactable.ToString();
            if (o.GetComponent<Image>() is Image i)
                s[k + ".fill"] = i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            if (o.GetComponent<Rigidbody>() is Rigidbody r)
                s[k + ".velocity"] = r.velocity.ToString();
            if (o.GetComponent<AudioSource>() is AudioSource a)
                s[k + ".playing"] = a.isPlaying.ToString();
            if (o.GetComponent<Animator>() is Animator anim)
            {
                foreach (string p in parameters)
                    s[k + "." + p] = anim.GetBool(p).ToString();
            }
        }
        return s;
    }
}
