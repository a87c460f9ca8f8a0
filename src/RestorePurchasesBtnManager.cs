/*
 * Restore-purchases button, kept only on iOS and macOS players. Clicking asks the store holder to
 * restore and shows a done or failed toast based on the callback's result.
 */
using UnityEngine;

public class RestorePurchasesBtnManager : MonoBehaviour
{
    public StoreEngineHolder storeEngineHolder;

    public void OnClick()
    {
        storeEngineHolder.RestorePurchases((result) =>
        {
            if (result)
            {
                Toast.instance.SetData(Toast.ToastEnum.done, "");
            }
            else
            {
                Toast.instance.SetData(Toast.ToastEnum.failed, "");
            }
        });
            

    }

    public void Start()
    {
        // Every other platform disables the button at start.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer)
        {
            this.gameObject.SetActive(false);
        }
    }
}
