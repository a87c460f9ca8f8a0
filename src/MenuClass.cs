/*
 * Serializable records that ButtonManager reads from the Inspector: a menu with its object and
 * button list, a button with its controller and colour group, and a plain image with its colour
 * group. ButtonManager matches entries by their enum fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MenuClass
{
    public string Name;

    public ButtonManager.MenuEnum menuCondition;

    public GameObject menu_object;

    public List<ButtonManager.buttonEnum> buttonConditions;
}

[Serializable]
public class ButtonClass
{
    public string Name;

    public ButtonManager.buttonEnum buttonConditions;

    public ButtonController buttonController_script;

    public ButtonManager.colorEnum colorCondition;
}

[Serializable]
public class OtherImageClass
{
    public string Name;
    public Image image;
    public ButtonManager.colorEnum colorCondition;
}
