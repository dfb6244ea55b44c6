/*
 * Holds achievement data: AchievementObject carries one achievement's goal, progress, reward and
 * earned state, and DailyAchievementTemplates carries a count range and reward ceiling for a daily
 * achievement. Both are field containers filled by their constructors, and CalcPercentEarned is
 * the only member that computes anything.
 */
using UnityEngine;

public class AchievementObject
{
    public AchievementType[] Type;
    //origin point to build achievement in the pigeon class
    public string OriginGoal;
    //goal count, if applicable
    public int GoalCount;
    //current count of the goal count
    public int CurrentCount;
    public string AchievementName;
    public string AchievementDesc;
    public string AchievementSecretDesc;
    public bool AchievementEarned;

    //Reward value for completion
    public int RewardVal;
    //type reward it belongs to 
    public PigeonValueType RewardType;

    public bool I;

    //Float value of the completion towards goal
    public float PercentEarned;

    //element associated with original object
    public AchievementElement Element;
    //object wrapper
    public AchievementObject OriginalAchievementObj;

     /// <summary>
     /// Takes the types as an array, so one achievement can carry several; CurrentCount and
     /// PercentEarned are left at their default of zero, and AchievementEarned starts false.
     /// </summary>
     public AchievementObject(AchievementType[] type, string org, int goal, string name, string desc, PigeonValueType rewardType,int rewardVal, string secretDesc = "")
    {
        Type = type;
        OriginGoal = org;
        GoalCount = goal;
        AchievementName = name;
        AchievementDesc = desc;
        RewardVal = rewardVal;
        RewardType = rewardType;
        AchievementEarned = false;
        AchievementSecretDesc = secretDesc;
    }
    /// <summary>
    /// Wraps the single type in a one-element array, so Type has the same array shape as with the
    /// other constructor.
    /// </summary>
    public AchievementObject(AchievementType type, string org, int goal, string name, string desc, PigeonValueType rewardType, int rewardVal, string secretDesc = "")
    {
        Type = new AchievementType[1];
        Type[0] = type;
        OriginGoal = org;
        GoalCount = goal;
        AchievementName = name;
        AchievementDesc = desc;
        RewardVal = rewardVal;
        RewardType = rewardType;
        AchievementEarned = false;
        AchievementSecretDesc = secretDesc;
    }

    public void CalcPercentEarned()
    {
        // The cast makes this float division: 3 of 4 gives 0.75, where integer division would give
        // 0. A GoalCount of zero gives infinity, or NaN when CurrentCount is also zero.
        PercentEarned = (float)CurrentCount / GoalCount;
    }
}

public class DailyAchievementTemplates
{
    public AchievementType[] AchievementTypeDaily;

    public int CountMin;
    public int CountMax;
    public string AchievementName;
    public string AchievementDesc;
    public string AssetNameNeeded;


    public int RewardMax;

    public DailyAchievementTemplates(AchievementType type, int min, int max, string name, string desc, int rewardMax)
    {
        // Starts empty because this constructor takes no asset name.
        AssetNameNeeded = string.Empty;
        AchievementTypeDaily = new AchievementType[1];
        AchievementTypeDaily[0] = type;

        CountMax = max;
        CountMin = min;
        AchievementName = name;
        AchievementDesc = desc;
        RewardMax = rewardMax;
    }
}
