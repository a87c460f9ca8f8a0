/*
 * Pairs a word object with the board cells spelling it in line.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VisibleWord
{
    public WordObject wordObject;
    public List<StackCell> visibleCells = new List<StackCell>();
}
