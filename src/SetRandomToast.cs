/*
 * Sets this object's text to a congratulation message each time it is enabled, walking a list of
 * indices into congrats that is passed through GenericTools.Shuffle. The list is rebuilt once
 * every position has been used.
 */
using I2.Loc;
using RTLTMPro;
using System.Collections.Generic;
using UnityEngine;

public class SetRandomToast : MonoBehaviour
{
    public List<LocalizedString> congrats;
    public int resetCounter;

    void OnEnable()
    {
        // Rebuilds on the first enable, or once resetCounter passes the end; congrats needs at
        // least one entry, since nums[resetCounter] is read right after a rebuild.
        if (resetCounter >= congrats.Count || nums.Count == 0)
        {
            resetArray();
        }
        GetComponent<RTLTextMeshPro>().text = congrats[nums[resetCounter]];
        resetCounter++;
    }

    List<int> nums = new List<int>();

    void resetArray()
    {
        nums.Clear();
        for (int i = 0; i < congrats.Count; ++i)
        {
            nums.Add(i);
        }
        GenericTools.Shuffle(nums);
        resetCounter = 0;
    }
    // Use this for initialization
    void Start()
    {
        // OnEnable has already shuffled and shown the first one.
        if (nums.Count == 0)
            resetArray();
    }
}
