/*
 * Turns one text line into an action on the running scene and returns the text to print, which is
 * empty when there is nothing to report. Run splits the line into at most three words, so a type
 * command keeps the rest of the line as its text. Tap fires a button or flips a toggle on an
 * active object found by name, then runs one Engine frame. wait hands its seconds to Engine.Run.
 * Show walks every root object's hierarchy and writes one line for each visible text, toggle,
 * input field, button and pawn.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The player's hands and eyes: taps, typing, waiting and a look at the screen, one command a line.
public static class Commands
{
    public static string Run(string line)
    {
        // The count of 3 leaves everything after the second word in words[2], so "type NameField
        // hello there" gives the text "hello there".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        switch (words[0])
        {
            // A name with a space, such as "tap Some Button", is split and then joined again with
            // a single space into "Some Button".
            case "tap": return words.Length < 2 ? "usage: tap NAME" : Tap(string.Join(" ", words.Skip(1)));
            case "type": return words.Length < 2 ? "usage: type NAME TEXT" : Type(words[1], words.Length > 2 ? words[2] : "");
            case "wait":
                // Parsing with the invariant culture makes "0.5" mean half a second whatever the
                // machine's locale.
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "usage: wait SECONDS";
                Engine.Run(s);
                return "";
            case "show": return Show();
            default: return "commands: tap NAME, type NAME TEXT, wait SECONDS, show, quit";
        }
    }

    public static string Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return "no active object " + name;
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A Button wins over a Toggle on the same object, and a disabled or non-interactable
        // control is refused without changing anything.
        if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        else if (toggle != null && toggle.enabled && toggle.interactable) toggle.isOn = !toggle.isOn;
        else return name + " cannot be tapped";
        // The frame runs only after a tap succeeds, because every failure returns before this
        // line.
        Engine.Frame();
        return "";
    }

    static string Type(string name, string text)
    {
        // The null-conditional covers a missing object, so a missing object and an object without
        // an InputField give the same message.
        InputField field = GameObject.Find(name)?.GetComponent<InputField>();
        if (field == null) return "no active input field " + name;
        // Unlike Tap, no Engine frame is run after the text is set.
        field.text = text;
        return "";
    }

    // The active objects' texts, toggles, input fields, buttons and each pawn's tile, in the order of the hierarchy.
    public static string Show()
    {
        var screen = new StringBuilder("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\n");
        // Only parentless transforms start a walk, so each object is described once, through its
        // root.
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
            Describe(root, screen);
        return screen.ToString();
    }

    static void Describe(GameObject go, StringBuilder screen)
    {
        // Returning here also skips every child, so an inactive parent hides its whole subtree.
        if (!go.activeInHierarchy) return;
        Text text = go.GetComponent<Text>();
        Toggle toggle = go.GetComponent<Toggle>();
        Button button = go.GetComponent<Button>();
        Pointer pawn = go.GetComponent<Pointer>();
        // Newlines become " / " so that each entry stays on one output line.
        if (text != null && text.enabled && !string.IsNullOrWhiteSpace(text.text)) screen.AppendLine("  " + go.name + ": " + text.text.Replace("\n", " / "));
        if (toggle != null) screen.AppendLine("  " + go.name + (toggle.isOn ? " [x]" : " [ ]") + (toggle.interactable ? "" : " (off)"));
        if (go.GetComponent<InputField>() is InputField field) screen.AppendLine("  " + go.name + " <" + field.text + ">");
        if (button != null && button.enabled) screen.AppendLine("  [" + go.name + "]" + (button.interactable ? "" : " (off)"));
        if (pawn != null)
        {
            MyTile tile = go.transform.parent?.GetComponent<MyTile>();
            // When the parent has no MyTile, the parent's name is printed instead. A pawn with no
            // parent prints nothing there, because concatenating null gives an empty string.
            screen.AppendLine("  pawn " + go.name + ": " + pawn.pointerState + " on " + (tile == null ? go.transform.parent?.name : tile.name + " (" + tile.id + ")") + ", travelled " + pawn.travelledPoints);
        }
        foreach (Transform child in go.transform) Describe(child.gameObject, screen);
    }
}
