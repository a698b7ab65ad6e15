using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One block of a camp on the board: hit points shown in its child Text, damaged by the other
/// camp's balls and lasers, faded out and handed back to the pool at zero.
/// </summary>
public class Block : MonoBehaviour, IDamageHandler
{
    public Camp camp;
    public int hp;
    public GameObject breakEffect;
    bool fading;

    public void SetUp(Camp c, int hitPoints)
    {
        camp = c;
        hp = hitPoints;
        fading = false;
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<SpriteRenderer>().color = c == Camp.Blue ? Color.blue : Color.red;
        ShowHp();
    }

    void ShowHp()
    {
        transform.Find("Text").GetComponent<Text>().text = hp.ToString();
    }

    public void OnDamage(int atk)
    {
        if (fading)
        {
            return;
        }
        hp = Mathf.Max(0, hp - atk);
        ShowHp();
        if (hp == 0)
        {
            FadeDestroy();
        }
    }

    /// <summary>
    /// Leaves the board at once (no collider) and fades out over 0.2 s before going back to the pool.
    /// </summary>
    public void FadeDestroy()
    {
        if (fading)
        {
            return;
        }
        fading = true;
        GetComponent<BoxCollider2D>().enabled = false;
        PoolManager.instance.Take(breakEffect, transform.position);
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        for (float t = 0; t < 0.2f; t += Time.deltaTime)
        {
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1 - t / 0.2f);
            yield return null;
        }
        PoolManager.instance.DestroyObject(gameObject);
    }
}
