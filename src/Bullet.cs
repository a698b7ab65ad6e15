using UnityEngine;

/// <summary>
/// A ball of one camp. It moves itself in fixed steps of at most 0.05 units (no physics engine),
/// so the same shot on the same board gives the same result on every client. It reflects from the
/// side walls, blocks and springs; each reflection counts, and after `times` of them, or on
/// leaving the field at the top or bottom, it is done.
/// </summary>
public class Bullet : MonoBehaviour
{
    public const float Wall = 3.5f;
    public const float Exit = 5.2f;
    const float Radius = 0.15f;

    public Vector2 Direction;
    public float speed;
    public Camp camp;
    public Cannon cannon;
    public int times;
    public int rebounds;
    bool done;

    public void Fire(Cannon from, Vector2 dir, float power, int maxRebounds)
    {
        cannon = from;
        camp = from.camp;
        Direction = dir.normalized;
        speed = power;
        times = maxRebounds;
        rebounds = 0;
        done = false;
    }

    void FixedUpdate()
    {
        if (done)
        {
            return;
        }
        float dist = speed * Time.fixedDeltaTime;
        int n = Mathf.CeilToInt(dist / 0.05f);
        for (int i = 0; i < n && !done; i++)
        {
            Step(dist / n);
        }
    }

    void Step(float len)
    {
        Vector2 last = transform.position;
        Vector2 pos = last + Direction * len;
        if (Mathf.Abs(pos.y) > Exit)
        {
            Done();
            return;
        }
        if (Mathf.Abs(pos.x) + Radius > Wall)
        {
            Direction.x = -Mathf.Sign(pos.x) * Mathf.Abs(Direction.x);
            transform.position = last;
            Rebound();
            return;
        }
        transform.position = pos;
        foreach (Collider2D c in Physics2D.OverlapBoxAll(pos, Vector2.one * Radius * 2, 0))
        {
            if (c.tag == "Prop")
            {
                c.GetComponent<IPropHandler>().OnProp(gameObject);
            }
            else if (c.tag == "Block" || c.tag == "Spring")
            {
                Reflect(c, pos);
                transform.position = last;
                Block block = c.GetComponent<Block>();
                if (block != null && block.camp != camp)
                {
                    Hit(block);
                }
                Rebound();
                return;
            }
        }
    }

    /// <summary>
    /// Reflects from the side of the box the ball is in, judged by the offset from its centre
    /// against its half size.
    /// </summary>
    void Reflect(Collider2D c, Vector2 pos)
    {
        Vector2 size = ((BoxCollider2D)c).size;
        Vector3 scale = c.transform.localScale;
        Vector2 d = pos - (Vector2)c.transform.position;
        if (Mathf.Abs(d.x) / (size.x * scale.x) > Mathf.Abs(d.y) / (size.y * scale.y))
        {
            Direction.x = Mathf.Sign(d.x) * Mathf.Abs(Direction.x);
        }
        else
        {
            Direction.y = Mathf.Sign(d.y) * Mathf.Abs(Direction.y);
        }
    }

    void Hit(Block block)
    {
        block.OnDamage(1);
        if (GameManger.instance.gamemode == GameMode.Single)
        {
            GameManger.instance.AddScore();
        }
        else
        {
            GameManger.instance.AddCombos();
        }
        SpeakController.instance.Comboing(camp);
    }

    void Rebound()
    {
        rebounds++;
        if (rebounds >= times)
        {
            Done();
        }
    }

    void Done()
    {
        done = true;
        PoolManager.instance.DestroyObject(gameObject);
        cannon.BallDone();
    }
}
