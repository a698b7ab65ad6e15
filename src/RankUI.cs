/*
 * Drives a ranking screen with four tabbed panels and three extra buttons. Start wires every click
 * handler and opens the VS-total tab. Each tab handler first hides all panels and greys all tab
 * buttons through UnShowAll, then shows its own panel and whitens its own button, so exactly one
 * tab looks selected. The prompt button activates promptUi, and the other two buttons play
 * animator states.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class RankUI : MonoBehaviour {
    //VS世界按钮
    public Button VSTotalButton;
    //VS世界物体
    public GameObject VSTotal;
    //VS好友按钮
    public Button VSFriendButton;
    //VS好友物体
    public GameObject VSFriend;
    //单机世界按钮
    public Button SingleTotalButton;
    //单机世界物体
    public GameObject SingleTotal;
    //单机好友按钮
    public Button SingleFriendButton;
    //单机好友物体
    public GameObject SingleFriend;
    //提示按钮
    public Button btnPrompt;
    //提示UI物体
    public GameObject promptUi;
    //联网的按钮
    public Button btnOnline;
    //连击的按钮
    public Button btnEndless;
    //动画
    public Animator btnAnim;
    void Start () {
        VSTotalButton.onClick.AddListener(ShowVSTotal);
        VSFriendButton.onClick.AddListener(ShowVSFriend);
        SingleTotalButton.onClick.AddListener(ShowSingleTotal);
        SingleFriendButton.onClick.AddListener(ShowSingleFriend);

        btnPrompt.onClick.AddListener(BtnPromptEvent);
        btnOnline.onClick.AddListener(BtnOnlineEvent);
        btnEndless.onClick.AddListener(BtnEndlessEvent);
        // Runs after the listeners are wired, so the screen opens with a single panel visible
        // rather than whatever panels the scene left active.
        ShowVSTotal();

    }

    //显示VS世界
    void ShowVSTotal()
    {
        UnShowAll();
        VSTotal.SetActive(true);
        VSTotalButton.GetComponent<Image>().color = Color.white;
    }
    //显示VS好友
    void ShowVSFriend()
    {
        UnShowAll();
        VSFriend.SetActive(true);
        VSFriendButton.GetComponent<Image>().color = Color.white;
    }
    //显示单机世界
    void ShowSingleTotal()
    {
        UnShowAll();
        SingleTotal.SetActive(true);
        SingleTotalButton.GetComponent<Image>().color = Color.white;
    }
    //显示单机好友
    void ShowSingleFriend()
    {
        UnShowAll();
        SingleFriend.SetActive(true);
        SingleFriendButton.GetComponent<Image>().color = Color.white;
    }
    //隐藏全部
    private void UnShowAll()
    {
        VSTotal.SetActive(false);
        VSFriend.SetActive(false);
        SingleTotal.SetActive(false);
        SingleFriend.SetActive(false);
        // Grey is 0.5 on each color channel with full alpha; the show handlers then overwrite it
        // with white for the active tab.
        VSTotalButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        VSFriendButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        SingleTotalButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        SingleFriendButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    }

    void BtnPromptEvent()
    {
        promptUi.SetActive(true);
    }

    void BtnOnlineEvent()
    {
        btnAnim.Play("wujin_UP");
    }

    void BtnEndlessEvent()
    {
        btnAnim.Play("lianji_up");
    }

    /// <summary>
    /// Walks the direct children of each transform, whitening those under whiteObj and greying
    /// those under ashObj; each child needs an Image, or GetComponent returns null and setting the
    /// color throws.
    /// </summary>
    void BtnColor(Transform whiteObj,Transform ashObj)
    {
        foreach (Transform item in whiteObj)
        {
            item.gameObject.GetComponent<Image>().color = Color.white;
        }
        foreach (Transform item in ashObj)
        {
            item.gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        }
    }
}
