// The console player: takes the commands a person types in place of the scene's buttons, sliders
// and keys, and runs frames. The start reads them from standard input; the tests call Execute.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>Runs one command line: call, slide, key, wait or show.</summary>
    public static void Execute(string line)
    {
        // Splitting on a null separator array splits on any whitespace, and RemoveEmptyEntries
        // drops the gaps, so "  wait   0.5 " gives ["wait", "0.5"]; a blank line gives no words
        // and does nothing.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "call":
                // A missing path or method word throws IndexOutOfRangeException, which Program
                // catches and reports; the optional fourth word goes through Parse, so "call
                // Main_t/Main/jumao m 3" passes the int 3.
                Call(Find(words[1]), words[2], words.Length > 3 ? Parse(words[3]) : null);
                break;
            case "slide":
                // The invariant culture reads "0.5" the same on any machine locale.
                Slide(Find(words[1]), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Enum.Parse matches the KeyCode name case-sensitively and throws on an unknown
                // name.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Input.Press(key);
                // The key is held for the given seconds, or for Engine.FrameTime without one;
                // after the release one more frame runs through Engine.Frame.
                Engine.Run(words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : Engine.FrameTime);
                Input.Release(key);
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                // With a path, positions are printed as well and the given path is the printed
                // prefix; without one, every root is printed by its name, without positions.
                if (words.Length > 1) Show(Find(words[1]).transform, words[1], true);
                else foreach (GameObject root in Engine.Roots.ToArray()) Show(root.transform, root.name, false);
                break;
            default:
                // An unknown command is reported on Errors, not thrown, so later lines still run.
                Engine.Errors.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>An object by its path from a root, "Main_t/Main/jumao".</summary>
    public static GameObject Find(string path)
    {
        // The count of 2 splits only at the first slash: "Main_t/Main/jumao" gives the root
        // "Main_t" and "Main/jumao", which Transform.Find resolves as a relative path.
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = Engine.Roots.FirstOrDefault(r => r.name == parts[0]);
        Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
        // Both a missing root and a missing child end up here.
        if (t == null) throw new ArgumentException("no object at " + path);
        return t.gameObject;
    }

    /// <summary>Invokes the public method of that name on the object's component that has it.</summary>
    public static void Call(GameObject target, string method, object argument = null)
    {
        // includeInactive finds scripts on an inactive object too, and the filter keeps only those
        // on the target itself, not on its children.
        foreach (MonoBehaviour script in target.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == target))
        {
            // The first search wants one parameter with an argument and none without; the fallback
            // takes a method whose parameters are all optional. For "call x foo 3" and foo(int a =
            // 1, int b = 2), only the fallback matches.
            MethodInfo mi = script.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1))
                ?? script.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().All(p => p.IsOptional));
            // The first script with a match wins, and later scripts are not tried.
            if (mi == null) continue;
            // Without an argument each parameter takes its default; with one, every parameter gets
            // the argument converted to its type, so foo above gets (3, 3), and an int 3 passed to
            // a float parameter becomes 3f.
            object[] args = mi.GetParameters().Select(p => argument == null ? p.DefaultValue : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try { mi.Invoke(script, args); }
            catch (TargetInvocationException e) { Engine.Errors.WriteLine(e.InnerException); }
            return;
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    /// <summary>Sets a slider as a drag would and runs the handler the scene wires to it.</summary>
    public static void Slide(GameObject target, float value)
    {
        target.GetComponent<Slider>().value = value;
        // Only these two slider names get a handler call. "music" passes the new value to
        // musicValue, and "yinyue" calls yinlianggaibian with no argument; any other slider only
        // has its value set.
        if (target.name == "music") Call(GameObject.Find("Main_t").transform.Find("Main/Canvas/shezhi").gameObject, "musicValue", value);
        if (target.name == "yinyue") Call(GameObject.Find("Tanqiu_t").transform.Find("Tanqiu/mao").gameObject, "yinlianggaibian");
    }

    /// <summary>
    /// Int is tried first, so "3" stays an int, "0.5" becomes a float and "abc" stays a string.
    /// </summary>
    static object Parse(string word)
    {
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return word;
    }

    static void Show(Transform t, string path, bool positions)
    {
        // An inactive object is skipped together with all of its children.
        if (!t.gameObject.activeInHierarchy) return;
        // The cast to Vector2 drops z.
        if (positions) Engine.Output.WriteLine(path + " @ " + (Vector2)t.position);
        Text text = t.GetComponent<Text>();
        if (text != null) Engine.Output.WriteLine(path + " = " + text.text);
        Slider slider = t.GetComponent<Slider>();
        // The value is rounded to three places, so 0.66666 prints as 0.667.
        if (slider != null) Engine.Output.WriteLine(path + " = " + Math.Round(slider.value, 3).ToString(CultureInfo.InvariantCulture));
        // The walk is depth first in child order, and each child's path is its parent's path plus
        // "/" and its own name.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), path + "/" + t.GetChild(i).name, positions);
    }
}
