/*
 * Serializable record of one visit: who came, the pigeon type and count, the object visited and
 * the day-time token. VisitTime is stamped with UtcNow at construction, so it is in UTC, unlike
 * PlayerStatsFile.PackageTime, which is local.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VisitLog
{
    public string PersonName;
    public string PersonAsset;
    public Pigeon.PigeonType VisitorPigeonType;
    public int PigeonCount;
    public DateTime VisitTime;
    public DayTime VisitTimeToken;
    public string ObjName;
    public string ObjAssetName;

    public VisitLog(string perName, string perAsset, Pigeon.PigeonType visPigeonType, int pigCount, string objName, string objassetName, DayTime token)
    {
        PersonName = perName;
        PersonAsset = perAsset;
        VisitorPigeonType = visPigeonType;
        PigeonCount = pigCount;
        VisitTime = DateTime.UtcNow;
        VisitTimeToken = token;
        ObjName = objName;
        ObjAssetName = objassetName;
        
    }
}
