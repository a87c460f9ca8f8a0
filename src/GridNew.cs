using DalbeBex.Links.Scriptable;
using NaughtyAttributes;
using UnityEngine;
using ValtaNo.Camera;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Declares no members.
/// </summary>
public class GridNew
{
}
