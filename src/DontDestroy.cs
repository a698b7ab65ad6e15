/*
 * Keeps the first instance in a static field and can make it survive scene loads; any later
 * instance destroys its own GameObject in Awake.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public static DontDestroy Instance = null;
    public bool DontDestroyOnLoad = true;
    public bool DontCreateNewWhenBackToThisScene = true;

    private DontDestroy() { }
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            if (DontDestroyOnLoad)
            {
                // The qualified name is needed because the bool field shadows this method.
                UnityEngine.Object.DontDestroyOnLoad(this);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

}
