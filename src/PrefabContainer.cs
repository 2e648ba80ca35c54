/*
 * Container that instantiates a new copy of the named prefab on each Create and destroys that copy
 * on Remove.
 */
using UnityEngine;

public class PrefabContainer : NativeContainer
{

    public override Transform Create(string name)
    {
        GameObject prefab = FindFromName(name);
        // A name missing from the list gives null rather than an instance.
        if(prefab != null)
        {
            var go = Object.Instantiate(prefab) as GameObject;
            return go.transform;
        }
        return null;
    }

    public override Transform Create(string name, Vector3 position, Quaternion rotation)
    {
        var prefab = FindFromName(name);
        if(prefab != null)
        {
            var go = Object.Instantiate(prefab, position, rotation) as GameObject;
            return go.transform;
        }
        return null;
    }

    public override void Remove(Transform trans)
    {
        Object.Destroy(trans.gameObject);
    }

    /// <summary>
    /// Returns the listed prefab itself, not an instance.
    /// </summary>
    public GameObject GetPrefab(string key)
    {
        return FindFromName(key);
    }

} //Class: PrefabContainer
