/*
 * Runs the player's typed commands against the objects Host holds and reports the result as text.
 * Run splits a line into words, has Do carry out the action the first word names, and then
 * advances the simulation by one FRAME. A bad argument, a non-number or an overflow becomes a
 * message followed by the help text. Named resolves object names for most commands, and Screen and
 * Show build the text reports of what is on screen or of one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary> The player's input as typed commands, one a line; each runs a frame after it </summary>
public class Commands
{
    /// <summary>
    /// The length of one simulated frame in seconds. wait turns seconds into frames with it: wait 1
    /// is 1 / 0.02 = 50 frames.
    /// </summary>
    public const float FRAME = 0.02f;

    /// <summary>
    /// Printed once at start, and again after any failed or unknown command.
    /// </summary>
    public static string Help = "commands: wait S | touch A B | part A B | crash A V | drive V | click NAME | send OBJECT METHOD [ARG] | screen | show NAME";

    /// <summary> Active objects (or all) named so; a name ending in * stands for every one that starts so </summary>
    static List<GameObject> Named(string name, bool inactiveToo = false)
    {
        bool prefix = name.EndsWith("*");
        string start = name.TrimEnd('*');
        // A bare "*" trims to an empty start, which every name starts with, so it matches all
        // objects. "Cell*" matches "Cell" as well as "CellA".
        return Host.Objects.Where(o => (inactiveToo || o.activeInHierarchy) && (prefix ? o.name.StartsWith(start) : o.name == name)).ToList();
    }

    public string Run(string line)
    {
        // A quoted run yields the text between its quotes, so names with spaces can be given:
        // click "Buy Feed" gives ["click", "Buy Feed"]. "" gives an empty word, and an unclosed
        // quote stays part of its word.
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        // A blank line returns without running a frame.
        if (words.Count == 0) return "";
        string output;
        // Only these three exception types are turned into output. Any other exception leaves Run
        // before the frame is run.
        try { output = Do(words); }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            output = words[0] + ": " + e.Message + "\n" + Help + "\n";
        }
        // The frame runs whether the command succeeded or reported an error.
        Host.RunFrame(FRAME);
        return output;
    }

    string Do(List<string> words)
    {
        // Words are numbered from 0, the command itself. A missing one throws ArgumentException,
        // which Run reports with the help text.
        string arg(int i) => i < words.Count ? words[i] : throw new ArgumentException("missing argument " + i);
        // Parsed with the invariant culture, so "0.5" reads the same in every locale.
        float number(int i) => float.TryParse(arg(i), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float n)
            ? n : throw new FormatException(arg(i) + " is not a number");
        switch (words[0])
        {
            case "wait":
                // Runs one frame fewer than round(S / FRAME), because Run adds the last one. For
                // wait 0.1, round(5) = 5, so 4 frames run here and 1 in Run. A wait of zero or
                // less runs only Run's frame.
                for (int frames = Mathf.RoundToInt(number(1) / FRAME); frames > 1; frames--)
                    Host.RunFrame(FRAME);
                return "";
            case "touch":
            case "part":
                // Every object matched by A meets every object matched by B. With 3 objects
                // matching "Cell*", "touch Traktor Cell*" makes 3 calls.
                List<GameObject> a = Named(arg(1)), b = Named(arg(2));
                // Names the first side that matched nothing, and then nothing is touched or
                // parted.
                if (a.Count == 0 || b.Count == 0) return "no active object " + (a.Count == 0 ? arg(1) : arg(2)) + "\n";
                foreach (GameObject x in a)
                    foreach (GameObject y in b)
                        if (words[0] == "touch") Host.Touch(x, y); else Host.Part(x, y);
                return "";
            case "crash":
                // V is parsed once per matched object, so when no object matches, even a
                // non-number V gives empty output.
                foreach (GameObject x in Named(arg(1)))
                    Host.Crash(x, number(2));
                return "";
            case "drive":
                // Sets the speed of the controller on whatever car playerTransform points at now.
                GameManager.instance.playerTransform.GetComponent<RCCCarControllerV2>().speed = number(1);
                return "";
            case "click":
                // Looks through every object, shown or not, and finds buttons by their object's
                // name. Sorting by !active puts shown buttons first (false before true), so a
                // shown button wins over hidden ones of the same name.
                Button button = Host.Objects.Select(o => o.GetComponent<Button>())
                    .Where(i => i != null && i.name == arg(1)).OrderBy(i => !i.gameObject.activeInHierarchy).FirstOrDefault();
                if (button == null) return "no button " + arg(1) + "\n";
                if (!button.gameObject.activeInHierarchy) return arg(1) + " is not shown\n";
                if (!button.interactable) return arg(1) + " is disabled\n";
                button.onClick.Invoke();
                return "";
            case "send":
                // GameObject.Find sees only active objects, so an inactive target is reported as
                // missing.
                GameObject target = GameObject.Find(arg(1));
                if (target == null) return "no active object " + arg(1) + "\n";
                // ARG is passed as a string, or null when left out. RequireReceiver makes a method
                // that no component has an error instead of being ignored.
                target.SendMessage(arg(2), words.ElementAtOrDefault(3), SendMessageOptions.RequireReceiver);
                return "";
            case "screen":
                return Screen();
            case "show":
                // Unlike touch or crash, show also finds inactive objects.
                List<GameObject> shown = Named(arg(1), true);
                return shown.Count == 0 ? "no object " + arg(1) + "\n" : string.Concat(shown.Select(Show));
            default:
                return Help + "\n";
        }
    }

    /// <summary> The active buttons, then the active texts that are no button's label </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        // Goes through the objects in Host.Objects order.
        foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy))
        {
            Button button = o.GetComponent<Button>();
            Text text = o.GetComponent<Text>();
            // The label is the first Text in the button or its children.
            if (button != null)
                screen.AppendLine("button " + o.name + Label(o.GetComponentInChildren<Text>()) + (button.interactable ? "" : " (disabled)"));
            else if (text != null && (o.transform.parent == null || o.transform.parent.GetComponent<Button>() == null))
                screen.AppendLine("text " + o.name + Label(text));
        }
        return screen.ToString();
    }

    /// <summary>
    /// Newlines are written as \n, so each entry stays on one output line.
    /// </summary>
    static string Label(Text label) => label == null ? "" : ": " + label.text.Replace("\n", "\\n");

    /// <summary> What a player would see of an object: where it is and its parts that change in play </summary>
    static string Show(GameObject o)
    {
        // Only the direct parent's name is prefixed, one level: "Traktor/Trailer active " followed
        // by the world position.
        var line = new StringBuilder((o.transform.parent == null ? "" : o.transform.parent.name + "/") + o.name
            + (o.activeInHierarchy ? " active " : " inactive ") + o.transform.position);
        ParticleSystem particles = o.GetComponent<ParticleSystem>();
        if (particles != null) line.Append(particles.isPlaying ? " particles playing" : " particles stopped");
        Animator animator = o.GetComponent<Animator>();
        // Lists only the animator's bools that are true now.
        if (animator != null) line.Append(" animator:" + string.Concat(animator.trueBoolNames.Select(b => " " + b)));
        Image image = o.GetComponent<Image>();
        // Unity's object-to-bool test is false for a missing or destroyed sprite, clip or body,
        // which is printed as none or nothing.
        if (image != null) line.Append(" sprite " + (image.overrideSprite ? image.overrideSprite.name : "none"));
        ConfigurableJoint joint = o.GetComponent<ConfigurableJoint>();
        if (joint != null) line.Append(" joint holds " + (joint.connectedBody ? joint.connectedBody.name : "nothing"));
        AudioSource audio = o.GetComponent<AudioSource>();
        if (audio != null) line.Append(" clip " + (audio.clip ? audio.clip.name : "none") + (audio.isPlaying ? " playing" : ""));
        return line.AppendLine().ToString();
    }
}
