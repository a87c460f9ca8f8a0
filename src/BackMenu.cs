/*
 * Turns the Escape key into menu navigation: on the main menu it quits the application, and on any
 * other menu it asks the button manager to go back.
 */
using UnityEngine;

public class BackMenu : MonoBehaviour
{
    public ButtonManager buttonManager_script;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackController();
        }
    }

    // #############################################

    private void BackController()
    {
        if (buttonManager_script.ReturnMenuEnum() == ButtonManager.MenuEnum.main)
        {
            Application.Quit();
            return;
        }

        buttonManager_script.BackMenu();
    }
}
