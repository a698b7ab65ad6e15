/*
 * In offline mode, disables this object's Button at start; a failure to get the component is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseButton : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if(GlobleData.isOffLineMode)
        {
            try
            {
                GetComponent<Button>().enabled = false;
            }
            catch
            {
                
            }
        }
    }
}
