using UnityEngine;


public class AchievementSaveData
{
    public int AchievementCount;
    public int AchievementCountGoal;
    public bool AchievementClaimed;

    public AchievementSaveData(int num, int numGoal, bool taken)
    {
        AchievementCount = num;
        AchievementCountGoal = numGoal;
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

    public DailyAchievementSaveData(int num, int numGoal, string name, string desc, int reward, bool earned, string assetName = "")
    {
        AchievementCount = num;
        AchievementCountGoal = numGoal;
        AchievementName = name;
        AchievementDesc = desc;
        AssetName = assetName;
        Reward = reward;
        Earned = earned;
    }
}
