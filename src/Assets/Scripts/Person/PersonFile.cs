/*
 * Save record for one Person's runtime values, copied in through the constructor, with the visit
 * log stored as a Newtonsoft JSON string like the one Person.LoadPersonStats deserializes.
 * ActivePerson pairs a spawned GameObject with an index, and Layout keeps one per slot.
 */
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public struct ActivePerson
{
    public GameObject PersonObj;
    public int PersonIndex;

    public ActivePerson(GameObject obj, int index)
    {
        PersonObj = obj;
        PersonIndex = index;
    }
}

public class PersonFile {
    public float TimeSoFar;
    public float ActiveTime;
    public int TotalVisits;
    public int PictureID;
    public string VisitDictionaryString;
    public int SavedArtifactGoal;
    public bool PhotoNotification;

    public PersonFile(float timesofar, float activetime, int totalvists, int picid, Dictionary<string, int> visLog, int artNUM, bool photoNotification)
    {
        TimeSoFar = timesofar;
        ActiveTime = activetime;
        TotalVisits = totalvists;
        PictureID = picid;
        // The dictionary becomes a JSON object, so loading gives back the same name-to-count
        // pairs.
        VisitDictionaryString = JsonConvert.SerializeObject(visLog);
        SavedArtifactGoal = artNUM;
        PhotoNotification = photoNotification;
    }

}
