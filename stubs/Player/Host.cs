// Stand-in for the Unity player's screen and touch: the console commands, applied between frames of the loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
    double next;

    public Host(string dataDir)
    {
        Engine.Reset(dataDir);
    }

    public bool Done
    {
        get { return Engine.quit; }
    }

    // Builds the start scene: one GameObject "Launcher" with the game's Launcher component. False while there is none.
    public bool Start()
    {
        var launcher = Type.GetType("Launcher, Assembly-CSharp");
        if (launcher == null)
            return false;
        Engine.AddComponent(new GameObject("Launcher"), launcher);
        return true;
    }

    // One frame, paced at Application.targetFrameRate.
    internal void Frame()
    {
        // A targetFrameRate of 0 or less paces frames at 60 here, where Unity uses a platform
        // default instead.
        int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
        double wait = next - clock.Elapsed.TotalSeconds;
        if (wait > 0)
            Thread.Sleep(TimeSpan.FromSeconds(wait));
        next = Math.Max(next, clock.Elapsed.TotalSeconds) + 1.0 / rate;
        Engine.Step();
    }

    // Runs one console command, then a frame; returns what the command prints.
    public string Do(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        string said = "";
        try
        {
            switch (words[0])
            {
                case "screen":
                    Frame();
                    return Show();
                case "wait":
                    float end = Time.time + float.Parse(arg, CultureInfo.InvariantCulture);
                    do
                        Frame();
                    while (Time.time < end && !Done);
                    return "";
                case "quit":
                    Engine.quit = true;
                    return "";
                case "key":
                    Engine.keysPending.Add(arg.ToLowerInvariant());
                    break;
                case "click":
                    said = Click(arg);
                    break;
                case "type":
                    said = TypeIn(arg);
                    break;
                case "toggle":
                    said = SetToggle(arg);
                    break;
                default:
                    return "unknown command: " + words[0];
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Frame();
        return said;
    }

    string Click(string path)
    {
        var go = Lookup(path);
        if (go == null)
            return "no object: " + path;
        if (!go.activeInHierarchy)
            return "not shown: " + path;
        Engine.StartNew();
        Engine.Click(go);
        return "";
    }

    string TypeIn(string arg)
    {
        var words = arg.Split(' ', 2);
        var field = Lookup(words[0])?.GetComponent<InputField>();
        if (field == null)
            return "no input field: " + words[0];
        Engine.StartNew();
        // The end-edit event is raised by hand right after the text is set, because Unity raises
        // it only when the field loses focus or the edit is submitted.
        field.text = words.Length > 1 ? words[1] : "";
        field.onEndEdit.Invoke(field.text);
        return "";
    }

    string SetToggle(string arg)
    {
        var words = arg.Split(' ');
        var toggle = Lookup(words[0])?.GetComponent<Toggle>();
        if (toggle == null)
            return "no toggle: " + words[0];
        if (toggle.isOn != (words.Last() == "on"))
            return Click(words[0]);
        return "";
    }

    // PATH: names from the root joined by '/'; Name#N is the N-th (from 0) of the same-named siblings. Creates nothing.
    GameObject Lookup(string path)
    {
        IEnumerable<Transform> level = Engine.roots.Select(g => g.transform);
        Transform found = null;
        foreach (var part in path.Split('/'))
        {
            int hash = part.LastIndexOf('#'), n = 0;
            string name = hash >= 0 && int.TryParse(part.Substring(hash + 1), out n) ? part.Substring(0, hash) : part;
            found = level.Where(t => t.name == name).Skip(n).FirstOrDefault();
            if (found == null)
                return null;
            level = found.children;
        }
        return found?.gameObject;
    }

    string Show()
    {
        var sb = new StringBuilder();
        Walk(Engine.roots.Select(g => g.transform).ToList(), "", sb);
        return sb.ToString().TrimEnd('\n');
    }

    static void Walk(List<Transform> level, string prefix, StringBuilder sb)
    {
        for (int i = 0; i < level.Count; i++)
        {
            var t = level[i];
            if (!t.gameObject.activeInHierarchy)
                continue;
            int n = level.Take(i).Count(s => s.name == t.name);
            string path = prefix + t.name + (n > 0 ? "#" + n : "");
            string shown = Shows(t.gameObject);
            if (shown.Length > 0)
                sb.Append(path).Append(": ").Append(shown.Replace("\n", "\\n")).Append('\n');
            Walk(t.children, path + "/", sb);
        }
    }

    static string Shows(GameObject go)
    {
        var parts = new List<string>();
        var on = go.components.Where(c => !(c is Behaviour b) || b.enabled).ToList();
        string text = on.OfType<Text>().Select(x => x.text).FirstOrDefault(s => s.Length > 0);
        if (on.Any(c => c is Button b ? b.interactable : !(c is Selectable) && (c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler)))
            parts.Add("[button]" + (text == null ? " " + Label(go.transform) : "").TrimEnd());
        parts.AddRange(on.OfType<Toggle>().Select(x => x.isOn ? "[on]" : "[off]"));
        parts.AddRange(on.OfType<InputField>().Select(x => "[input] " + x.text));
        if (text != null)
            parts.Add(text);
        parts.AddRange(on.OfType<Image>().Where(x => x.sprite).Select(x => "[image] " + x.sprite.name));
        return string.Join(" ", parts);
    }

    // The first text shown inside a button, as its label.
    static string Label(Transform t)
    {
        foreach (var c in t.children.Where(c => c.gameObject.activeSelf))
        {
            var text = c.GetComponents<Text>().Where(x => x.enabled).Select(x => x.text).FirstOrDefault(s => s.Length > 0) ?? Label(c);
            if (text.Length > 0)
                return text;
        }
        return "";
    }
}
