// Stand-in for Unity's Camera and Canvas: an orthographic camera (100 px a world unit at size 9.6), screen centre at its position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 9.6f;

        float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        // The enabled camera tagged MainCamera, else the first enabled one, in the loaded scenes.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour { }
}
