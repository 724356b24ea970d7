/*
 * Wraps the pool controller. Spawn takes an object out of the pool by id. When a parent is given,
 * Spawn also reparents the object and notifies its PoolabledObjcet component. Remove puts an
 * object back into the pool.
 */
using MPlug.PoolManager;
using UnityEngine;

public class Pool
{
    public static GameObject Spawn(string id, Transform parent) 
    {
        if (string.IsNullOrEmpty(id))
        {
            Debug.LogError("ID为空，无法生成缓冲池对象");
            return null;
        }
        
        GameObject temp = PoolController.LoadFromPool(id);
        // Without a parent the object is returned as is, and its PoolabledObjcet component is not
        // notified.
        if (parent != null)
        {
            temp.transform.SetParent(parent);
            temp.GetComponent<PoolabledObjcet>().LoadFromPool();
        }
        return temp;
    }

    public static GameObject Spawn(string id)
    {
        return Spawn(id, null);
    }

    public static void Remove(GameObject go)
    {
        if (go == null)
        {
            Debug.LogError("需要放入缓冲池中的gameobject是空对象");
            return;
        }

        PoolController.PutIntoPool(go);
    }
}
