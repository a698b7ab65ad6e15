/*
 * Builds the store screen's item lists and wires its panel and animation buttons. Start first runs
 * Init, which has DataHandler load five item data sets and five sprite dictionaries through
 * WWWCharacter.instance. Init then has UiShowHandler instantiate one prefab per data entry under
 * the matching container and record it by id. Only after that does InitBtn attach the click
 * handlers. The three panel buttons only switch their panel on, and the four animation buttons
 * play a named state on one of two animators.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// btn
    /// </summary>
    public Button btnExplain;
    public Button btnAddDiamonds;
    public Button btnAddGold;
    public GameObject objExplain;
    public GameObject objAddDiamonds;
    public GameObject objAddGold;

    /// <summary>
    /// Each pair drives one animator: the Diamonds button plays the jinbi_donghua state and the
    /// Gold button plays the zuanshi_donghua state.
    /// </summary>
    public Button btnPdDiamonds;
    public Button btnPdGold;
    public Button btnDpDiamonds;
    public Button btnDpGold;

    public Animator pdAnim;
    public Animator dpAnim;

    /// <summary>
    /// Containers that the instantiated store items are parented to, one per data set.
    /// </summary>
    public GameObject objAvatarList;
    public GameObject objBulletGoldList;
    public GameObject objBulletDiamondList;
    public GameObject objCannonGOldList;
    public GameObject objCannonDiamondList;

    private AvatarInfo avatarInfo;
    private BulletDiamondInfo bulletDiamondInfo;
    private BulletGoldInfo bulletGoldInfo;
    private CannonDiamondInfo cannonDiamondInfo;
    private CannonGoldInfo cannonGoldInfo;

    /// <summary>
    /// Sprites loaded by DataHandler for each data set, keyed by int.
    /// </summary>
    private Dictionary<int, Sprite> avatarSprite;
    private Dictionary<int, Sprite> bulletDiamondSprite;
    private Dictionary<int, Sprite> bulletGoldSprite;
    private Dictionary<int, Sprite> cannonDiamondSprite;
    private Dictionary<int, Sprite> cannonGoldSprite;

    /// <summary>
    /// One instantiated item per data entry, keyed by that entry's id; Dictionary.Add throws on a
    /// repeated id, so ids must be unique within each data set.
    /// </summary>
    private Dictionary<int, GameObject> avatarItemObj = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> bulletGoldItemObj = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> bulletDiamondItemObj = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> cannonGoldItemObj = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> cannonDiamondItemObj = new Dictionary<int, GameObject>();


    void Start()
    {
        Init();
        InitBtn();
    }

    void Update()
    {
        
    }

    void InitBtn()
    {
        btnExplain.onClick.AddListener(BtnExplainEvent);
        btnAddDiamonds.onClick.AddListener(BtnAddDiamondsEvent);
        btnAddGold.onClick.AddListener(BtnAddGoldEvent);
        btnPdDiamonds.onClick.AddListener(BtnPdDiamondsEvent);
        btnPdGold.onClick.AddListener(BtnPdGoldEvent);
        btnDpDiamonds.onClick.AddListener(BtnDpDiamondsEvent);
        btnDpGold.onClick.AddListener(BtnDpGoldEvent);
    }

    void BtnExplainEvent()
    {
        // activeInHierarchy is also false while a parent is inactive; in that case SetActive(true)
        // only sets the panel's own flag.
        if (!objExplain.activeInHierarchy)
        {
            objExplain.SetActive(true);
        }
    }

    void BtnAddDiamondsEvent()
    {
        if (!objAddDiamonds.activeInHierarchy)
        {
            objAddDiamonds.SetActive(true);
        }
    }

    void BtnAddGoldEvent()
    {
        if (!objAddGold.activeInHierarchy)
        {
            objAddGold.SetActive(true);
        }
    }

    void BtnPdDiamondsEvent()
    {
        // Play is only called when layer 0 of the animator is not already in that state.
        if (!pdAnim.GetCurrentAnimatorStateInfo(0).IsName("jinbi_donghua"))
        {
            pdAnim.Play("jinbi_donghua");
        }
    }

    void BtnPdGoldEvent()
    {
        if (!pdAnim.GetCurrentAnimatorStateInfo(0).IsName("zuanshi_donghua"))
        {
            pdAnim.Play("zuanshi_donghua");
        }
    }

    void BtnDpDiamondsEvent()
    {
        if (!dpAnim.GetCurrentAnimatorStateInfo(0).IsName("jinbi_donghua"))
        {
            dpAnim.Play("jinbi_donghua");
        }
    }

    void BtnDpGoldEvent()
    {
        if (!dpAnim.GetCurrentAnimatorStateInfo(0).IsName("zuanshi_donghua"))
        {
            dpAnim.Play("zuanshi_donghua");
        }
    }

    /// <summary>
    /// DataHandler must run before UiShowHandler, which reads the info objects that DataHandler
    /// fills.
    /// </summary>
    public void Init()
    {
        DataHandler();
        UiShowHandler();
    }

    public void DataHandler()
    {
        // For each data set, the path from GetTextPath feeds LoadFile, and its result feeds the
        // matching Get...Data call that fills the info object.
        avatarInfo = WWWCharacter.instance.GetAvatarData(WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath("AvatarInfo")));
        bulletDiamondInfo = WWWCharacter.instance.GetBulletDiamondData(WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath("BulletDiamondInfo")));
        bulletGoldInfo = WWWCharacter.instance.GetBulletGoldData(WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath("BulletGoldInfo")));
        cannonDiamondInfo = WWWCharacter.instance.GetCannonDiamondData(WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath("CannonDiamondInfo")));
        cannonGoldInfo = WWWCharacter.instance.GetCannonGoldData(WWWCharacter.instance.LoadFile(WWWCharacter.instance.GetTextPath("CannonGoldInfo")));
        // The sprite dictionaries use the same data-set names, passed through GetImagePath and
        // GetLocalImage.
        avatarSprite = WWWCharacter.instance.GetLocalImage(WWWCharacter.instance.GetImagePath("AvatarInfo"));
        bulletDiamondSprite = WWWCharacter.instance.GetLocalImage(WWWCharacter.instance.GetImagePath("BulletDiamondInfo"));
        bulletGoldSprite = WWWCharacter.instance.GetLocalImage(WWWCharacter.instance.GetImagePath("BulletGoldInfo"));
        cannonDiamondSprite = WWWCharacter.instance.GetLocalImage(WWWCharacter.instance.GetImagePath("CannonDiamondInfo"));
        cannonGoldSprite = WWWCharacter.instance.GetLocalImage(WWWCharacter.instance.GetImagePath("CannonGoldInfo"));
    }

    public void UiShowHandler()
    {
        // Each entry yields one prefab instance loaded from Resources, so a list of n entries
        // shows n items; the loaded asset is cast straight to GameObject.
        foreach (var a in avatarInfo.avatar)
        {
           GameObject objAvatar = (GameObject)Instantiate(Resources.Load("Store/Avatar"));
            // SetParent with one argument keeps the instance's world position.
            objAvatar.transform.SetParent(objAvatarList.transform);
            avatarItemObj.Add(a.avatarId, objAvatar);
        }

        foreach (var a in bulletDiamondInfo.bulletDiamondList)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Store/BulletDiamond"));
            obj.transform.SetParent(objBulletDiamondList.transform);
            bulletDiamondItemObj.Add(a.bulletDiamondId, obj);
        }

        foreach (var b in bulletGoldInfo.bulletGoldList)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Store/BulletGold"));
            obj.transform.SetParent(objBulletGoldList.transform);
            bulletGoldItemObj.Add(b.bulletGoldId, obj);
        }

        foreach (var c in cannonDiamondInfo.cannonDiamondList)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Store/CannonDiamond"));
            obj.transform.SetParent(objCannonDiamondList.transform);
            cannonDiamondItemObj.Add(c.cannonDiamondId, obj);
        }

        foreach (var g in cannonGoldInfo.cannonGoldList)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Store/CannonGold"));
            obj.transform.SetParent(objCannonGOldList.transform);
            cannonGoldItemObj.Add(g.cannonGoldId, obj);
        }
    }
}
