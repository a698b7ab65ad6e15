/*
 * Shows one character's speech texts for one camp. Four child texts share one spot: the active one
 * is moved onto it and the rest sit 100 units to the right. When enabled, it hooks its handlers to
 * SpeakController's delegates for its camp, but only if its character is that camp's pick in
 * GlobleData. Each handler shows its text, may play a clip and sets the OnTalk animation trigger.
 */
using UnityEngine;

public class SpeakManager : MonoBehaviour
{
    [Header("这个对话属于的性格")]
    public Character character;
    [Header("阵营")]
    public Camp camp;  
    /// <summary>
    /// aud plays for combo and success and is the fallback for danger; audD, when set, is used only
    /// for danger.
    /// </summary>
    public AudioClip aud;
    public AudioClip audD;
    private Animator ani;

    private RectTransform normal;
    private RectTransform combo;
    private RectTransform success;
    private RectTransform dangerous;

    /// <summary>
    /// Spot shared by all four texts, taken from the normal text's local position.
    /// </summary>
    private Vector3 initVec = new Vector3();

    bool b;

    private enum  State
    {
        none,
        normal,
        combo,
        success,
        dagerous
    }
    State state;
    int timer;

    private void OnEnable()
    {
        ani = GetComponent<Animator>();

        normal = transform.Find("Text_putong").gameObject.GetComponent<RectTransform>();
        combo = transform.Find("Text1_lianji").gameObject.GetComponent<RectTransform>();
        dangerous = transform.Find("Text1_direnyajing").gameObject.GetComponent<RectTransform>();
        success = transform.Find("Text1_zijiyajing").gameObject.GetComponent<RectTransform>();

        initVec = normal.localPosition;

        // Every text is moved away before the first one is shown.
        SetAllFalse();

        if(camp == Camp.Blue && character == GlobleData.blueCharacter)
        {
            SpeakController.instance.NormalBlue += this.OnNormal;
            SpeakController.instance.ComboBlue += this.OnCombo;
            SpeakController.instance.DangerousBlue += this.OnDangerous;
            SpeakController.instance.SuccessBlue += this.OnSuccess;
        }
        else if(camp == Camp.Red && character == GlobleData.redCharacter)
        {
            SpeakController.instance.NormalRed += this.OnNormal;
            SpeakController.instance.ComboRed += this.OnCombo;
            SpeakController.instance.DangerousRed += this.OnDangerous;
            SpeakController.instance.SuccessRed += this.OnSuccess;
        }

        // Runs for every instance, subscribed or not, so each one starts with the normal text
        // shown.
        OnNormal();
    }

    public void OnNormal()
    {
        state = State.normal;
        SetAllFalse();
        Show(normal);

        ani.SetTrigger("OnTalk");
    }
    public void OnCombo()
    { 
        state = State.combo;
        SetAllFalse();
        Show(combo);

        try
        {
            AudioManager.Instance.PlayAudio(aud,1f);
        }
        catch
        {
        }

        ani.SetTrigger("OnTalk");
    }
    public void OnDangerous()
    { 
        state = State.dagerous;
        SetAllFalse();
        Show(dangerous);

        // An unassigned clip tests false, so danger falls back to aud and stays silent if neither
        // clip is set.
        if (audD)
        {
            try
            {
                AudioManager.Instance.PlayAudio(audD, 1f);
            }
            catch
            {

            }
        }
        else if(aud)
        {
            try
            {
                AudioManager.Instance.PlayAudio(aud, 1f);
            }
            catch
            {

            }
        }

        ani.SetTrigger("OnTalk");
    }
    public void OnSuccess()
    {
        state = State.success;
        SetAllFalse();
        Show(success);

        try
        {
            AudioManager.Instance.PlayAudio(aud, 1f);
        }
        catch
        {
        }

        ani.SetTrigger("OnTalk");
    }
    private void SetAllFalse()
    {
        // Moving 100 units right of the shared spot hides a text while it stays active.
        normal.localPosition = new Vector3(initVec.x + 100, initVec.y, 0);
        combo.localPosition = new Vector3(initVec.x + 100, initVec.y, 0);
        success.localPosition = new Vector3(initVec.x + 100, initVec.y, 0);
        dangerous.localPosition = new Vector3(initVec.x + 100, initVec.y, 0);
    }
    private void Show(RectTransform obj)
    {
        obj.localPosition = initVec;
    }
}
