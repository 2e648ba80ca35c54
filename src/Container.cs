/*
 * Abstract factory that creates and removes named objects as Transforms; the generic overloads
 * call the abstract ones, then require a component of type T.
 */
using UnityEngine;

public abstract class Container : MonoBehaviour
{
    public abstract Transform Create(string name);
    public abstract Transform Create(string name, Vector3 position, Quaternion rotation);

    public abstract void Remove(Transform trans);

    //Generic methods
    public T Create<T>(string name) where T: Component
    {
        Transform trans = Create(name);
        return GetComponentOrRemove<T>(trans);
    }

    public T Create<T>(string name, Vector3 position, Quaternion rotation) where T : Component
    {
        Transform trans = Create(name, position, rotation);
        return GetComponentOrRemove<T>(trans);
    }

    /// <summary>
    /// Returns the T component; when the created object has none, it is handed to the subclass's
    /// Remove and null is returned.
    /// </summary>
    private T GetComponentOrRemove<T>(Transform trans) where T : Component
    {
        if (trans != null)
        {
            T result = trans.GetComponent<T>();
            if (result != null)
                return result;
            Remove(trans);
        }
        return default(T);
    }
} //Class: Container
