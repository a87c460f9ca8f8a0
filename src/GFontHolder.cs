using UnityEngine;

/// <summary>
/// Font asset of a letter tile.
/// </summary>
public class GFontHolder : ScriptableObject
{
}
