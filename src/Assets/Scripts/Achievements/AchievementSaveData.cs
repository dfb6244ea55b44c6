/*
 * Holds saved achievement progress. AchievementSaveData keeps the count, goal and claimed flag,
 * while DailyAchievementSaveData also stores the name, description, reward and asset name, so each
 * daily entry carries its own text and reward.
 */
using UnityEngine;


public class AchievementSaveData
{
    public int AchievementCount;
    public int AchievementCountGoal;
    public bool AchievementClaimed;

    public AchievementSaveData(int count, int countGoal, bool taken)
    {
        AchievementCount = count;
        AchievementCountGoal = countGoal;
        AchievementClaimed = taken;
    }
}

public class DailyAchievementSaveData
{
    public int AchievementCount;
    public int AchievementCountGoal;
    public string AchievementName;
    public string AchievementDesc;
    public string AssetName;
    public int Reward;
    public bool Earned;

    /// <summary>
    /// assetName is optional and defaults to an empty string.
    /// </summary>
    public DailyAchievementSaveData(int count, int countGoal, string name, string desc, int reward, bool earned, string assetName = "")
    {
        AchievementCount = count;
        AchievementCountGoal = countGoal;
        AchievementName = name;
        AchievementDesc = desc;
        AssetName = assetName;
        Reward = reward;
        Earned = earned;
    }
}
