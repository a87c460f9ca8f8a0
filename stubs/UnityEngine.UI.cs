// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system (UnityEngine.EventSystems):
// components that keep their state; a vertical layout that stacks children on ForceRebuildLayoutImmediate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events, UI components and a layout pass kept as plain state; events call listeners in order,
    /// logging a listener's exception and going on, and nothing here reacts to input.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate d) => listeners.Add(d);
        protected void Remove(Delegate d) { int i = listeners.LastIndexOf(d); if (i >= 0) listeners.RemoveAt(i); }
        protected void Call(params object[] args)
        {
            foreach (var d in listeners.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public Graphic placeholder;
        public string text = "";
    }

    public class VerticalLayoutGroup : EventSystems.UIBehaviour { }

    public class ContentSizeFitter : EventSystems.UIBehaviour { }

    public static class LayoutRebuilder
    {
        // Stacks the active children of a VerticalLayoutGroup from the top (inner layouts first);
        // a ContentSizeFitter beside it takes the stack's height.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            var children = layoutRoot.children.Where(c => c.gameObject.activeSelf).OfType<RectTransform>().ToList();
            foreach (var c in children) ForceRebuildLayoutImmediate(c);
            var group = layoutRoot.GetComponent<VerticalLayoutGroup>();
            if (group == null || !group.enabled) return;
            // Spacing, padding and child widths are not applied, unlike Unity's vertical layout.
            float height = children.Sum(c => c.sizeDelta.y);
            if (layoutRoot.GetComponent<ContentSizeFitter>() != null)
                layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, height);
            float y = layoutRoot.rect.yMax;
            foreach (var c in children)
            {
                c.anchoredPosition = new Vector2(c.anchoredPosition.x, y - (1 - c.pivot.y) * c.sizeDelta.y);
                y -= c.sizeDelta.y;
            }
        }
    }
}
