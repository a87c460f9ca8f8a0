using UnityEngine;

public class DailyReward : MonoBehaviour
{
    public enum RewardEnum
    {
        coin,
        shuffle,
        topHelp,
        bottomHelp
    }

    public ShopManager shopManager_script;

    public void GetReward(RewardEnum rewardType, int amount, Vector3 pos)
    {
        // RewardEnum and CurrencyEnum list the same items in the same order.
        shopManager_script.AddSoloItem((CurrencyEnum)rewardType, amount, pos);
    }
}

public enum CurrencyEnum
{
    coin,
    shuffle,
    topHelp,
    bottomHelp
}
