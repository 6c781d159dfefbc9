// The host: plays the engine's part. It registers the scenes and prefabs, loads the first scene
// (named on the command line, "Intro" by default), then runs one command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Fills Engine.Scenes by name before any scene is loaded.
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Intro");
        string line;
        // The loop ends when the engine asks to quit, when input runs out (ReadLine gives null) or
        // when Run returns false for "quit"; the exit code is 0 in each case.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Run(line))
                break;
        }
        return 0;
    }

    /// <summary>
    /// Runs one command of the host; false for "quit".
    /// </summary>
    public static bool Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces between words are harmless, and a
        // blank line has no entries and is skipped. A missing argument or a malformed number
        // throws out of Run.
        string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return true;
        switch (a[0])
        {
            case "wait": Engine.Wait(F(a[1])); break;
            case "frames": Engine.Frames(int.Parse(a[1])); break;
            // A click presses and releases within two frames: button 0 for "click", button 1 for
            // "rclick".
            case "click": Press(0, F(a[1]), F(a[2])); break;
            case "rclick": Press(1, F(a[1]), F(a[2])); break;
            case "down": Input.SetMouse(F(a[1]), F(a[2])); Input.SetMouseButton(0, true); Engine.Frame(); break;
            case "move": Input.SetMouse(F(a[1]), F(a[2])); Engine.Frame(); break;
            case "up": Input.SetMouse(F(a[1]), F(a[2])); Input.SetMouseButton(0, false); Engine.Frame(); break;
            case "touch":
                // Any phase word other than "begin" or "move" becomes Ended.
                TouchPhase phase = a[1] == "begin" ? TouchPhase.Began : a[1] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                Input.AddTouch(int.Parse(a[2]), phase, F(a[3]), F(a[4]));
                Engine.Frame();
                break;
            // The key name is matched case-insensitively, so "key escape" and "key Escape" both
            // resolve to KeyCode.Escape.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Engine.Frame(); break;
            // Substring(5) cuts "type " from the trimmed line, keeping inner spaces that the split
            // would lose: "type a  b" types "a  b".
            case "type": Input.TypeText(line.Trim().Substring(5)); Engine.Frame(); break;
            case "scene": Engine.LoadScene(a[1]); break;
            case "screen":
                foreach (string s in Engine.Screen())
                    Engine.Out.WriteLine(s);
                break;
            case "quit": return false;
            default: Engine.Out.WriteLine("Unknown command: " + line); break;
        }
        return true;
    }

    /// <summary>
    /// The first frame sees the button held down and the second sees it released.
    /// </summary>
    private static void Press(int button, float x, float y)
    {
        Input.SetMouse(x, y);
        Input.SetMouseButton(button, true);
        Engine.Frame();
        Input.SetMouseButton(button, false);
        Engine.Frame();
    }

    /// <summary>
    /// Invariant culture makes "12.5" parse the same on every machine locale.
    /// </summary>
    private static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
