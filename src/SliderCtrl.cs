/*
 * Turns drags on a list item into scroll speed for the SliderListCtrl on its parent. During a drag
 * the item's Button is off, so releasing it doesn't click, and the list uses its high falloff.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SliderCtrl : MonoBehaviour,IDragHandler ,IBeginDragHandler,IEndDragHandler,IPointerDownHandler,IPointerUpHandler
{
    public BuyType bt = BuyType.ball;
    private Transform parent;
    private SliderListCtrl slc;
    private Button myButton;
    Vector2 origin = Vector2.zero;
    public enum BuyType
    {
        Character, ball
    }

    // Use this for initialization
    void Start()
    {
        //禁止多点触控，解决安卓手机双击出现拖拽效果不能往回拖拽，ios正常，pc正常
        Input.multiTouchEnabled = false;

        myButton = GetComponent<Button>();
        myButton.enabled = true;
        parent = transform.parent;
        slc = parent.GetComponent<SliderListCtrl>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        slc.fallOff = slc.highfallOff;
        myButton.enabled = false;
        origin = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Adds the horizontal offset from origin, clamped to ±200 px, times frame time; for
        // example, 300 px right at 0.02 s adds 4.
        slc.speed += Mathf.Clamp(eventData.position.x - origin.x, -200f, 200f) * Time.deltaTime;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        slc.fallOff = slc.lowfallOff;
        myButton.enabled = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }



    public void OnPointerUp(PointerEventData eventData)
    {
        
    }
    void Update()
    {
        // While touches exist and the scroll wheel is idle, origin follows the first touch every
        // frame, so touch drags measure the offset from the latest sampled touch position.
        if (Input.GetAxis("Mouse ScrollWheel") == 0 && Input.touchCount > 0)
        {
            origin = Input.touches[0].position;
        }
    }
}
