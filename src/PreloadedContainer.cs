/*
 * Container over objects that already exist: Create activates the named object and returns it, and
 * Remove deactivates it, so each name has one shared instance.
 */
using UnityEngine;

public class PreloadedContainer : NativeContainer
{

    public override Transform Create(string name)
    {
        var obj = FindFromName(name);
        if(obj != null)
        {
            obj.SetActive(true);
            return obj.transform;
        }
        Debug.Log("Dialog Fail");
        return null;
    }

    public override Transform Create(string name, Vector3 position, Quaternion rotation)
    {
        // Moves the existing object only after a successful lookup.
        Transform trans = Create(name);
        if(trans != null)
        {
            trans.position = position;
            trans.rotation = rotation;
        }
        return trans;
    }

    public override void Remove(Transform trans)
    {
        trans.gameObject.SetActive(false);
    }

} //Class: PreloadedContainer
