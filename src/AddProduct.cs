using UnityEngine;

/// <summary>
/// Product list builder; Role takes no action yet and Ball has no case.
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
        switch (pt)
        {
            case ProductType.Role:
            break;
        }
    }
}
