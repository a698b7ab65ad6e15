/*
 * Shows a bar by setting the attached Image's fill amount, 0–1.
 */
using UnityEngine;
using UnityEngine.UI;


public class ExpSlider : MonoBehaviour
{
    public void SetLength(float length)
    {
        GetComponent<Image>().fillAmount = length;
    }
}
