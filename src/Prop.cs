using UnityEngine;

/// <summary>
/// A prop on the board, moving with its camp's blocks. The first ball that touches it takes it:
/// AddBall gives the ball's cannon one more ball for good, TempBall throws one more ball from here
/// for this shot only, LaserH/LaserV damage the other camp's blocks in its row/column, SpringItem
/// spawns a spring ahead of the ball and Gold adds gold (single mode).
/// </summary>
public class Prop : MonoBehaviour, IPropHandler
{
    public enum Kind
    {
        AddBall,
        TempBall,
        LaserH,
        LaserV,
        SpringItem,
        Gold
    }

    public Kind kind;

    public void OnProp(GameObject obj)
    {
        Bullet b = obj.GetComponent<Bullet>();
        PoolManager.instance.DestroyObject(gameObject);
        switch (kind)
        {
            case Kind.AddBall:
                b.cannon.balls++;
                break;
            case Kind.TempBall:
                b.cannon.Throw(transform.position, b.Direction, b.speed);
                break;
            case Kind.LaserH:
                Laser(b.camp, new Vector2(0, transform.position.y), new Vector2(20, 0.5f));
                break;
            case Kind.LaserV:
                Laser(b.camp, new Vector2(transform.position.x, 0), new Vector2(0.5f, 20));
                break;
            case Kind.SpringItem:
                OnlySpring.instance.SpwanSpring(b);
                break;
            case Kind.Gold:
                GameManger.instance.AddGold(1);
                GameManger.instance.gold.text = PlayerPrefs.GetInt("Gold").ToString();
                break;
        }
    }

    static void Laser(Camp shooter, Vector2 center, Vector2 size)
    {
        foreach (Collider2D c in Physics2D.OverlapBoxAll(center, size, 0))
        {
            Block block = c.GetComponent<Block>();
            if (c.tag == "Block" && block.camp != shooter)
            {
                block.OnDamage(1);
            }
        }
    }
}
