using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The board of blocks and props. The columns are whole units x -3..3. On a camp's block step its
/// blocks move one row toward the other camp's base and a new row is spawned from the difficulty
/// step in force (the first step also spawns its extraRound rows). Single mode: red's rows start at
/// y 4 and come down the whole field. Two players: blue's rows start at y 1 and red's at y -1, each
/// crossing the other camp's half. A block reaching y 4 (red base) or -4 (blue base) ends the match.
/// Online, the host sends each spawned row in a "spawn" transfer and the guest spawns its mirror
/// (and takes the host's last step, so its own Win records the end).
/// </summary>
public class MapManager : MonoBehaviour, IRecieveFromServer
{
    public const int Base = 4;
    public List<DataList.MyData> datas = new List<DataList.MyData>();
    List<GameObject>[] items = { new List<GameObject>(), new List<GameObject>() };
    bool[] started = new bool[2];
    GameManger gm;
    bool listening;

    static readonly string[] propNames = { "AddBall", "TempBall", "LaserH", "LaserV", "SpringItem", "Gold" };

    public void InputData(DataList.MyData myData)
    {
        datas.Add(myData);
    }

    /// <summary>
    /// The difficulty step in force: the last whose round is not past the current round.
    /// </summary>
    public DataList.MyData Data()
    {
        DataList.MyData found = datas[0];
        foreach (DataList.MyData d in datas)
        {
            if (d.round <= GameManger.instance.round)
            {
                found = d;
            }
        }
        return found;
    }

    void Start()
    {
        gm = GetComponent<GameManger>();
        gm.BlueBlockEvent += () => BlockStep(Camp.Blue);
        gm.RedBlockEvent += () => BlockStep(Camp.Red);
        gm.ExitBlueBlock += () => Prune(Camp.Blue);
        gm.ExitRedBlock += () => Prune(Camp.Red);
        if (gm.isOnllion && !GlobleData.isHost)
        {
            NetManager.instance.RegisterFromServer(this, "transfer");
            listening = true;
        }
    }

    void OnDestroy()
    {
        if (listening)
        {
            NetManager.instance.DeleteFromServer(this, "transfer");
        }
    }

    public List<GameObject> Items(Camp camp)
    {
        Prune(camp);
        return items[(int)camp];
    }

    void Prune(Camp camp)
    {
        items[(int)camp].RemoveAll(o => o == null || !o.activeSelf);
    }

    static int Toward(Camp camp)
    {
        return camp == Camp.Blue ? 1 : -1;
    }

    int SpawnY(Camp camp)
    {
        return gm.gamemode == GameMode.Single ? Base : Toward(camp);
    }

    /// <summary>
    /// The online guest rolls nothing: its rows come from the host.
    /// </summary>
    void BlockStep(Camp camp)
    {
        if (gm.isOnllion && !GlobleData.isHost)
        {
            return;
        }
        StartCoroutine(Step(camp));
    }

    IEnumerator Step(Camp camp)
    {
        Prune(Camp.Blue);
        Prune(Camp.Red);
        GameObject reached = Advance(camp);
        if (reached != null)
        {
            // Online, the guest's board takes this last step too, so its own Win is called.
            SendRow(camp, 1, new List<SpawnMessage>());
            gm.Win(camp == Camp.Blue ? Camp.Red : Camp.Blue, reached.transform.position);
            yield break;
        }
        int rows = 1;
        if (!started[(int)camp])
        {
            started[(int)camp] = true;
            rows = Mathf.Min(1 + Data().extraRound, Base - Toward(camp) * SpawnY(camp));
        }
        for (int i = 0; i < rows; i++)
        {
            List<SpawnMessage> row = Roll(SpawnY(camp) + Toward(camp) * i);
            foreach (SpawnMessage m in row)
            {
                Spawn(camp, m);
            }
            SendRow(camp, i == 0 ? 1 : 0, row);
        }
        yield return new WaitForSeconds(0.3f);
        gm.OverMyRound();
    }

    /// <summary>
    /// Online, a "spawn" transfer of the camp's row; index 1: the other board advances first.
    /// </summary>
    void SendRow(Camp camp, int index, List<SpawnMessage> row)
    {
        if (gm.isOnllion)
        {
            TransferMessage t = new TransferMessage();
            t.msgName = "spawn";
            t.camp = (int)camp;
            t.index = index;
            t.prefabList = row;
            NetManager.instance.SocketSend("transfer", JsonMapper.ToJson(t));
        }
    }

