/* 
 * 
 * 游戏结束的UI控制器
 * **/

using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// Game-over UI for either mode. mode is set per instance: Double shows the result panel for
/// GlobleData.winCamp, while other modes show the score, the best score and a Reborn button that
/// resumes the same match.
/// </summary>
public class GameOverScript : MonoBehaviour
{
    public GameMode mode =GameMode.Single;

    Button menu;
    Button restart;
    Transform winColor;
    Image winCharacter;
    Image winBack;
    Text winName;
    Sprite winC;
    string winName_str;
    public Sprite red;
    public Sprite blue;
    public AudioClip aud;
    public AudioClip winAud;

    public GameObject winObj;
    public GameObject failObj;


    Button reborn;

    Text bestNum;
    Text num;
    InputManager im;
    void Start()
    {
        if (mode == GameMode.Double)
        {
            StartCoroutine(PlayWinAud());
        }
        // Runs when this overlay sits on a live Single match: it freezes time, marks the match
        // over and disables input beneath the overlay.
        if(GameManger.instance && GameManger.instance.gamemode == GameMode.Single)
        {
            Time.timeScale = 0;
            GameManger.instance.isOver = true;
            im = GameObject.Find("GameManager").GetComponent<InputManager>();
            im.isPause = true;
            im.BlueInput(false);
        }
        
        Invoke("PlayWinAud", 0.5f);

        menu = transform.Find("Menu").GetComponent<Button>();
        restart = transform.Find("Restart").GetComponent<Button>();
        if (mode == GameMode.Double)
        {
            //电池背景参数
            winColor = transform.Find("WinColor");
            winCharacter = winColor.transform.Find("WinCharacter").GetComponent<Image>();
            winBack = winColor.transform.Find("beijingkuang").GetComponent<Image>();
            winName = winColor.transform.Find("WinName").GetComponent<Text>();
        }
        else
        {
            //最佳参数以及重生按钮
            reborn = transform.Find("Reborn").GetComponent<Button>();
            reborn.onClick.AddListener(Reborn);
            bestNum = transform.Find("WinColor").Find("BestNum").GetComponent<Text>();
            num = transform.Find("WinColor").Find("Num").GetComponent<Text>();
        }
        menu.onClick.AddListener(Menu);
        restart.onClick.AddListener(Select);
        if (mode == GameMode.Double)
        {
            // The stored camp is the one that broke, so Red gives the blue background and the win
            // object, and any other value gives the red background and the fail object.
            if (GlobleData.winCamp == Camp.Red)
            {
                winBack.sprite = blue;
                winObj.SetActive(true);
            }
            else
            {
                winBack.sprite = red;
                failObj.SetActive(true);
            }
            GlobleData.GetWinCamp(ref winName_str, ref winC);
            winName.text = winName_str;
            winCharacter.sprite = winC;
        }
        else
        {
            int bestScore=0;
            //单机模式
            if (GlobleData.score < PlayerPrefs.GetInt("score"))
            {
                num.text = GlobleData.score.ToString();
                bestNum.text = PlayerPrefs.GetInt("score").ToString();
                bestScore = PlayerPrefs.GetInt("score");
            }
            else
            {
                PlayerPrefs.SetInt("score", GlobleData.score);
                num.text = GlobleData.score.ToString(); 
                bestNum.text = GlobleData.score.ToString();
                bestScore = GlobleData.score;

            }
            // Online, reports the best score and the stored best round to the server.
            if (!GlobleData.isOffLineMode)
            {
                JsonData json = new JsonData();
                json["maxScore"] = bestScore;
                json["maxRound"] = PlayerPrefs.GetInt("SingleRound");
               
                NetManager.instance.SocketSend("report_endless_req",json);
            }
        }
    }

    IEnumerator PlayWinAud()
    {
        try
        {
            AudioManager.Instance.PlayAudio(winAud, 1);
        }
        catch
        {

        }

        yield return new WaitForSeconds(2f);
        try
        {
            AudioManager.Instance.OverBGM();
        }
        catch
        {

        }
    }

    public void Menu()
    {
        try
        {
            AudioManager.Instance.PlayAudio(aud, 1);
        }
        catch
        {

        }
        SceneManager.LoadScene("Menu");
    }
    public void Select()
    {
        try
        {
            AudioManager.Instance.PlayAudio(aud, 1);
        }
        catch
        {

        }

        // Restart returns to the selection scene of this overlay's mode.
        if (mode == GameMode.Double)
        {
            SceneManager.LoadScene("SelectDouble");
        }
        else
        {
            SceneManager.LoadScene("SelectSingle");
        }
    }
    /// <summary>
    /// Wired only outside Double mode. It relies on im, which Start sets only when a Single
    /// GameManger exists.
    /// </summary>
    public void Reborn()
    {
        ReturnGame();

        try
        {
            AudioManager.Instance.PlayAudio(aud, 1);
        }
        catch
        {

        }
    }
    public void ReturnGame()
    {
        Time.timeScale = 1;
        // Clears blocks in a 10 by 0.5 box centred at (0, -4), covering x from -5 to 5 and y from
        // -4.25 to -3.75, so play can continue.
        Collider2D[] colliders = Physics2D.OverlapBoxAll(new Vector2(0, -4), new Vector2(10, 0.5f), 0);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].tag == "Block")
            {
                colliders[i].GetComponent<Block>().FadeDestroy();
            }
        }
        Time.timeScale = 1;
        GameManger.instance.isOver = false;
        im.isPause = false;
        // isOver is already false here, so this call advances to the next turn.
        GameManger.instance.OverMyRound();
        try
        {
            AudioManager.Instance.MainSingleBGM();
        }
        catch
        {

        }

        // Unloading the overlay scene also removes this object, so it is the last step.
        Application.UnloadLevel("SingerGameover");
        //关闭附加场景。。
    }
}
