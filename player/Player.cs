// The host's part (Unity is not here): loads "Startup", runs frames of 1/60 s and reads typed commands in place of
// the phone's sensor, touch screen and back key (shared/SCENE.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public const float FrameTime = 1f / 60f;

    static bool quit;

    public static void Main(string[] args)
    {
        // The option is read as "--data DIR", and DIR is turned into an absolute path. If "--data"
        // is the last argument it is ignored and the default data path stays.
        int data = Array.IndexOf(args, "--data");
        if (data >= 0 && data + 1 < args.Length)
        {
            Application.persistentDataPath = Path.GetFullPath(args[data + 1]);
        }
        // The handler is attached before Start, so the flag is set even if quitting is raised
        // while the first frame runs.
        Application.quitting += () => quit = true;
        Start();
        string line;
        // The loop ends at the end of input, when ReadLine returns null, or once the quit flag is
        // set by either path. Each line is one command.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // A failing command is printed and the loop keeps reading. For example, "accel 1 2"
            // has a missing word and "wait abc" is not a number.
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }

    // Registers the scenes, loads the first one and runs its first frame, as Unity does at launch.
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Startup");
        EngineLoop.Frame(FrameTime);
    }

    public static void Execute(string line)
    {
        // With a null separator the line splits on any whitespace, and empty entries are dropped.
        // So "  click   X " gives "click" and "X", and a blank line gives no words and is skipped.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "accel":
                // "accel" needs three numbers. No frame runs here, so the new reading takes effect
                // in the next wait, click or back.
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                break;
            case "wait":
                // "wait" with no number waits one second, which is 60 frames.
                Wait(words.Length > 1 ? Number(words[1]) : 1f);
                break;
            case "click":
                // Click always returns a line, either the result or the reason it did nothing, so
                // every click prints something.
                Console.WriteLine(Click(words[1]));
                break;
            case "back":
                // "back" is one frame with Escape passed as the pressed key.
                EngineLoop.Frame(FrameTime, KeyCode.Escape);
                break;
            case "show":
                // Write is used, not WriteLine, because every line Show builds already ends in a
                // newline.
                Console.Write(Show());
                break;
            case "quit":
                // Setting the flag is enough: Main checks it before reading the next line.
                quit = true;
                break;
            default:
                Console.WriteLine("unknown command: " + words[0] + " (accel X Y Z, wait S, click NAME, back, show, quit)");
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine. "0,5" throws, and Main
    /// prints the error.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Runs the frames of that many seconds, or until the app quits.
    public static void Wait(float seconds)
    {
        // The frame count is seconds / FrameTime, rounded: 0.5 gives 30 frames, 0.01 gives 0.6,
        // which rounds to 1 frame, and 0 or a negative number gives none. The quit flag is checked
        // before each frame, so a quit stops the wait part way.
        for (int frame = 0; frame < Math.Round(seconds / FrameTime) && !quit; frame++)
        {
            EngineLoop.Frame(FrameTime);
        }
    }

    // Taps the active button or toggle whose path ends in the name, as a finger would: in a new frame.
    public static string Click(string name)
    {
        // The search runs after this frame, so it sees whatever objects the frame has switched on
        // or off.
        EngineLoop.Frame(FrameTime);
        // Prefixing "/" makes the name match whole trailing path segments. "CloseButton" matches
        // "MessagePanel/CloseButton", but "seButton" matches nothing. Inactive matches are kept
        // only to tell an absent name from a hidden one.
        List<GameObject> found = EngineLoop.Objects.Where(o => (o.GetComponent<Button>() != null || o.GetComponent<Toggle>() != null) && ("/" + PathOf(o)).EndsWith("/" + name)).ToList();
        List<GameObject> active = found.Where(o => o.activeInHierarchy).ToList();
        // With nothing active, the message depends on whether any match exists at all.
        if (active.Count == 0)
        {
            return found.Count == 0 ? "no button or toggle " + name : name + " is not on the screen";
        }
        // An ambiguous name lists every active path. A longer trailing path, such as
        // "SettingsWindowPanel/CloseButton", picks one.
        if (active.Count > 1)
        {
            return name + " is more than one: " + string.Join(", ", active.Select(PathOf));
        }
        Selectable selectable = active[0].GetComponent<Selectable>();
        // A button that is disabled or not interactable is refused, and nothing is invoked or
        // flipped.
        if (!selectable.enabled || !selectable.interactable)
        {
            return name + " cannot be pressed";
        }
        if (selectable is Toggle toggle)
        {
            // The state printed is read back after the assignment, so it shows what the toggle
            // actually became.
            toggle.isOn = !toggle.isOn;
            return "clicked " + PathOf(active[0]) + ": " + (toggle.isOn ? "on" : "off");
        }
        ((Button)selectable).onClick.Invoke();
        return "clicked " + PathOf(active[0]);
    }

    // What a person would see: open panels, texts, toggles, buttons, lit arrows, the camera, the bubbles, the phone and the labels.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        // Objects are visited in EngineLoop.Objects order, and only active ones count. One object
        // can add several lines; a button with a Text, for example, adds both a text line and a
        // button line.
        foreach (GameObject o in EngineLoop.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = o.GetComponent<Text>();
            Toggle toggle = o.GetComponent<Toggle>();
            Button button = o.GetComponent<Button>();
            Image image = o.GetComponent<Image>();
            Renderer renderer = o.GetComponent<Renderer>();
            // Only root objects count as panels, and only if their name holds "Panel" or "Window".
            // A nested one such as "SettingsWindowPanel/ModePanel" is not listed as a panel.
            if (o.transform.parent == null && (o.name.Contains("Panel") || o.name.Contains("Window")))
            {
                screen.AppendLine("panel " + o.name);
            }
            // A disabled Text is skipped. The relative texts that Scenes creates disabled stay
            // hidden here until something enables them.
            if (text != null && text.enabled)
            {
                screen.AppendLine("text " + PathOf(o) + ": " + text.text.Replace("\n", " "));
            }
            if (toggle != null)
            {
                // Toggles are judged by interactable alone, while buttons also need to be enabled.
                screen.AppendLine("toggle " + PathOf(o) + ": " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " (cannot be pressed)"));
            }
            if (button != null)
            {
                screen.AppendLine("button " + PathOf(o) + (button.enabled && button.interactable ? "" : " (cannot be pressed)"));
            }
            // An arrow counts as lit only when its alpha is above 0.5. AnglePanel builds the
            // arrows with an alpha below that, so they start unlit.
            if (image != null && o.name.EndsWith("DirImage") && image.color.a > 0.5f)
            {
                screen.AppendLine("arrow " + PathOf(o) + ": lit");
            }
            if (o.GetComponent<Camera>() != null)
            {
                screen.AppendLine("camera: " + o.name);
            }
            // Every object with a Renderer is reported as a bubble. In the BubbleLevel scene these
            // are Bubble and VerticalBubble.
            if (renderer != null)
            {
                screen.AppendLine("bubble " + o.name + ": position " + o.transform.position + ", colour " + renderer.material.color);
            }
            if (o.GetComponent<Animator>() != null)
            {
                screen.AppendLine("phone: " + (o.GetComponent<Animator>().stateName ?? "none"));
            }
        }
        // Labels come after all objects, in the order GUI.Labels holds them.
        foreach (string label in GUI.Labels)
        {
            screen.AppendLine("label: " + label);
        }
        return screen.ToString();
    }

    /// <summary>
    /// The path is built recursively from the root down and joined by "/", for example
    /// "SettingsWindowPanel/ModePanel/DegToggle". Siblings with the same name get the same path.
    /// </summary>
    public static string PathOf(GameObject o)
    {
        return o.transform.parent == null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;
    }
}
