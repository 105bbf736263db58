/*
 * Builds the scene named by the first two arguments, then reads standard input a line at a time
 * until it ends. Each line is split on spaces and handed to command, which works on the live
 * objects. Any exception from a command is printed as its message, and the loop goes on. Frames
 * advance only through wait. Whenever a command leaves a level load pending, wait(0) runs one
 * frame so that the load happens.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

// The host's part: loads the scene its arguments name, then takes the player's commands, one a line,
// until input ends.
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Load(args.ElementAtOrDefault(0), args.ElementAtOrDefault(1));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w.Length > 0)
                    command(w);
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
            // A click that loads a level is done at the end of its frame.
            if (Application.pending != null)
                wait(0);
        }
    }

    /// <summary>
    /// Runs seconds / Time.deltaTime frames, rounded, with at least one: wait 1 is 50 frames at
    /// 0.02 s, and wait 0 is one frame. Run returns true when a level loads. A level loaded by the
    /// game is only cleared, so Menu gets a note on how to build a scene again.
    /// </summary>
    static void wait(float seconds)
    {
        if (Engine.Run(seconds) && Application.loadedLevelName == "Menu")
            Console.WriteLine("level Menu loaded: no menu scene is in the files; type load Inventory gem|food|skill or load Moba");
    }

    // The newest active object of that name, as cards can share one.
    static GameObject find(string name)
    {
        GameObject g = Engine.objects.LastOrDefault(x => x.name == name && x.activeInHierarchy);
        if (g == null)
            Console.WriteLine("no active object " + name);
        return g;
    }

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses the same under any system locale.
    /// </summary>
    static float number(string w) => float.Parse(w, CultureInfo.InvariantCulture);

    static void command(string[] w)
    {
        string a1 = w.ElementAtOrDefault(1), a2 = w.ElementAtOrDefault(2), a3 = w.ElementAtOrDefault(3);
        GameObject g;
        switch (w[0])
        {
            case "load":
                Scenes.Load(a1, a2);
                break;
            case "wait":
                wait(number(a1));
                break;
            case "click":
                // The third word is the message argument: an int when it parses as one, the word
                // itself otherwise, and null when it is missing. For example, click X f 3 calls
                // f(3) on every component of X that has f.
                if ((g = find(a1)) != null)
                    g.SendMessage(a2, a3 == null ? null : int.TryParse(a3, out int n) ? n : a3);
                break;
            case "drop":
                GameObject card = find(a1), zone = find(a2);
                // A named object with no IDropHandler is reported. A missing card or zone was
                // already reported by find, and then nothing is dropped.
                if (zone != null && zone.GetComponent<IDropHandler>() == null)
                    Console.WriteLine(a2 + " is no zone");
                else if (card != null && zone != null)
                    zone.GetComponent<IDropHandler>().OnDrop(new PointerEventData { pointerDrag = card });
                break;
            case "drag":
                // Moves the mouse by the offset and holds the button for exactly one frame, since
                // Run rounds deltaTime to one frame. A script reading the mouse delta while the
                // button is down sees that offset on that frame.
                Input.mousePosition = Input.mousePosition + new Vector3(number(a1), number(a2), 0);
                Input.mouse_down = true;
                wait(Time.deltaTime);
                Input.mouse_down = false;
                break;
            case "axis":
                Input.axes[a1] = number(a2);
                break;
            case "set":
                FieldInfo f = null;
                // The lambda leaves in f the field it matched, on the first component that has a
                // public field of that name, Transform included. Enum fields parse by name; others
                // go through Convert.ChangeType with the invariant culture, as in set invo
                // can_sell false.
                Component c = (g = find(a1)) == null ? null : g.components.FirstOrDefault(x => (f = x.GetType().GetField(a2)) != null);
                if (c == null)
                    Console.WriteLine("no field " + a2);
                else
                    f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, a3) : Convert.ChangeType(a3, f.FieldType, CultureInfo.InvariantCulture));
                break;
            case "show":
                // The words after show are joined back, so names with spaces work. With no words,
                // the root objects are listed instead.
                if ((a1 = string.Join(" ", w.Skip(1))) == "")
                    foreach (GameObject r in Engine.objects.Where(x => x.transform.parent == null))
                        Console.WriteLine(r.name + (r.activeSelf ? " " : " (inactive) ") + r.transform.position);
                else if ((g = find(a1)) != null)
                {
                    Console.WriteLine(g.name + (g.activeSelf ? " " : " (inactive) ") + g.transform.position + " " + g.transform.eulerAngles);
                    foreach (Transform t in g.transform.children)
                        Console.WriteLine("  child " + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
                    // Skip(1) leaves out the Transform, which is always components[0] and whose
                    // position and angles are printed above.
                    foreach (Component x in g.components.Skip(1))
                        Console.WriteLine("  " + x.GetType().Name + ": " + fields(x));
                }
                break;
            default:
                Console.WriteLine("commands: load, wait, click, drop, drag, axis, set, show");
                break;
        }
    }

    static string fields(object o) => string.Join(" ", o.GetType().GetFields().Select(f => f.Name + "=" + text(f.GetValue(o))));

    /// <summary>
    /// Formats a value for show by recursion. A Unity object gives its ToString, or null once
    /// destroyed, through its == operator. Strings are tested before IEnumerable because a string
    /// is one. Collections print as [a, b], other class instances as {field=value}, and structs
    /// through ToString.
    /// </summary>
    static string text(object v) =>
        v is UnityEngine.Object o ? (o == null ? "null" : o.ToString())
        : v is string || v == null ? v as string ?? "null"
        : v is IEnumerable e ? "[" + string.Join(", ", e.Cast<object>().Select(text)) + "]"
        : v.GetType().IsClass ? "{" + fields(v) + "}"
        : v.ToString();
}
