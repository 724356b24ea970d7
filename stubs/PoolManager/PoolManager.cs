// Stand-in for the PoolManager plug-in (MPlug.PoolManager): a small working pool that keeps and
// reuses objects by id, and instantiates the prefab that Resources gives for a new one.
using System.Collections.Generic;
using UnityEngine;

namespace MPlug.PoolManager
{
    public class PoolabledObjcet : MonoBehaviour
    {
        public string id;
        public bool inPool;

        public void LoadFromPool() => inPool = false;
    }

    public static class PoolController
    {
        static readonly Dictionary<string, List<GameObject>> s_Pools = new Dictionary<string, List<GameObject>>();

        /// <summary>A kept object is activated and handed out, else the prefab is instantiated; no prefab gives null.</summary>
        public static GameObject LoadFromPool(string id)
        {
            if (s_Pools.TryGetValue(id, out var kept))
            {
                kept.RemoveAll(go => !go);
                if (kept.Count > 0)
                {
                    var go = kept[0];
                    kept.RemoveAt(0);
                    go.GetComponent<PoolabledObjcet>().LoadFromPool();
                    go.SetActive(true);
                    return go;
                }
            }
            var prefab = Resources.Load<GameObject>(id);
            if (prefab == null)
            {
                Debug.LogError("PoolController: no prefab " + id);
                return null;
            }
            var copy = Object.Instantiate(prefab);
            copy.name = id;
            copy.AddComponent<PoolabledObjcet>().id = id;
            return copy;
        }

        public static void PutIntoPool(GameObject go)
        {
            var pooled = go.GetComponent<PoolabledObjcet>();
            go.SetActive(false);
            if (pooled == null) return;
            pooled.inPool = true;
            if (!s_Pools.TryGetValue(pooled.id, out var kept)) s_Pools[pooled.id] = kept = new List<GameObject>();
            if (!kept.Contains(go)) kept.Add(go);
        }
    }
}
