/*
 * Each frame, copies the active state of nextLevelBtn onto content, switching content only when
 * the two differ.
 */
using UnityEngine;

public class VirtualNextBtn : MonoBehaviour
{
    public GameObject nextLevelBtn;
    public GameObject content;

    private void Update()
    {
        if (!content.activeSelf && nextLevelBtn.activeSelf)
        {
            content.SetActive(true);
        }
        else if (content.activeSelf && !nextLevelBtn.activeSelf)
        {
            content.SetActive(false);
        }
    }
}
