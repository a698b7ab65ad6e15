using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay prefabs, made once by the start and registered under "Gameplay/NAME": the block,
/// each prop, the ball, the spring and the block's break effect.
/// </summary>
public static class GamePrefabs
{
    public static void Register()
    {
        GameObject effect = Make("BlockBreak", "", new Vector2(0, 0));
        effect.AddComponent<DestroySelf>().time = 0.3f;
        Done(effect);

        GameObject block = Make("Block", "Block", new Vector2(0.9f, 0.9f));
        block.AddComponent<Block>().breakEffect = effect;
        SceneKit.Label("Text", block.transform);
        Done(block);

        string[] marks = { "+1", "temp", "---", "|", "spring", "$" };
        for (int i = 0; i < marks.Length; i++)
        {
            Prop.Kind kind = (Prop.Kind)i;
            GameObject prop = Make(kind.ToString(), "Prop", new Vector2(0.5f, 0.5f));
            prop.AddComponent<Prop>().kind = kind;
            SceneKit.Label("Text", prop.transform, marks[i]);
            Done(prop);
        }

        GameObject ball = Make("Ball", "Bullet", new Vector2(0, 0));
        ball.AddComponent<Bullet>();
        ball.transform.localScale = Vector3.one * 0.3f;
        Done(ball);

        GameObject spring = Make("Spring", "Spring", new Vector2(0.8f, 0.8f));
        ScaleSpring scale = spring.AddComponent<ScaleSpring>();
        scale.speed = 5;
        scale.scale = 1;
        spring.AddComponent<DestroySelf>().time = 5;
        Done(spring);
    }

    /// <summary>
    /// A sprite object with the tag and, when size is not zero, a box collider of that size.
    /// </summary>
    static GameObject Make(string name, string tag, Vector2 size)
    {
        GameObject go = new GameObject(name);
        if (tag != "")
        {
            go.tag = tag;
        }
        go.AddComponent<SpriteRenderer>();
        if (size != Vector2.zero)
        {
            go.AddComponent<BoxCollider2D>().size = size;
        }
        return go;
    }

    static void Done(GameObject prefab)
    {
        ConsolePlayer.RegisterPrefab("Gameplay/" + prefab.name, prefab);
    }
}
