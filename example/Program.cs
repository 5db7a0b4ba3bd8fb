// The start of the game. Unity's player would load the first scene and run its frames; this console
// program does that part and no more: it registers the scenes (Scenes.cs), loads Splash, runs frames
// and turns typed commands into touches and clicks. The game's logic is all in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Help = "commands: frames N | wait S | tap | click NAME [V] | look [NAME] | network off|on | quit";

    /// <summary>
    /// Scenes are registered before LoadLevel(0) so that index 0 exists. After that, each line read
    /// from the console is one command, until the input ends (ReadLine returns null) or "quit" is
    /// typed.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel(0);
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "frames   10" splits into two words and a blank line
            // is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // Each command is echoed in its cleaned form before it runs.
            Console.WriteLine("> " + string.Join(" ", words));
            if (words[0] == "quit")
            {
                break;
            }
            // Any exception is printed and the loop carries on. For example, "frames" with no
            // count, or "frames x", shows an error instead of ending the program.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                Application.RunFrames(int.Parse(words[1]));
                break;
            case "wait":
                double seconds = double.Parse(words[1], CultureInfo.InvariantCulture);
                // The seconds are turned into whole frames of the unscaled frame time and rounded
                // up. With a frame time of 0.02, "wait 1" gives 50 - 0.0001, rounded up to 50. The
                // small subtraction keeps floating error such as 50.0000001 from turning into 51.
                Application.RunFrames((int)Math.Ceiling(seconds / Time.unscaledDeltaTime - 1e-4));
                break;
            case "tap":
                Tap();
                break;
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "look":
                if (words.Length > 1)
                {
                    Look(words[1]);
                }
                else
                {
                    Look();
                }
                break;
            case "network":
                // Any word but "off" makes the network reachable again, not only "on".
                Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    /// <summary>One touch: Input sees it during the next frame, and the full-screen touch area (when up) is hit.</summary>
    static void Tap()
    {
        // The touch is queued on Input first. Then the tap area, if GameObject.Find sees it as
        // active, is clicked as well. One frame then runs so both take effect.
        Input.Tap();
        GameObject area = GameObject.Find("Tap_Area");
        if (area != null)
        {
            UICamera.Click(area);
        }
        Application.RunFrames(1);
    }

    /// <summary>Clicks the active object of that name as NGUI would; a slider is dragged to value.</summary>
    static void Click(string name, string value)
    {
        GameObject go = Found(name);
        if (go == null)
        {
            return;
        }
        // Sliders are checked first: they need a value and are set directly, with no UIButton
        // required.
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            if (value == null)
            {
                Console.WriteLine(name + " is a slider: click " + name + " VALUE (0 to 1)");
                return;
            }
            // The invariant culture makes "0.5" parse the same whatever the machine's locale.
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (go.GetComponent<UIButton>() == null && go.GetComponent<UIEventListener>() == null)
        {
            Console.WriteLine(name + " is not clickable");
            return;
        }
        else if (!UICamera.Click(go))
        {
            Console.WriteLine(name + " is disabled");
            return;
        }
        // One frame runs so the click or the new slider value is processed before the next
        // command.
        Application.RunFrames(1);
    }

    static GameObject Found(string name)
    {
        // GameObject.Find returns only active objects, so a hidden panel's buttons are reported as
        // not found.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object named " + name);
        }
        return go;
    }

    /// <summary>The scene, every shown label, text and bar, the sounds, the open dialog and the buttons that can be clicked.</summary>
    static void Look()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        // Unity's bool conversion treats a destroyed DialogLogic as false, giving a null box.
        GameObject box = DialogLogic._instance ? DialogLogic._instance.dialogBox : null;
        bool dialogOpen = box != null && box.activeInHierarchy;
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            // Labels inside an open dialog are left out here, because the dialog line at the end
            // prints its title and content.
            if (label.enabled && label.text.Length > 0 && !(dialogOpen && Under(label.transform, box)))
            {
                Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
            }
        }
        foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine("  " + text.name + ": " + text.text);
            }
        }
        foreach (UIProgressBar bar in UnityEngine.Object.FindObjectsOfType<UIProgressBar>())
        {
            Console.WriteLine("  " + bar.name + " = " + bar.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            // For each source: the playing clip, marked if it loops, or "silent", then the name of
            // its last one-shot clip.
            Console.WriteLine("  sound " + source.name + ": " + (source.isPlaying ? source.clip.name + (source.loop ? " (loop)" : "") : "silent")
                + ", last one-shot " + (source.lastOneShot ? source.lastOneShot.name : "none"));
        }
        List<string> buttons = new List<string>();
        List<string> answers = new List<string>();
        foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
        {
            // Buttons inside an open dialog are listed as its answers, and all others go on the
            // buttons line.
            string entry = button.name + (button.isEnabled ? "" : " (disabled)");
            (dialogOpen && Under(button.transform, box) ? answers : buttons).Add(entry);
        }
        if (dialogOpen)
        {
            DialogLogic dialog = DialogLogic._instance;
            // The dialog line shows the title, the content with line breaks as " / ", its answer
            // buttons, and the number of queued dialogs when there are any.
            Console.WriteLine("dialog: " + dialog.titleLabel.text + " | " + dialog.contentLabel.text.Replace("\n", " / ")
                + " [" + string.Join(", ", answers) + "]" + (DialogLogic.dialogQueue.Count > 0 ? ", queued: " + DialogLogic.dialogQueue.Count : ""));
        }
        Console.WriteLine("buttons: " + string.Join(", ", buttons));
    }

    /// <summary>Each widget of that object and its children: hidden or not, its sprite, its colour and alpha.</summary>
    static void Look(string name)
    {
        GameObject go = Found(name);
        if (go == null)
        {
            return;
        }
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            // Only UI2DSprite widgets report a sprite; other widgets show colour and alpha alone.
            Sprite sprite = widget is UI2DSprite s ? s.sprite2D : null;
            Color c = widget.color;
            Console.WriteLine("  " + widget.name + (widget.enabled ? "" : " (disabled)") + (widget.gameObject.activeInHierarchy ? "" : " (inactive)")
                + (sprite ? ", sprite " + sprite.name : "")
                + string.Format(CultureInfo.InvariantCulture, ", colour {0:0.00} {1:0.00} {2:0.00}, alpha {3:0.00}", c.r, c.g, c.b, c.a));
        }
    }

    /// <summary>
    /// The walk starts at t itself, so an object counts as under itself. It goes up through the
    /// parents until the root's null parent.
    /// </summary>
    static bool Under(Transform t, GameObject ancestor)
    {
        for (; t != null; t = t.parent)
        {
            if (t.gameObject == ancestor)
            {
                return true;
            }
        }
        return false;
    }
}
