using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Product list builder: puts a copy of the role cell or the ball cell under its list.
/// </summary>
public class AddProduct : MonoBehaviour {

    public enum ProductType
    {
        Role,
        Ball
    }
    /// <summary>
    /// Parent transforms for spawned cells, with the prefab for each list below.
    /// </summary>
    public Transform roleList;      //RoleList列表变换
    public Transform ballList;      //BallList列表变换
    public GameObject roleCell;     //RoleCell列表item资源
    public GameObject ballCell;     //BallCell列表item资源

    /// <summary>
    /// 生成产品
    /// </summary>
    /// <param name="pt">物品类型</param>
    /// <param name="price">价格</param>
    /// <param name="face">图像</param>
    /// <param name="name">物品名称</param>
    public void AddProd(ProductType pt,int price,Sprite face,string name)
    {
        Transform cell = Instantiate(pt == ProductType.Role ? roleCell : ballCell, pt == ProductType.Role ? roleList : ballList).transform;
        cell.Find("face").GetComponent<Image>().sprite = face;
        cell.Find("name").GetComponent<Text>().text = name;
        cell.Find("price").GetComponent<Text>().text = price.ToString();
    }
}
