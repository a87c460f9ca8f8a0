using UnityEngine;

/// <summary>
/// Font asset slot of a letter tile; nothing in this version reads it.
/// </summary>
public class GFontHolder : ScriptableObject
{
}
