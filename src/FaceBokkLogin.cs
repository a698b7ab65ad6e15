using UnityEngine;

/// <summary>
/// Login button hook; forwards to the FacebookManager singleton.
/// </summary>
public class FaceBokkLogin : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
    public void OnClickLogin()
    {
        FacebookManager.instance.Login();
    }
}
