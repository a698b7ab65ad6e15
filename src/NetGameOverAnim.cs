/*
 * Shows both players' names and expression sprites on the result screen. DataHandler fetches four
 * sprites per camp from GlobleData.GetCharacter into the lists; index 0 is shown at start, and
 * RedWin or BlueWin switch to indices 3 and 2, then start the gold count through
 * NetGameOver.instance, which must already exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NetGameOverAnim : MonoBehaviour {

    public Image redImage;
    public Image blueImage;
    public Text redRoleName;
    public Text blueRoleName;

    public List<Sprite> redExpression = new List<Sprite>();
    public List<Sprite> blueExpression = new List<Sprite>();

    public void Start()
    {
        DataHandler();
    }

    public void DataHandler()
    {
        string bName = string.Empty;
        Sprite b0 = null;
        Sprite b1 = null;
        Sprite b2 = null;
        Sprite b3 = null;
        GlobleData.GetCharacter(Camp.Blue, ref bName, ref b0, ref b1, ref b2, ref b3);

        // The lists are appended, not cleared, so a second DataHandler run leaves the first four
        // sprites at indices 0 to 3.
        blueExpression.Add(b0);
        blueExpression.Add(b1);
        blueExpression.Add(b2);
        blueExpression.Add(b3);

        string rName = string.Empty;
        Sprite r0 = null;    
        Sprite r1 = null;    
        Sprite r2 = null;    
        Sprite r3 = null;
        GlobleData.GetCharacter(Camp.Red, ref rName, ref r0, ref r1, ref r2, ref r3);
        redExpression.Add(r0);
        redExpression.Add(r1);
        redExpression.Add(r2);
        redExpression.Add(r3);

        blueRoleName.text = bName;
        redRoleName.text = rName;
        redImage.sprite = redExpression[0];
        blueImage.sprite = blueExpression[0];
    }

    public void RedWin()
    {
        redImage.sprite = redExpression[3];
        blueImage.sprite = blueExpression[2];
        NetGameOver.instance.ReduceBlue();
    }

    public void BlueWin()
    {
        blueImage.sprite = blueExpression[3];
        redImage.sprite = redExpression[2];
        NetGameOver.instance.ReduceBlue();
    }
}
