using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Hides the target object whenever this object's Button is clicked; the listener is registered in
/// Start.
/// </summary>
public class CloseSelfButton : MonoBehaviour
{
    public GameObject target;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(new UnityAction(Close));
    }

    private void Close()
    {
        target.SetActive(false);
    }
}
