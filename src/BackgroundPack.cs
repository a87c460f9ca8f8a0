/*
 * Manages one scrolling pack of background choices. It fills its SingleBackground items, forwards
 * selections of unlocked items to BackgroundManager, and asks the manager to reposition it once it
 * scrolls out of range. StartData must supply the manager before FixedUpdate or a button press
 * needs it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundPack : MonoBehaviour {
    private BackgroundManager backgroundManager_script;
    private float heightMax = 7.3f;
    private int packIndex;
    public List<SingleBackground> singBackground_list;

    private void FixedUpdate() {
        CheckPosition();
    }

    public void StartData(BackgroundManager background_script) {
        backgroundManager_script = background_script;
    }

    public void SetData(int packIndex, List<BackgroundButtonData> backgoundButtonData_list) {
        this.packIndex = packIndex;
        // Item numbers are 1-based across packs: pack 2, slot 1 gets 2*3+1+1 = 8. The data list
        // needs at least as many entries as singBackground_list.
        for (var a = 0; a < singBackground_list.Count; a++)
            singBackground_list[a].SetData(backgoundButtonData_list[a], packIndex * 3 + a + 1);
    }

    public void Button_SelectBackground(int index) {
        // Selection passes the 0-based form of the same number, so pack 2, slot 1 selects 7.
        if (singBackground_list[index].isOpen)
            backgroundManager_script.SelectedBackground_inBackgroundMenu(packIndex * 3 + index);
        else
            Debug.LogError("** background is LOCKED **");
    }

    private void CheckPosition() {
        var posY = transform.position.y;
        // Past heightMax (7.3) above, BackgroundPack_goDown is called; past -7.3 below,
        // BackgroundPack_goUp is called.
        if (posY > heightMax) {
            Debug.Log("pack up");
            backgroundManager_script.BackgroundPack_goDown();
        } else if (posY < -heightMax) {
            Debug.Log("pack down");
            backgroundManager_script.BackgroundPack_goUp();
        }
    }
}
