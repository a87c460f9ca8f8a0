using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An event asset shared by the scene: components register in OnEnable and unregister in
/// OnDisable; Raise calls every listener at once, in the order they registered.
/// </summary>
[CreateAssetMenu(menuName = "GameEvent")]
public class GameEvent : ScriptableObject
{
    private readonly List<Action<object[]>> listeners = new List<Action<object[]>>();

    public void Raise(params object[] parameters)
    {
        // Walks a copy, so a listener may register or unregister during the call; one removed
        // meanwhile is not called.
        foreach (Action<object[]> listener in listeners.ToArray())
        {
            if (listeners.Contains(listener))
            {
                listener(parameters);
            }
        }
    }

    public void RegisterListener(Action<object[]> listener)
    {
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    public void UnRegisterListener(Action<object[]> listener)
    {
        listeners.Remove(listener);
    }
}
