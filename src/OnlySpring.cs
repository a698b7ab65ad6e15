/*
 * Spawns a spring prop one unit ahead of a bullet, snapped to the integer grid, when three
 * conditions hold: the cooldown has run out, the cell lies inside the board bounds and no
 * non-bullet collider occupies it. Update counts the cooldown down.
 */
using System;
using UnityEngine;

public class OnlySpring : MonoBehaviour {

    public float waitTime;

    public GameObject springProp;

    float timer;

    public static OnlySpring instance = null;

    OnlySpring () { }
    void Awake () {
        instance = this;
    }

    /// <summary>
    /// 在子弹位置生成出弹簧
    /// </summary>
    /// <param name="b">Bullet.</param>
    public void SpwanSpring (Bullet b) {
        if (timer <= 0) {
            int x;
            int y;
            // Convert.ToInt32 rounds half to even, so a point at (1.2, 1.5) becomes (1, 2) and one
            // at (2.5, 0) becomes (2, 0).
            Vector2 vec = (Vector2) b.transform.position + b.Direction.normalized;
            x = Convert.ToInt32 (vec.x);
            y = Convert.ToInt32 (vec.y);

            Vector2 pos = new Vector2 (x, y);
            //防止弹簧生成到方块里面
            if (pos.y > 4) {
                Debug.Log ("SpwanSpring_y>4");
                return;
            }
            if (pos.y < -3) {
                Debug.Log ("SpwanSpring_x<-3");
                return;
            }
            if (pos.x > 3) {
                Debug.Log ("SpwanSpring_x>3");
                return;
            }
            if (pos.x < -3) {
                Debug.Log ("SpwanSpringx<-3");
                return;
            }

            Collider2D[] c = Physics2D.OverlapBoxAll (pos, Vector2.one * 0.5f, 0);
            if (c.Length > 0) {
                for (int i = 0; i < c.Length; i++) {
                    if (c[i].tag != "Bullet") {
                        Debug.Log ("SpwanSpring_" + c[i]);
                        return;
                    }
                }
            }

            // The cooldown only restarts when a spring is actually placed, so a rejected cell
            // leaves the next call free to try.
            timer = waitTime;
            //开启弹簧物品生成
            Instantiate (springProp, pos, Quaternion.identity);
        }
    }
    void Update () {
        if (timer > 0) {
            timer -= Time.deltaTime;
        }
    }
}
