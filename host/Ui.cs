/*
 * Builds the scenes' UI objects. Obj makes a named GameObject, optionally parents it and sets
 * whether it is active, and every other builder starts from Obj and adds one UI component to the
 * result. Images and buttons each get a new blank Sprite, and a button's label is a child Text of
 * the button's own object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small builders for the scenes' UI objects, as the Unity editor would make them; art is a blank placeholder.
public static class Ui
{
    public static Sprite Blank(string name = "blank")
    {
        return new Sprite { name = name };
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale, so it sits
        // relative to its parent rather than keeping its world placement.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // The active flag is set after parenting. Text, Image, Button, Toggle and Input never pass
        // it, so their objects are always active when made.
        go.SetActive(active);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent)
    {
        Image i = Obj(name, parent).AddComponent<Image>();
        i.sprite = Blank();
        return i;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick = null, string label = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>().sprite = Blank();
        Button b = go.AddComponent<Button>();
        // With no listener the button still gets made and clicks do nothing, as the alert and stat
        // texts need.
        if (onClick != null) b.onClick.AddListener(onClick);
        // The label is a child named after the button plus Label, for example StoreClose gets a
        // StoreCloseLabel child reading Close.
        if (label != null) Text(name + "Label", go, label);
        return b;
    }

    public static Toggle Toggle(string name, GameObject parent, bool isOn = false, UnityAction<bool> onChange = null)
    {
        Toggle t = Obj(name, parent).AddComponent<Toggle>();
        t.isOn = isOn;
        if (onChange != null) t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static InputField Input(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<InputField>();
    }
}
