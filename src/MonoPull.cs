using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary> A pool of ready copies of named prefabs </summary>
public class MonoPull : MonoBehaviour
{
    [Serializable]
    public class PullItem
    {
        public string name;
        public GameObject prefab;
        public int count;
    }

    public List<PullItem> items = new List<PullItem>();

    readonly Dictionary<string, List<GameObject>> pulled = new Dictionary<string, List<GameObject>>();

    public void Init()
    {
        foreach (PullItem item in items)
        {
            pulled[item.name] = new List<GameObject>();
            for (int i = 0; i < item.count; i++)
                Make(item);
        }
    }

    GameObject Make(PullItem item)
    {
        GameObject go = Instantiate(item.prefab);
        go.SetActive(false);
        go.transform.SetParent(transform);
        pulled[item.name].Add(go);
        return go;
    }

    /// <summary> Hands out a free copy, active; makes one more when none is free </summary>
    public GameObject Pop(string name)
    {
        GameObject go = pulled[name].FirstOrDefault(i => i != null && !i.activeSelf)
            ?? Make(items.First(i => i.name == name));
        go.SetActive(true);
        return go;
    }
}
