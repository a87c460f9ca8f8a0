// Stand-in for the NaughtyAttributes inspector attributes (BoxGroup, Label, ShowIf, ReorderableList,
// DropdownList), the CustomDropdown attribute and the ScriptableObjectDropdown attribute: editor-only
// markers with no effect at run time.
using System;
using System.Collections.Generic;

namespace NaughtyAttributes
{
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string name = "")
        {
        }
    }

    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
        }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition)
        {
        }
    }

    public class ReorderableListAttribute : Attribute
    {
    }

    /// <summary>Choices (display name, value) for an inspector dropdown.</summary>
    public class DropdownList<T>
    {
        readonly List<KeyValuePair<string, T>> values = new List<KeyValuePair<string, T>>();

        public void Add(string displayName, T value)
        {
            values.Add(new KeyValuePair<string, T>(displayName, value));
        }
    }
}

public class CustomDropdownAttribute : Attribute
{
    public CustomDropdownAttribute(string valuesName)
    {
    }
}

namespace ScriptableObjectDropdown
{
    public class ScriptableObjectDropdownAttribute : Attribute
    {
    }
}
