using UnityEngine;

public class Big : MonoBehaviour
{
    /// <summary>
    /// 开始时自身大小
    /// </summary>
    public Vector3 initV;
    /// <summary>
    /// 变小速度
    /// </summary>
    [Header("变小速度")]
    [Range(0f,100f)]
    public float bigSpeed;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling eases only while both the x and the y scale are more than 0.01 away from initV;
        // once either one is close, it stops and never snaps to the exact value.
        if (Mathf.Abs(transform.localScale.x - initV.x) > 0.01f)
        {
            if (Mathf.Abs(transform.localScale.y - initV.y) > 0.01f)
            {
                // Lerp with deltaTime·speed moves a share of the gap left on each frame; at speed
                // 10 and 60 fps, about 1/6 of it.
                transform.localScale = Vector3.Lerp(transform.localScale, initV, Time.deltaTime * bigSpeed);
            }
        }
    }
}
