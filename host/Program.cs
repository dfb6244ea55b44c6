// The start: a console stand-in for the Unity player running Central Bark (see DESIGN.md "The start").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using dranevel.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Registers the scenes, loads "Loading", then steps frames and plays the commands typed on standard input.
/// </summary>
public static class Program
{
    private const int FramesPerSecond = 30;

    /// <summary>Frames stepped after each command so that its effects show.</summary>
    private const int SettleFrames = 5;

    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        // Cheat mode must be set before Start, because building the street reads it.
        StreetScene.CheatMode = args.Contains("--cheats");
        // A "--data" with no folder after it, or no "--data" at all, falls back to ".centralbark"
        // in the user's home folder.
        Start(data >= 0 && data + 1 < args.Length
            ? args[data + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".centralbark"));
        string line;
        // Reading stops at the end of input, or when Play returns false for "quit"; either way the
        // host then quits.
        while ((line = Console.ReadLine()) != null && Play(line.Trim()))
        {
        }
        UnityHost.Quit();
    }

    /// <summary>
    /// Sets the game's folders, registers its scenes and loads "Loading", which shows for a second while it loads the
    /// street; another second passes, so that the HUD has slid in.
    /// </summary>
    public static void Start(string data)
    {
        UnityHost.SetResourcesFolder(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"));
        UnityHost.SetDataFolder(data);
        UnityHost.RegisterScene("Loading", StreetScene.BuildLoading);
        UnityHost.RegisterScene("Street_Expanded", () => new StreetScene().Build());
        SceneManager.LoadScene("Loading");
        // Two seconds at 30 frames a second is 60 frames.
        Step(2 * FramesPerSecond);
    }

    /// <summary>Plays one command, then lets a few frames pass; false on quit.</summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The rest of the line after the first word keeps its inner spaces, so "tap Buy Item"
        // reaches a name with a space in it.
        string rest = words.Length > 1 ? line.Substring(words[0].Length).Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "":
                break;
            case "tap":
                Tap(rest);
                break;
            case "slide":
                // The name is the second word and the value the third. The value is parsed with
                // the invariant culture, so "0.5" reads the same in every locale.
                Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The key name is matched without regard to case.
                UnityHost.PressKey(Enum.Parse<KeyCode>(rest, true));
                Step(1);
                break;
            case "drag":
                // A drag takes four numbers: from x, from y, to x, to y, in screen pixels.
                float[] p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Drag(new Vector3(p[0], p[1], 0), new Vector3(p[2], p[3], 0));
                break;
            case "wait":
                // The wait is given in seconds and rounded to whole frames: "wait 1.5" steps 45
                // frames, and "wait 0.01" steps none before the settle.
                Step((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * FramesPerSecond));
                break;
            case "pause":
            case "resume":
                UnityHost.Pause(words[0] == "pause");
                break;
            case "show":
                Show(rest);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
        // Every command, including blank lines and unknown words, is followed by 5 frames (1/6 s),
        // so its effects show before the next line is read.
        Step(SettleFrames);
        return true;
    }

    private static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // Each frame advances a fixed 1/30 s, so a run of the same commands sees the same time
            // whatever the wall clock does.
            UnityHost.Step(1f / FramesPerSecond);
        }
    }

    /// <summary>A finger on the button: pressed for a frame, then released as the Button is clicked.</summary>
    private static void Tap(string name)
    {
        if (Reach(name) is Button button)
        {
            UnityHost.SetMouse(button.transform.position, true);
            Step(1);
            UnityHost.SetMouse(button.transform.position, false);
            // The click is invoked directly once the mouse is up; the press frame before it only
            // lets the pressed state show.
            button.onClick.Invoke();
            Step(1);
        }
    }

    /// <summary>A finger on the slider, moving it to the value (kept in a slider's range, 0..1), then lifted.</summary>
    private static void Slide(string name, float value)
    {
        if (Reach(name) is Slider slider)
        {
            UnityHost.SetMouse(slider.transform.position, true);
            // The value is clamped to 0..1 whatever the slider's own range, and it is set while
            // the mouse is down.
            slider.value = Math.Clamp(value, 0f, 1f);
            Step(1);
            UnityHost.SetMouse(slider.transform.position, false);
            Step(1);
        }
    }

    /// <summary>
    /// What a finger can press among the objects of that name: an interactable control on the screen, a visible one
    /// first, then the front-most (drawn last); says so when there is none.
    /// </summary>
    private static Selectable Reach(string name)
    {
        List<Transform> named = Active(StreetScene.Root).Where(t => t.name == name).ToList();
        // Only objects whose position lies on the screen and whose Selectable is interactable can
        // be pressed.
        List<Selectable> pressable = named.Where(t => OnScreen(t.position)).Select(t => t.GetComponent<Selectable>())
            .Where(s => s != null && s.interactable).ToList();
        // An object with no Image counts as visible, because the null alpha is not equal to 0.
        // Depth-first order puts later siblings last, and those are drawn last, so LastOrDefault
        // picks the front-most.
        Selectable front = pressable.LastOrDefault(s => s.GetComponent<Image>()?.color.a != 0) ?? pressable.LastOrDefault();
        if (front == null)
        {
            // This tells apart a name that matches no active object from one that matches only
            // objects off screen or not pressable.
            Console.WriteLine(named.Count == 0 ? "No active object named " + name : "Can't tap " + name);
        }
        return front;
    }

    private static bool OnScreen(Vector3 p)
    {
        // The edges count as on the screen; positions are screen pixels from the bottom left
        // corner.
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    /// <summary>
    /// The mouse held and moved 8 pixels a frame, as a finger moves (the street re-bases its drag on the first move,
    /// losing that move); the street under it gets the drags its EventTrigger would send when no menu covers it (the
    /// subway's when it is the street in view).
    /// </summary>
    private static void Drag(Vector3 from, Vector3 to)
    {
        // Moves are 8 pixels long, rounded up, and there is at least one: a 100-pixel drag makes
        // 13 moves, and a zero-length drag still makes one.
        int moves = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(from, to) / 8f));
        UnityHost.SetMouse(from, true);
        // The mouse is held still for a frame before it moves, so the first move is the one the
        // street re-bases on, and the rest carry the drag.
        Step(1);
        for (int i = 1; i <= moves; i++)
        {
            UnityHost.SetMouse(Vector3.Lerp(from, to, i / (float)moves), true);
            StreetManagerView street = StreetManagerView.Instance;
            if (street && street.MenuCheck())
            {
                // The subway counts as the street in view while UnderStreet's local y is above
                // minus half the screen height, for example above -960 on a screen 1920 pixels
                // high.
                bool lower = street.UnderStreet.transform.localPosition.y > -Screen.height / 2f;
                // An exception from HandleDrag is printed and the drag goes on, so one failing
                // frame does not end the session.
                try
                {
                    street.HandleDrag(lower);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: " + e);
                }
            }
            Step(1);
        }
        UnityHost.SetMouse(to, false);
        Step(1);
    }

    /// <summary>
    /// No name: the open views. A name: the front-most such object's active subtree with texts, sprites, buttons and
    /// sliders, marking what is off the screen.
    /// </summary>
    private static void Show(string name)
    {
        if (name == "")
        {
            Console.WriteLine("Open views: " + string.Join(", ",
                Active(StreetScene.Root).Where(t => t.GetComponent<UIView>() != null).Select(t => t.name)));
            return;
        }
        // Unlike Reach, this takes the front-most active object of that name even when it is off
        // the screen or cannot be pressed.
        Transform found = Active(StreetScene.Root).LastOrDefault(t => t.name == name);
        if (found == null)
        {
            Console.WriteLine("No active object named " + name);
            return;
        }
        Print(found, "");
    }

    private static void Print(Transform t, string indent)
    {
        string line = indent + t.name;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Button button = t.GetComponent<Button>();
        Slider slider = t.GetComponent<Slider>();
        if (text != null)
        {
            line += " \"" + text.text + "\"";
        }
        if (image != null && image.enabled && image.sprite != null)
        {
            line += " <" + image.sprite.name + ">";
        }
        if (button != null)
        {
            line += button.interactable ? " [button]" : " [button, off]";
        }
        if (slider != null)
        {
            line += " [slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]";
        }
        if (!OnScreen(t.position))
        {
            line += " (off screen)";
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            // The found object is active in the hierarchy, so a child that is active itself is
            // active in the hierarchy too.
            if (t.GetChild(i).gameObject.activeSelf)
            {
                Print(t.GetChild(i), indent + "  ");
            }
        }
    }

    /// <summary>The active objects of the tree, depth-first.</summary>
    private static IEnumerable<Transform> Active(Transform t)
    {
        // An inactive object hides its whole subtree, just as deactivating it hides its children.
        if (!t.gameObject.activeInHierarchy)
        {
            yield break;
        }
        yield return t;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (Transform child in Active(t.GetChild(i)))
            {
                yield return child;
            }
        }
    }
}
