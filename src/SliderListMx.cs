/*
 * Lays out this object's children as a horizontal strip with one enlarged selected item, and
 * slides the strip one slot per button press. Start collects the children in hierarchy order,
 * places child i at initPos plus i times objInterval with the first child at changeSize, then sets
 * the arrow buttons from number. LeftMoveEvent and RightMoveEvent change number, refresh the
 * buttons and start the MoveBy coroutine, which eases every item toward its new position and size.
 * isMoving blocks further presses until the coroutine ends, and OnDisable clears it if the object
 * is disabled mid-slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SliderListMx : MonoBehaviour
{
    [Header("物体的间隔")]
    [Range(-10, 10)]
    public float   objInterval;

    [Header("移动的速度")]
    [Range(0, 10)]
    public float moveSpeed;

    [Header("初始位置")]
    public Vector3 initPos;

    [Header("选中大小")]
    public Vector3 changeSize;

    [Header("待选大小")]
    public Vector3 initSize;

    /// <summary>
    /// Index into objList of the enlarged item; the move handlers keep it between 0 and
    /// objList.Count - 1.
    /// </summary>
    [Header("当前选中")]
    public int number;

    public GameObject btnLeftObj;

    public GameObject btnRightObj;

    private GameObject objParent;

    private bool isMoving;

    List<GameObject> objList = new List<GameObject>();

    private void Start()
    {
        objParent = GetComponent<Transform>().gameObject;
        GetObjHandler();
        ObjPosHandler();
        HideBtn();
    }
  
    void Update()
    {
      
    }

    /// <summary>
    /// With number 0 only the right arrow shows, at the last index only the left, otherwise both.
    /// </summary>
    public void HideBtn()
    {
        if (number == 0)
        {
            btnLeftObj.SetActive(false);
            btnRightObj.SetActive(true);
        }
        else if (number == objList.Count-1)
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

    public void LeftMoveEvent()
    {
        // Presses during a slide are dropped so number and the target positions stay in step.
        if (isMoving)
        {
            return;
        }

        if (number == objList.Count-1)
        {
            return;
        }

        // Selecting the next item shifts the strip by -objInterval. For example, with interval 2
        // and items at x 0, 2, 4 the items end at -2, 0, 2, so item 1 takes item 0's place.
        number++;

        HideBtn();
      
        Move(-objInterval);
    }

    public void RightMoveEvent()
    {
        if (isMoving)
        {
            return;
        }

        if (number == 0)
        {
            return;
        }

        number--;

        HideBtn();

        Move(objInterval);
    }

    private void Move(float pos)
    {
        StartCoroutine(MoveBy(pos));
    }

    IEnumerator MoveBy(float pos)
    {
        isMoving = true;
        // Targets are taken once from the current world positions, so each item ends exactly pos
        // away from where it started.
        List<Vector3> targetPosList = new List<Vector3>();
        foreach (var a in objList)
        {    
            targetPosList.Add(new Vector3(a.transform.position.x + pos, a.transform.position.y, a.transform.position.z));
        }

        while (true)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                GameObject obj = objList[i];
                // A Lerp with t = deltaTime * moveSpeed closes a fixed fraction of the remaining
                // gap each frame, so motion slows as items near their targets.
                obj.transform.position = Vector3.Lerp(obj.transform.position, targetPosList[i], Time.deltaTime * moveSpeed);

                if (i == number)
                {
                    obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, changeSize, Time.deltaTime * moveSpeed);
                }
                else
                {
                    obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, initSize, Time.deltaTime * moveSpeed);
                }
            }

            // Only the last item's x is checked; every item moves by the same pos with the same t,
            // so it stands for the whole strip.
            if (Mathf.Abs(objList[objList.Count-1].transform.position.x - targetPosList[targetPosList.Count - 1].x) < 0.01f)
            {
                for (int i = 0; i < objList.Count; i++)
                {
                    GameObject obj = objList[i];
                    // Snapping to the exact targets and sizes removes the small residue the easing
                    // leaves.
                    obj.transform.position = targetPosList[i];
                
                    if (i == number)
                    {
                        obj.transform.localScale = changeSize;
                    }
                    else
                    {
                        obj.transform.localScale = initSize;
                    }
                }

                break;
            }
            yield return new WaitForSeconds(0f);
        }
 
        isMoving = false;

        yield return null;
    }

    private void OnDisable()
    {
        // Closing the panel stops a running slide: its items land on their slots at once, so the
        // buttons work again when the panel reopens.
        if (isMoving)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                // Item i's slot is initPos.x + (i - number) * objInterval, so with number 1 and
                // interval 2, item 1 sits at initPos.x and item 0 at initPos.x - 2.
                objList[i].transform.localPosition = new Vector3(initPos.x + (i - number) * objInterval, initPos.y, initPos.z);
                objList[i].transform.localScale = i == number ? changeSize : initSize;
            }
            isMoving = false;
        }
    }

    void ChangeBig()
    {

    }

    void ChangeSmall()
    {

    }

    /// <summary>
    /// Enables the Button component only on the selected item; every child needs a Button component
    /// for this loop to run.
    /// </summary>
    void SelectedEvent()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            GameObject button = objList[i];
            if (i == number)
            {
                button.GetComponent<Button>().enabled = true;
            }
            else
            {
                button.GetComponent<Button>().enabled = false;
            }
        }
    }
    

    void GetObjHandler()
    {
        Transform t = objParent.transform;
        // Iterating a Transform visits only its direct children, in hierarchy order.
        foreach (Transform child in t)
        {
            objList.Add(child.gameObject);
        }
    }
  
    void ObjPosHandler()
    {
        float offset = 0;
        foreach (var a in objList)
        {
            a.gameObject.transform.localPosition = new Vector3(initPos.x+offset, initPos.y, initPos.z);

            // offset is 0 only for the first item, unless objInterval is 0, in which case every
            // item gets changeSize.
            if (offset == 0)
            {
                a.gameObject.transform.localScale = changeSize;
            }
            else
            {
                a.gameObject.transform.localScale = initSize;
            }
            offset += objInterval;
        }
    }
}
