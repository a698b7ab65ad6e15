/*
 * Copies the player's profile from the static PlayerData into this panel's image and texts
 * whenever SetMyInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyInfoUI : MonoBehaviour
{

    public Image face;//头像 sp=PlayerData.icon
    public Text nickyName;//昵称
    public Text perWeek;//每周皇冠
    public Text totalTimes;
    public Text winRate;//胜率 text =winCount/battleCount x100%
    public Text maxScore;//最高杆数
    public Text maxRound;//最高回合

    public void SetMyInfo()
    {
        face.sprite = PlayerData.icon;
        nickyName.text = PlayerData.nickyName;
        perWeek.text = PlayerData.goldPerWeek;
        totalTimes.text = PlayerData.battleCount.ToString();
        // Zero battles is handled first to avoid dividing by zero; with integer counts,
        // multiplying before dividing gives a whole percentage, e.g. 7 wins of 9 is 700 / 9 = 77,
        // shown as "77%".
        if (PlayerData.battleCount == 0)
            winRate.text = "0%";
        else
            winRate.text = (PlayerData.winCount * 100 / PlayerData.battleCount).ToString() + "%";
        maxScore.text = PlayerData.maxScore.ToString();
        maxRound.text = PlayerData.maxRound.ToString();
    }

}
