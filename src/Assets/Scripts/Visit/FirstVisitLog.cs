/*
 * Serializable record of a person's first visit: name, asset name and whether the visit was
 * special, which defaults to false.
 */
using UnityEngine;

[System.Serializable]
public class FirstVisitLog
{
    public string PersonName;
    public string PersonAsset;
    public bool IsASpeical;

    public FirstVisitLog(string perName, string perAssetName, bool isSpecial = false)
    {
        PersonName = perName;
        PersonAsset = perAssetName;
        IsASpeical = isSpecial;
    }
}
