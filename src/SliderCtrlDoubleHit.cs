/*
 * Carousel that lines up this object's direct children and keeps the selected one, targetNumber,
 * centred at world x 0. Start collects the children, lays them out, then takes the starting index
 * from GlobleData.ObjTagat. Every frame TargetPosHandle eases all items toward the centred layout,
 * scales the selected item up and the rest down, and shows or hides the arrow buttons. The arrow
 * handlers and the swipe in OnEndDrag only change targetNumber; the motion follows from Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SliderCtrlDoubleHit : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    //物体的间隔
    [Range(-10, 10)]
    [Header("物体的间隔")]
    public float objInterval;
    //移动的速度
    [Range(0, 10)]
    [Header("移动的速度")]
    public float moveSpeed;
    //初始位置
    [Header("初始位置")]
    public Vector3 initPos;
    //选中大小
    [Header("选中大小")]
    public Vector3 changeSize;
    //待选大小
    [Header("待选大小")]
    public Vector3 initSize;
    //目标位置
    [Header("目标选中")]
    public int targetNumber;
    //左边按钮
    public GameObject btnLeftObj;
    //右边按钮
    public GameObject btnRightObj;
    //父物体
    private GameObject objParent;
    //记录初始
    private float initPosx, endPosx;
    //保存物体
    List<GameObject> objList = new List<GameObject>();


    // Use this for initialization
    void Start()
    {
        //获取父物体
        objParent = transform.GetComponent<Transform>().gameObject;
        // Layout runs before targetNumber is replaced, so the first child starts at the selected
        // size even when the stored index points elsewhere; TargetPosHandle then corrects the
        // sizes.
        GetObjHandler();
        ObjPosHandler();
        targetNumber = GlobleData.ObjTagat();
    }

    // Update is called once per frame
    void Update()
    {
        //移动物体的位置
        TargetPosHandle();
    }
    /// <summary>
    /// 目标位置的地方理
    /// </summary>
    void TargetPosHandle()
    {
        //得到目标位置
        var targetObjPos = -objList[targetNumber].transform.position.x;
        //移动过去的位置
        List<Vector3> moveToPos = new List<Vector3>();
        foreach (var item in objList)
        {
            // Each goal shifts the item by the target's negated world x, which keeps the spacing;
            // for example, items at 2, 4 and 6 with the target at 4 aim for -2, 0 and 2.
            moveToPos.Add(new Vector3(item.transform.position.x + targetObjPos, item.transform.position.y, item.transform.position.z));
        }
        for (int i = 0; i < objList.Count; i++)
        {
            var item = objList[i];
            // Lerp by deltaTime times moveSpeed closes that fraction of the remaining gap each
            // frame, so motion slows near the goal, and a moveSpeed of 0 freezes it.
            item.transform.position = Vector3.Lerp(item.transform.position, moveToPos[i], Time.deltaTime * moveSpeed);
            // The target grows only once its x is within objInterval of its goal; with objInterval
            // at zero or below, this test never passes and the target stays at initSize.
            if (i == targetNumber && Mathf.Abs(item.transform.position.x - moveToPos[i].x) < objInterval)
            {
                item.transform.localScale = Vector3.Lerp(item.transform.localScale, changeSize, Time.deltaTime * moveSpeed);
            }
            else
            {
                item.transform.localScale = Vector3.Lerp(item.transform.localScale, initSize, Time.deltaTime * moveSpeed);
            }
        }
        //隐藏按钮
        HideBtn();

    }
    /// <summary>
    /// 隐藏按钮
    /// </summary>
    public void HideBtn()
    {
        // At either end that side's button hides and the other shows; with one item, only the left hides.
        if (targetNumber == 0)
        {
            btnLeftObj.SetActive(false);
            btnRightObj.SetActive(true);
        }
        else if (targetNumber == objList.Count - 1)
        {
            btnRightObj.SetActive(false);
            btnLeftObj.SetActive(true);
        }
        else
        {
            btnLeftObj.SetActive(true);
            btnRightObj.SetActive(true);
        }
    }

    /// <summary>
    /// 点击左按钮
    /// </summary>
    public void LeftMoveEvent()
    {
        // Raises the index toward the last child and stops there; RightMoveEvent lowers it and
        // stops at 0.
        if (targetNumber == objList.Count - 1)
        {
            return;
        }
        targetNumber++;
    }
    /// <summary>
    /// 点击右按钮
    /// </summary>
    public void RightMoveEvent()
    {
        if (targetNumber == 0)
        {
            return;
        }
        targetNumber--;
    }
    /// <summary>
    /// 得到物体
    /// </summary>
    void GetObjHandler()
    {
        Transform objTransform = objParent.transform;
        // Only direct children are iterated, in sibling order, which fixes each item's index.
        foreach (Transform item in objTransform)
        {
            //把物体存入list
            objList.Add(item.gameObject);
        }
    }
    /// <summary>
    /// 改变物体的位置
    /// </summary>
    void ObjPosHandler()
    {
        float interval = 0;
        foreach (var item in objList)
        {
            // Items sit objInterval apart along local x from initPos; for example, initPos.x 0 and
            // an interval of 3 give 0, 3 and 6.
            item.gameObject.transform.localPosition = new Vector3(initPos.x + interval, initPos.y, initPos.z);
            if (interval == 0)
            {
                item.gameObject.transform.localScale = changeSize;
            }
            else
            {
                item.gameObject.transform.localScale = initSize;
            }
            interval += objInterval;
        }

    }
    /// <summary>
    /// 拖拽开始、用于记录初始点
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        initPosx = eventData.position.x;
    }
    /// <summary>
    /// 拖拽中
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        
    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        endPosx = eventData.position.x;
        float distance = 0;
        //计算距离
        if (initPosx > endPosx)
        {
            // Both branches give the absolute horizontal travel in screen pixels; the direction is
            // read later by comparing initPosx with endPosx.
            distance = Mathf.Abs(initPosx - endPosx);
        }
        else
        {
            distance = Mathf.Abs(initPosx - endPosx);
        }
        Debug.Log("距离" + distance);
        // Under 600 px moves one step; 600 to 1400 px two steps.
        if (distance < 600)
        {
            Debug.Log("加" + 1);
            // A leftward swipe, where the start is right of the end, raises the index; a rightward
            // swipe lowers it.
            if (initPosx > endPosx)
            {
                if (targetNumber < objList.Count - 1)
                {
                    targetNumber += 1;
                }
            }
            else
            {
                if (targetNumber > 0)
                {
                    targetNumber -= 1;
                }
            }
        }
        else if (distance >= 600 && distance < 1400)
        {
            Debug.Log("加" + 2 );
            if (initPosx > endPosx)
            {
                // A two-step move happens only if two items remain on that side; for example, with
                // five items at index 3, a leftward 800 px swipe leaves the index at 3.
                if (targetNumber < objList.Count - 2)
                {
                    targetNumber += 2;
                }
            }
            else
            {
                if (targetNumber > 1)
                {
                    targetNumber -= 2;
                }
            }
        }
        else if (distance >= 1400)
        {
            Debug.Log("加" + 3);
            if (initPosx > endPosx)
            {
                // From 1400 px on, the swipe jumps straight to the last or the first item.
                targetNumber = objList.Count - 1;
            }
            else
            {
                targetNumber = 0;
            }
        }
    }
    /// <summary>
    /// 点下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
    }
    /// <summary>
    /// 抬起
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
