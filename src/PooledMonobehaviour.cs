using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of prefabs that are copied often. Get is called on the prefab: it reuses a switched-off
/// copy or makes a new one. A copy goes back to its prefab's pool when it is switched off. Callers
/// reset the copy's own fields themselves.
/// </summary>
public class PooledMonobehaviour : MonoBehaviour
{
    // On a prefab: its copies that are switched off and free again.
    List<PooledMonobehaviour> available;
    // On a copy: the prefab it was made from.
    PooledMonobehaviour prefab;

    public T Get<T>(Transform parent) where T : PooledMonobehaviour
    {
        return Get<T>(parent, Vector3.zero);
    }

    public T Get<T>(Transform parent, Vector3 position) where T : PooledMonobehaviour
    {
        return Get<T>(parent, position, transform.rotation);
    }

    public T Get<T>(Transform parent, Vector3 position, Quaternion rotation) where T : PooledMonobehaviour
    {
        if (available == null)
            available = new List<PooledMonobehaviour>();

        PooledMonobehaviour copy = null;
        while (copy == null && available.Count > 0)
        {
            copy = available[available.Count - 1];
            available.RemoveAt(available.Count - 1);
            // Destroyed copies and ones still on (switched on again, or off only through a parent
            // still in use) are passed over; they come back when released or their holder is reused.
            if (copy != null && copy.gameObject.activeSelf)
                copy = null;
        }

        if (copy == null)
        {
            copy = Instantiate(this, parent);
            copy.prefab = this;
            copy.available = null;
        }
        else
        {
            // Copies left on under it from its last use go back to their pools, switched off, so
            // they do not show again with it.
            foreach (PooledMonobehaviour child in copy.GetComponentsInChildren<PooledMonobehaviour>(true))
            {
                if (child == copy || child.prefab == null)
                    continue;
                child.gameObject.SetActive(false);
                if (!child.prefab.available.Contains(child))
                    child.prefab.available.Add(child);
            }
            copy.transform.SetParent(parent, false);
        }

        copy.transform.localPosition = position;
        copy.transform.rotation = rotation;
        copy.gameObject.SetActive(true);
        return (T)copy;
    }

    public virtual void OnDisable()
    {
        if (prefab != null && prefab.available != null && !prefab.available.Contains(this))
            prefab.available.Add(this);
    }
}