    /// <summary>
    /// Moves the camp's blocks and props one row toward the other base; props that reach it go.
    /// Returns the first block that reached the base, if any.
    /// </summary>
    GameObject Advance(Camp camp)
    {
        GameObject reached = null;
        foreach (GameObject o in items[(int)camp])
        {
            o.transform.position += new Vector3(0, Toward(camp), 0);
            if (Mathf.Abs(o.transform.position.y) >= Base - 0.01f)
            {
                if (o.GetComponent<Block>() == null)
                {
                    PoolManager.instance.DestroyObject(o);
                }
                else if (reached == null)
                {
                    reached = o;
                }
            }
        }
        return reached;
    }

    /// <summary>
    /// One row: the number of blocks and each one's hit points from the step's probabilities, hit
    /// points = power (1..4, capped at maxPowerOfRound) x round; then each prop by its probability
    /// in a free column (gold only in single mode).
    /// </summary>
    List<SpawnMessage> Roll(int y)
    {
        DataList.MyData d = Data();
        int round = Mathf.Max(1, gm.round);
        List<int> free = new List<int>();
        for (int x = -3; x <= 3; x++)
        {
            free.Add(x);
        }
        List<SpawnMessage> row = new List<SpawnMessage>();
        int count = 1 + Pick(d.singleProbability, d.doubleProbability, d.tribleProbability, d.quadraProbability);
        for (int i = 0; i < count; i++)
        {
            int power = 1 + Pick(d.singlePowerProbability, d.doublePowerProbability, d.triblePowerProbability, d.quadraPowerProbability);
            if (d.maxPowerOfRound > 0)
            {
                power = Mathf.Min(power, d.maxPowerOfRound);
            }
            row.Add(Take(free, "Block", y, power * round));
        }
        float[] props = { d.addBulletProbability, d.tempBulletProbability, d.razer0Probability, d.razer1Probability,
            d.springProbability, gm.gamemode == GameMode.Single ? d.goldProbability : 0 };
        for (int i = 0; i < props.Length; i++)
        {
            if (free.Count > 0 && Random.value < props[i])
            {
                row.Add(Take(free, propNames[i], y, 0));
            }
        }
        return row;
    }

    static SpawnMessage Take(List<int> free, string name, int y, int hp)
    {
        int k = Random.Range(0, free.Count);
        SpawnMessage m = new SpawnMessage();
        m.prefabName = name;
        m.x = free[k];
        m.y = y;
        m.hp = hp;
        m.maxHp = hp;
        free.RemoveAt(k);
        return m;
    }

    static int Pick(params float[] p)
    {
        float r = Random.value;
        for (int i = 0; i < p.Length; i++)
        {
            r -= p[i];
            if (r < 0)
            {
                return i;
            }
        }
        return 0;
    }

    void Spawn(Camp camp, SpawnMessage m)
    {
        GameObject prefab = Resources.Load<GameObject>("Gameplay/" + m.prefabName);
        GameObject o = PoolManager.instance.Take(prefab, new Vector3(m.x, m.y, 0));
        if (m.prefabName == "Block")
        {
            o.GetComponent<Block>().SetUp(camp, m.hp);
        }
        items[(int)camp].Add(o);
    }

    /// <summary>
    /// Guest: the host's row, mirrored (x and y negated, camps swapped); the first row of a step
    /// first moves that camp's blocks. The host's round number is taken too, for the rebounds.
    /// </summary>
    public void OnRecieve(string funcbody)
    {
        TransferMessage t = JsonMapper.ToObject<TransferMessage>(funcbody);
        if (t.msgName == "round")
        {
            gm.round = t.roun;
        }
        if (t.msgName != "spawn")
        {
            return;
        }
        Camp camp = t.camp == (int)Camp.Blue ? Camp.Red : Camp.Blue;
        Prune(Camp.Blue);
        Prune(Camp.Red);
        if (t.index == 1)
        {
            GameObject reached = Advance(camp);
            if (reached != null)
            {
                gm.Win(camp == Camp.Blue ? Camp.Red : Camp.Blue, reached.transform.position);
                return;
            }
        }
        foreach (SpawnMessage m in t.prefabList)
        {
            m.x = -m.x;
            m.y = -m.y;
            Spawn(camp, m);
        }
    }

    public void DestroyAll(Camp camp)
    {
        foreach (GameObject o in Items(camp))
        {
            if (o.GetComponent<Block>() != null)
            {
                o.GetComponent<Block>().FadeDestroy();
            }
            else
            {
                PoolManager.instance.DestroyObject(o);
            }
        }
    }
}
