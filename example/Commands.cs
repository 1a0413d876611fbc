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
    public const float FRAME = 0.02f;

    public static string Help = "commands: wait S | touch A B | part A B | crash A V | drive V | click NAME | send OBJECT METHOD [ARG] | screen";

    /// <summary> Active objects named so; a name ending in * stands for every one that starts so </summary>
    static List<GameObject> Named(string name)
    {
        bool prefix = name.EndsWith("*");
        string start = name.TrimEnd('*');
        return Host.Objects.Where(o => o.activeInHierarchy && (prefix ? o.name.StartsWith(start) : o.name == name)).ToList();
    }

    public string Run(string line)
    {
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        if (words.Count == 0) return "";
        string output = Do(words);
        Host.RunFrame(FRAME);
        return output;
    }

    string Do(List<string> words)
    {
        string arg(int i) => i < words.Count ? words[i] : null;
        float number(int i) => float.Parse(arg(i), System.Globalization.CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                for (int frames = Mathf.RoundToInt(number(1) / FRAME); frames > 1; frames--)
                    Host.RunFrame(FRAME);
                return "";
            case "touch":
            case "part":
                List<GameObject> a = Named(arg(1)), b = Named(arg(2));
                if (a.Count == 0 || b.Count == 0) return "no active object " + (a.Count == 0 ? arg(1) : arg(2)) + "\n";
                foreach (GameObject x in a)
                    foreach (GameObject y in b)
                        if (words[0] == "touch") Host.Touch(x, y); else Host.Part(x, y);
                return "";
            case "crash":
                foreach (GameObject x in Named(arg(1)))
                    Host.Crash(x, number(2));
                return "";
            case "drive":
                GameManager.instance.playerTransform.GetComponent<RCCCarControllerV2>().speed = number(1);
                return "";
            case "click":
                Button button = Host.Objects.Select(o => o.GetComponent<Button>())
                    .Where(i => i != null && i.name == arg(1)).OrderBy(i => !i.gameObject.activeInHierarchy).FirstOrDefault();
                if (button == null) return "no button " + arg(1) + "\n";
                if (!button.gameObject.activeInHierarchy) return arg(1) + " is not shown\n";
                if (!button.interactable) return arg(1) + " is disabled\n";
                button.onClick.Invoke();
                return "";
            case "send":
                GameObject target = GameObject.Find(arg(1));
                if (target == null) return "no active object " + arg(1) + "\n";
                target.SendMessage(arg(2), arg(3), SendMessageOptions.RequireReceiver);
                return "";
            case "screen":
                return Screen();
            default:
                return Help + "\n";
        }
    }

    /// <summary> The active buttons, then the active texts that are no button's label </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (GameObject o in Host.Objects.Where(o => o.activeInHierarchy))
        {
            Button button = o.GetComponent<Button>();
            Text text = o.GetComponent<Text>();
            if (button != null)
                screen.AppendLine("button " + o.name + (button.interactable ? "" : " (disabled)"));
            else if (text != null && (o.transform.parent == null || o.transform.parent.GetComponent<Button>() == null))
                screen.AppendLine("text " + o.name + ": " + text.text.Replace("\n", "\\n"));
        }
        return screen.ToString();
    }
}
