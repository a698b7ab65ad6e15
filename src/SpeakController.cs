/*
 * Keeps a speech mood for each camp (None, Normal, Combo, Dangerous, Success) and announces each
 * accepted change through that camp's delegate, which SpeakManager components subscribe to. Moods
 * change through public calls, through Comboing's streak counter, and through TestEmotion, which
 * checks every 0.2 s for opposing blocks near each camp's line. Each On method skips repeats and
 * some transitions, and a combo mood returns to Normal after 5 s unless Dangerous or Success took
 * over. In Single mode red's danger is not detected; red's Normal, Dangerous and Success follow
 * blue events one second later. The round-end callback only resets the streak counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parameterless callback type for every mood event; each field below can hold several handlers
/// joined with +=.
/// </summary>
public delegate void ISpeakEventHandler();

public class SpeakController : MonoBehaviour, IOverRound {
    /// <summary>
    /// Kept by the first instance to wake; SpeakManager subscribes through it.
    /// </summary>
    public static SpeakController instance;

    /// <summary>
    /// None, the default, differs from every guarded state, so the first move into any mood always
    /// fires.
    /// </summary>
    private enum BlueState
    {
        None,
        NormalBlue,
        ComboBlue,
        DangerousBlue,
        SuccessBlue
    }

    private enum RedState
    {
        None,
        NormalRed,
        ComboRed,
        DangerousRed,
        SuccessRed
    }
    
    private BlueState blueState;
    private RedState redState;

    /// <summary>
    /// Streak length that triggers a combo mood; with combo 3, every third Comboing call for a camp
    /// fires it, and zero or less makes every call fire.
    /// </summary>
    public int combo;
    private int blueCombo;
    private int redCombo;

    // 4*2=8种状态
    public ISpeakEventHandler NormalBlue;
    public ISpeakEventHandler ComboBlue;
    public ISpeakEventHandler DangerousBlue;
    public ISpeakEventHandler SuccessBlue;

    public ISpeakEventHandler NormalRed;
    public ISpeakEventHandler ComboRed;
    public ISpeakEventHandler DangerousRed;
    public ISpeakEventHandler SuccessRed;

    /// <summary>
    /// Keeps other code from calling new; Unity creates the component itself.
    /// </summary>
    private SpeakController() { }
    private void Awake()
    {
        // Later instances leave the first one in place.
        if (instance == null)
            instance = this;
    }
    public void OnNormalBlue()
    {
        if (GameManger.instance.isOver) return;

        // Normal is not fired again, and it never replaces Success.
        if(blueState == BlueState.NormalBlue|| blueState == BlueState.SuccessBlue)
        {
            return;
        }
        blueState = BlueState.NormalBlue;
        // Invoking the delegate with no handler throws, so a SpeakManager for the blue pick must
        // be subscribed before this runs.
        NormalBlue();

        if (GameManger.instance.gamemode == GameMode.Single)
        {
            // In Single mode red follows blue into Normal one second later, unless red is already
            // Normal by then.
            StartCoroutine(DelayNormal());//跟普通人的动作差一秒
        }
    }
    IEnumerator DelayNormal()
    {
        yield return new WaitForSeconds(1f);
        if (redState != RedState.NormalRed)//普通动作还没人做
            OnNormalRed();//人普通
    }
    public void OnComboBlue()
    {
        // A combo is ignored while blue is in Combo or Dangerous.
        if(blueState == BlueState.ComboBlue || blueState == BlueState.DangerousBlue)
        {
            return;
        }
        // The 5 s fallback starts before the state changes; each accepted combo starts its own
        // timer.
        StartCoroutine(ComboBackBlue());
        blueState = BlueState.ComboBlue;
        ComboBlue();
    }
    public void OnDangerousBlue()
    {
        if (blueState == BlueState.DangerousBlue || blueState == BlueState.SuccessBlue)
        {
            return;
        }
        blueState = BlueState.DangerousBlue;
        DangerousBlue();

        // In Single mode, red answers blue's danger with Success one second later.
        if (GameManger.instance.gamemode == GameMode.Single)
        {
            StartCoroutine(DelaySuccess());//sb慢一秒
        }
    }
    IEnumerator DelaySuccess()
    {
        yield return new WaitForSeconds(1f);
        OnSuccessRed();
    }
    public void OnSuccessBlue()
    {
        // Success guards only against itself, so it can replace any other blue mood.
        if(blueState == BlueState.SuccessBlue)
        {
            return;
        }
        blueState = BlueState.SuccessBlue;
        SuccessBlue();
    }

    public void OnNormalRed()
    {
        if (GameManger.instance.isOver) return;

        // The repeat and Success guards apply only outside Single mode; in Single mode every call
        // fires NormalRed again, even from Success.
        if (GameManger.instance.gamemode != GameMode.Single)
        {
            if (redState == RedState.NormalRed )
                return;
            if (redState == RedState.SuccessRed)
                return;
        }

        redState = RedState.NormalRed;
        NormalRed();
    }
    public void OnComboRed()
    {
        if (redState == RedState.ComboRed || redState == RedState.DangerousRed)
        {
            return;
        }
        StartCoroutine(ComboBackRed());
        redState = RedState.ComboRed;
        ComboRed();
    }

    public void OnDangerousRed()
    {
        if (redState == RedState.DangerousRed || redState == RedState.SuccessRed)
        {
            return;
        }
        redState = RedState.DangerousRed;
        DangerousRed();
    }
    public void OnSuccessRed()
    {
        if (redState == RedState.SuccessRed)
            return;
        redState = RedState.SuccessRed;
        SuccessRed();
    }
    /// <summary>
    /// Counts streak events per camp; reaching combo resets that camp's count to 0 and fires its
    /// combo mood.
    /// </summary>
    public void Comboing(Camp camp)
    {
        if (camp == Camp.Blue)
        {
            blueCombo++;
            if (blueCombo >= combo)
            {
                blueCombo = 0;
                OnComboBlue();

                // Red's Dangerous is scheduled even when OnComboBlue rejected the combo.
                if (GameManger.instance.gamemode == GameMode.Single)
                {
                    StartCoroutine(DelayDangerous());// sb慢一秒
                }
            }
        }
        else
        {
            redCombo++;
            if (redCombo >= combo)
            {
                redCombo = 0;
                OnComboRed();
            }
        }
    }
    IEnumerator DelayDangerous()
    {
        yield return new WaitForSeconds(1f);
        OnDangerousRed();// sb做动作吓唬人
    }
    /// <summary>
    /// Streaks never carry from one round into the next.
    /// </summary>
    public void OnOverRound()
    {
        redCombo = 0;
        blueCombo = 0;
    }
    private void Start()
    {
        // Joins the round-end listeners; GameManger.instance must exist by the time Start runs.
        GameManger.instance.overRoundListener.Add(this);
        // Both camps enter Normal 0.1 s after Start; polling starts after 1 s and repeats every
        // 0.2 s.
        Invoke("OnNormalBlue", 0.1f);// 游戏开始的时候双方都是普通态
        Invoke("OnNormalRed", 0.1f);
        InvokeRepeating("TestEmotion",1f,0.2f);
    }
    /// <summary>
    /// Red's band is centred at y = 3 and blue's at y = -3, both 10 wide. A camp enters Dangerous
    /// when an opposing block lies in the 0.5-tall band, and returns to Normal only when none is
    /// left in the wider 0.9-tall band, so a block at the edge does not flip the mood on every
    /// check. Red is checked only outside Single mode, and any exception silently ends the current
    /// check.
    /// </summary>
    private void TestEmotion()
    {
        try
        {
            if (GameManger.instance.gamemode != GameMode.Single)
            {
                if (redState != RedState.SuccessRed)
                {
                    Collider2D[] cols = Physics2D.OverlapBoxAll(new Vector2(0, 3), new Vector2(10, 0.5f), 0);
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (cols[i].tag == "Block")
                        {
                            if (cols[i].GetComponent<Block>().camp == Camp.Blue)
                            {
                                OnDangerousRed();
                                break;
                            }
                        }
                    }
                }
                // Runs right after the entry test, so a red that just became Dangerous is checked
                // against the wider band in the same pass.
                if (redState == RedState.DangerousRed)
                {
                    bool inDanger = false;
                    Collider2D[] cols = Physics2D.OverlapBoxAll(new Vector2(0, 3), new Vector2(10, 0.9f), 0);
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (cols[i].tag == "Block")
                        {
                            if (cols[i].GetComponent<Block>().camp == Camp.Blue)
                            {
                                inDanger = true;
                                break;
                            }
                        }
                    }
                    if (!inDanger) OnNormalRed();
                }
            }
            if (blueState != BlueState.SuccessBlue)// 搞蓝色的吓唬人
            {
                Collider2D[] cols = Physics2D.OverlapBoxAll(new Vector2(0, -3), new Vector2(10, 0.5f), 0);
                for (int i = 0; i < cols.Length; i++)
                {
                    if (cols[i].tag == "Block")
                    {
                        // Here a failure on one collider only skips that collider; the loop goes
                        // on.
                        try
                        {
                            if (cols[i].GetComponent<Block>().camp == Camp.Red)
                            {
                                OnDangerousBlue();
                                break;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }

            if (blueState == BlueState.DangerousBlue)
            {
                var inDanger = false;
                Collider2D[] cols = Physics2D.OverlapBoxAll(new Vector2(0, -3), new Vector2(10, 0.9f), 0);
                for (int i = 0; i < cols.Length; i++)
                {
                    if (cols[i].tag == "Block")
                    {
                        if (cols[i].GetComponent<Block>().camp == Camp.Red)
                        {
                            inDanger = true;
                            break;
                        }
                    }
                }
                if (!inDanger) OnNormalBlue();
            }
        }
        catch { }
    }
    /// <summary>
    /// Five seconds after a red combo, falls back to Normal unless red has since moved to Dangerous
    /// or Success.
    /// </summary>
    IEnumerator ComboBackRed()
    {
        yield return new WaitForSeconds(5);
        if (redState != RedState.DangerousRed &&
            redState != RedState.SuccessRed
            )
            OnNormalRed();
    }
    /// <summary>
    /// Same fallback for blue; OnNormalBlue still does nothing once the game is over.
    /// </summary>
    IEnumerator ComboBackBlue()
    {
        yield return new WaitForSeconds(5);
        if (blueState != BlueState.DangerousBlue &&
            blueState != BlueState.SuccessBlue
            )
            OnNormalBlue();
    }
}
