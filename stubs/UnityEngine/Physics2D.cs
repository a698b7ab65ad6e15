// Stand-in for Unity's 2D physics: box colliders and Physics2D.OverlapBoxAll only (no physics engine; rotation ignored).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics2D
    {
        // Enabled BoxCollider2Ds of active objects whose box (position + offset*scale, size*scale)
        // overlaps the box at point of the given size; touching edges do not count.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 scale = c.transform.lossyScale;
                Vector3 pos = c.transform.position;
                float cx = pos.x + c.offset.x * scale.x, cy = pos.y + c.offset.y * scale.y;
                float w = Mathf.Abs(c.size.x * scale.x), h = Mathf.Abs(c.size.y * scale.y);
                if (Mathf.Abs(cx - point.x) * 2 < w + Mathf.Abs(size.x) && Mathf.Abs(cy - point.y) * 2 < h + Mathf.Abs(size.y))
                    hits.Add(c);
            }
            return hits.ToArray();
        }
    }
}
