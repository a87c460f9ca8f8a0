/*
 * Declares an empty class with no members or behaviour.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GridNew
{
}
