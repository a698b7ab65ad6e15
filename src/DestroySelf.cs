/*
 * Each time the object is enabled, waits time seconds, then passes it to
 * PoolManager.instance.DestroyObject.
 */
using UnityEngine;
using System.Collections;

public class DestroySelf : MonoBehaviour
{
    public float time = 0.5f;
    private void OnEnable()
    {
        StartCoroutine(Des());
    }

    private IEnumerator Des()
    {
        yield return new WaitForSeconds(time);
        PoolManager.instance.DestroyObject(gameObject);
    }
}
