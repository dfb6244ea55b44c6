/*
 * Drives the scene's day-night look and time-of-day state for a player stats object. Init stores
 * the stats, refreshes the background and spawns random clouds. UpdateTime is then called
 * repeatedly and works out the current period either from the turn count or from the local clock.
 * When the period changes it writes it back to the stats and notifies audio and street colors.
 * HandleBGUpdates swaps sprites by period and places the sun, and HandleClouds moves the clouds.
 * GetTimeValue supplies the minute boundaries that both GetDayTime and the sun use.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour
{
    // what day setments we are using
    private static int DaySegement = 240;
    private static int DuskDawnSegment = 60;
    /// <summary>
    /// DayCount turns make one full day and DaySegement (240) turns make one period, giving 1440 /
    /// 240 = 6 periods per day, one per entry in DayTimeStrings.
    /// </summary>
    private static int DayCount = 1440;

    // sun Max and min Y
    private const float SUNSET_Y_START = 1417.0f;
    /// <summary>
    /// SUNSET_Y_START is the sun's resting local Y; during the last hour before dusk the sun slides
    /// down from it toward SUNSET_Y_END.
    /// </summary>
    private const float SUNSET_Y_END = 755.0f;
    public static string[] DayTimeStrings = new string[] { "Dawn", "Morning", "Day", "Dusk", "Night", "Midnight" };

    // objects
    [Header("Objects")]
    public Image StreetSeg0;
    public Image StreetSeg1;
    public Image UnderStreetSeg0;
    public Image UnderStreetSeg1;
    public Image SkyBoxObj;
    public StreetSlotElement TruckObj;

    // sprites for changing street
    [Header("Street Segment Sprites")]
    public Sprite StreetSeg0Day;
    public Sprite StreetSeg0Night;
    public Sprite StreetSeg0Transition;
    public Sprite StreetSeg1Day;
    public Sprite StreetSeg1Night;
    public Sprite StreetSeg1Transition;

    // sprites for changing under street
    [Header("Street Segment Sprites")]
    public Sprite UnderStreetSeg0Day;
    public Sprite UnderStreetSeg1Day;
    public Sprite UnderStreetSeg0Night;
    public Sprite UnderStreetSeg1Night;
    public Sprite UnderStreetSeg0SS;
    public Sprite UnderStreetSeg1SS;

    // sprites for sky
    [Header("sky Sprites")]
    public Sprite DaySky;
    public Sprite NightSky;
    public Sprite SSSky;

    // sprites for clouds
    [Header("cloud Sprites")]
    public Sprite DayCloud0;
    public Sprite DayCloud1;
    public Sprite NightCloud0;
    public Sprite NightCloud1;
    public Sprite SSCloud0;
    public Sprite SSCloud1;

    [Header("truck Sprites")]
    public Sprite DayTruck;
    public Sprite NightTruck;

    // Tokens
    [Header("Time Tokens")]
    public Sprite DayToken;
    public Sprite DawnToken;
    public Sprite DuskToken;
    public Sprite NightToken;
    public Sprite MidnightToken;
    public Sprite MorningToken;

    // clouds
    [Header("Clouds")]
    public GameObject Cloud0;
    public GameObject Cloud1;
    public GameObject SkyBox;

    // sun
    public Image SunImage;

    // saved time
    public DayTime SavedTime;

    // save state obj
    private PlayerStatsFile _playerStats;

    // current attraction
    private Attraction _curAttraction;

    // is it set by the system clock?
    private bool RealTime = false;

    // list of clouds in this scene
    private List<Image> _cloudList;

    // list of Cloud starting locations in this scene
    private List<float> _cloudLocList;

    // used to count off time for cloud movement
    private float _timer;

    // the sun's original pos
    private Vector3 _sunStartPos;

    // sunset start tiime 
    private int _sunsetStart;

    /// <summary>
    /// Lets Init run more than once: later calls only refresh the background and do not create
    /// another set of clouds.
    /// </summary>
    private bool _inited;

    // the init func used to pass on a save state object
    public void Init(PlayerStatsFile ps)
    {
        // Init must run before UpdateTime, HandleBGUpdates or HandleClouds, because they use the
        // stats object and cloud lists set here.
        _sunStartPos = SunImage.rectTransform.localPosition;
        // 1050 - 60 = 990 minutes, i.e. 16:30, one hour before dusk begins at 17:30.
        _sunsetStart = GetTimeValue(DayTime.DUSK) - 60;

        _playerStats = ps;
        // UpdateTime reads IsRealTime from the stats object on every call, not this copy, so a
        // change there takes effect without another Init.
        RealTime = _playerStats.IsRealTime;

        if(_inited)
        {
            HandleBGUpdates();
        }
        else
        {
            _inited = true;

            _cloudList = new List<UnityEngine.UI.Image>();
            _cloudLocList = new List<float>();

            // Runs before any cloud exists, so its cloud loops do nothing; the clouds created
            // below keep their prefab sprite until the next HandleBGUpdates.
            HandleBGUpdates();

            // Integer Random.Range excludes the max, so between 4 and 9 clouds are created.
            int numClouds = UnityEngine.Random.Range(4, 10);

            for (int i = 0; i < numClouds; i++)
            {
                AddCloud();
            }
        }
    }

    // update the time
    public void UpdateTime()
    {
        // if we are not using real Time
        if (_playerStats.IsRealTime == false)
        {
            // we update the backgrnd
            HandleBGUpdates();

            // lets first get what current segment of the game we are on
            int curSeg = _playerStats.TurnCount / DayCount;

            // how far we are into the current day
            int minusSeg = _playerStats.TurnCount - curSeg * DayCount;

            // get our new time based on where we are in a cycle of a day
            int newTime = minusSeg / DaySegement;

            // if it's not the same, update
            if ((int)_playerStats.Time != newTime)
            {
                // Worked example: TurnCount 1700 gives curSeg 1, minusSeg 1700 - 1440 = 260 and
                // newTime 260 / 240 = 1. Because minusSeg stays within 0–1439 for non-negative
                // counts, newTime is 0–5 and is cast straight to DayTime, so the enum's values
                // must follow that period order. HandleBGUpdates above ran with the Time from
                // before this update.
                _playerStats.Time = (DayTime)(newTime);

                if (AudioManager.Instance)
                    AudioManager.Instance.SetSongTime(_playerStats.Time);

                // Audio and street colors are updated only when the period actually changes, not
                // on every call.
                StreetManagerView.Instance.UpdateImageColors(_playerStats.Time);
            }
        }
        else
        {
            // In clock mode the period comes from local wall time through GetDayTime, and
            // SavedTime is kept in step with it.
            if (_playerStats.Time != GetDayTime())
            {
                _playerStats.Time = GetDayTime();
                SavedTime = GetDayTime();

                // set song time accordingly
                if (AudioManager.Instance)
                    AudioManager.Instance.SetSongTime(_playerStats.Time);

                // Here the background is refreshed after the new time is stored, so it matches the
                // period at once.
                HandleBGUpdates();
                StreetManagerView.Instance.UpdateImageColors(_playerStats.Time);
            }
        }



    }

    /// <summary>
    /// Creates one cloud from Cloud0 or Cloud1 with equal odds. It is parented under this object at
    /// sibling index 1 and scaled to a tenth. x falls in roughly -Screen.width to Screen.width and
    /// y in 0.8–1.0 of Screen.height, in local units. The base x is stored in _cloudLocList at the
    /// same index as its Image in _cloudList, which HandleClouds depends on.
    /// </summary>
    private void AddCloud()
    {
        GameObject cloud;

        int cloudTypeSelect = UnityEngine.Random.Range(0, 2);

        if (cloudTypeSelect == 0)
        {
            cloud = Instantiate(Cloud0, Vector3.zero, Quaternion.identity);
            cloud.transform.SetParent(this.transform);
            cloud.transform.SetSiblingIndex(1);
            cloud.transform.localScale = cloud.transform.localScale * 0.1f;

            Vector3 cloudLocation = cloud.transform.localPosition;

            float random = UnityEngine.Random.Range(-1.0f, 1.0f);

            // random range x on screen
            cloudLocation.x = -1 * (Screen.width * random);

            // random range y on screen
            cloudLocation.y = Screen.height * UnityEngine.Random.Range(0.8f, 1.0f);

            cloudLocation.z = 0.0f;

            cloud.transform.localPosition = cloudLocation;

            // Unity names an instance after its source object plus "(Clone)". HandleBGUpdates
            // matches those names to pick cloud sprites, so the source objects must be named
            // Cloud0 and Cloud1.
            _cloudList.Add(cloud.GetComponent<Image>());
            _cloudLocList.Add(cloudLocation.x);
        }


        if (cloudTypeSelect == 1)
        {
            cloud = Instantiate(Cloud1, Vector3.zero, Quaternion.identity);
            cloud.transform.SetParent(this.transform);
            cloud.transform.SetSiblingIndex(1);
            cloud.transform.localScale = cloud.transform.localScale * 0.1f;

            Vector3 cloudLocation = cloud.transform.localPosition;

            float random = UnityEngine.Random.Range(-1.0f, 1.0f);

            // random range x on screen
            cloudLocation.x = -1 * (Screen.width * random);

            // random range y on screen
            cloudLocation.y = Screen.height * UnityEngine.Random.Range(0.8f, 1.0f);

            cloudLocation.z = 0.0f;

            cloud.transform.localPosition = cloudLocation;

            _cloudList.Add(cloud.GetComponent<Image>());
            _cloudLocList.Add(cloudLocation.x);
        }
    }

    /// <summary>
    /// Places every cloud at its base x plus offset times Screen.width; for example, offset 0.5 on
    /// a 1000-wide screen shifts all clouds 500 units. Once more than a second has built up, each
    /// base x drifts right by Screen.width / 1000 (1 unit at 1000 wide). The timer resets to zero,
    /// so time beyond that second is dropped.
    /// </summary>
    public void HandleClouds(float offset)
    {
        Vector3 cloudLocation;
        for (int i = 0; i < _cloudList.Count; i++)
        {
            cloudLocation = _cloudList[i].transform.localPosition;

            cloudLocation.x = _cloudLocList[i] + offset * Screen.width;

            _cloudList[i].transform.localPosition = cloudLocation;
        }

        _timer += Time.deltaTime;

        if (_timer > 1.0f)
        {
            _timer = 0.0f;

            for (int i = 0; i < _cloudLocList.Count; i++)
            {
                _cloudLocList[i] += Screen.width / 1000f;
            }
        }
    }

    /// <summary>
    /// Chooses between three sprite sets for street, under-street, sky and clouds. MORNING and DAY
    /// get the day set, NIGHT and MIDNIGHT get the night set, and any other value, such as DAWN or
    /// DUSK, gets the transition set.
    /// </summary>
    public void HandleBGUpdates()
    {
        // first handle the street Backgrounds
        if (_playerStats.Time == DayTime.DAY || _playerStats.Time == DayTime.MORNING)
        {
            StreetSeg0.sprite = StreetSeg0Day;
            StreetSeg1.sprite = StreetSeg1Day;

            SkyBoxObj.sprite = DaySky;

            UnderStreetSeg0.sprite = UnderStreetSeg0Day;
            UnderStreetSeg1.sprite = UnderStreetSeg1Day;

            for (int i = 0; i < _cloudList.Count; i++)
            {

                if (_cloudList[i].name == "Cloud0(Clone)")
                {
                    _cloudList[i].sprite = DayCloud0;
                }

                if (_cloudList[i].name == "Cloud1(Clone)")
                {
                    _cloudList[i].sprite = DayCloud1;
                }
            }
        }
        else if (_playerStats.Time == DayTime.NIGHT || _playerStats.Time == DayTime.MIDNIGHT)
        {
            StreetSeg0.sprite = StreetSeg0Night;
            StreetSeg1.sprite = StreetSeg1Night;

            UnderStreetSeg0.sprite = UnderStreetSeg0Night;
            UnderStreetSeg1.sprite = UnderStreetSeg1Night;

            SkyBoxObj.sprite = NightSky;

            for (int i = 0; i < _cloudList.Count; i++)
            {
                // Any cloud not named Cloud0(Clone) gets NightCloud1 here, while the day and
                // transition loops leave unmatched names untouched.
                _cloudList[i].sprite = _cloudList[i].name == "Cloud0(Clone)" ? NightCloud0 : NightCloud1;
            }
        }
        else // it is dawn or dusk
        {
            StreetSeg0.sprite = StreetSeg0Transition;
            StreetSeg1.sprite = StreetSeg1Transition;

            UnderStreetSeg0.sprite = UnderStreetSeg0SS;
            UnderStreetSeg1.sprite = UnderStreetSeg1SS;

            SkyBoxObj.sprite = SSSky;

            for (int i = 0; i < _cloudList.Count; i++)
            {

                if (_cloudList[i].name == "Cloud0(Clone)")
                {
                    _cloudList[i].sprite = SSCloud0;
                }

                if (_cloudList[i].name == "Cloud1(Clone)")
                {
                    _cloudList[i].sprite = SSCloud1;
                }
            }
        }

        // now handle the sun
        int currentTimeMinutes = (System.DateTime.UtcNow.ToLocalTime().Hour * 60) + System.DateTime.UtcNow.ToLocalTime().Minute;

        // The sun follows local wall-clock time in both modes. Between 990 and 1050 minutes it
        // moves down linearly; at 17:00 (1020) lerp is 0.5 and range is 662, so Y = 1417 - 331 =
        // 1086. At any other time it sits at 1417.
        if (currentTimeMinutes >= _sunsetStart && currentTimeMinutes < GetTimeValue(DayTime.DUSK))
        {
            float range = SUNSET_Y_START - SUNSET_Y_END;
            float lerp = ((currentTimeMinutes - _sunsetStart) / 60.0f);

            float newY = SUNSET_Y_START - (lerp * range);

            SunImage.rectTransform.localPosition = new Vector3(SunImage.rectTransform.localPosition.x, newY, SunImage.rectTransform.localPosition.z);
        }
        else
        {
            SunImage.rectTransform.localPosition = new Vector3(SunImage.rectTransform.localPosition.x, SUNSET_Y_START, SunImage.rectTransform.localPosition.z);
        }     
    }

    /// <summary>
    /// Maps local hour and minute to a period using GetTimeValue bounds: under 330 is MIDNIGHT,
    /// under 390 DAWN, under 720 MORNING, under 1050 DAY, under 1110 DUSK, else NIGHT. For example,
    /// 14:00 is 840 minutes, which gives DAY.
    /// </summary>
    public DayTime GetDayTime()
    {
        // first we grab the time and convert it to minutes.
        int currentTimeMinutes = (System.DateTime.UtcNow.ToLocalTime().Hour * 60) + System.DateTime.UtcNow.ToLocalTime().Minute;

        // are we Midnight?
        if (currentTimeMinutes < GetTimeValue(DayTime.DAWN))
        {
            return DayTime.MIDNIGHT;
        }
        // dawn?
        else if (currentTimeMinutes < GetTimeValue(DayTime.MORNING))
        {
            return DayTime.DAWN;
        }
        // morning?
        else if (currentTimeMinutes < GetTimeValue(DayTime.DAY))
        {
            return DayTime.MORNING;
        }
        // day?
        else if (currentTimeMinutes < GetTimeValue(DayTime.DUSK))
        {
            return DayTime.DAY;
        }
        // dusk?
        else if (currentTimeMinutes < GetTimeValue(DayTime.NIGHT))
        {
            return DayTime.DUSK;
        }
        // night!
        else
        {
            return DayTime.NIGHT;
        }
    }

    /// <summary>
    /// Returns the token sprite for a period, or null for a value outside the six listed cases.
    /// </summary>
    public Sprite GetDayStringImage(DayTime time)
    {
        Sprite newBGSprite = null;

        switch (time)
        {
            case DayTime.DAWN:
                {
                    newBGSprite = DawnToken;
                }
                break;
            case DayTime.DAY:
                {
                    newBGSprite = DayToken;
                }
                break;
            case DayTime.DUSK:
                {
                    newBGSprite = DuskToken;
                }
                break;
            case DayTime.MIDNIGHT:
                { 
                    newBGSprite = MidnightToken;
                }
                break;
            case DayTime.MORNING:
                {
                    newBGSprite = MorningToken;
                }
                break;
            case DayTime.NIGHT:
                {
                    newBGSprite = NightToken;
                }
                break;
        }

        return newBGSprite;
    }

    /// <summary>
    /// Start of each period in minutes after local midnight (330 = 05:30, 1110 = 18:30). Unknown
    /// values give 0, the same as MIDNIGHT.
    /// </summary>
    public int GetTimeValue(DayTime time)
    {
        switch (time)
        {
            case DayTime.MIDNIGHT:
                {
                    return 0;
                }

            case DayTime.DAWN:
                {
                    return 330;
                }

            case DayTime.MORNING:
                {
                    return 390;
                    }
            case DayTime.DAY:
                {
                    return 720;
                }

            case DayTime.DUSK:
                {
                    return 1050;
                    }
            case DayTime.NIGHT:
                {
                    return 1110;
                }

            default:
                {
                    return 0;
                }
        }
    }
}
