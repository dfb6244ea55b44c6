/*
 * Keeps the roster of people loaded from a CSV resource and decides, on each time check, who
 * arrives at an attraction and who leaves. Init must run first: it fills PersonList, gives each
 * person its list index and sets the sprite scale. CheckNeeds spends tokens on random draws and
 * sends people who pass the time, needs and chance tests to CheckAndCreateActivePerson. That
 * method builds a sized, animated sprite, places it in a free slot of the attraction's layout and
 * records it in the active list. CheckNeeds then counts down active people and calls
 * DissolvePerson when their time runs out, while GetSaveList and ReadSaveList map the roster to
 * and from PersonFile records by position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using dranevel.UI;
using dranevel.Utilities;

/// <summary>
/// This is one of the top level managers.  It handles all of the persons in the world
/// </summary>
public class PersonManager
{
    /// <summary>
    /// A person's index in this list is its ID everywhere else: ActivePerson.PersonIndex,
    /// DissolvePerson and the save records matched by position.
    /// </summary>
    public List<Person> PersonList { get; set; }
    /// <summary>
    /// One entry per spawned sprite, and only sprites that were given a layout space get an entry.
    /// </summary>
    private List<ActivePerson> _activePersonGameObjectList;
    private const string PERSON_PATH = "Database/Database - People";
    /// <summary>
    /// Scale applied to the sprite's pixel size, and Init sets it to the _androidMod value.
    /// </summary>
    private float _personImageMod;
    /// <summary>
    /// Set to 1.0 just before each use, so at present it leaves the size unchanged.
    /// </summary>
    private float _specialPersonMod;
    private float _iphoneMod = 0.06f;
    private float _androidMod = 0.06f;

    public void Init()
    {
        // Each CSV row becomes one Person, and row order decides the IDs assigned below.
        PersonList = CSVImporter.GenerateList<Person>(Resources.Load<TextAsset>(PERSON_PATH));
        _activePersonGameObjectList = new List<ActivePerson>();

        for (int i = 0; i < PersonList.Count; i++)
        {
            // Passes the list index so each person knows its own ID.
            PersonList[i].InitPerson(i);
        }

        // With 0.06, a 200x400 pixel sprite is shown at 12x24.
        _personImageMod = _androidMod;
    }

    /// <summary>
    /// will spawn a person if conditions are correct.
    /// </summary>
    public void CheckNeeds(DayTime dTime, int tokens = 0)
    {
        var amt = tokens;

        if (tokens > 0)
        {
            // Each token is one random draw. The same person can be drawn more than once, and a
            // draw that lands on someone already active spawns nobody.
            for (int i = 0; i < amt; i++)
            {
                var index = Random.Range(0, PersonList.Count);
                // Because && short-circuits, IncrementTimeSoFar only runs, and only changes the
                // person's state, for people who are inactive and inside their time window. Its
                // result, which depends on whether their needs are met, gates the spawn.
                if (!PersonList[index].IsActive() && PersonList[index].CheckForTime(dTime) && PersonList[index].IncrementTimeSoFar(PersonList[index].AreNeedsMet()))
                {
                    // The chance must beat a random value in [0.5, 1]. A chance of 0.5 or less
                    // never spawns, and 0.75 spawns about half the time.
                    if (PersonList[index].GetChance() > Random.Range(0.5f, 1f))
                    {
                        // The destination is the person's saved attraction. If its layout has no
                        // space, the call does nothing.
                        CheckAndCreateActivePerson(index, PersonList[index].SavedAttraction);
                    }
                }
            }
        }

        // This pass runs on every call, even with zero tokens, so active people count down on
        // every check.
        for (int i = 0; i < PersonList.Count; i++)
        {
            if (PersonList[i].IsActive())
            {
                // An active person stays while inside their time window, or while their attraction
                // still has a layout. Otherwise their countdown is zeroed below.
                if (PersonList[i].CheckForTime(dTime) || PersonList[i].SavedAttraction.AttractionLayout != null)
                {
                    // True means the active time has run out, so the sprite is removed.
                    if (PersonList[i].DecrementActiveTime())
                    {
                        DissolvePerson(i);
                    }
                }
                else
                {
                    // Zeroes the countdown only. The sprite is not removed here.
                    PersonList[i].SetActiveTime(0);
                }
            }
        }
    }

    /// <summary>
    /// Spawns people by name for the tutorial, skipping the random draw, the time window and the
    /// chance test. Every person with a matching name is handled, and the result of
    /// IncrementTimeSoFar is ignored.
    /// </summary>
    public void IncrementPersonTut(string nameID)
    {
        for (int i = 0; i < PersonList.Count; i++)
        {
            if (PersonList[i].Name == nameID)
            {
                PersonList[i].IncrementTimeSoFar(PersonList[i].AreNeedsMet());
                CheckAndCreateActivePerson(i, PersonList[i].SavedAttraction);
            }
        }
    }

    /// <summary>
    /// fail safety check for clearing persons without layouts
    /// </summary>
    public void SaveCheck()
    {
        for (int i = 0; i < PersonList.Count; i++)
        {
            // Zeroes the countdown of active people whose attraction has no layout, without
            // touching their sprites.
            if (PersonList[i].IsActive() && PersonList[i].SavedAttraction.AttractionLayout == null)
            {
                PersonList[i].SetActiveTime(0);
            }
        }
    }

    public void HideActivePersons()
    {
        // Only changes visibility and leaves the list as it is. The null check skips sprites that
        // have already been destroyed.
        for (int i = 0; i < _activePersonGameObjectList.Count; i++)
        {
            if (_activePersonGameObjectList[i].PersonObj != null)
            {
                _activePersonGameObjectList[i].PersonObj.SetActive(false);
            }
        }
    }

    public void ShowActivePersons()
    {
        for (int i = 0; i < _activePersonGameObjectList.Count; i++)
        {
            if (_activePersonGameObjectList[i].PersonObj != null)
            {
                _activePersonGameObjectList[i].PersonObj.SetActive(true);
            }
        }
    }

    public void CheckAndCreateActivePerson(int personID, Attraction destinationAttraction)
    {
        // When the layout reports no space, nothing at all happens: no activation, sprite, log
        // entry or save.
        if (destinationAttraction.AttractionLayout.CheckForSpace())
        {
            // Which achievement event fires depends on whether the slot holds a building.
            if (destinationAttraction.InterestVisualElement.SlotType == ItemType.BUILDING)
            {
                AchievementsView.Instance.AchievementEvent(AchievementType.BUILDING_VISIT);
            }
            else
            {
                AchievementsView.Instance.AchievementEvent(AchievementType.ITEM_VISIT);
            }


            PersonList[personID].ActivatePerson();
            // The integer Random.Range excludes its maximum, so the duration falls in
            // [TimeModifier*AttractionTime, AttractionTime). For example, a modifier of 0.5 and an
            // attraction time of 10 give 5 to 9.
            PersonList[personID].SetActiveTime(Random.Range((int)((PersonList[personID].TimeModifier) * (destinationAttraction.AttractionTime)), destinationAttraction.AttractionTime));
            var newPersonObj = StreetManagerView.Instance.GenerateActivePerson();
            var personDragControl = newPersonObj.GetComponent<PersonTapControl>();

            newPersonObj.name = PersonList[personID].AssetName;

            var spr = StreetAssets.Instance.GetPersonSprite(PersonList[personID].AssetName);

            // Size comes from the sprite's pixel rect, so a larger source image shows larger on
            // screen.
            var personSize = new Vector2(spr.rect.width, spr.rect.height);

            _specialPersonMod = 1.0f;
            personSize = personSize * _personImageMod * _specialPersonMod;

            newPersonObj.GetComponent<RectTransform>().sizeDelta = personSize;
            newPersonObj.GetComponent<Image>().sprite = spr;

            var newActivePerson = new ActivePerson(newPersonObj, personID);
            Transform availableSpace;
            // A visit to the person's special object asks the layout for a space with the extra
            // true flag.
            if (destinationAttraction.ObjAssetName == PersonList[personID].SpecialObject)
            {
                availableSpace = destinationAttraction.AttractionLayout.GetSpace(newActivePerson, PersonList[personID].DoesHold, true);
            }
            else
            {
                availableSpace = destinationAttraction.AttractionLayout.GetSpace(newActivePerson, PersonList[personID].DoesHold);
            }
            // The position index of the chosen space, used below to read that slot's layer flag.
            var changePos = destinationAttraction.AttractionLayout.BuildingPositions.IndexOf(availableSpace);

            Animator anim = newActivePerson.PersonObj.GetComponent<Animator>();

            // Layer 0 is the base layer and a missing name returns -1, so only a named extra layer
            // passes. Without one, the animator is switched off below.
            var layerIndex = anim.GetLayerIndex(PersonList[personID].AssetName);

            if (layerIndex > 0)
            {
                anim.SetLayerWeight(layerIndex, 1);

                // At their special object a person plays the Special trigger and can replay it on
                // tap through SetupPerson(true). Three special objects also play a sound.
                if (destinationAttraction.ObjAssetName == PersonList[personID].SpecialObject)
                {
                    anim.SetTrigger("Special");
                    personDragControl.SetupPerson(true);
                    if (destinationAttraction.ObjAssetName == "_SpikeCollar")
                    {
                        AudioManager.Instance.PlaySFX(SFX.Dog_BDSM1);
                    }
                    else if (destinationAttraction.ObjAssetName == "_CatToy")
                    {
                        AudioManager.Instance.PlaySFX(SFX.Dog_Furry1);
                    }
                    else if (destinationAttraction.ObjAssetName == "_Balloon")
                    {
                        AudioManager.Instance.PlaySFX(SFX.Dog_Clown1);
                    }

                }
                else if (destinationAttraction.AttractionLayout.AnimationType == AnimType.SIT)
                {
                    anim.SetTrigger("Sit");
                }
                else if (destinationAttraction.AttractionLayout.AnimationType == AnimType.IDLE)
                {
                    anim.SetTrigger("Idle");
                }
                else if (destinationAttraction.AttractionLayout.AnimationType == AnimType.HOLD)
                {
                    // Hold layouts only show a held item for people who hold. Everyone else idles.
                    if (PersonList[personID].DoesHold)
                    {
                        anim.SetTrigger("Hold");
                        var g = StreetManagerView.Instance.GenerateHoldLayout(PersonList[personID]);
                        // Parented to the person so the held item follows the sprite.
                        g.transform.SetParent(newPersonObj.transform);
                    }
                    else
                    {
                        anim.SetTrigger("Idle");
                    }
                }
            }
            else
            {
                newActivePerson.PersonObj.GetComponent<Animator>().enabled = false;
            }
            //end animator

            if (availableSpace)
            {
                newActivePerson.PersonObj.transform.position = availableSpace.position;
                newActivePerson.PersonObj.transform.rotation = availableSpace.rotation;
                newActivePerson.PersonObj.transform.SetParent(destinationAttraction.InterestVisualElement.transform);
                // The slot element's sibling index is read before any reparenting, so it can be
                // reused below.
                var slotSiblingIndex = newActivePerson.PersonObj.transform.parent.transform.GetSiblingIndex();
                if (destinationAttraction.AttractionLayout.BuildingPositionsLayers.Count > changePos)
                {
                    // A layer flag of 1 on a non-building slot moves the sprite up to the slot's
                    // parent, at the slot's sibling index. That puts the sprite before the slot,
                    // so it is drawn behind the slot's element.
                    if (destinationAttraction.AttractionLayout.BuildingPositionsLayers[changePos] == 1)
                    {
                        var st = destinationAttraction.AttractionLayout.transform.parent.transform.GetComponent<StreetSlotElement>();

                        if (st.SlotType != ItemType.BUILDING)
                        {
                            newActivePerson.PersonObj.transform.SetParent(newActivePerson.PersonObj.transform.parent.parent);
                            newActivePerson.PersonObj.transform.SetSiblingIndex(slotSiblingIndex);
                        }
                    }
                }

                _activePersonGameObjectList.Add(newActivePerson);
            }

            StreetManagerView.Instance.AddLogEntry(PersonList[personID]);

            // The artifact letter is sent when the visit count equals the person's saved artifact
            // goal.
            if (PersonList[personID].SavedArtifact == PersonList[personID].GetVisitCount())
            {
                StreetManagerView.Instance.AddArtifactLetter(PersonList[personID]);
            }
            // Saves after every spawn.
            StreetManagerView.Instance.SaveData("CheckAndCreateActivePerson");
        }
    }

    /// <summary>
    /// Rebuilds a sprite for a person loaded as active. It passes true to ActivatePerson and keeps
    /// the loaded active time, and it skips the achievement, log entry, artifact letter and save.
    /// </summary>
    public void CheckAndCreateActivePersonFromLoad(int personID, Attraction destinationAttraction)
    {
        if (destinationAttraction.AttractionLayout.CheckForSpace())
        {

            PersonList[personID].ActivatePerson(true);

            var newPersonObj = StreetManagerView.Instance.GenerateActivePerson();

            newPersonObj.name = PersonList[personID].AssetName;
            var spr = StreetAssets.Instance.GetPersonSprite(PersonList[personID].AssetName);

            var personSize = new Vector2(spr.rect.width, spr.rect.height);
            _specialPersonMod = 1.0f;
            personSize = personSize * _personImageMod * _specialPersonMod;

            newPersonObj.GetComponent<RectTransform>().sizeDelta = personSize;
            newPersonObj.GetComponent<Image>().sprite = spr;

            ActivePerson newActivePerson = new ActivePerson(newPersonObj, personID);
            Transform availableSpace;
            if (destinationAttraction.ObjAssetName == PersonList[personID].SpecialObject)
            {
                availableSpace = destinationAttraction.AttractionLayout.GetSpace(newActivePerson, PersonList[personID].DoesHold, true);
            }
            else
            {
                availableSpace = destinationAttraction.AttractionLayout.GetSpace(newActivePerson, PersonList[personID].DoesHold);
            }
            var changePos = destinationAttraction.AttractionLayout.BuildingPositions.IndexOf(availableSpace);

            Animator anim = newActivePerson.PersonObj.GetComponent<Animator>();

            var layerIndex = anim.GetLayerIndex(PersonList[personID].AssetName);

            if (layerIndex > 0)
            {
                anim.SetLayerWeight(layerIndex, 1);

                if (destinationAttraction.ObjAssetName == PersonList[personID].SpecialObject)
                {
                    anim.SetTrigger("Special");
                    newPersonObj.GetComponent<PersonTapControl>().SetupPerson(true);
                    if (destinationAttraction.ObjAssetName == "_SpikeCollar")
                    {
                        AudioManager.Instance.PlaySFX(SFX.Dog_BDSM1);
                    }
                    else if (destinationAttraction.ObjAssetName == "_CatToy")
                    {
                        AudioManager.Instance.PlaySFX(SFX.Dog_Furry1);
                    }
                    else if (destinationAttraction.ObjAssetName == "_Balloon")
                    {
                        AudioManager.Instance.PlaySFX(SFX.Dog_Clown1);
                    }
                }
                else if (destinationAttraction.AttractionLayout.AnimationType == AnimType.SIT)
                {
                    anim.SetTrigger("Sit");
                }
                else if (destinationAttraction.AttractionLayout.AnimationType == AnimType.IDLE)
                {
                    anim.SetTrigger("Idle");
                }
                else if (destinationAttraction.AttractionLayout.AnimationType == AnimType.HOLD)
                {
                    if (PersonList[personID].DoesHold)
                    {
                        anim.SetTrigger("Hold");
                        var g = StreetManagerView.Instance.GenerateHoldLayout(PersonList[personID]);
                        g.transform.SetParent(newPersonObj.transform);
                    }
                    else
                    {
                        anim.SetTrigger("Idle");
                    }
                }
            }
            else
            {
                newActivePerson.PersonObj.GetComponent<Animator>().enabled = false;
            }

            //also check for moment
            CheckForMoment();

            if (availableSpace)
            {
                newActivePerson.PersonObj.transform.position = availableSpace.position;
                newActivePerson.PersonObj.transform.rotation = availableSpace.rotation;
                newActivePerson.PersonObj.transform.SetParent(destinationAttraction.InterestVisualElement.transform);
                var slotSiblingIndex = newActivePerson.PersonObj.transform.parent.transform.GetSiblingIndex();
                if (destinationAttraction.AttractionLayout.BuildingPositionsLayers.Count > changePos)
                {
                    if (destinationAttraction.AttractionLayout.BuildingPositionsLayers[changePos] == 1)
                    {
                        var st = destinationAttraction.AttractionLayout.transform.parent.transform.GetComponent<StreetSlotElement>();

                        if (st.SlotType != ItemType.BUILDING)
                        {
                            newActivePerson.PersonObj.transform.SetParent(newActivePerson.PersonObj.transform.parent.parent);
                            newActivePerson.PersonObj.transform.SetSiblingIndex(slotSiblingIndex);
                        }
                    }
                }

                _activePersonGameObjectList.Add(newActivePerson);
            }
        }
    }

    /// <summary>
    /// Removes every tracked sprite belonging to this person. RemoveAt shifts the indexes, so the
    /// scan restarts after each removal and stops after a full pass with no match. Each removal
    /// gives 1 or 2 pigeons and saves. Entries whose object is already destroyed are skipped and
    /// stay in the list.
    /// </summary>
    public void DissolvePerson(int personID)
    {
        var finished = false;
        while (!finished)
        {
            finished = true;
            for (int i = 0; i < _activePersonGameObjectList.Count; i++)
            {
                if (_activePersonGameObjectList[i].PersonObj)
                {
                    if (_activePersonGameObjectList[i].PersonIndex == personID)
                    {
                        _activePersonGameObjectList[i].PersonObj.GetComponent<Button>().onClick.RemoveAllListeners();
                        finished = false;
                        StreetManagerView.Instance.DeleteActivePerson(_activePersonGameObjectList[i].PersonObj);
                        StreetManagerView.Instance.AddPigeons(Random.Range(1, 3), PersonList[personID]);
                        _activePersonGameObjectList.RemoveAt(i);
                        StreetManagerView.Instance.SaveData("DissolvePerson");
                        break;
                    }
                }
            }
        }
    }

    public void RemoveAllPeople()
    {
        // Walks backwards so RemoveAt does not skip entries. A save follows each removal.
        for (int i = _activePersonGameObjectList.Count - 1; i > -1; i--)
        {
            if (_activePersonGameObjectList[i].PersonObj)
            {
                StreetManagerView.Instance.AddPigeons(Random.Range(1, 3), PersonList[_activePersonGameObjectList[i].PersonIndex]);
                _activePersonGameObjectList[i].PersonObj.GetComponent<Button>().onClick.RemoveAllListeners();
                StreetManagerView.Instance.DeleteActivePerson(_activePersonGameObjectList[i].PersonObj);
                _activePersonGameObjectList.RemoveAt(i);
                StreetManagerView.Instance.SaveData("RemoveAllPeople");
            }
        }
    }

    /// <summary>
    /// Returns true when any active person lists, among their moments, an active person with the
    /// same name who is visiting the shared interest at the same visual element. The pair can be
    /// the same person.
    /// </summary>
    public bool CheckForMoment()
    {
        for (int i = 0; i < PersonList.Count; i++)
        {
            if (PersonList[i].IsActive())
            {
                for (int j = 0; j < PersonList.Count; j++)
                {
                    if (PersonList[j].IsActive())
                    {
                        for (int n = 0; n < PersonList[i].NooyorkMomentArray.Length; n++)
                        {
                            if (PersonList[i].NooyorkMomentArray[n].PersonName == PersonList[j].Name && PersonList[i].NooyorkMomentArray[n].SharedInterest == PersonList[j].SavedAttraction.Interest && PersonList[i].SavedAttraction.InterestVisualElement == PersonList[j].SavedAttraction.InterestVisualElement)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    public List<ActivePerson> GetActivePersonList()
    {
        // Returns the live list, not a copy, so callers' changes reach the manager.
        return _activePersonGameObjectList;
    }

    /// <summary>
    /// Returns the first match. If nothing matches, it falls back to a fixed string.
    /// </summary>
    public string GetHobbiesFromAssetName(string assetName)
    {
        for (int i = 0; i < PersonList.Count; i++)
        {
            if (PersonList[i].AssetName == assetName)
            {
                return PersonList[i].HobbyText;
            }
        }
        //reaching to here is bad, but lets just go with Central Bark
        return "Central Bark";
    }

    public void OnPersonClick(Person clickedPerson)
    {

    }

    public void SetPersonPhotoNotification(int index)
    {
        PersonList[index].PhotoNotification = true;
    }

    public List<PersonFile> GetSaveList()
    {
        // One record per person, in list order, which is the order ReadSaveList expects.
        var saveFile = new List<PersonFile>();

        for (int i = 0; i < PersonList.Count; i++)
        {
            var perFile = new PersonFile(PersonList[i].GetTimeSoFar(), PersonList[i].GetActiveTime(), PersonList[i].GetVisitCount(),
                PersonList[i].PictureID, PersonList[i].VisitLogDictionary, PersonList[i].SavedArtifact, PersonList[i].PhotoNotification
            );
            saveFile.Add(perFile);
        }

        return saveFile;
    }

    public void ReadSaveList(List<PersonFile> fileList)
    {
        // fileList[i] is applied to PersonList[i], so the CSV must keep the order it had when the
        // save was made.
        for (int i = 0; i < fileList.Count; i++)
        {
            PersonList[i].LoadPersonStats(fileList[i].TimeSoFar, fileList[i].ActiveTime, fileList[i].TotalVisits, fileList[i].PictureID,
                                            fileList[i].VisitDictionaryString, fileList[i].SavedArtifactGoal, fileList[i].PhotoNotification);
            // Recreates sprites for people who are active after loading.
            if (PersonList[i].IsActive())
            {
                CheckAndCreateActivePersonFromLoad(i, PersonList[i].SavedAttraction);
            }
        }
    }
}
