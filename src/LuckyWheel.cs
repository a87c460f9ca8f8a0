using System.Collections.Generic;
using I2.Loc;
using RTLTMPro;
using UnityEngine;

/// <summary>
/// The daily round's last stage: one spin grants one slice and ends the round, which starts the
/// cooldown.
/// </summary>
public class LuckyWheel : MonoBehaviour
{
    public DailyReward dailyReward_script;
    public DailyGameInfo dailyGameInfo_object;

    public List<SliceClass> slices;
    public RTLTextMeshPro result_text;

    void OnEnable()
    {
        result_text.text = "";
    }

    /// <summary>
    /// Grants nothing unless the reward is due: the W key opens the wheel at any time.
    /// </summary>
    public void Button_Spin()
    {
        dailyGameInfo_object.FirstTimeCheck();
        if (dailyGameInfo_object.dailyGameCondition != DailyGameEnum.reward)
            return;

        var slice = slices[Random.Range(0, slices.Count)];
        dailyReward_script.GetReward(slice.rewardType, slice.amount, transform.position);
        // The reward's name is the term UISheet/LuckyWheel_<RewardEnum>.
        string reward = new LocalizedString("UISheet/LuckyWheel_" + slice.rewardType);
        result_text.text = LocalizationManager.IsRight2Left ?
            reward + " " + slice.amount :
            slice.amount + " " + reward;
        dailyGameInfo_object.UpdateStage(dailyGameInfo_object.stage_current + 1);
    }

    [System.Serializable]
    public class SliceClass
    {
        public DailyReward.RewardEnum rewardType;
        public int amount;
    }
}
