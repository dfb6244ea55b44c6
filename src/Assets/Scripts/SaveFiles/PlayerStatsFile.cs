/*
 * Serializable record of player-wide state: wealth, turn and time, tutorial progress, access flags
 * and audio settings. The constructor gives a new player zero wealth, an unfinished tutorial, a
 * first purchase still pending and a new random UUID. It also sets the package time to the current
 * local time and both audio values to 1.0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerStatsFile 
{
    public int Regular_Wealth;
    public int Gold_wealth;
    public int TurnCount;
    public DayTime Time;
    public bool IsRealTime;
    public bool IsActiveTime;
    public bool TutorialCompleted;
    public int TutorialSteps;
    public int VisitCount;
    public string UUID;
    public bool IsFirstPurcahse;
    public bool PackageReady;
    public System.DateTime PackageTime;
    public bool ParkAccess;
    public bool SubwayAccess;
    public Vector2 SavedAudioSettings;

    public PlayerStatsFile()
    {
        Regular_Wealth = 0;
        Gold_wealth = 0;
        TutorialCompleted = false;
        IsFirstPurcahse = true;
        TutorialSteps = 0;
        VisitCount = 0;
        PackageTime = System.DateTime.UtcNow.ToLocalTime();
        PackageReady = false;
        UUID = Guid.NewGuid().ToString();
        SavedAudioSettings = new Vector2(1.0f, 1.0f);
    }
}
