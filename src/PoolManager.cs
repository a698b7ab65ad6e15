using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the match's spent objects (blocks, props, balls, effects) inactive for reuse: Take hands
/// out a pooled copy of a prefab or a new one, DestroyObject puts an object back.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    public GameObject Take(GameObject prefab, Vector3 pos)
    {
        Stack<GameObject> free;
        if (pool.TryGetValue(prefab.name, out free) && free.Count > 0)
        {
            GameObject obj = free.Pop();
            obj.transform.position = pos;
            obj.SetActive(true);
            return obj;
        }
        GameObject made = Instantiate(prefab, pos, Quaternion.identity);
        made.name = prefab.name;
        return made;
    }

    public void DestroyObject(GameObject obj)
    {
        if (!obj.activeSelf)
        {
            return;
        }
        obj.SetActive(false);
        string key = obj.name.Replace("(Clone)", "");
        if (!pool.ContainsKey(key))
        {
            pool[key] = new Stack<GameObject>();
        }
        pool[key].Push(obj);
    }
}
