/*
 * Runs the single-player character select. It preloads the MainSingle scene with activation held
 * back, fills the blue face slider with names and faces, and builds the list of playable
 * characters from unlock flags. Left and Right step GlobleData.blueCharacter through that list,
 * wrapping at both ends and sliding the faces by distance per step. Ready runs a roulette on the
 * red side, picks the computer's character at random into GlobleData.redCharacter, plays the
 * parent Animator and then lets the preloaded scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SelectSingleScript : MonoBehaviour {

    Transform blue;
    Transform red;
    Transform blueFace;
    Transform redFace;
    /// <summary>
    /// Horizontal offset the face slider moves for each character step.
    /// </summary>
    public int distance;
    /// <summary>
    /// Overwritten in Start with the number of unlocked characters, so the inspector value has no
    /// effect.
    /// </summary>
    public int characterNumber;
    Button blueLeft;
    Button blueRight;
    Button blueReady;
    Image blueBlack;
    Image redBlack;
    Image redImage;
    Text redName;
    List<Character> playerCharacters = new List<Character>();
    /// <summary>
    /// Filled in the same order as playerCharacters, so the computer can only draw characters the
    /// player has unlocked.
    /// </summary>
    List<Character> computerCharacter = new List<Character>();
    Transform blueFaceSlider;
    Transform redFaceSlider;
    /// <summary>
    /// Preloaded MainSingle operation. The scene switches only when PlayerIsReady sets
    /// allowSceneActivation.
    /// </summary>
    AsyncOperation ap;
    Character selectCharacter;

    bool blueIsReady;
    bool redIsReady;

    public AudioClip readyAud;
    public AudioClip normalAud;
    public AudioClip selectAud;
    public AudioClip endSelectAud;

    Text blueAName;
    Text blueBName;
    Text blueCName;
    Text blueDName;
    Text blueEName;
    Text blueFName;

    Image blueAFace;
    Image blueBFace;
    Image blueCFace;
    Image blueDFace;
    Image blueEFace;
    Image blueFFace;

    /// <summary>
    /// The six slider children, with indexes 0 to 5 matching name_0..name_5. Indexes 2 to 5 are
    /// hidden unless unlocked.
    /// </summary>
    GameObject[] blueFaces = new GameObject[6];

    void Start () {
        // WaitForSeconds in PlayerIsReady runs on scaled time, so a timeScale of 0 left over from
        // an earlier scene would stall the roulette.
        Time.timeScale = 1;
        // Loading starts at once, in parallel with the selection.
        StartCoroutine ("AsyncLoad");
        blue = transform.Find ("Blue");
        red = transform.Find ("Red");
        blueFace = blue.Find ("touxiang");
        redFace = red.Find ("touxiang");
        redImage = redFace.Find ("touxiang (1)").GetComponent<Image> ();
        redName = redFace.Find ("Text (1)").GetComponent<Text> ();
        blueLeft = blue.Find ("Left").GetComponent<Button> ();
        blueRight = blue.Find ("Right").GetComponent<Button> ();
        blueReady = blue.Find ("Ready").GetComponent<Button> ();
        blueBlack = blue.Find ("heise").GetComponent<Image> ();
        redBlack = red.Find ("heise").GetComponent<Image> ();
        blueFaceSlider = blue.Find ("FaceSlider");
        redFaceSlider = red.Find ("FaceSlider");
        blueBlack.enabled = false;
        redBlack.enabled = false;

        // FaceSlider must have at least six children in character order, each with Text and
        // touxiang (1) children. A missing one makes Find return null, and Start throws here.
        blueAName = blueFaceSlider.GetChild (0).Find ("Text").GetComponent<Text> ();
        blueBName = blueFaceSlider.GetChild (1).Find ("Text").GetComponent<Text> ();
        blueCName = blueFaceSlider.GetChild (2).Find ("Text").GetComponent<Text> ();
        blueDName = blueFaceSlider.GetChild (3).Find ("Text").GetComponent<Text> ();
        blueEName = blueFaceSlider.GetChild (4).Find ("Text").GetComponent<Text> ();
        blueFName = blueFaceSlider.GetChild (5).Find ("Text").GetComponent<Text> ();

        blueAFace = blueFaceSlider.GetChild (0).Find ("touxiang (1)").GetComponent<Image> ();
        blueBFace = blueFaceSlider.GetChild (1).Find ("touxiang (1)").GetComponent<Image> ();
        blueCFace = blueFaceSlider.GetChild (2).Find ("touxiang (1)").GetComponent<Image> ();
        blueDFace = blueFaceSlider.GetChild (3).Find ("touxiang (1)").GetComponent<Image> ();
        blueEFace = blueFaceSlider.GetChild (4).Find ("touxiang (1)").GetComponent<Image> ();
        blueFFace = blueFaceSlider.GetChild (5).Find ("touxiang (1)").GetComponent<Image> ();

        blueAName.text = GlobleData.name_0;
        blueBName.text = GlobleData.name_1;
        blueCName.text = GlobleData.name_2;
        blueDName.text = GlobleData.name_3;
        blueEName.text = GlobleData.name_4;
        blueFName.text = GlobleData.name_5;

        blueAFace.sprite = GlobleData.face_0_normal;
        blueBFace.sprite = GlobleData.face_1_normal;
        blueCFace.sprite = GlobleData.face_2_normal;
        blueDFace.sprite = GlobleData.face_3_normal;
        blueEFace.sprite = GlobleData.face_4_normal;
        blueFFace.sprite = GlobleData.face_5_normal;

        // blueFaces must be filled before InitPlayerCharacters, which shows or hides entries 2 to
        // 5.
        for (int i = 0; i < blueFaces.Length; i++) {
            blueFaces[i] = blueFaceSlider.GetChild (i).gameObject;
        }

        blueReady.onClick.AddListener (BlueReady);
        blueLeft.onClick.AddListener (BlueLeft);
        blueRight.onClick.AddListener (BlueRight);

        // The empty catch keeps Start running if AudioManager.Instance is missing or throws.
        try {
            AudioManager.Instance.SelectBGM ();
        } catch { }

        selectCharacter = Character.Natural;

        InitPlayerCharacters ();
        // Counted after the unlocks are applied; for example, with C and E unlocked it is 4.
        characterNumber = playerCharacters.Count;
        GlobleData.blueCharacter = Character.Natural;
    }

    /// <summary>
    /// Natural and Yandere are always playable. Tsundere, Scheming, Reticence and Sister need the
    /// PlayerPrefs keys C, D, E and F set to 1, and an unset key reads as 0, so they start locked.
    /// </summary>
    void InitPlayerCharacters () {
        playerCharacters.Clear ();
        computerCharacter.Clear ();
        playerCharacters.Add (Character.Natural);
        computerCharacter.Add (Character.Natural);
        playerCharacters.Add (Character.Yandere);
        computerCharacter.Add (Character.Yandere);
        if (PlayerPrefs.GetInt ("C") == 1) {
            playerCharacters.Add (Character.Tsundere);
            computerCharacter.Add (Character.Tsundere);
            blueFaces[2].SetActive (true);
        } else {
            blueFaces[2].SetActive (false);
        }
        if (PlayerPrefs.GetInt ("D") == 1) {
            playerCharacters.Add (Character.Scheming);
            computerCharacter.Add (Character.Scheming);
            blueFaces[3].SetActive (true);
        } else {
            blueFaces[3].SetActive (false);
        }
        if (PlayerPrefs.GetInt ("E") == 1) {
            playerCharacters.Add (Character.Reticence);
            computerCharacter.Add (Character.Reticence);
            blueFaces[4].SetActive (true);
        } else {
            blueFaces[4].SetActive (false);
        }
        if (PlayerPrefs.GetInt ("F") == 1) {
            playerCharacters.Add (Character.Sister);
            computerCharacter.Add (Character.Sister);
            blueFaces[5].SetActive (true);
        } else {
            blueFaces[5].SetActive (false);
        }

    }

    /// <summary>
    /// 进入战斗场景
    /// </summary>
    /// <returns>The load.</returns>
    IEnumerator AsyncLoad () {

        // With allowSceneActivation false the load stops short of activation, so yield return ap
        // keeps this coroutine waiting until PlayerIsReady allows it.
        ap = SceneManager.LoadSceneAsync ("MainSingle");

        ap.allowSceneActivation = false;

        yield return ap;
    }

    /// <summary>
    /// 蓝方准备完成
    /// </summary>
    public void BlueReady () {
        blueIsReady = true;
        blueBlack.enabled = true;
        try {
            AudioManager.Instance.PlayAudio (readyAud, 1);
        } catch { }

        StartCoroutine (PlayerIsReady (GlobleData.blueCharacter));
    }

    IEnumerator PlayerIsReady (Character playerCharacter) {
        // The ready button's spin stops, and the roulette begins a frame later.
        blueReady.gameObject.GetComponent<RotateSelf> ().StopRo ();
        yield return 0;
        int index = 0;
        // Ten ticks of 0.1 s cycle the red portrait through computerCharacter in order, wrapping
        // at the end; with two characters it shows Natural and Yandere five times each. These
        // ticks are only visual and set no character.
        for (int i = 0; i < 10; i++) {
            // Enum cases map to face indexes by name, not by list order: Yandere uses face 1 and
            // Tsundere face 2.
            switch (computerCharacter[index]) {
                case Character.Natural:
                    redImage.sprite = GlobleData.face_0_normal;
                    redName.text = GlobleData.name_0;
                    break;
                case Character.Tsundere:
                    redImage.sprite = GlobleData.face_2_normal;
                    redName.text = GlobleData.name_2;
                    break;
                case Character.Yandere:
                    redImage.sprite = GlobleData.face_1_normal;
                    redName.text = GlobleData.name_1;
                    break;
                case Character.Scheming:
                    redImage.sprite = GlobleData.face_3_normal;
                    redName.text = GlobleData.name_3;
                    break;
                case Character.Reticence:
                    redImage.sprite = GlobleData.face_4_normal;
                    redName.text = GlobleData.name_4;
                    break;
                case Character.Sister:
                    redImage.sprite = GlobleData.face_5_normal;
                    redName.text = GlobleData.name_5;
                    break;
            }
            index++;
            if (index >= computerCharacter.Count) {
                index = 0;
            }
            try {
                AudioManager.Instance.PlayAudio (selectAud, 1);
            } catch { }

            yield return new WaitForSeconds (0.1f);
        }
        //红方随机出
        int r = Random.Range (0, computerCharacter.Count);
        switch (computerCharacter[r]) {
            case Character.Natural:
                redImage.sprite = GlobleData.face_0_normal;
                redName.text = GlobleData.name_0;
                GlobleData.redCharacter = Character.Natural;
                break;
            case Character.Tsundere:
                redImage.sprite = GlobleData.face_2_normal;
                redName.text = GlobleData.name_2;
                GlobleData.redCharacter = Character.Tsundere;
                break;
            case Character.Yandere:
                redImage.sprite = GlobleData.face_1_normal;
                redName.text = GlobleData.name_1;
                GlobleData.redCharacter = Character.Yandere;
                break;
            case Character.Scheming:
                redImage.sprite = GlobleData.face_3_normal;
                redName.text = GlobleData.name_3;
                GlobleData.redCharacter = Character.Scheming;
                break;
            case Character.Reticence:
                redImage.sprite = GlobleData.face_4_normal;
                redName.text = GlobleData.name_4;
                GlobleData.redCharacter = Character.Reticence;
                break;
            case Character.Sister:
                redImage.sprite = GlobleData.face_5_normal;
                redName.text = GlobleData.name_5;
                GlobleData.redCharacter = Character.Sister;
                break;
        }

        try {
            AudioManager.Instance.PlayAudio (endSelectAud, 1);
        } catch { }
        yield return new WaitForSeconds (1);

        // The result stays on screen for one second, then the parent Animator plays, and after one
        // more second the preloaded scene is allowed to replace this one.
        transform.parent.GetComponent<Animator> ().enabled = true;
        yield return new WaitForSeconds (1);

        ap.allowSceneActivation = true;

    }

    /// <summary>
    /// Moves to the previous character. The slider moves right by distance, because subtracting
    /// Vector3.left adds to x.
    /// </summary>
    public void BlueLeft () {
        if (playerCharacters.IndexOf (GlobleData.blueCharacter) > 0) {
            try {
                AudioManager.Instance.PlayAudio (normalAud, 1);
            } catch { }
            blueFaceSlider.transform.position -= Vector3.left * distance;
            GlobleData.blueCharacter = playerCharacters[playerCharacters.IndexOf (GlobleData.blueCharacter) - 1];
        } else {
            try {
                AudioManager.Instance.PlayAudio (normalAud, 1);
            } catch { }
            // Wrapping from the first character jumps to the last. With 4 characters and distance
            // 200, the slider is set to x −600 and the last list entry is chosen, which is the
            // position three steps right from x 0 would reach.
            blueFaceSlider.position = new Vector3 (-distance * (characterNumber - 1), blueFaceSlider.position.y, 0);
            GlobleData.blueCharacter = playerCharacters[characterNumber - 1];
        }
    }

    /// <summary>
    /// Moves to the next character, shifting the slider left by distance. From the last entry it
    /// wraps to x 0 and to Natural, the first list entry.
    /// </summary>
    public void BlueRight () {
        if (playerCharacters.IndexOf (GlobleData.blueCharacter) < characterNumber - 1) {
            try {
                AudioManager.Instance.PlayAudio (normalAud, 1);
            } catch { }

            blueFaceSlider.transform.position -= Vector3.right * distance;
            GlobleData.blueCharacter = playerCharacters[playerCharacters.IndexOf (GlobleData.blueCharacter) + 1];
        } else {
            try {
                AudioManager.Instance.PlayAudio (normalAud, 1);
            } catch { }
            blueFaceSlider.position = new Vector3 (0, blueFaceSlider.position.y, 0);
            GlobleData.blueCharacter = Character.Natural;
        }
    }
}
