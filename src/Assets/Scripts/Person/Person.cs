/*
 * Holds one character's spreadsheet-loaded data and runtime state. The CSVColumn fields arrive as
 * text, and InitPerson parses them into typed times, interest arrays, day-time limits and moment
 * pairs; LoadPersonStats can then overwrite the runtime values from saved data. CheckForTime and
 * AreNeedsMet test the current day time and the street's attractions, and AreNeedsMet also picks
 * SavedAttraction as a side effect. ActivatePerson, SetActiveTime and DecrementActiveTime move the
 * person in and out of the active state, while IncrementTimeSoFar and GetChance track progress
 * toward _timeToHappen.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

using dranevel.Utilities;

public class Person {
    [CSVColumn("Name")]
    public string Name;
    [CSVColumn("Asset Name")]
    public string AssetName;
    [CSVColumn("InterestNeeds")]  
    public string InterestNeeds;
    [CSVColumn("InterestWants")]
    public string InterestWants;
    [CSVColumn("TimeSoFar")]
    public string TimeSoFar;
    [CSVColumn("TimeToHappen")]
    public string TimeToHappen;
    [CSVColumn("Active Time Mod")]
    public int ActiveTimeMod;
    [CSVColumn("Pigeon Value")]
    public int PigeonValue;
    [CSVColumn("Nooyork Moments Pairs")]
    public string NooyorkMoments;
    [CSVColumn("Artifact Count")]
    public int ArtifactCount;
    [CSVColumn("Time Mod")]
    public string TimeMod;
    [CSVColumn("Hobby")]
    public string HobbyText;
    [CSVColumn("Breed")]
    public string BreedText;
    [CSVColumn("Hold Bool")]
    public bool DoesHold;
    [CSVColumn("Special Object")]
    public string SpecialObject;

	/// <summary>
	/// _timeSoFar divided by _timeToHappen is the ratio GetChance returns; both start from the
	/// parsed CSV strings in InitPerson.
	/// </summary>
	protected float _timeSoFar;
	protected float _timeToHappen;

	/// <summary>
	/// Remaining active ticks, counted down by DecrementActiveTime and restored, truncated to int,
	/// by LoadPersonStats.
	/// </summary>
	private int _activeTime;
	private bool _isActive;
	private int _visitCount;

    public int SavedArtifact;

    public Attraction SavedAttraction { get; set; }

    public float TimeModifier;

    public bool PhotoNotification;


    /// <summary>
    /// These start as empty arrays, so an empty CSV cell leaves Length at 0 instead of null.
    /// </summary>
    private InterestSet[] _interestWantsArray = new InterestSet[0];
    private InterestSet[] _interestNeedsArray = new InterestSet[0];

    public NooYorkMoments[] NooyorkMomentArray = new NooYorkMoments[0];

    private int _personID;
    private int _personPicID;

    /// <summary>
    /// Day times this person is limited to; an empty list means no limit, as CheckForTime shows.
    /// </summary>
    private List<DayTime> _dayTimes;

    private string _interestString = string.Empty;

    public Dictionary<string, int> VisitLogDictionary;

    /// <summary>
    /// Must run before AddVisitLog or CheckForTime, because it creates VisitLogDictionary and
    /// _dayTimes. TimeSoFar and TimeToHappen must hold float text or float.Parse throws.
    /// </summary>
    public void InitPerson(int id)
    {
        VisitLogDictionary = new Dictionary<string, int>();
		_timeSoFar = float.Parse(TimeSoFar);
        _timeToHappen = float.Parse(TimeToHappen);
        _visitCount = 0;

        DetermineInterests();
        DetermineNooyorkMoments();

        _personID = id;
        PictureID = 0;

        // Unity's int Random.Range excludes its max, so ArtifactCount 100 gives Range(90, 110), a
        // goal from 90 to 109.
        SavedArtifact = Random.Range((int)(ArtifactCount * .9f), (int)(ArtifactCount * 1.1f));
    }

    /// <summary>
    /// Parses slash-separated name/value pairs: InterestNeeds "Art/3/Music/1" splits into four
    /// parts, giving InterestSet(Art, 3) and InterestSet(Music, 1) and the display string "Art,
    /// Music".
    /// </summary>
    private void DetermineInterests()
    {
        if (InterestNeeds != string.Empty){
            
                string[] temp = InterestNeeds.Split('/');
                _interestNeedsArray = new InterestSet[temp.Length / 2];
                int tempCount = 0;
                for (int i = 0; i < temp.Length; i += 2)
                {
                    // The enum value is the name's position in INTEREST_STRINGS, so that list must
                    // follow the Interests enum order; a name missing from the list gives
                    // (Interests)-1.
                    _interestNeedsArray[tempCount] = new InterestSet((Interests)System.Array.IndexOf(INTEREST_STRINGS, temp[i]), int.Parse(temp[i + 1]));
                    tempCount++;

                    if (_interestString == string.Empty)
                    {
                        _interestString += temp[i];
                    }
                    else
                    {
                        _interestString += ", " + temp[i];
                    }
                }
            
        }

        // Wants names are appended after needs names in the same display string.
        if (InterestWants != string.Empty)
        {
            string[] temp = InterestWants.Split('/');
            _interestWantsArray = new InterestSet[temp.Length / 2];
            int tempCount = 0;
            for (int i = 0; i < temp.Length; i += 2)
            {
                _interestWantsArray[tempCount] = new InterestSet((Interests)System.Array.IndexOf(INTEREST_STRINGS, temp[i]), int.Parse(temp[i + 1]));
                tempCount++;

                if (_interestString == string.Empty)
                {
                    _interestString += temp[i];
                }
                else
                {
                    _interestString += ", " + temp[i];
                }
            }
        }


        _dayTimes = new List<DayTime>();
        // The literal "All" leaves _dayTimes empty, which CheckForTime treats as every time of
        // day.
        if (TimeMod == "All")
        {
            return;
        }

        
        {
            // The outer loop walks DayTimeStrings, so entries are added in that order; setting j
            // to the end stops after the first match, so a time repeated in TimeMod is added once.
            string[] tempT = TimeMod.Split('/');

            for (int i = 0; i < TimeManager.DayTimeStrings.Length; i++)
            {
                for (int j = 0; j < tempT.Length; j++)
                {
                    if (TimeManager.DayTimeStrings[i] ==tempT[j]){
						_dayTimes.Add((DayTime)i);
						j = tempT.Length;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parts come as person name then interest name, so "Someone/Art" yields one NooYorkMoments
    /// with SharedInterest Art; the i + 1 check stops before an unpaired trailing part.
    /// </summary>
    private void DetermineNooyorkMoments()
    {
        if (NooyorkMoments != string.Empty)
        {
            string[] temp = NooyorkMoments.Split('/');

            NooyorkMomentArray = new NooYorkMoments[temp.Length / 2];
            for (int i = 0; i + 1 < temp.Length; i += 2)
            {
                NooyorkMomentArray[i / 2] = new NooYorkMoments(temp[i], (Interests)System.Array.IndexOf(INTEREST_STRINGS, temp[i + 1]));
            }
        }
    }

    /// <summary>
    /// Each name's index here is the numeric Interests value parsed above: index 0 is Art, index 6
    /// is Music.
    /// </summary>
    public static string[] INTEREST_STRINGS = { "Art", "Caffeine", "Cat Call",
        "Goth",
        "Instrument", "Mail", "Music", "Punk", "Relaxing Sit", "Relaxing Spot", "Sad",
        "Shoes",
        "Street Food",
        "Special Food", "Fancy Food",
        "Tech",
        "Toy",
        "Trash",
        "WeaBoo", "Tourism", "Performer", "Luxury", "Sugar Drink","Health Drink", "Adult Food"};

    /// <summary>
    /// Restores runtime state after InitPerson; visLog must be a JSON object of name-to-count
    /// pairs.
    /// </summary>
    public void LoadPersonStats(float tsf, float activeTime, int vists,int picId, string visLog,int artNum, bool photoNotification)
    {
        _timeSoFar = tsf;
        _activeTime = (int)activeTime;
        _visitCount = vists;
        _personPicID = picId;
        SavedArtifact = artNum;
        PhotoNotification = photoNotification;

        VisitLogDictionary = JsonConvert.DeserializeObject<Dictionary<string,int >>(visLog);
        //if loading this in, were assuming theyre active
        if (_activeTime > 0 && AreNeedsMet() >0)
        {
            // A zero result from AreNeedsMet leaves _isActive unchanged, and that call also
            // refreshes SavedAttraction.
            _isActive = true;
        }
    }

    /// <summary>
    /// Counts visits per object name; the first visit adds the key with a count of 1.
    /// </summary>
    public void AddVisitLog(string objectName)
    {
        if (VisitLogDictionary.ContainsKey(objectName))
        {
            VisitLogDictionary[objectName]++;
        }
        else
        {
            VisitLogDictionary.Add(objectName,1);
        }
    }

	/// <summary>
	/// True when no day-time limit is set or the given time is one of the listed ones.
	/// </summary>
	public bool CheckForTime(DayTime dTIme){
		if(_dayTimes.Count >0)
		{
			if(_dayTimes.Contains(dTIme))
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// With loaded true, neither the visit count nor the first-visit events change. ActiveTimeMod
	/// is a percentage: 150 gives a TimeModifier of 1.5.
	/// </summary>
	public void ActivatePerson(bool loaded = false){
		_timeSoFar = 0;
		_isActive = true;

        TimeModifier = ActiveTimeMod / 100f;

        if (!loaded)
        {
            // A count of 0 marks the first visit, which fires the new-visit achievement and the
            // first-visit log before the count rises to 1.
            if(_visitCount == 0)
            {
                AchievementsView.Instance.AchievementEvent(AchievementType.NEW_DOG_VISIT);
                StreetManagerView.Instance.CreateFirstVisitLog(Name, AssetName);
            }

            _visitCount++;
        }
	}

	/// <summary>
	/// Adds val even when it is 0; the return only reports whether val was nonzero.
	/// </summary>
	public bool IncrementTimeSoFar(float val){
		_timeSoFar +=val;

        if(val == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Zero or negative deactivates; a positive value does not set _isActive back to true.
    /// </summary>
    public void SetActiveTime(int newTime)
    {
        _activeTime = newTime;
        if (newTime == 0 || newTime < 0)
        {
            _isActive = false;
        }
    }

    /// <summary>
    /// From _activeTime 1 the value drops to 0, so the call returns true and marks the person
    /// inactive; from 2 it returns false and stays active.
    /// </summary>
    public bool DecrementActiveTime()
    {
        _activeTime--;
        if (_activeTime > 0)
        {
			return false;
        }

		_isActive = false;

		return true;
    }

	/// <summary>
	/// Returns 0 when requirements fail, 1 when they are met, and up to 2 with wants bonuses. It
	/// also sets SavedAttraction to the matching attraction with the highest InterestValue; only a
	/// strictly higher value replaces it, so ties keep the first.
	/// </summary>
	public float AreNeedsMet(){
		int tempNeedsMetVal = 0;
		bool needsMet = false;
		bool hardNeedsMet = true;
        float chanceVal = 0;
        int idealiestValue = 0;

		List<Attraction> streetSpaces = StreetManagerView.Instance.StreetAttractionsList;

        // When needs exist, every need must match an attraction with a free slot; wants then only
        // add a bonus.
        if (_interestNeedsArray.Length > 0)
        {
            for (int i = 0; i < _interestNeedsArray.Length; i++)
            {
                for (int j = 0; j < streetSpaces.Count; j++)
                {
                    if (streetSpaces[j].Interest == _interestNeedsArray[i].PersonInterest && streetSpaces[j].AttractionLayout.CheckForSpace())
                    {
                        needsMet = hardNeedsMet;
                        chanceVal = 1;
                        tempNeedsMetVal++;
                        if (_interestNeedsArray[i].InterestValue > idealiestValue)
                        {
                            SavedAttraction = streetSpaces[j];
                            idealiestValue = _interestNeedsArray[i].InterestValue;
                        }
                        break;
                    }
                }
                //if needs is not met for one, everything is fucked
                if (tempNeedsMetVal <= i)
                {
                    // Each matched need raises tempNeedsMetVal once, so after need i it equals i +
                    // 1; a value of i or less means need i found nothing, and the result drops to
                    // 0.
                    hardNeedsMet = false;
                    needsMet = false;
                    chanceVal = 0;
                    break;
                }
            }

            // Each want and attraction pair sharing an interest adds 0.25, with no slot check,
            // until the total reaches 2. Needs met plus three matching pairs gives 1.75; four or
            // more gives 2.
            if (_interestWantsArray.Length > 0 && needsMet)
            {
                for (int i = 0; i < _interestWantsArray.Length; i++)
                {
                    for (int j = 0; j < streetSpaces.Count; j++)
                    {
                        if (streetSpaces[j].Interest == _interestWantsArray[i].PersonInterest)
                        {
                            if(chanceVal < 2)
                            {
                                chanceVal += .25f;
                            }
                        }
                    }
                }
            }
        }
        else if(_interestWantsArray.Length > 0)
        {
            // Without needs, a want only counts if its attraction has a free slot and its
            // InterestValue is above 0 and above any earlier pick; the result is then 1, never
            // more.
            needsMet = false;
            for (int i = 0; i < _interestWantsArray.Length; i++)
            {
                for (int j = 0; j < streetSpaces.Count; j++)
                {
                    if (streetSpaces[j].Interest == _interestWantsArray[i].PersonInterest)
                    {
                        needsMet = true;

                        if (streetSpaces[j].AttractionLayout.CheckForSpace())
                        {
                            if (_interestWantsArray[i].InterestValue > idealiestValue)
                            {
                                SavedAttraction = streetSpaces[j];
                                idealiestValue = _interestWantsArray[i].InterestValue;
                                chanceVal = 1;
                                break;
                            }
                        }
                    }
                }
            }
        }

        return chanceVal;
	}

	public int GetID(){
		return _personID;
	}

	public bool IsActive(){
		return _isActive;
	}

	/// <summary>
	/// Progress ratio: 30 out of 60 gives 0.5.
	/// </summary>
	public float GetChance(){
		return _timeSoFar/_timeToHappen;
	}

	public float GetTimeSoFar(){
		return _timeSoFar;
	}

	public int GetVisitCount(){
		return _visitCount;
	}

    public string GetInterests()
    {
        return _interestString;
    }

    public int GetActiveTime()
    {
        return _activeTime;
    }

    public string GetName(){
        return Name;
    }

    /// <summary>
    /// Backed by _personPicID, which InitPerson resets to 0 and LoadPersonStats restores.
    /// </summary>
    public int PictureID { get
        {
            return _personPicID;
        }
        set
        {
            _personPicID = value;
        }
    }
}
