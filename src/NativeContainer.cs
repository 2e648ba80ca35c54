/*
 * Base for containers backed by an inspector-assigned GameObject list, matched by object name
 * using the selectable comparison.
 */
using System;
using UnityEngine;

public abstract class NativeContainer : Container
{
    public GameObject[] list;

    public StringComparison option = StringComparison.Ordinal;

    /// <summary>
    /// Returns the first match, or null for a null list, an empty key or no match.
    /// </summary>
    protected GameObject FindFromName(string key)
    {
        if (list != null && !string.IsNullOrEmpty(key))
        {
            foreach (GameObject item in list)
            {
                if (item != null && item.name.Equals(key, option))
                    return item;
            }
        }
        return null;
    }
} //Class: NativeContainer
