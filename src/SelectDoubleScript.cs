/*
 * Runs the two-player character select screen. It starts loading the "MainDouble" scene at once
 * but holds back activation, fills both camps' six portrait slots from GlobleData, and lets each
 * camp step through the unlocked characters, writing each pick straight into
 * GlobleData.blueCharacter or GlobleData.redCharacter. Each camp's Ready button locks that side
 * in, and when both are set PlayerIsReady runs RandomFirst, shows the line of the camp in
 * GlobleData.firstCamp and only then lets the loaded scene activate. Start must finish before any
 * arrow or Ready press, because every handler uses the fields and the character list it builds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SelectDoubleScript : MonoBehaviour {
    /// <summary>
    /// Set active once both camps are ready, just before RandomFirst runs.
    /// </summary>
    public GameObject array;
    /// <summary>
    /// World-unit width of one portrait slot; each arrow press shifts that camp's strip by this
    /// much on x.
    /// </summary>
    public int distance;
    /// <summary>
    /// Number of selectable characters, between 2 and 6, cached once in Start after
    /// InitPlayerCharacters; it bounds every index step and every wrap.
    /// </summary>
    private int characterNumber;
    public RotateSelf rotate;
    /// <summary>
    /// Only the line of the camp named by GlobleData.firstCamp is shown; both start hidden.
    /// </summary>
    public GameObject blueline;
    public GameObject redline;
    private Transform blue;
    private Transform red;
    private Transform blueFace;
    private Transform redFace;

    private Button blueLeft;
    private Button redLeft;
    private Button blueRight;
    private Button redRight;
    private Button blueReady;
    private Button redReady;

    private Image blueBlack;
    private Image redBlack;

    private Transform blueFaceSlider;
    private Transform redFaceSlider;

    /// <summary>
    /// Scene load started by AsyncLoad; PlayerIsReady switches scenes by setting
    /// allowSceneActivation on it.
    /// </summary>
    private AsyncOperation ap;

    /// <summary>
    /// Each flag is set once by its Ready handler and never cleared here.
    /// </summary>
    private bool blueIsReady;
    private bool redIsReady;

    public AudioClip readyAud;
    public AudioClip normalAud;

    public Animator startGame;

    /// <summary>
    /// Slot objects per camp, where entry i is FaceSlider child i and matches the order of the
    /// Character enum; entries 2 to 5 are hidden while locked.
    /// </summary>
    private GameObject[] blueFaces = new GameObject[6];
    private GameObject[] redFaces = new GameObject[6];

    private void Start()
    {
        // Loading starts first, so the next scene is prepared while the players pick.
        StartCoroutine("AsyncLoad");

        blue = transform.Find("Blue");
        red = transform.Find("Red");

        blueFace = blue.Find("touxiang");
        redFace = red.Find("touxiang");

        blueLeft = blue.Find("Left").GetComponent<Button>();
        redLeft = red.Find("Left").GetComponent<Button>();

        blueRight = blue.Find("Right").GetComponent<Button>();
        redRight = red.Find("Right").GetComponent<Button>();

        blueReady = blue.Find("Ready").GetComponent<Button>();
        redReady = red.Find("Ready").GetComponent<Button>();

        blueBlack = blue.Find("heise").GetComponent<Image>();
        redBlack = red.Find("heise").GetComponent<Image>();

        blueFaceSlider = blue.transform.Find("FaceSlider");
        redFaceSlider = red.transform.Find("FaceSlider");

        // The blueBlack and redBlack images appear only after that camp presses Ready.
        blueBlack.enabled = false;
        redBlack.enabled = false;


        blueAName = blueFaceSlider.GetChild(0).Find("Text").GetComponent<Text>();
        blueBName = blueFaceSlider.GetChild(1).Find("Text").GetComponent<Text>();
        blueCName = blueFaceSlider.GetChild(2).Find("Text").GetComponent<Text>();
        blueDName = blueFaceSlider.GetChild(3).Find("Text").GetComponent<Text>();
        blueEName = blueFaceSlider.GetChild(4).Find("Text").GetComponent<Text>();
        blueFName = blueFaceSlider.GetChild(5).Find("Text").GetComponent<Text>();

        redAName = redFaceSlider.GetChild(0).Find("Text").GetComponent<Text>();
        redBName = redFaceSlider.GetChild(1).Find("Text").GetComponent<Text>();
        redCName = redFaceSlider.GetChild(2).Find("Text").GetComponent<Text>();
        redDName = redFaceSlider.GetChild(3).Find("Text").GetComponent<Text>();
        redEName = redFaceSlider.GetChild(4).Find("Text").GetComponent<Text>();
        redFName = redFaceSlider.GetChild(5).Find("Text").GetComponent<Text>();

        blueAFace = blueFaceSlider.GetChild(0).Find("touxiang (1)").GetComponent<Image>();
        blueBFace = blueFaceSlider.GetChild(1).Find("touxiang (1)").GetComponent<Image>();
        blueCFace = blueFaceSlider.GetChild(2).Find("touxiang (1)").GetComponent<Image>();
        blueDFace = blueFaceSlider.GetChild(3).Find("touxiang (1)").GetComponent<Image>();
        blueEFace = blueFaceSlider.GetChild(4).Find("touxiang (1)").GetComponent<Image>();
        blueFFace = blueFaceSlider.GetChild(5).Find("touxiang (1)").GetComponent<Image>();

        redAFace = redFaceSlider.GetChild(0).Find("touxiang (1)").GetComponent<Image>();
        redBFace = redFaceSlider.GetChild(1).Find("touxiang (1)").GetComponent<Image>();
        redCFace = redFaceSlider.GetChild(2).Find("touxiang (1)").GetComponent<Image>();
        redDFace = redFaceSlider.GetChild(3).Find("touxiang (1)").GetComponent<Image>();
        redEFace = redFaceSlider.GetChild(4).Find("touxiang (1)").GetComponent<Image>();
        redFFace = redFaceSlider.GetChild(5).Find("touxiang (1)").GetComponent<Image>();
        
        // Both camps get the same six names and sprites: slot i shows name_i and face_i_normal.
        blueAName.text = GlobleData.name_0;
        blueBName.text = GlobleData.name_1;
        blueCName.text = GlobleData.name_2;
        blueDName.text = GlobleData.name_3;
        blueEName.text = GlobleData.name_4;
        blueFName.text = GlobleData.name_5;

        redAName.text = GlobleData.name_0;
        redBName.text = GlobleData.name_1;
        redCName.text = GlobleData.name_2;
        redDName.text = GlobleData.name_3;
        redEName.text = GlobleData.name_4;
        redFName.text = GlobleData.name_5;

        blueAFace.sprite = GlobleData.face_0_normal;
        blueBFace.sprite = GlobleData.face_1_normal;
        blueCFace.sprite = GlobleData.face_2_normal;
        blueDFace.sprite = GlobleData.face_3_normal;
        blueEFace.sprite = GlobleData.face_4_normal;
        blueFFace.sprite = GlobleData.face_5_normal;

        redAFace.sprite = GlobleData.face_0_normal;
        redBFace.sprite = GlobleData.face_1_normal;
        redCFace.sprite = GlobleData.face_2_normal;
        redDFace.sprite = GlobleData.face_3_normal;
        redEFace.sprite = GlobleData.face_4_normal;
        redFFace.sprite = GlobleData.face_5_normal;

        // Must run before InitPlayerCharacters, which toggles these array entries and would hit
        // null ones otherwise.
        for (int i = 0; i < blueFaces.Length; i++)
        {
            blueFaces[i] = blueFaceSlider.GetChild(i).gameObject;
            redFaces[i] = redFaceSlider.GetChild(i).gameObject;
        }

        blueReady.onClick.AddListener(BlueReady);
        redReady.onClick.AddListener(RedReady);

        blueLeft.onClick.AddListener(BlueLeft);
        redLeft.onClick.AddListener(RedLeft);

        blueRight.onClick.AddListener(BlueRight);
        redRight.onClick.AddListener(RedRight);

        // Any exception from the audio call is swallowed so the rest of Start still runs; the same
        // guard wraps every sound below.
        try
        {
            AudioManager.Instance.SelectBGM();
        }
        catch
        {
        }

        // Both camps start on Natural, index 0, the slot the wrap cases place at x = 0.
        GlobleData.blueCharacter = Character.Natural;
        GlobleData.redCharacter = Character.Natural;

        InitPlayerCharacters();
        // Read only here, so an unlock saved later in this scene does not change the range.
        characterNumber = playerCharacters.Count;

        blueline.SetActive(false);
        redline.SetActive(false);
    }
    /// <summary>
    /// Rebuilds the selectable list in enum order: Natural and Yandere always, then Tsundere,
    /// Scheming, Reticence and Sister each only when PlayerPrefs key "C", "D", "E" or "F" holds 1;
    /// a missing key reads as 0, so that character stays locked and its slot is hidden on both
    /// sides. For example, with only "D" and "F" set the list is Natural, Yandere, Scheming,
    /// Sister, so index 2 means Scheming.
    /// </summary>
    private void InitPlayerCharacters()
    {
        playerCharacters.Clear();
        playerCharacters.Add(Character.Natural);
        playerCharacters.Add(Character.Yandere);
        if (PlayerPrefs.GetInt("C") == 1)
        {
            playerCharacters.Add(Character.Tsundere);
            blueFaces[2].SetActive(true);
            redFaces[2].SetActive(true);
        }
        else
        {
            blueFaces[2].SetActive(false);
            redFaces[2].SetActive(false);
        }
        if (PlayerPrefs.GetInt("D") == 1)
        {
            playerCharacters.Add(Character.Scheming);
            blueFaces[3].SetActive(true);
            redFaces[3].SetActive(true);
        }
        else
        {
            blueFaces[3].SetActive(false);
            redFaces[3].SetActive(false);
        }
        if(PlayerPrefs.GetInt("E") == 1)
        {
            playerCharacters.Add(Character.Reticence);
            blueFaces[4].SetActive(true);
            redFaces[4].SetActive(true);
        }
        else
        {
            blueFaces[4].SetActive(false);
            redFaces[4].SetActive(false);
        }
        if (PlayerPrefs.GetInt("F") == 1)
        {
            playerCharacters.Add(Character.Sister);
            blueFaces[5].SetActive(true);
            redFaces[5].SetActive(true);
        }
        else
        {
            blueFaces[5].SetActive(false);
            redFaces[5].SetActive(false);
        }
    }
    /// <summary>
    /// Because activation is held back, the operation does not complete and this coroutine stays
    /// suspended until PlayerIsReady sets allowSceneActivation.
    /// </summary>
    private IEnumerator AsyncLoad() {
        ap = SceneManager.LoadSceneAsync("MainDouble");
        ap.allowSceneActivation = false;
        yield return ap;
    }
    public void BlueReady()
    {
        // A second press of the same Ready does nothing, so PlayerIsReady starts only once.
        if (blueIsReady) return;
        // Stops the spin on this Ready button to show the side is locked in.
        blueReady.gameObject.GetComponent<RotateSelf>().StopRo();

        // The flag is set before the check so the second player to press Ready starts
        // PlayerIsReady.
        blueIsReady = true;
        blueBlack.enabled = true;

        try
        {
            AudioManager.Instance.PlayAudio(readyAud, 1);
        }
        catch
        {
        }

        if (blueIsReady && redIsReady) StartCoroutine(PlayerIsReady());
    }
    public void RedReady()
    {
        // Mirrors BlueReady: the repeat guard, then the flag, then the check that lets whichever
        // side presses second start PlayerIsReady.
        if (redIsReady) return;
        redReady.gameObject.GetComponent<RotateSelf>().StopRo();

        redIsReady = true;
        redBlack.enabled = true;
        try
        {
            AudioManager.Instance.PlayAudio(readyAud, 1);
        }
        catch
        {

        }
        if (blueIsReady && redIsReady) StartCoroutine(PlayerIsReady());
    }
    /// <summary>
    /// Waits for the whole RandomFirst coroutine before reading GlobleData.firstCamp. It then
    /// enables the startGame Animator after 0.6 s and releases the loaded scene 0.5 s later, so at
    /// least 1.1 s pass between RandomFirst ending and the scene switch.
    /// </summary>
    private IEnumerator PlayerIsReady()
    {
        array.SetActive(true);
        yield return StartCoroutine(rotate.RandomFirst());

        if (GlobleData.firstCamp == Camp.Blue)
        {
            blueline.SetActive(true);
        }
        else
        {
            redline.SetActive(true);
        }

        yield return new WaitForSeconds(0.6f);

        startGame.enabled = true;

        yield return new WaitForSeconds(0.5f);

        ap.allowSceneActivation = true;
    }
    /// <summary>
    /// Blue's left arrow moves back one selectable character (the locked ones are hidden), and
    /// moving from the first wraps to the last one. The strip moves right by distance per step, so
    /// selectable character n sits at x = -distance * n; for example with distance 300 and 4
    /// characters, the wrap puts it at -900 for the fourth.
    /// </summary>
    public void BlueLeft()
    {
        // IndexOf gives the current pick's position in the selectable list; above 0 means there is
        // a previous character to step back to.
        if (playerCharacters.IndexOf(GlobleData.blueCharacter) > 0)
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // Subtracting Vector3.left adds distance to x, so the strip slides right and brings
            // the previous slot into view.
            blueFaceSlider.transform.position -= Vector3.left * distance;
            GlobleData.blueCharacter = playerCharacters[playerCharacters.IndexOf(GlobleData.blueCharacter) - 1];
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // Wraps from index 0 to the last selectable character and places the strip so that
            // slot is in view.
            blueFaceSlider.position = new Vector3(-distance * (characterNumber - 1), blueFaceSlider.position.y, 0);
            GlobleData.blueCharacter = playerCharacters[characterNumber - 1];
        }
    }
    public void BlueRight()
    {
        // Steps forward while the pick is not the last selectable character.
        if (playerCharacters.IndexOf(GlobleData.blueCharacter) < characterNumber - 1)
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // Subtracting Vector3.right takes distance off x; with distance 300, going from index
            // 1 to index 2 moves x from -300 to -600.
            blueFaceSlider.transform.position -= Vector3.right * distance;
            GlobleData.blueCharacter = playerCharacters[playerCharacters.IndexOf(GlobleData.blueCharacter) + 1];
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // Past the last character blue wraps back to Natural at x = 0.
            blueFaceSlider.position = new Vector3(0, blueFaceSlider.position.y, 0);
            GlobleData.blueCharacter = Character.Natural;
        }
    }
    /// <summary>
    /// Red's strip is mirrored: its left arrow moves the index forward and the strip right, so
    /// selectable character n sits at x = +distance * n.
    /// </summary>
    public void RedLeft()
    {
        // Red's left arrow steps forward through the list, the opposite of blue's.
        if (playerCharacters.IndexOf(GlobleData.redCharacter) < characterNumber - 1)
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // x grows by distance; with distance 300, index 1 at x = 300 becomes index 2 at x =
            // 600.
            redFaceSlider.transform.position -= Vector3.left * distance;
            GlobleData.redCharacter = playerCharacters[playerCharacters.IndexOf(GlobleData.redCharacter) + 1];
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // Past the last character red wraps back to Natural at x = 0.
            redFaceSlider.position = new Vector3(0, redFaceSlider.position.y, 0);
            GlobleData.redCharacter = Character.Natural;
        }
    }
    public void RedRight()
    {
        // Red's right arrow steps back while there is a previous character.
        if (playerCharacters.IndexOf(GlobleData.redCharacter) > 0)
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            redFaceSlider.transform.position -= Vector3.right * distance;
            GlobleData.redCharacter = playerCharacters[playerCharacters.IndexOf(GlobleData.redCharacter) - 1];
        }
        else
        {
            try
            {
                AudioManager.Instance.PlayAudio(normalAud, 1);
            }
            catch
            {
            }

            // Wraps from index 0 to the last character; with distance 300 and 4 characters the
            // strip goes to x = 900.
            redFaceSlider.position = new Vector3(distance * (characterNumber-1), redFaceSlider.position.y, 0);
            GlobleData.redCharacter = playerCharacters[characterNumber - 1];
        }
    }

    // 声明数据
    // 角色
    private List<Character> playerCharacters = new List<Character>();

    // 图片和名字
    private Text blueAName;
    private Text blueBName;
    private Text blueCName;
    private Text blueDName;
    private Text blueEName;
    private Text blueFName;

    private Text redAName;
    private Text redBName;
    private Text redCName;
    private Text redDName;
    private Text redEName;
    private Text redFName;

    /// <summary>
    /// Portrait images per slot; A to F match FaceSlider children 0 to 5, and Start fills them
    /// once.
    /// </summary>
    private Image blueAFace;
    private Image blueBFace;
    private Image blueCFace;
    private Image blueDFace;
    private Image blueEFace;
    private Image blueFFace;

    private Image redAFace;
    private Image redBFace;
    private Image redCFace;
    private Image redDFace;
    private Image redEFace;
    private Image redFFace;
}
