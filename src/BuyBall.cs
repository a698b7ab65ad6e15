/*
 * Shop cell for one ball. Ownership lives in PlayerPrefs under saveStr, where 0 (also the value
 * for a missing key) means not bought, and the chosen ball lives under "NowBall". A click either
 * buys the ball with "Gold" when affordable or selects a ball already owned. Both paths go through
 * SelectThis, and then HasBuy is called on the StoreScript found on the root's "Background".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuyBall : MonoBehaviour {

    public AudioClip aud;
    public string saveStr;
    public int gold;
    public Sprite noBuySr;
    public Sprite buySr;
    private StoreScript ss;
    // Use this for initialization
    void Start () {
        ss = transform.root.Find("Background").GetComponent<StoreScript>();
        GetComponent<Button>().onClick.AddListener(Buy);
        if (PlayerPrefs.GetInt(saveStr) == 0)
        {
            
            transform.Find("qiu").GetComponent<Image>().sprite = noBuySr;
        }
        else
        {
            
            transform.Find("qiu").GetComponent<Image>().sprite = buySr;
        }
    }
    /// <summary>
    /// 购买按钮被点击的方法
    /// </summary>
    void Buy()
    {
        if (PlayerPrefs.GetInt(saveStr) == 0)
        {
            if (PlayerPrefs.GetInt("Gold") >= gold)
            {
                transform.Find("qiu").GetComponent<Image>().sprite = buySr;
                // Example: with 100 gold and a price of 30, 70 is stored.
                PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") - gold);
                PlayerPrefs.SetInt(saveStr, 1);
                SelectThis();
                
            }
        }else
        {
            // An owned ball that is already current returns here, so HasBuy is skipped; a purchase
            // that fails for lack of gold still reaches HasBuy.
            if (PlayerPrefs.GetString("NowBall").Equals(saveStr))
            {
                return;
            }
            SelectThis();
        }
        ss.HasBuy();
    }
    /// <summary>
    /// 选中当前的自身
    /// </summary>
    void SelectThis()
    {
        try
        {
            AudioManager.Instance.PlayAudio(aud, 1f);
        }
        catch (System.Exception)
        {
            
        }
        PlayerPrefs.SetString("NowBall", saveStr);
        GlobleData.ballSp = buySr;
        // Resets the tint on every Image under the parent, including this cell's own children,
        // before this cell gets its pink tint below.
        Image[] imgs = transform.parent.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].color = Color.white;
        }
        GetComponent<Image>().color = new Color(1.0f, 0.5f, 1.0f, 1.0f);
    }
}
