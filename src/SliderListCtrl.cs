/*
 * Moves this transform along x at speed, scaled by power, inside the band from leftAxis to
 * rightAxis, while FixedUpdate decays speed toward 0.
 */
using UnityEngine;

public class SliderListCtrl : MonoBehaviour {
    public float speed = 0;
    public float leftAxis = -8f;
    public float rightAxis = -2f;
    public float power = 1f;
    public float lowfallOff = 1f;
    public float highfallOff = 1f;
    public float fallOff = 1f; // The lower the number the further it will go.

    Vector3 target = Vector3.zero;

    void FixedUpdate()
    {
        // Each fixed step removes a fraction of speed equal to fallOff times the step; for
        // example, speed 10, a step of 0.02 and fallOff 1 give 9.8.
        speed = Mathf.Lerp(speed, 0, Time.deltaTime * fallOff);
    }
    // Update is called once per frame
    void Update()
    {
        if (speed != 0)
        {
            if (transform.position.x > leftAxis && transform.position.x < rightAxis)
            {
                transform.position += speed * Vector3.right * Time.deltaTime * power;
            }
            else if (transform.position.x == leftAxis && speed > 0)
            {
                transform.position += speed * Vector3.right * Time.deltaTime * power;
            }
            else if (transform.position.x == rightAxis && speed < 0)
            {
                transform.position += speed * Vector3.right * Time.deltaTime * power;
            }
            else if (transform.position.x < leftAxis)
            {
                speed = 0;
                transform.position = new Vector3(leftAxis, transform.position.y, transform.position.z);
            }
            else if (transform.position.x > rightAxis)
            {
                speed = 0;
                transform.position = new Vector3(rightAxis, transform.position.y, transform.position.z);
            }
        }
    }
}
