/*
 * Prefab container that keeps every instance it makes in lists by name and hands back an inactive
 * one before instantiating another; Remove only deactivates, which makes the object reusable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReuseContainer : PrefabContainer
{

    private Dictionary<string, List<Transform>> m_Recycler = new Dictionary<string, List<Transform>>();

    public override Transform Create(string name)
    {
        return Create(name, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// A recycled object keeps its last placement; position and rotation apply only to new copies.
    /// </summary>
    public override Transform Create(string name, Vector3 position, Quaternion rotation)
    {
        var result = GetFromRecycler(name);
        if(result == null)
        {
            var prefab = FindFromName(name);
            if(prefab != null)
            {
                var go = Object.Instantiate(prefab, position, rotation) as GameObject;
                // Registered while still active, so it becomes reusable once Remove deactivates
                // it.
                AddToRecycler(name, go.transform);
                result = go.transform;
            }
        }
        return result;
    }

    public override void Remove(Transform trans)
    {
        trans.gameObject.SetActive(false);
    }

    private void AddToRecycler(string name, Transform trans)
    {
        if(!m_Recycler.ContainsKey(name))
        {
            m_Recycler.Add(name, new List<Transform>());
        }

        var list = m_Recycler[name];
        if(!list.Contains(trans))
        {
            list.Add(trans);
        }
    }

    private Transform GetFromRecycler(string name)
    {
        if (m_Recycler.ContainsKey(name))
        {
            var list = m_Recycler[name];
            foreach (Transform trans in list)
            {
                // Being inactive marks an instance as free: with A active and B inactive, B is
                // reactivated and returned.
                if (!trans.gameObject.activeSelf)
                {
                    trans.gameObject.SetActive(true);
                    return trans;
                }
            }
        }

        return null;
    }
} //Class: ReuseContainer
