using UnityEngine;

/// <summary>
/// Menu moves for panels that only know "next" or "back".
/// </summary>
public class BasicButtons : MonoBehaviour
{
    public ButtonManager buttonManager_script;
    public ButtonManager.MenuEnum nextMenu = ButtonManager.MenuEnum.main;

    public void Button_goNextMenu()
    {
        buttonManager_script.SetNextMenu(nextMenu);
    }

    public void Button_goBackMenu()
    {
        buttonManager_script.BackMenu();
    }
}
