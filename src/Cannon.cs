using System.Collections;
using UnityEngine;

/// <summary>
/// A camp's cannon. On its camp's bullet event it lets the camp aim (and online starts the camp's
/// turn clock); ThrowBalls fires its balls one after another from where they start, and when the
/// last ball of the shot is done the shot ends with GameManger.OverMyRound.
/// </summary>
public class Cannon : MonoBehaviour
{
    public Camp camp;
    public int balls = 1;
    public GameObject ballPrefab;
    public float interval = 0.1f;
    Vector3 origin;
    int live;
    bool firing;
    bool turnOpen;

    void Start()
    {
        if (camp == Camp.Blue)
        {
            GameManger.instance.BlueBulletEvent += OpenTurn;
        }
        else
        {
            GameManger.instance.RedBulletEvent += OpenTurn;
        }
    }

    public void SetOringinPosition()
    {
        origin = transform.position;
    }

    void OpenTurn()
    {
        turnOpen = true;
        SetInput(true);
        if (GameManger.instance.isOnllion)
        {
            Clock().enabled = true;
        }
    }

    void SetInput(bool on)
    {
        InputManager im = GameManger.instance.GetComponent<InputManager>();
        if (camp == Camp.Blue)
        {
            im.BlueInput(on);
        }
        else
        {
            im.RedInput(on);
        }
    }

    Animator Clock()
    {
        return camp == Camp.Blue ? GameManger.instance.blueClock : GameManger.instance.redClock;
    }

    public void ThrowBalls(Vector2 dir, float power)
    {
        turnOpen = false;
        StartCoroutine(ThrowAll(dir, power));
    }

    IEnumerator ThrowAll(Vector2 dir, float power)
    {
        firing = true;
        int count = balls;
        for (int i = 0; i < count; i++)
        {
            Throw(origin, dir, power);
            yield return new WaitForSeconds(interval);
        }
        firing = false;
        if (live == 0)
        {
            GameManger.instance.OverMyRound();
        }
    }

    /// <summary>
    /// One ball of this shot from pos; its rebounds are the camp's number in the data step in force.
    /// </summary>
    public void Throw(Vector3 pos, Vector2 dir, float power)
    {
        DataList.MyData data = GameManger.instance.GetComponent<MapManager>().Data();
        live++;
        PoolManager.instance.Take(ballPrefab, pos).GetComponent<Bullet>()
            .Fire(this, dir, power, camp == Camp.Blue ? data.blue_Times : data.red_Times);
    }

    public void BallDone()
    {
        live--;
        if (live == 0 && !firing)
        {
            GameManger.instance.OverMyRound();
        }
    }

    /// <summary>
    /// The turn clock ran out: a turn that was not shot ends here.
    /// </summary>
    public IEnumerator CloseCannon()
    {
        if (!turnOpen)
        {
            yield break;
        }
        turnOpen = false;
        Clock().enabled = false;
        SetInput(false);
        yield return null;
        GameManger.instance.OverMyRound();
    }
}
