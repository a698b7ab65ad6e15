/*
 * Pairs a BoxCollider2D on this object with a FadeBlackEff: disabling the collider shows the
 * overlay, and enabling it hides the overlay.
 */
using UnityEngine;

public class OpenCollider : MonoBehaviour {
	public FadeBlackEff fb;
	public void OpeCollider()
	{
		GetComponent<BoxCollider2D>().enabled = false;
		fb.Dispear();
	}

	public void CloseCollder()
	{
		GetComponent<BoxCollider2D>().enabled = true;
		fb.Show();
	}
}
