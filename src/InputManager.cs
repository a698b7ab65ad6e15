/*
 * Turns touches into shots for a two-cannon match. Each frame, Update checks whose turn is open,
 * StayInput* swings that side's cannon toward the finger and records finalDir, and ExitInput*
 * fires along that direction when the touch ends. Blue aims upward and red downward, each needing
 * a slope steeper than 0.15 from horizontal. Online, local touches drive only blue: its shot goes
 * out on the "transfer" channel, and OnRecieve turns the opponent's message into a red shot by
 * negating the direction.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class InputManager : MonoBehaviour ,IRecieveFromServer{

    public static InputManager instance;
    public bool isOnline;
    /// <summary>
    /// When true, every accepted blue aim frame also sends the whole-pixel touch position through
    /// NetInputSender.
    /// </summary>
    public bool isNet;
    /// <summary>
    /// One static speed used for every shot from both cannons.
    /// </summary>
    public  static  float power = 13f;
    public Cannon blueCannon;//蓝色大炮
    public Cannon redCannon;//红色大炮
    public GameObject redLine;
    public GameObject blueLine;
    public GameObject redCan;
    public GameObject blueCan;
    /// <summary>
    /// Lerp factor per second for the barrel swing; at 10 and 60 frames per second, each frame
    /// moves about 0.17 of the way toward the finger.
    /// </summary>
    public int blueLineSpeed = 10;
    public int redLineSpeed = 10;
    public bool blueInput;
    public bool redInput;
    /// <summary>
    /// When set, local touches stop aiming and firing for that side, though the other side's line
    /// is still hidden.
    /// </summary>
    public bool blueAutoInput;
    public bool redAutoInput;
    public bool isPause;
    NetInputSender nis;
    /// <summary>
    /// Last aimed direction. Shared by both sides, and reset to zero after each shot so a stale aim
    /// cannot refire.
    /// </summary>
    private Vector2 finalDir = Vector2.zero;
    public bool isMouse;
    #region 玩家输入状态
    /// <summary>
    /// 设置蓝色可输入
    /// </summary>
    /// <param name="b"></param>
    public void BlueInput(bool b)
    {
        blueInput = b;
    }
    /// <summary>
    /// 设置红色可输入
    /// </summary>
    /// <param name="b"></param>
    public void RedInput(bool b)
    {
        redInput = b;
    }
    #endregion

    void Start()
    {
        instance = this;
        nis = GetComponent<NetInputSender>();
        finalDir = Vector2.zero;

        //暂时禁用多点触控
        Input.multiTouchEnabled = false;

        if (isOnline)
        {
            // Paired with DeleteFromServer in OnDestroy, so the handler is removed when this
            // component goes away.
            NetManager.instance.RegisterFromServer(this, "transfer");
        }
    }

    void OnDestroy()
    {
        if (isOnline)
        {
            NetManager.instance.DeleteFromServer(this, "transfer");
        }
    }



    #region 输入
    void Update()
	{
        // Pausing stops all input handling and leaves the aim lines as they were.
        if (isPause)
            return;

        if (!blueInput && !redInput)
        {
            blueLine.SetActive(false);
            redLine.SetActive(false);
            return;
        }

        // The mouse button only records isMouse and, online, hides the hurry prompt. Aiming and
        // firing below run only when Input.touchCount is above zero.
        if (Input.GetMouseButton(0))
        {
            isMouse = true;
            if (GlobleData.netMode == NetGameMode.Net)
            {
                // Online, the first press hides the hurry prompt.
                if (GameManger.instance.hurryObj.activeSelf)
                    GameManger.instance.hurryObj.SetActive(false);
            }
                
        }
        else
        {
            isMouse = false;
        }

        //负责点击范围
        if (Input.mousePosition.y < 250 || Input.mousePosition.y > 1700)
        {
            blueLine.SetActive(false);
            redLine.SetActive(false);
            return;
        }
        //蓝方最高权限
        if (blueInput)
        {
            // Blue's branch wins when both flags are open, so only blue's touch is handled then.
            redLine.SetActive(false);
            if (blueAutoInput) return;

            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    StayInputBlue(Input.mousePosition);
                else
                    blueLine.SetActive(false);
                // On Ended the aim is not updated, so the shot uses finalDir from the last Began,
                // Moved or Stationary frame.
                if (touch.phase == TouchPhase.Ended)
                    ExitInputBlue();
            }
        }
        else if (redInput)
        {
            // Online, red's moves arrive only through OnRecieve, so local touches never steer red.
            if (isOnline)
            {
                return; 
            }
            blueLine.SetActive(false);
            if (redAutoInput) return;

            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    StayInputRed(Input.mousePosition);
                else
                    redLine.SetActive(false);
                if (touch.phase == TouchPhase.Ended)
                    ExitInputRed();
            }
        }
    }//end Update


    public void StayInputRed(Vector3 pos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(redCan.transform.position);
        Vector3 dir = Input.mousePosition - screenPos;

        // Accepts a pointer below the cannon with a slope steeper than 0.15: (100, -20) gives -0.2
        // and passes, while (100, -10) gives -0.1 and fails. With dir.x at 0, the float division
        // yields negative infinity, so straight down passes.
        if (dir.y < 0 && dir.y / Mathf.Abs(dir.x) < -0.15) // 角度限制
        {
            dir.z = 0f;
            dir = dir.normalized;
          
            // Lerp eases the barrel toward the pointer, and finalDir copies the barrel's resulting
            // up vector rather than the raw pointer direction.
            redCan.transform.up = Vector3.Lerp(redCan.transform.up, dir, Time.deltaTime * redLineSpeed);
            finalDir = redCan.transform.up;
            redLine.SetActive(true);
        }
        else
        {
            redLine.SetActive(false);
        }
    }
    public void ExitInputRed()
    {
        // The aim is checked again, because finalDir may still be the reset value, zero, which red
        // must not fire.
        if (finalDir.y < 0f && finalDir.y / Mathf.Abs(finalDir.x) < -0.15)
        {
            Vector2 vec = finalDir.normalized;
            redCannon.ThrowBalls(vec, power);
            redInput = false;
            finalDir = Vector2.zero;
            redLine.SetActive(false);
        }
        else
        {
            redLine.SetActive(false);
        }
    }

    /// <summary>
    /// Fires red along a given direction with no angle check. OnRecieve uses it for the opponent's
    /// shot, and any exception here is swallowed.
    /// </summary>
    public void ExitInputRed(Vector2 dir)
    {
        try
        {
            GameManger.instance.roundOver = false;
            redCannon.ThrowBalls(dir, power);
            redInput = false;
            finalDir = Vector2.zero;
            redLine.SetActive(false);
            this.RedInput(false);
        }catch
        { }
    }
    public void StayInputBlue(Vector3 pos)
    {
        // Coordinates are cut to whole pixels, so the aim and the position sent to NetInputSender
        // use the same values.
        Vector3 inputPos = new Vector3((int)pos.x, (int)pos.y, 0f);
        Vector3 screenPos = Camera.main.WorldToScreenPoint(blueCan.transform.position);
        Vector3 dir = inputPos - screenPos;


        // Mirrors red's check: the pointer must be above the cannon with a slope over 0.15, so
        // (100, 20) passes at 0.2 and (100, 10) fails at 0.1.
        if (dir.y > 0 && dir.y / Mathf.Abs(dir.x) > 0.15)//限制角度
        {
            dir.z = 0;
            dir = dir.normalized;
            blueCan.transform.up = Vector3.Lerp(blueCan.transform.up, dir, Time.deltaTime * blueLineSpeed);
            finalDir = blueCan.transform.up;
            blueLine.SetActive(true);

            if (isNet)
            {
                nis.SendTouch(inputPos);
            }
        }
        else
        {
            blueLine.SetActive(false);
        }
    }
    public void ExitInputBlue()
    {
        // A release without a valid aim (finalDir reset to zero, or sideways) only hides the line
        // and keeps blue's turn and its clock.
        if (finalDir.y > 0 && finalDir.y / Mathf.Abs(finalDir.x) > 0.15)
        {
            // Online, blue's clock stops as soon as a valid shot is released.
            if (GlobleData.netMode == NetGameMode.Net)
            {
                GameManger.instance.blueClock.enabled = false;
            }

            GameManger.instance.roundOver = false;
            Vector2 vec = finalDir.normalized;


            // The unit direction is sent before the local shot; the receiver negates it and fires
            // it as red.
            if (isOnline)
            {
                TransferMessage tmm = new TransferMessage();
                tmm.msgName = "input";
                tmm.x = vec.x;
                tmm.y = vec.y;

                NetManager.instance.SocketSend("transfer", JsonMapper.ToJson(tmm));


                blueCannon.ThrowBalls(vec, power);
            }
            else
            {
                blueCannon.ThrowBalls(vec, power);
            }

            blueInput = false;
            finalDir = Vector2.zero;
            blueLine.SetActive(false);
            BlueInput(false);
        }
        else
        {
            blueLine.SetActive(false);
        }
    }

    #endregion


    public void OnRecieve(string funcbody)
    {
        try
        {
            TransferMessage tmm = JsonMapper.ToObject<TransferMessage>(funcbody);
            if (tmm.msgName == "input")
            {
                // Formatting with f8 and parsing back rounds each component to eight decimals
                // before use.
                Vector2 dir = new Vector2(float.Parse(tmm.x.ToString("f8")), float.Parse(tmm.y.ToString("f8")));
                if (GlobleData.netMode == NetGameMode.Net)
                {
                    GameManger.instance.redClock.enabled = false;
                }
                // The sender's upward blue shot becomes a downward red shot here: (0.6, 0.8)
                // arrives and red fires (-0.6, -0.8).
                ExitInputRed(-dir);
            }
        }
        catch {
          // A body that fails to parse is printed and otherwise ignored.
          print("error:     " + funcbody);
        }
    }
}//end class
