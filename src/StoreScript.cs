/*
 * Runs the shop scene: two scrolling lists, gold top-ups, character purchases and a return to the
 * Menu scene, with gold and ownership kept in PlayerPrefs. Start begins preloading Menu, finds its
 * controls by child name and fills the six character labels from GlobleData. It then wires the
 * buttons, starts the store music and shows the normal face sprite for each of characters C to F
 * whose flag is 1. The arrow handlers step a list by a fixed distance and wrap at either end. The
 * buy handlers write PlayerPrefs and refresh the UI at once, and Back lets the preloaded scene
 * activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoreScript : MonoBehaviour {

    public Text gNumber;
    public AudioClip aud;

    Transform characterList;
    Button c_Left;
    Button c_Right;

    Transform bulletList;
    Button b_Left;
    Button b_Right;

    Button back;

    Button gold_200;
    Button gold_500;
    Button gold_900;

    Text aName;
    Text bName;
    Text cName;
    Text dName;
    Text eName;
    Text fName;

    Button characterC;
    Sprite cSprite;

    Button characterD;
    Sprite dSprite;

    Button characterF;
    Sprite eSprite;

    Button characterE;
    Sprite fSprite;

    /// <summary>
    /// Slot indexes for the two lists, both starting at 0. The wrap targets put character slot 0 at
    /// x = -2 and slot 3 at x = -8, and bullet slot 0 at x = 0 and slot 5 at x = -5.
    /// </summary>
    int posIndex;
    int posBallIndex;

    /// <summary>
    /// Created by FadeBack and released by Backing.
    /// </summary>
    AsyncOperation ao;

    void Start ()
    {
        // Started first so the Menu scene loads in the background while the shop is in use.
        StartCoroutine("FadeBack");
        // Transform.Find searches direct children by exact name; if a child is renamed, Find
        // returns null and the chained GetComponent call throws.
        characterList = transform.Find("CharacterList_txt");
        c_Left = transform.Find("jiantou").GetComponent<Button>();
        c_Right = transform.Find("jiantou (1)").GetComponent<Button>();

        bulletList = transform.Find("BulletList");
        b_Left = transform.Find("jiantou (3)").GetComponent<Button>();
        b_Right = transform.Find("jiantou (2)").GetComponent<Button>();

        characterC = characterList.Find("C").GetComponent<Button>();
        characterD = characterList.Find("D").GetComponent<Button>();
        characterE = characterList.Find("E").GetComponent<Button>();
        characterF = characterList.Find("F").GetComponent<Button>();

        // Each character slot A–F holds a LYN text child for its name; only C–F also have buy
        // buttons.
        aName = characterList.Find("A").Find("LYN").GetComponent<Text>();
        bName = characterList.Find("B").Find("LYN").GetComponent<Text>();
        cName = characterList.Find("C").Find("LYN").GetComponent<Text>();
        dName = characterList.Find("D").Find("LYN").GetComponent<Text>();
        eName = characterList.Find("E").Find("LYN").GetComponent<Text>();
        fName = characterList.Find("F").Find("LYN").GetComponent<Text>();

        aName.text = GlobleData.name_0;
        bName.text = GlobleData.name_1;
        cName.text = GlobleData.name_2;
        dName.text = GlobleData.name_3;
        eName.text = GlobleData.name_4;
        fName.text = GlobleData.name_5;

        c_Left.onClick.AddListener(OnCLeft);
        c_Right.onClick.AddListener(OnCRight);
        b_Left.onClick.AddListener(OnBLeft);
        b_Right.onClick.AddListener(OnBRight);

        back = transform.Find("<").GetComponent<Button>();

        gold_200 = transform.Find("mai G").GetComponent<Button>();
        gold_500 = transform.Find("mai G (4)").GetComponent<Button>();
        gold_900 = transform.Find("mai G (5)").GetComponent<Button>();

        gold_200.onClick.AddListener(BuyGold_200);
        gold_500.onClick.AddListener(BuyGold_500);
        gold_900.onClick.AddListener(BuyGold_900);

        characterC.onClick.AddListener(BuyC);
        characterD.onClick.AddListener(BuyD);
        characterE.onClick.AddListener(BuyE);
        characterF.onClick.AddListener(BuyF);

        back.onClick.AddListener(Back);

        cSprite = GlobleData.face_2_normal;
        dSprite = GlobleData.face_3_normal;
        eSprite = GlobleData.face_4_normal;
        fSprite = GlobleData.face_5_normal;

        // Any exception from the audio manager is swallowed, so the shop still opens without it;
        // the arrow handlers use the same pattern.
        try
        {
            AudioManager.Instance.StoreBGM();
        }
        catch
        {

        }

        // GetInt returns 0 for a missing key, so a character counts as owned only after its flag
        // has been set to 1.
        if (PlayerPrefs.GetInt("C") == 1)
        {
            characterC.transform.Find("Image").GetComponent<Image>().sprite = cSprite;
        }

        if (PlayerPrefs.GetInt("D") == 1)
        {
            characterD.transform.Find("Image").GetComponent<Image>().sprite = dSprite;
        }

        if (PlayerPrefs.GetInt("E") == 1)
        {
            characterE.transform.Find("Image").GetComponent<Image>().sprite = eSprite;
        }

        if (PlayerPrefs.GetInt("F") == 1)
        {
            characterF.transform.Find("Image").GetComponent<Image>().sprite = fSprite;
        }

        gNumber.text = PlayerPrefs.GetInt("Gold").ToString();

    }

    void OnCLeft()
    {
        if (posIndex > 0)
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud,1);
            }
            catch
            {

            }
            // Subtracting Vector3.left * 2 adds 2 to x, so the list moves right to show the
            // previous slot, for example from x = -6 (slot 2) to -4 (slot 1).
            characterList.transform.position = characterList.transform.position - Vector3.left * 2;
            posIndex--;
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            // Stepping left from slot 0 wraps to the last slot, 3, at x = -8.
            characterList.position = new Vector3(-8, characterList.position.y, 0);
            posIndex = 3;
        }
    }

    void OnCRight()
    {
        if (posIndex < 3)
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            // Subtracting Vector3.right * 2 moves the list 2 units left; from slot 3 the handler
            // instead wraps back to x = -2, slot 0.
            characterList.transform.position = characterList.transform.position - Vector3.right * 2;
            posIndex++;
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            characterList.position = new Vector3(-2, characterList.position.y, 0);
            posIndex = 0;
        }
    }

    void OnBLeft()
    {
        // The bullet list moves 1 unit per step; stepping left from 0 wraps to index 5 at x = -5.
        if (posBallIndex > 0)
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            bulletList.transform.position = bulletList.transform.position - Vector3.left * 1;
            posBallIndex--;
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            bulletList.position = new Vector3(-5, bulletList.position.y, 0);
            posBallIndex = 5;
        }
    }

    void OnBRight()
    {
        if (posBallIndex < 5)
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            // Moves the bullet list 1 unit left per step; past slot 5 it wraps to x = 0, slot 0.
            bulletList.transform.position = bulletList.transform.position - Vector3.right * 1;
            posBallIndex++;
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1);
            }
            catch
            {

            }
            bulletList.position = new Vector3(0, bulletList.position.y, 0);
            posBallIndex = 0;
        }
    }

    IEnumerator FadeBack()
    {
        // With allowSceneActivation false, the load stops short of activation, so this coroutine
        // waits until Backing releases it.
        ao = SceneManager.LoadSceneAsync("Menu");
        ao.allowSceneActivation = false;
        yield return ao;
    }

    void Back()
    {
        StartCoroutine(Backing());
    }

    IEnumerator Backing()
    {
        // The 0.3 second wait lets the click sound start before the scene switches.
        AudioManager.Instance.PlayAudio(aud,1);
        yield return new WaitForSeconds(0.3f);
        ao.allowSceneActivation = true;
    }

    /// <summary>
    /// Resets gold to 0 and sets every ownership flag to 0: the four character keys and the eight
    /// ball keys.
    /// </summary>
    void InitStore()
    {
        PlayerPrefs.SetInt("Gold", 0);
        PlayerPrefs.SetInt("C", 0);
        PlayerPrefs.SetInt("D", 0);
        PlayerPrefs.SetInt("E", 0);
        PlayerPrefs.SetInt("F", 0);
        PlayerPrefs.SetInt("ball0", 0);
        PlayerPrefs.SetInt("ball1", 0);
        PlayerPrefs.SetInt("ball2", 0);
        PlayerPrefs.SetInt("ball3", 0);
        PlayerPrefs.SetInt("ball4", 0);
        PlayerPrefs.SetInt("ball5", 0);
        PlayerPrefs.SetInt("ball6", 0);
        PlayerPrefs.SetInt("ball7", 0);
    }

    /// <summary>
    /// Sets gold to 10000 and sets the same twelve ownership keys to 1.
    /// </summary>
    void BuyAll()
    {
        PlayerPrefs.SetInt("Gold", 10000);
        PlayerPrefs.SetInt("C", 1);
        PlayerPrefs.SetInt("D", 1);
        PlayerPrefs.SetInt("E", 1);
        PlayerPrefs.SetInt("F", 1);
        PlayerPrefs.SetInt("ball0", 1);
        PlayerPrefs.SetInt("ball1", 1);
        PlayerPrefs.SetInt("ball2", 1);
        PlayerPrefs.SetInt("ball3", 1);
        PlayerPrefs.SetInt("ball4", 1);
        PlayerPrefs.SetInt("ball5", 1);
        PlayerPrefs.SetInt("ball6", 1);
        PlayerPrefs.SetInt("ball7", 1);
    }

    void BuyGold_200()
    {
        BuyGold(200);
    }

    void BuyGold_500()
    {
        BuyGold(500);
    }

    void BuyGold_900()
    {
        BuyGold(900);
    }

    public void BuyGold(int number)
    {
        // Adds the amount to the stored gold and then re-reads it for the label; for example, 300
        // stored plus BuyGold_500 stores 800.
        PlayerPrefs.SetInt("Gold",PlayerPrefs.GetInt("Gold")+number);
        gNumber.text = PlayerPrefs.GetInt("Gold").ToString();
    }

    /// <summary>
    /// Marks C as owned and shows its normal face; the stored gold is left unchanged, and BuyD to
    /// BuyF follow the same pattern.
    /// </summary>
    public void BuyC()
    {
        PlayerPrefs.SetInt("C", 1);
        characterC.transform.Find("Image").GetComponent<Image>().sprite = cSprite;
    }

    public void BuyD()
    {
        PlayerPrefs.SetInt("D", 1);
        characterD.transform.Find("Image").GetComponent<Image>().sprite = dSprite;
    }

    public void BuyE()
    {
        PlayerPrefs.SetInt("E", 1);
        characterE.transform.Find("Image").GetComponent<Image>().sprite = eSprite;
    }

    public void BuyF()
    {
        PlayerPrefs.SetInt("F", 1);
        characterF.transform.Find("Image").GetComponent<Image>().sprite = fSprite;
    }

    /// <summary>
    /// Re-reads the stored Gold into the label without changing it.
    /// </summary>
    public void HasBuy()
    {
        gNumber.text = PlayerPrefs.GetInt("Gold").ToString();
    }
}
