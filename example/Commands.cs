// The example's commands: what a player does, typed. Each action runs one frame after it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command line; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] parts = line.Trim().Split(' ', 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                Engine.Run(Number(rest));
                break;
            case "press":
                InputSystem.Hold(rest, 1);
                Engine.Step();
                break;
            case "hold":
                string[] hold = rest.Split(' ');
                int frames = Mathf.RoundToInt(Number(hold[1]) / Engine.FrameTime);
                InputSystem.Hold(hold[0], frames);
                for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Step();
                break;
            case "look":
                string[] delta = rest.Split(' ');
                InputSystem.Move("<Mouse>/delta", new Vector2(Number(delta[0]), Number(delta[1])));
                Engine.Step();
                break;
            case "click":
                Button button = Active<Button>().FirstOrDefault(b => Labelled(b.gameObject, rest));
                if (button == null) Console.WriteLine("No active button " + rest);
                else { EventSystem.Execute(button.onClick.Invoke); Engine.Step(); }
                break;
            case "set":
                Set(rest);
                break;
            case "hover":
                GameObject target = Active<Component>().Where(c => c is IPointerEnterHandler).Select(c => c.gameObject)
                    .FirstOrDefault(g => Labelled(g, rest));
                if (target == null) { Console.WriteLine("Nothing to hover named " + rest); break; }
                if (EventSystem.current == null) { Console.WriteLine("No event system"); break; }
                EventSystem.current.PointAt(target);
                Engine.Step();
                break;
            case "show":
                Show();
                break;
            case "inspect":
                Inspect(rest);
                break;
            case "passes":
                Passes();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command " + parts[0]);
                break;
        }
        return !Engine.quitRequested;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static IEnumerable<GameObject> AllObjects(bool activeOnly)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
            foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                foreach (GameObject g in Tree(root))
                    if (!activeOnly || g.activeInHierarchy) yield return g;
    }

    static IEnumerable<GameObject> Tree(GameObject g)
    {
        yield return g;
        foreach (Transform child in g.transform)
            foreach (GameObject d in Tree(child.gameObject)) yield return d;
    }

    static IEnumerable<T> Active<T>() => AllObjects(true).SelectMany(g => g.GetComponents<T>());

    /// <summary>The text a control shows: its own texts, else those beside it under its parent.</summary>
    static string Label(GameObject g)
    {
        string own = Texts(g).FirstOrDefault();
        if (own != null || g.transform.parent == null) return own ?? g.name;
        return Texts(g.transform.parent.gameObject).FirstOrDefault() ?? g.name;
    }

    // An input field's own text is its value, not a label.
    static IEnumerable<string> Texts(GameObject g) =>
        g.GetComponentsInChildren<TMP_Text>().Where(t => t.GetComponentInParent<TMP_InputField>() == null).Select(t => t.text).Concat(g.GetComponentsInChildren<Text>().Select(t => t.text)).Where(t => t != "");

    static bool Labelled(GameObject g, string label) => g.name == label || Label(g) == label;

    static void Set(string rest)
    {
        int split = rest.LastIndexOf(' ');
        string label = rest.Substring(0, split), value = rest.Substring(split + 1);
        Selectable control = Active<Selectable>().FirstOrDefault(s => !(s is Button) && Labelled(s.gameObject, label));
        switch (control)
        {
            case Slider slider: float number = Number(value); EventSystem.Execute(() => slider.value = number); break;
            case Toggle toggle: bool on = bool.Parse(value); EventSystem.Execute(() => toggle.isOn = on); break;
            case TMP_Dropdown dropdown:
                int index = dropdown.options.FindIndex(o => o.text == value);
                if (index < 0) index = int.Parse(value);
                EventSystem.Execute(() => dropdown.value = index);
                break;
            case TMP_InputField field: EventSystem.Execute(() => field.text = value); break;
            default: Console.WriteLine("No active control " + label); return;
        }
        Engine.Step();
    }

    static void Show()
    {
        foreach (GameObject g in AllObjects(true))
            foreach (Component c in g.GetComponents<Component>())
            {
                string shown = c switch
                {
                    TMP_Text t when t.enabled && t.text != "" && !UnderControl(g) => "text " + g.name + ": " + t.text.Replace("\n", " | "),
                    Text t when t.enabled && t.text != "" && !UnderControl(g) => "text " + g.name + ": " + t.text.Replace("\n", " | "),
                    Button _ => "button [" + Label(g) + "]",
                    Slider s => "slider " + Label(g) + " = " + s.value.ToString("0.###", CultureInfo.InvariantCulture),
                    Toggle t => "toggle " + Label(g) + " = " + t.isOn,
                    TMP_Dropdown d => "dropdown " + Label(g) + " = " + (d.value < d.options.Count ? d.options[d.value].text : d.value.ToString()),
                    TMP_InputField f => "input " + Label(g) + " = " + (f.textComponent != null ? f.textComponent.text : f.text),
                    _ => null,
                };
                if (shown != null) Console.WriteLine("  " + shown);
            }
        Console.WriteLine("  cursor " + Cursor.lockState + ", screen " + Screen.fullScreenMode + ", volume " + AudioListener.volume);
    }

    static bool UnderControl(GameObject g) => g.transform.parent != null && g.transform.parent.GetComponent<Selectable>() != null;

    static void Inspect(string name)
    {
        GameObject g = GameObject.Find(name) ?? AllObjects(false).FirstOrDefault(o => o.name == name);
        if (g == null) { Console.WriteLine("No object " + name); return; }
        Console.WriteLine("  " + g.name + (g.activeInHierarchy ? "" : " (inactive)") + " tag " + g.tag + " layer " + g.layer);
        Console.WriteLine("  position " + g.transform.position + " rotation " + g.transform.eulerAngles);
        foreach (Component c in g.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(flags).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
                foreach (PropertyInfo p in t.GetProperties(flags).Where(p => p.GetMethod != null && p.GetMethod.IsPublic && p.GetIndexParameters().Length == 0))
                {
                    object value;
                    try { value = p.GetValue(c); } catch (Exception e) { value = e.InnerException?.GetType().Name ?? e.GetType().Name; }
                    Console.WriteLine("    " + p.Name + " = " + Format(value));
                }
            }
        }
    }

    static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o ? o.name : "null",
        string s => "\"" + s + "\"",
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(d[k]))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Take(12).Select(Format)) + "]",
        float f => f.ToString("0.###", CultureInfo.InvariantCulture),
        LayerMask m => m.value.ToString(),
        _ => value.ToString(),
    };

    static void Passes()
    {
        if (Camera.lastRendered == null) { Console.WriteLine("  no frame rendered"); return; }
        foreach (Material m in Camera.lastRendered.passes)
            Console.WriteLine("  " + (m.shader ? m.shader.name : "no shader") + " " + string.Join(", ", m.properties.Select(p => p.Key + "=" + Format(p.Value))));
        if (Camera.lastRendered.passes.Count == 0) Console.WriteLine("  no passes");
    }
}
