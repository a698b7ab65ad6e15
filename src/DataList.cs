/*
 * Keeps an inspector-edited array of difficulty tiers and, when the scene starts, passes each tier
 * in array order to the MapManager on the same GameObject through InputData.
 */
using UnityEngine;

public class DataList : MonoBehaviour {
    [Header("Size设定为需要几个档次")]
    public MyData[] datas;

    void Start () {
        // An empty array sends nothing. The MapManager component is looked up again for every
        // tier, so it must sit on this same GameObject.
        foreach (MyData myData in datas) {
            GetComponent<MapManager> ().InputData (myData);
        }
    }

    /// <summary>
    /// Serializable lets Unity show and save this nested class inside the datas array in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class MyData {
        [Header("在第几回合时变更数据")]
        public int round;
        [Header("初始附加回合数")]
        public int extraRound;
        /// <summary>
        /// Range only clamps each probability to 0..1 in the inspector. Nothing here makes the four
        /// block-count odds or the four power odds add up to 1.
        /// </summary>
        [Header("生成一个方块的概率")]
        [Range (0, 1)]
        public float singleProbability;
        [Header("生成二个方块的概率")]
        [Range (0, 1)]
        public float doubleProbability;
        [Header("生成三个方块的概率")]
        [Range (0, 1)]
        public float tribleProbability;
        [Header("生成四个方块的概率")]
        [Range (0, 1)]
        public float quadraProbability;
        [Header("血量为一倍的概率")]
        [Range (0, 1)]
        public float singlePowerProbability;
        [Header("血量为二倍的概率")]
        [Range (0, 1)]
        public float doublePowerProbability;
        [Header("血量为三倍的概率")]
        [Range (0, 1)]
        public float triblePowerProbability;
        [Header("血量为四倍的概率")]
        [Range (0, 1)]
        public float quadraPowerProbability;
        [Header("每回合血量上限的倍率")]
        public int maxPowerOfRound;
        [Header("加一球（单回合出现概率）")]
        [Range (0, 1)]
        public float addBulletProbability;
        [Header("临时球（单回合出现概率）")]
        [Range (0, 1)]
        public float tempBulletProbability;
        [Header("横激光（单回合出现概率）")]
        [Range (0, 1)]
        public float razer0Probability;
        [Header("竖激光（单回合出现概率）")]
        [Range (0, 1)]
        public float razer1Probability;
        [Header("弹簧（单回合出现概率）")]
        [Range (0, 1)]
        public float springProbability;
        [Header("金币（单人模式）（单回合出现概率）")]
        [Range (0, 1)]
        public float goldProbability;
        [Header("单球可弹射次数(红)")]
        public int red_Times;
        [Header("单球可弹射次数(蓝)")]
        public int blue_Times;
    }
}
