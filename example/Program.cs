// The start: does what the Unity player and the device do around the game's scripts. Registers the scenes,
// loads "Home", runs frames and reads host events from standard input, one a line.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene("Home");
        Host.Run(3f);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) { continue; }
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") { break; }
            Run(words);
        }
    }

    /// <summary>
    /// The first word picks the command. The second word, when present, is looked up as an object
    /// name for every command, including drag and wait, which read it as a number and ignore the
    /// lookup.
    /// </summary>
    private static void Run(string[] words)
    {
        GameObject target = words.Length > 1 ? Host.Find(words[1]) : null;
        switch (words[0])
        {
            case "click":
                // Prints "cannot click" both when no object has that name and when Host.Click
                // returns false.
                Console.WriteLine(target != null && Host.Click(target) ? "clicked " + words[1] : "cannot click " + words[1]);
                break;
            case "key":
                // Any key command presses Escape; words after "key" are ignored.
                Host.PressKey(KeyCode.Escape);
                break;
            case "drag":
                // Takes four numbers, the from x and y and then the to x and y, with z always 0.
                // They are parsed with the current culture.
                Host.Drag(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f), new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0f));
                break;
            case "wait":
                // Parses with the invariant culture, so "0.5" reads the same whatever the
                // machine's locale.
                Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "send":
                if (target == null) { Console.WriteLine("no object " + words[1]); break; }
                // The third word names what to call. Words from the fourth on are joined with
                // single spaces into one argument, or null when there are none: "send Ask4Rate
                // setActivated true" passes "true".
                List<object> results = Host.Send(target, words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
                if (results == null) { Console.WriteLine("cannot send " + string.Join(" ", words, 2, words.Length - 2)); break; }
                foreach (object result in results)
                {
                    // Null entries in the results are skipped, so only non-null values are
                    // printed.
                    if (result != null) { Console.WriteLine("returned " + result); }
                }
                // One more Step after a successful send lets the call's effects take hold before
                // the next command.
                Host.Step();
                break;
            case "hit":
                // The third word is the damage, or "-" for a bullet without PlayerBullet; see
                // Scenes.Hit.
                Console.WriteLine(target != null && Scenes.Hit(target, words[2]) ? "hit " + words[1] : "missed " + words[1]);
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    /// <summary>Whether NGUI would draw it: on screen (600 x 1000 around the centre) and not faded out, the
    /// alpha of the widgets above it counting.</summary>
    private static bool Visible(GameObject go)
    {
        Vector3 p = go.transform.position;
        float alpha = 1f;
        // Walks from the object itself up to the root and multiplies every UIWidget alpha on the
        // way; levels without a widget count as 1. A title at alpha 1 under a parent at 0 gives 0,
        // so it is hidden.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIWidget widget = t.GetComponent<UIWidget>();
            if (widget != null) { alpha *= widget.alpha; }
        }
        // The bounds are strict, so x = 300 is already off screen. A stage slid to x = 600 by its
        // transition falls outside them.
        return go.activeInHierarchy && Mathf.Abs(p.x) < 300f && Mathf.Abs(p.y) < 500f && alpha > 0f;
    }

    /// <summary>Prints the visible UI: the scene, the banner, active labels and buttons.</summary>
    public static void Look()
    {
        // PluginScript.Instance comes from Common, which both scenes build, so it is set in Home
        // and in Game.
        Console.WriteLine("scene " + Application.loadedLevelName + ", banner " + (PluginScript.Instance.pubShown[0] ? "shown" : "hidden"));
        foreach (GameObject go in Host.Objects())
        {
            if (!Visible(go)) { continue; }
            UILabel label = go.GetComponent<UILabel>();
            MenuButton button = go.GetComponent<MenuButton>();
            LevelStar star = go.GetComponent<LevelStar>();
            // Reports lit or unlit from the lit child's activeSelf, whatever that child's own
            // visibility.
            if (star != null) { Console.WriteLine("  star " + go.name + (star.lit.activeSelf ? " lit" : " unlit")); }
            if (button != null)
            {
                // Scenes.Button gives every MenuButton it builds a BoxCollider2D. Its enabled flag
                // is read as whether the button takes clicks.
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                Console.WriteLine("  button " + go.name + (box.enabled ? " (takes clicks)" : ""));
            }
            else if (label != null && label.text != string.Empty)
            {
                // A button's caption is printed through its own "_Label" child object, because the
                // else branch skips labels that sit on a button object.
                Console.WriteLine("  label " + go.name + ": " + label.text);
            }
        }
    }
}
