using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The few calls the scene builders repeat: a named object under a parent, a component on it, a
/// label and a button, made the way a scene file would make them.
/// </summary>
public static class SceneKit
{
    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button Btn(string name, Transform parent, bool active = true)
    {
        GameObject go = Node(name, parent, active);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>A blank named sprite, where a scene holds art that is not rebuilt.</summary>
    public static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
}
