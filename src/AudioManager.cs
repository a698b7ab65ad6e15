/*
 * Plays background music and one-shot effects through the AudioSource required on this object.
 * Awake keeps the first instance in the static Instance and destroys later copies. Start applies
 * the saved MusicState and starts a repeating job that empties the queue of recently played clip
 * names. PlayAudio skips a clip whose name is still queued, and each BGM method starts a coroutine
 * that changes the playing clip only when a different one is asked for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance = null;
    public bool DontDestroyOnLoad = true;
    public bool DontCreateNewWhenBackToThisScene = true;

    /// <summary>
    /// Names of clips played since the last clear; PlayAudio drops a clip whose name is still in
    /// here.
    /// </summary>
    Queue<string> audName = new Queue<string>();

    //延迟播放
    [Range(0f, 0.1f)]
    public float audioPlayerDelay;

    public float speed;

    Vector3 listenerPosition;

    AudioSource aud;

    /// <summary>
    /// Clip last chosen by ChangeBGMIE, compared by name so asking again for the music already
    /// playing does not restart it.
    /// </summary>
    AudioClip nowAudio;


    [Header("菜单界面的BGM")]
    public AudioClip menu;
    [Range(0f, 1f)]
    public float m_value;
    [Header("选人界面的BGM")]
    public AudioClip select;
    [Range(0f, 1f)]
    public float l_value;
    [Header("商店界面的BGM")]
    public AudioClip store;
    [Range(0f, 1f)]
    public float s_value;
    [Header("游戏界面的BGM(双人)")]
    public AudioClip main;
    [Range(0f, 1f)]
    public float a_value;
    [Header("游戏界面的BGM(单人)")]
    public AudioClip mainS;
    [Range(0f, 1f)]
    public float as_value;

    [Header("游戏结束的BGM(双人)")]
    public AudioClip over;
    [Range(0f, 1f)]
    public float o_value;

    [Header("游戏结束的BGM(单人)")]
    public AudioClip overS;
    [Range(0f, 1f)]
    public float os_value;

    /// <summary>
    /// Open and Close toggle this source's enabled flag, while PlayAudio and ChangeBGMIE play
    /// through aud, the AudioSource fetched from this object.
    /// </summary>
    public AudioSource audioSource;//背景音乐



    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            if (DontDestroyOnLoad)
                DontDestroyOnLoad(this);
        }
        else
        {
            // Destroy takes effect later, so a duplicate still runs the two lines below in this
            // Awake.
            Destroy(gameObject);
        }
        listenerPosition = Camera.main.transform.position;
        aud = GetComponent<AudioSource>();
    }
    void Start()
    {
        InitAudioState();
        AudioListener.pause = false;
        aud.volume = m_value;
        // Empties the name queue now and then every audioPlayerDelay seconds, which sets how long
        // a repeat of the same clip is blocked.
        InvokeRepeating("DeStrQueue", 0, audioPlayerDelay);
    }

    //释放内存
    void DeStrQueue()
    {
        while (audName.Count > 0)
        {
            audName.Dequeue();
        }
    }

    public void PlayAudio(AudioClip aud, float value)
    {
        // Two calls with the same clip before the next clear play it only once.
        if (audName.Contains(aud.name))
            return;
        audName.Enqueue(aud.name);
        // Exceptions from PlayOneShot are swallowed; the name stays queued until the next clear.
        try
        {
            this.aud.PlayOneShot(aud, value);
        }
        catch { };
    }

    public void MenuBGM()
    {
        StartCoroutine(ChangeBGMIE(menu, m_value));
    }

    public void StoreBGM()
    {
        StartCoroutine(ChangeBGMIE(store, s_value));
    }

    public void SelectBGM()
    {
        StartCoroutine(ChangeBGMIE(select, l_value));
    }

    public void MainBGM()
    {
        StartCoroutine(ChangeBGMIE(main, a_value));
    }

    public void MainSingleBGM()
    {
        StartCoroutine(ChangeBGMIE(mainS, as_value));
    }
    public void OverBGM()
    {
        StartCoroutine(ChangeBGMIE(over, o_value));
    }

    public void OverSingleBGM()
    {
        StartCoroutine(ChangeBGMIE(overS, os_value));
    }

    IEnumerator ChangeBGMIE(AudioClip clip, float value)
    {
        yield return null;
        // nowAudio starts null, so the first request always plays; a request for the clip already
        // set leaves it running uninterrupted.
        if (nowAudio == null || nowAudio.name != clip.name)
        {
            nowAudio = clip;
            this.aud.Stop();
            this.aud.clip = clip;
            this.aud.volume = value;
            this.aud.Play();
        }
    }

    public void ClickMusic()
    {
        // Pauses or resumes all audio through the listener; the MusicState preference is not
        // changed here.
        AudioListener.pause = !AudioListener.pause;
    }
    void InitAudioState()
    {
        if (!PlayerPrefs.HasKey("MusicState"))
        {
            // On first run this only records Open and does not call Open, leaving audioSource as
            // set in the scene.
            PlayerPrefs.SetInt("MusicState", (int)AudioState.Open);
        }
        else
        {
            switch ((AudioState)PlayerPrefs.GetInt("MusicState"))
            {
                case AudioState.Open:
                    Open();
                    break;
                case AudioState.Close:
                    Close();
                    break;
                // Any other stored number leaves audioSource unchanged.
                default:
                    break;
            }
        }
    }
    public void Open()
    {
        audioSource.enabled = true;
    }
    public void Close()
    {
        audioSource.enabled = false;
    }

}
