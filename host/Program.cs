// The start: plays the Unity player's part. It builds scene 0, then reads one command a line from
// standard input, runs frames and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Session
{
    /// <summary>
    /// Lines from Engine.Output pile up here while a command runs; Run joins them into its result
    /// and then empties the list, so each command returns only its own events.
    /// </summary>
    List<string> output = new List<string>();
    /// <summary>
    /// Starts empty, and Screen always begins with "screen:", so the first Run always appends the
    /// screen; after that the screen is added only when its text differs from the last one printed.
    /// </summary>
    string lastScreen = "";

    public Session()
    {
        // The hooks must be set before LoadScene(0), because LoadScene writes its "scene:" line
        // through Output and builds the scene through BuildScene; the Frame that follows runs each
        // component's Start.
        Engine.Output = output.Add;
        Engine.BuildScene = Scenes.Build;
        Engine.SceneCount = Scenes.Count;
        Engine.LoadScene(0);
        Engine.Frame();
    }

    public bool Ended { get { return Engine.QuitRequested; } }

    /// <summary>Runs one command and returns what it printed: events as they happened, then the screen if it changed.</summary>
    public string Run(string line)
    {
        // rest is the line after the first word, with inner spaces kept: for "axis Mouse X 0.5",
        // words is [axis, Mouse, X, 0.5] and rest is "Mouse X 0.5".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "wait":
                // Seconds become frames at Time.deltaTime: "wait 1" gives 1 / 0.02 = 50 frames,
                // and "wait 0" rounds to 0, which Math.Max raises to one frame.
                Frames(Math.Max(1, (int)Math.Round(Number(rest) / Time.deltaTime)));
                break;
            case "click":
                GUI.Click(rest);
                Frames(2);
                break;
            case "type":
                // The second word is a number and the text is whatever follows it: "type 2 hello
                // world" passes 2 and "hello world".
                GUI.Type(int.Parse(words[1]), rest.Substring(words[1].Length).TrimStart());
                Frames(2);
                break;
            case "key":
                // Enum.Parse is case-insensitive here, so "key escape" works. The key reads as
                // down during the first frame and as up during the second, because Input.EndFrame
                // clears both sets after each frame.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
                Input.PressKey(key);
                Frames(1);
                Input.ReleaseKey(key);
                Frames(1);
                break;
            case "mouse":
                Input.PressMouseButton(int.Parse(rest));
                Frames(2);
                break;
            case "axis":
                // The axis name is everything before the last space, so names may contain spaces
                // ("Mouse X" and 0.5 in the example above). No frame runs, and the value stays
                // until it is set again, because EndFrame does not clear axes.
                Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(words.Last()));
                break;
            case "look":
                Camera.main.transform.LookAt(Find(rest).transform.position);
                Frames(1);
                break;
            case "move":
                // Needs a name and three numbers; with fewer words the indexing throws
                // IndexOutOfRangeException, which Main reports as an error.
                Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                Frames(1);
                break;
            case "show":
                // One frame runs first, so the object is described as it stands after that frame.
                Frames(1);
                output.Add(Show(Find(rest)));
                break;
            default:
                output.Add("unknown command: " + line);
                break;
        }
        string screen = Screen();
        if (screen != lastScreen)
            output.Add(lastScreen = screen);
        string text = string.Join("\n", output);
        output.Clear();
        return text;
    }

    void Frames(int count)
    {
        // Stops as soon as a frame has requested a quit, so no frames run after the quit.
        for (int i = 0; i < count && !Ended; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale is.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null)
            throw new ArgumentException("no object named " + name);
        return g;
    }

    /// <summary>What the renderer would show: each GUI control, each enabled GUIText, the enabled cameras.</summary>
    public static string Screen()
    {
        var lines = new List<string> { "screen:" };
        // GUI controls come first, then the enabled GUITexts, then the enabled cameras, each in
        // scene-object order.
        lines.AddRange(GUI.Controls.Select(c => "  " + c));
        foreach (GameObject g in Engine.SceneObjects())
        {
            GUIText t = g.GetComponent<GUIText>();
            if (t && t.enabled)
                lines.Add("  text: " + t.text.Replace("\n", "\\n"));
        }
        foreach (GameObject g in Engine.SceneObjects())
        {
            Camera c = g.GetComponent<Camera>();
            if (c && c.enabled)
                lines.Add("  camera: " + g.name);
        }
        return string.Join("\n", lines);
    }

    public static string Show(GameObject g)
    {
        Transform t = g.transform;
        string s = g.name + ": position " + t.position + " scale " + t.lossyScale + " parent " + (t.parent ? t.parent.name : "none");
        Renderer r = g.GetComponent<Renderer>();
        if (r)
            s += " renderer " + (r.enabled ? "on" : "off") + (r.material.mainTexture ? " texture " + r.material.mainTexture.name : "");
        Light l = g.GetComponent<Light>();
        if (l)
            s += " light " + l.intensity.ToString("0.00", CultureInfo.InvariantCulture) + " " + l.color;
        Terrain terrain = g.GetComponent<Terrain>();
        if (terrain)
        {
            TerrainData d = terrain.terrainData;
            // Sums each of three detail layers over the whole terrain. If layer 0 holds four cells
            // of 1 and nothing else, it prints "grass 0: 4".
            for (int layer = 0; layer < 3; layer++)
                s += " grass " + layer + ": " + d.GetDetailLayer(0, 0, d.detailWidth, d.detailHeight, layer).Cast<int>().Sum();
        }
        return s;
    }

    static void Print(string text)
    {
        // Run returns an empty string when a command printed nothing and the screen did not
        // change; skipping it avoids a blank line.
        if (text.Length > 0)
            Console.WriteLine(text);
    }

    static void Main()
    {
        var session = new Session();
        // The first result is written even if it is empty. It holds the "scene: 0" line from the
        // constructor and the first screen.
        Console.WriteLine(session.Run("wait 0"));
        string line;
        // Ends on a quit or at the end of input, whichever comes first.
        while (!session.Ended && (line = Console.ReadLine()) != null)
        {
            try
            {
                Print(session.Run(line));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // The end of input closes the player as a quit does.
        Engine.Output = Console.WriteLine;
        // Quit returns at once if a frame has already quit. Otherwise its OnApplicationQuit
        // messages and its "quit" line reach the console through the Output set just above.
        Application.Quit();
    }
}
