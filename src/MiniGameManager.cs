/*
 * Runs two reward panels: a spin wheel that picks a slot from 1 to 6 at random and decelerates
 * until it stops on it, and a prize box that opens once when collected. The other buttons only
 * play Animator states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MiniGameManager : MonoBehaviour {
    public Animator btn;
    public Button btnSpin;
    public GameObject ObjSpin;
    public Button btnSpinCollect;
    public GameObject objRotarion;
    public Text spinNumber;

    [Header("转盘旋转速度")]
    [Range(-1000, 1000)]
    public float totationSpeed;
    [Header("测试用：当前转的目标")]
    public int numberDemo;

    public Button btnPrizeCollect;
    public Button btnPrize;
    public GameObject ObjPrize;
    public GameObject ObjOpenCase;
    public GameObject ObjCloseCase;

    public Text timePrize;
    void Start () {
        Init ();
    }
    void Update () { }

    public void Init () {
        btnSpin.onClick.AddListener (BtnSpinEvent);
        btnPrize.onClick.AddListener (BtnPrizeEvent);
        btnSpinCollect.onClick.AddListener (BtnSpinCollectEvent);
        btnPrizeCollect.onClick.AddListener (BtnPrizeCollectEvent);
    }

    void BtnSpinEvent () {
        btn.Play ("UI_choujiang_zhuanpan");
    }
    void BtnSpinCollectEvent () {
        // Integer Random.Range excludes the upper bound, so the slot is 1 to 6.
        numberDemo = Random.Range(1, 7);
        StartCoroutine (LuckDraw ());
    }
    IEnumerator LuckDraw () {
        btnSpinCollect.enabled = false;
        btnSpinCollect.GetComponent<Image> ().color = new Color (.5f, .5f, .5f, 1);
        // Each slot spans 60 degrees, and the target is a random angle within 20 degrees of slot ×
        // 60 − 60. For example, slot 1 gives −20..20, wrapped to 340..360 or 0..20, and slot 6
        // gives 280..320.
        float maxAngle = numberDemo * 60;
        float targetNumber = Random.Range (maxAngle - 50, maxAngle - 10) - 30;
        if (targetNumber < 0) {
            targetNumber += 360;
        }
        float speed = totationSpeed;
        objRotarion.transform.rotation = Quaternion.Euler (0, 0, 0);
        while (true) {
            objRotarion.transform.Rotate (Vector3.back * Time.deltaTime * speed, Space.World);
            // Above 150 the speed drops by 2 each frame. At or below 150 it drops by 1 each frame
            // until it reaches 80, and the wheel stops once its z angle is within 1 degree of the
            // target, so the slowdown is counted in frames, not seconds.
            if (speed <= 150) {
                if (Mathf.Abs (Mathf.Abs (objRotarion.transform.eulerAngles.z) - targetNumber) < 1f) {
                    speed = 0;
                    break;
                } else {
                    if (speed > 80) {
                        speed--;
                    }
                }
            } else {
                if (speed > 30) {
                    speed -= 2;
                }
            }
            yield return null;
        }
        btnSpinCollect.enabled = true;
        btnSpinCollect.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1);
        yield return null;
    }

    void BtnPrizeEvent () {
        btn.Play ("UI_choujiang_lingjiang");
    }
    void BtnPrizeCollectEvent () {
        btnPrizeCollect.enabled = false;
        btnPrizeCollect.GetComponent<Image> ().color = new Color (.5f, .5f, .5f, 1);
        ObjCloseCase.SetActive (false);
        ObjOpenCase.SetActive (true);
    }
    IEnumerator ShowTime () {
        yield return null;
    }
}
