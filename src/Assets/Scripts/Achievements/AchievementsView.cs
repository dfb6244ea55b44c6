/*
 * Tracks lifetime and daily achievement progress, counts game events against it, and builds the
 * two scrolling achievement lists. SetUp must run first. It registers the single Instance, builds
 * the fixed lifetime list and the daily templates, and checks a stored UTC deadline to decide
 * whether to roll three new daily goals. It then calls LoadAchievements to restore saved counts.
 * The AchievementEvent overloads advance matching entries in place and show EarnedPanel when a
 * count crosses its goal. SetUpUIList draws display copies of both lists, and the quest toggle and
 * the notification bubbles share two PlayerPrefs flags.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using Newtonsoft.Json;
using dranevel.UI;

/// <summary>
/// Front-end achievements system logic. Tracks user progress, performs achievement event checks, contains saving/ loading logic.
/// </summary>
public class AchievementsView : UIView
{

    /// <summary>
    /// PlayerPrefs key holding the UTC deadline after which daily goals are rolled again, written
    /// in the invariant culture. An empty value counts as no data.
    /// </summary>
    public const string GenerationDateString = "GENDATESAVED";
    /// <summary>
    /// PlayerPrefs key for the JSON list of lifetime progress, which LoadAchievements applies to
    /// AchievementsList by position.
    /// </summary>
    public const string AchievementDataString = "ACHIEVEMENT_DATA";
    /// <summary>
    /// PlayerPrefs key for the JSON list of daily goals, which LoadAchievements matches back to
    /// templates by name.
    /// </summary>
    public const string DailyAcievementDataString = "DAILY_ACHIEVEMENT_DATA";

    /// <summary>
    /// Marker description for secret entries. SetUpUIList compares against it and swaps in the real
    /// hint once the entry is earned or complete.
    /// </summary>
    private const string SECRET_ACHIEVEMENT_DESC = "???";

    /// <summary>
    /// Cloned once for every lifetime and daily entry each time SetUpUIList runs.
    /// </summary>
    public AchievementElement AchievementPrefab;
    public UIList DailyAchievementUIList;
    public UIList GeneralAchievementUIList;

    /// <summary>
    /// Set by the first SetUp call. Any later component that calls SetUp while this is set destroys
    /// itself instead.
    /// </summary>
    public static AchievementsView Instance;
    #region Drag And Drop UI Elements
    public Text QuestsTypeButtonText;
    public Text QuestsHeaderText;
    public List<Text> TextList;
    public BadgedEarnedPanelAlert EarnedPanel;

    public GameObject DailyQuestsScrollViewObj;
    public GameObject LifetimeQuestsScrollViewObj;

    public Image DailyQuestNotificationBubble;
    public Image LifetimeQuestNotificationBubble;

    public ScrollRect DailyScrollRect;
    public ScrollRect LifetimeScrollRect;
    #endregion

    /// <summary>
    /// Working slot in SetUpUIList that ends up holding the last row created.
    /// </summary>
    private AchievementElement _selectedElement;

    /// <summary>
    /// Live daily goals, three when freshly rolled. The AchievementEvent overloads change their
    /// counts and SaveDailyAchievements writes them out.
    /// </summary>
    private List<AchievementObject> DailyAchievementsList;
    /// <summary>
    /// Live lifetime entries. Their order is the save format, because SaveAchievements and
    /// LoadAchievements pair entries by index, so new entries belong at the end.
    /// </summary>
    private List<AchievementObject> AchievementsList;

    /// <summary>
    /// Templates that daily goals are rolled from. LoadAchievements also uses them to rebuild saved
    /// daily goals by matching names.
    /// </summary>
    private List<DailyAchievementTemplates> _dailyTypes;
    /// <summary>
    /// True when this session rolled new daily goals. It makes LoadAchievements ignore the older
    /// saved daily list.
    /// </summary>
    private bool _dailyAchievementFresh;

    // switch to daily or general quest view. False for daily, true for general
    private bool _questType;

    /// <summary>
    /// Rebuilds both lists and scrolls each back to the top (a normalized vertical position of 1 is
    /// the top). It then restores the bubbles from PlayerPrefs and clears the bubble for whichever
    /// tab is showing, so the visible tab ends up unflagged. Needs SetUp to have filled the lists
    /// first.
    /// </summary>
    public void InitializeListsAndNotifications()
    {
        DailyAchievementUIList.ClearElements();
        GeneralAchievementUIList.ClearElements();
        DailyScrollRect.verticalNormalizedPosition = 1.0f;
        LifetimeScrollRect.verticalNormalizedPosition = 1.0f;
        // Rows are rebuilt from the live lists, so counts changed by events since the last call
        // are shown.
        SetUpUIList();
        SetNotificationBubbles();
        TurnOffAppropriateNotification();
    }

    /// <summary>
    /// Builds all state in a fixed order: the singleton check, the lifetime entries, the daily
    /// templates, font scaling, the daily roll decision, and finally loading. The roll must come
    /// before LoadAchievements because loading reads _dailyAchievementFresh and checks whether
    /// DailyAchievementsList is empty.
    /// </summary>
    public void SetUp()
    {
        if (Instance)
        {
            // Destroys only this component, not its GameObject, and skips all setup, so the
            // existing Instance keeps its state.
            Destroy(this);
        }
        else
        {
            Instance = this;

            // The view starts on the daily tab, so the daily bubble is cleared right away.
            _questType = false;
            TurnOffDailyNotification();

            AchievementsList = new List<AchievementObject>();
            DailyAchievementsList = new List<AchievementObject>();
            _dailyAchievementFresh = false;

            // SECRET ACHIEVEMENTS 
            AchievementsList.Add(new AchievementObject(AchievementType.DOORFX_FOUND, string.Empty, 1, "Get the Door", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Knock on the door"));
            AchievementsList.Add(new AchievementObject(AchievementType.FXSPOOKY_DOOR, string.Empty, 1, "No Soliciting", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Knock on the door at night"));
            AchievementsList.Add(new AchievementObject(AchievementType.TRAINFX_FOUND, string.Empty, 1, "The Express Route", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Watch a train pass"));
            AchievementsList.Add(new AchievementObject(AchievementType.PHONEFX_FOUND, string.Empty, 1, "RINGing in the Rain", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Answer the phone in the subway"));
            AchievementsList.Add(new AchievementObject(AchievementType.LIGHTFX_FOUND, string.Empty, 1, "It's Lit Fam", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Turn on the lights in the subway"));

            AchievementsList.Add(new AchievementObject(AchievementType.SPECIAL_BDSM, string.Empty, 1, "Leather is Better", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Find Bob with the Spiked Collar"));
            AchievementsList.Add(new AchievementObject(AchievementType.SPECIAL_SAILOR, string.Empty, 1, "When You Wish Upon a Star", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Find Usagi with the Star Wand"));
            AchievementsList.Add(new AchievementObject(AchievementType.SPECIAL_YAKUZA, string.Empty, 1, "Collections", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Find Wan with the Fancy Case"));
            AchievementsList.Add(new AchievementObject(AchievementType.SPECIAL_TIBBLES, string.Empty, 1, "A Dog's World", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Placeholder"));
            AchievementsList.Add(new AchievementObject(AchievementType.SPECIAL_CLOWN, string.Empty, 1, "A Honk in the Night", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Placeholder"));
            AchievementsList.Add(new AchievementObject(AchievementType.SPECIAL_LIBERTY, string.Empty, 1, "Let it Ring", SECRET_ACHIEVEMENT_DESC, PigeonValueType.REGULAR, 50, "Placeholder"));


            // OTHER ACHIEVEMENTS
            AchievementsList.Add(new AchievementObject(AchievementType.LETTER_OPENED, string.Empty, 10, "You've Got Mail", "Open 10 letters", PigeonValueType.REGULAR, 25));
            // Entries with the same type form tiers. One event advances every unfinished tier at
            // once: at the 10th letter the first tier completes while the 100 tier stands at 10 of
            // 100.
            AchievementsList.Add(new AchievementObject(AchievementType.LETTER_OPENED, string.Empty, 100, "Penpals", "Open 100 letters", PigeonValueType.REGULAR, 75));
            AchievementsList.Add(new AchievementObject(AchievementType.LETTER_OPENED, string.Empty, 420, "Puppy Post", "Open 420 letters", PigeonValueType.GOLD, 10));
            AchievementsList.Add(new AchievementObject(AchievementType.LETTER_OPENED, string.Empty, 1000, "Going Postal", "Open 1000 letters", PigeonValueType.GOLD, 25));

            AchievementsList.Add(new AchievementObject(AchievementType.PACKAGE_OPENED, string.Empty, 3, "Welcome Gifts", "Open 1 packages", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PACKAGE_OPENED, string.Empty, 10, "Special Delivery", "Open 10 packages", PigeonValueType.REGULAR, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.PACKAGE_OPENED, string.Empty, 100, "Pupazon Prime", "Open 100 packages", PigeonValueType.GOLD, 10));
            AchievementsList.Add(new AchievementObject(AchievementType.PACKAGE_OPENED, string.Empty, 365, "Daily Dropoff", "Open 365 packages", PigeonValueType.GOLD, 50));

            AchievementsList.Add(new AchievementObject(AchievementType.STICKER_COUNT, string.Empty, 1, "A Sticker to Remember", "Earn 1 Sticker", PigeonValueType.GOLD, 10));
            AchievementsList.Add(new AchievementObject(AchievementType.STICKER_COUNT, string.Empty, 5, "Sticky Fingers", "Earn 5 Stickers", PigeonValueType.GOLD, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.STICKER_COUNT, string.Empty, 15, "Fan Favorite", "Earn 15 Stickers", PigeonValueType.GOLD, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.STICKER_COUNT, string.Empty, 28, "A Full Book", "Earn 28 Stickers", PigeonValueType.GOLD, 75));

            AchievementsList.Add(new AchievementObject(AchievementType.PARK_EARNED, string.Empty, 1, "Day in the Park", "Unlock the park", PigeonValueType.GOLD, 10));
            AchievementsList.Add(new AchievementObject(AchievementType.SUBWAY_EARNED, string.Empty, 1, "Metrocard Holder", "Unlock the subway", PigeonValueType.GOLD, 10));

            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_BOUGHT, string.Empty, 10, "Big Spenda", "Purchase 10 items", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_BOUGHT, string.Empty, 20, "Collector", "Purchase 20 items", PigeonValueType.REGULAR, 75));
            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_BOUGHT, string.Empty, 40, "Pockets on Fire", "Purchase 40 items", PigeonValueType.GOLD, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_BOUGHT, string.Empty, 80, "Open Your Own Store!", "Purchase 20 items", PigeonValueType.GOLD, 50));

            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_VISIT, string.Empty, 25, "No Sleep allowed", "Have 25 dogs visit", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_VISIT, string.Empty, 100, "Busy Streets", "Have 100 dogs visit", PigeonValueType.REGULAR, 100));
            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_VISIT, string.Empty, 250, "Revolving door", "Have 250 dogs visit", PigeonValueType.GOLD, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.ITEM_VISIT, string.Empty, 1000, "Beware of dog", "Have 1000 dogs visit", PigeonValueType.GOLD, 50));

            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_TAKEN, string.Empty, 25, "Street Cred", "Take 25 pictures", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_TAKEN, string.Empty, 100, "A Cherished Memory", "Take 100 pictures", PigeonValueType.GOLD, 5));
            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_TAKEN, string.Empty, 250, "Puparazzi", "Take 250 pictures", PigeonValueType.REGULAR, 150));
            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_TAKEN, string.Empty, 1000, "Worth a Thousand Words", "Take 1000 pictures", PigeonValueType.GOLD, 25));

            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_COUNT, string.Empty, 10, "A Cozy Collection", "Have 10 pictures in your album", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_COUNT, string.Empty, 50, "Family Album", "Have 50 pictures in your album", PigeonValueType.GOLD, 5));
            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_COUNT, string.Empty, 100, "A Creepy Collection", "Have 100 pictures in your album", PigeonValueType.REGULAR, 100));
            AchievementsList.Add(new AchievementObject(AchievementType.PICTURE_COUNT, string.Empty, 200, "Catch Em All!", "Have 200 pictures in your album", PigeonValueType.GOLD, 25));

            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_POPPED, string.Empty, 25, "You Got Bird!?", "Collect 25 pigeons from the street", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_POPPED, string.Empty, 50, "Bird Nabber", "Collect 50 pigeons from the street", PigeonValueType.REGULAR, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_POPPED, string.Empty, 100, "Pigeon Popper", "Collect 100 pigeons from the street", PigeonValueType.GOLD, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_POPPED, string.Empty, 500, "Gotta Pop Em All", "Collect 500 pigeons from the street", PigeonValueType.GOLD, 100));

            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_PIGEON_POPPED, string.Empty, 5, "Ooh, Shiny", "Collect 5 gold pigeons from the street", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_PIGEON_POPPED, string.Empty, 10, "Pretty Boys", "Collect 10 gold pigeons from the street", PigeonValueType.REGULAR, 75));
            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_PIGEON_POPPED, string.Empty, 25, "Pigeon Fancier", "Collect 25 gold pigeons from the street", PigeonValueType.REGULAR, 150));
            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_PIGEON_POPPED, string.Empty, 100, "Pigeon progidty", "Collect 100 gold pigeons from the street", PigeonValueType.REGULAR, 200));

            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_EARNED, string.Empty, 250, "You Got Bird!?", "Earn 250 regular pigeons", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_EARNED, string.Empty, 1000, "Birds in the Hand", "Earn 1000 regular pigeons", PigeonValueType.REGULAR, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_EARNED, string.Empty, 5000, "Pigeon Collector", "Earn 5000 regular pigeons", PigeonValueType.GOLD, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.PIGEON_EARNED, string.Empty, 10000, "Wealth Tapping", "Earn 10000 regular pigeons", PigeonValueType.GOLD, 250));

            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_EARNED, string.Empty, 25, "Golden Fingers", "Earn 10 gold pigeons", PigeonValueType.REGULAR, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_EARNED, string.Empty, 50, "Struck Gold!", "Earn 50 gold pigeons", PigeonValueType.REGULAR, 125));
            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_EARNED, string.Empty, 100, " Investment ", "Earn 100 gold pigeons", PigeonValueType.REGULAR, 250));
            AchievementsList.Add(new AchievementObject(AchievementType.GOLD_EARNED, string.Empty, 200, "Trust Fund Puppy", "Earn 200 gold pigeons", PigeonValueType.REGULAR, 500));

            AchievementsList.Add(new AchievementObject(AchievementType.SET_PROVISIONS, string.Empty, 5, "Top it Off", "Fill a food store 5 times", PigeonValueType.REGULAR, 10));
            AchievementsList.Add(new AchievementObject(AchievementType.SET_PROVISIONS, string.Empty, 25, "Cookin Crazy", "Fill a food store 25 times", PigeonValueType.REGULAR, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.SET_PROVISIONS, string.Empty, 100, "Doggy Bag", "Fill a food store 100 times", PigeonValueType.REGULAR, 100));
            AchievementsList.Add(new AchievementObject(AchievementType.SET_PROVISIONS, string.Empty, 500, "Food Oasis", "Fill a food store 500 times", PigeonValueType.REGULAR, 300));

            AchievementsList.Add(new AchievementObject(AchievementType.PROVISON_GOLD, string.Empty, 5, "Gold Glaze", "Fill a food store with gold 5 times", PigeonValueType.GOLD, 25));
            AchievementsList.Add(new AchievementObject(AchievementType.PROVISON_GOLD, string.Empty, 20, "Mountians of Gold", "Fill a food store with gold 20 times", PigeonValueType.GOLD, 50));
            AchievementsList.Add(new AchievementObject(AchievementType.PROVISON_GOLD, string.Empty, 50, "Street Gourmet", "Fill a food store with gold 50 times", PigeonValueType.GOLD, 100));


            // GenerateRandomAchievements reads CountMin, CountMax, RewardMax, AchievementName and
            // AchievementDesc from these. LoadAchievements matches saved goals by name, so names
            // must stay the same, spacing included.
            _dailyTypes = new List<DailyAchievementTemplates>();

            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.GOLD_PIGEON_POPPED, 3, 5, "Gold Hunting", "Collect gold pigeons", 100));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.PIGEON_POPPED, 5, 10, "Pigeon Popper", "Collect regular pigeons", 50));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.LETTER_OPENED, 3, 10, " Letters", "Open letters!", 25));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.ITEM_VISIT, 5, 15, "Playtime", "Get item visitors", 100));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.PICTURE_TAKEN, 1, 5, " Photographer ", string.Empty, 25));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.ITEM_BOUGHT, 1, 5, " Big Spenda", "Buy some items", 50));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.BUILDING_VISIT, 3, 10, " Truckin'", "Get food visitors", 100));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.TRAINFX_FOUND, 1, 1, "Commute", "Catch a train ride", 25));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.APP_OPENED, 3, 5, "Come Back Later", "Check on the app throughout the day", 25));
            _dailyTypes.Add(new DailyAchievementTemplates(AchievementType.PROVISON_GOLD, 1, 1, " Gold Treats'", "Fill a cart with Gold Food", 50));



            for (int j = 0; j < TextList.Count; j++)
            {
                // Scales each listed Text by the ratio of the screen width to
                // StreetManagerView.ANDROID_WIDTH and truncates the result to a whole size. This
                // runs once per Instance because of the singleton check above.
                TextList[j].fontSize = (int)(TextList[j].fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
            }

            // The stored value is the deadline, one day after the last roll. An empty value, as
            // after ClearData, means no roll has happened yet.
            string date = PlayerPrefs.GetString(GenerationDateString, string.Empty);
            if (date != string.Empty)
            {
                // Parsed with the invariant culture to match how GenerateRandomAchievements wrote
                // it. DateTime comparison uses raw ticks, which line up because both sides are UTC
                // times.
                System.DateTime newDate = System.DateTime.Parse(date, System.Globalization.CultureInfo.InvariantCulture);
                // Past the deadline, a new set is rolled and the flag stops LoadAchievements from
                // restoring the old saved goals.
                if (System.DateTime.UtcNow > newDate)
                {
                    Debug.Log("hit BASED ON TIME");
                    GenerateRandomAchievements();
                    _dailyAchievementFresh = true;
                }
            }
            else
            {
                Debug.Log("hit BASED ON NO DATA");
                GenerateRandomAchievements();
                _dailyAchievementFresh = true;
            }


            // Runs after any roll, so on a fresh day only the lifetime counts are restored from
            // the save.
            LoadAchievements();
        }
    }

    /// <summary>
    /// Picks three distinct templates at random and turns each into a live daily goal with a random
    /// count and a proportional reward, appending them to DailyAchievementsList. It also moves the
    /// stored deadline one day ahead. It does not clear the list, so callers rely on it being
    /// empty, as it is in SetUp and in the LoadAchievements fallback.
    /// </summary>
    private void GenerateRandomAchievements()
    {
        // Automatically Generate new daily achievements to pick from
        System.DateTime date = System.DateTime.UtcNow;
        date = date.AddDays(1);
        // Written in the invariant culture so SetUp can parse it on any device locale.
        PlayerPrefs.SetString(GenerationDateString, date.ToString(System.Globalization.CultureInfo.InvariantCulture));

        // Indexes of templates already picked. The value -1 fills unused slots so that template 0
        // is not mistaken for used. The loop needs at least three templates or it never ends.
        int[] _usedGoals = new int[3] { -1, -1, -1 };
        int _tempCounter = 0;

        while (_tempCounter < 3)
        {
            int randGoal = Random.Range(0, _dailyTypes.Count);
            if (!_usedGoals.Contains(randGoal)) // No duplicate Goals Allowed
            {
                // Placed Type Achievements are special cases becuse they require random assets to be placed. So they have to be regenerated the same as the date is
                if (_dailyTypes[randGoal].AchievementTypeDaily[0] == AchievementType.ITEM_PLACED)
                {
                    // Appends the chosen asset to the shared template's name, so the change
                    // persists and LoadAchievements can match a saved name plus asset against it.
                    // None of the templates built in SetUp use ITEM_PLACED.
                    _dailyTypes[randGoal].AssetNameNeeded = StreetManagerView.Instance.GetRandomOwnedItem();
                    _dailyTypes[randGoal].AchievementName = _dailyTypes[randGoal].AchievementName + _dailyTypes[randGoal].AssetNameNeeded;
                }
                Debug.Log(_dailyTypes[randGoal].AchievementName);

                // Unity's integer Random.Range excludes its upper bound, so bounds of 3 and 5
                // yield 3 or 4. When both bounds equal 1, it returns 1.
                int randAmount = Random.Range(_dailyTypes[randGoal].CountMin, _dailyTypes[randGoal].CountMax);
                // The reward scales with the goal's share of CountMax and is truncated. With
                // CountMax 5 and RewardMax 100, a goal of 4 pays 100 * 0.8 = 80 and a goal of 3
                // pays 60. With bounds of 1 and 1, the full RewardMax is paid.
                int rewardAmount = (int)(_dailyTypes[randGoal].RewardMax * ((float)randAmount / _dailyTypes[randGoal].CountMax));
                _usedGoals[_tempCounter] = randGoal;
                // Rolled daily goals pay REGULAR pigeons whatever the template, and carry the
                // template's asset name as their OriginGoal.
                DailyAchievementsList.Add(new AchievementObject(_dailyTypes[randGoal].AchievementTypeDaily, _dailyTypes[randGoal].AssetNameNeeded, randAmount, _dailyTypes[randGoal].AchievementName, _dailyTypes[randGoal].AchievementDesc, PigeonValueType.REGULAR, rewardAmount));
                _tempCounter++;
            }
        }
    }

    /// <summary>
    /// Builds display copies of every lifetime and daily entry, reveals secret hints that have been
    /// unlocked, sorts each group by percent earned, and creates one prefab row per copy in the
    /// matching UI list. The live entries are not changed here except through the back-links set on
    /// the copies.
    /// </summary>
    private void SetUpUIList()
    {
        List<AchievementObject> generalList = new List<AchievementObject>();
        List<AchievementObject> dailyList = new List<AchievementObject>();

        for (int i = 0; i < AchievementsList.Count; i++)
        {
            // A copy is made so that a row can show a revealed hint without overwriting the marker
            // on the live entry. CurrentCount is set separately and the percentage is recomputed
            // for sorting.
            AchievementObject newObj = new AchievementObject(AchievementsList[i].Type, AchievementsList[i].OriginGoal, AchievementsList[i].GoalCount, AchievementsList[i].AchievementName, AchievementsList[i].AchievementDesc, AchievementsList[i].RewardType, AchievementsList[i].RewardVal);
            newObj.CurrentCount = AchievementsList[i].CurrentCount;
            newObj.CalcPercentEarned();
            if (newObj.AchievementDesc == SECRET_ACHIEVEMENT_DESC)
            {
                // The hint is revealed when the entry is earned, has reached its goal, or holds a
                // count of -1.
                if (newObj.AchievementEarned || newObj.CurrentCount == -1 || newObj.CurrentCount >= newObj.GoalCount)
                {
                    newObj.AchievementDesc = AchievementsList[i].AchievementSecretDesc;
                }
            }

            // Back-link to the live entry. The live entry keeps counting while the copy holds a
            // snapshot from this call.
            newObj.OriginalAchievementObj = AchievementsList[i];
            generalList.Add(newObj);

        }
        for (int i = 0; i < DailyAchievementsList.Count; i++)
        {
            AchievementObject newObj = new AchievementObject(DailyAchievementsList[i].Type, DailyAchievementsList[i].OriginGoal, DailyAchievementsList[i].GoalCount, DailyAchievementsList[i].AchievementName, DailyAchievementsList[i].AchievementDesc, DailyAchievementsList[i].RewardType, DailyAchievementsList[i].RewardVal);
            newObj.CurrentCount = DailyAchievementsList[i].CurrentCount;
            newObj.CalcPercentEarned();
            if (newObj.AchievementDesc == SECRET_ACHIEVEMENT_DESC)
            {
                if (newObj.AchievementEarned || newObj.CurrentCount == -1 || newObj.CurrentCount >= newObj.GoalCount)
                {
                    newObj.AchievementDesc = DailyAchievementsList[i].AchievementSecretDesc;
                }
            }

            newObj.OriginalAchievementObj = DailyAchievementsList[i];
            dailyList.Add(newObj);

        }
        // Compares e2 to e1, so the highest PercentEarned comes first. List.Sort is not stable, so
        // entries with equal percentages can appear in any order.
        generalList.Sort(delegate (AchievementObject e1, AchievementObject e2) { return e2.PercentEarned.CompareTo(e1.PercentEarned); });

        for (int i = 0; i < generalList.Count; i++)
        {
            // Every row gets its own prefab instance. The row is then stored on the copy so each
            // side can reach the other.
            _selectedElement = (Instantiate(AchievementPrefab, Vector3.zero, Quaternion.identity));
            _selectedElement.SetUpElement(generalList[i]);
            GeneralAchievementUIList.AddListElement(_selectedElement);
            generalList[i].Element = _selectedElement;
        }

        // Daily rows use the same descending order as lifetime rows.
        dailyList.Sort(delegate (AchievementObject e1, AchievementObject e2) { return e2.PercentEarned.CompareTo(e1.PercentEarned); });

        for (int i = 0; i < dailyList.Count; i++)
        {
            _selectedElement = (Instantiate(AchievementPrefab, Vector3.zero, Quaternion.identity));
            _selectedElement.SetUpElement(dailyList[i]);
            DailyAchievementUIList.AddListElement(_selectedElement);
            dailyList[i].Element = _selectedElement;
        }
    }

    /// <summary>
    /// Restores each bubble from its saved flag, where 1 means shown. A missing key leaves that
    /// bubble unchanged.
    /// </summary>
    private void SetNotificationBubbles()
    {
        if (PlayerPrefs.HasKey("LifetimeButtonState"))
        {
            if (PlayerPrefs.GetInt("LifetimeButtonState") == 1)
            {
                LifetimeQuestNotificationBubble.enabled = true;
            }
            else
            {
                LifetimeQuestNotificationBubble.enabled = false;
            }
        }
        if (PlayerPrefs.HasKey("DailyButtonState"))
        {
            if (PlayerPrefs.GetInt("DailyButtonState") == 1)
            {
                DailyQuestNotificationBubble.enabled = true;
            }
            else
            {
                DailyQuestNotificationBubble.enabled = false;
            }
        }
    }

    /// <summary>
    /// Fills a random lifetime entry to its goal and shows the panel. It does not set
    /// AchievementEarned or recompute the percentage.
    /// </summary>
    public void TESTACHIEVEMENT()
    {
        int randNum = Random.Range(0, AchievementsList.Count); ;
        AchievementsList[randNum].CurrentCount = AchievementsList[randNum].GoalCount;
        EarnedPanel.SetUp(AchievementsList[randNum].AchievementName, false);

    }

    /// <summary>
    /// Counts one placement of the named asset toward daily goals whose first type is ITEM_PLACED
    /// and whose OriginGoal equals AssetName. Lifetime entries are not touched. Each match rises by
    /// one, up to its goal.
    /// </summary>
    public void AchievementEvent(string AssetName)
    {

        // very gross redundancy wont scale well. but quick to implement
        for (int i = 0; i < DailyAchievementsList.Count; i++)
        {
            // only process if we're looking for this item
            if (DailyAchievementsList[i].Type[0] == AchievementType.ITEM_PLACED && DailyAchievementsList[i].OriginGoal == AssetName)
            {
                // Goals already at their target are skipped, so the panel appears only on the call
                // that reaches the target.
                if (DailyAchievementsList[i].CurrentCount < DailyAchievementsList[i].GoalCount)
                {
                    if (DailyAchievementsList[i].CurrentCount < DailyAchievementsList[i].GoalCount)
                    {
                        DailyAchievementsList[i].CurrentCount++;
                        DailyAchievementsList[i].CalcPercentEarned();
                        if (DailyAchievementsList[i].CurrentCount >= DailyAchievementsList[i].GoalCount)
                        {
                            if (!DailyAchievementsList[i].AchievementEarned)
                            {
                                EarnedPanel.SetUp(DailyAchievementsList[i].AchievementName, true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts one occurrence of a single-type event. Only entries whose Type array has exactly one
    /// element are considered, in both the daily and the lifetime lists. Every matching entry below
    /// its goal rises by one, so all tiers of a type advance together.
    /// </summary>
    public void AchievementEvent(AchievementType type)
    {
        for (int i = 0; i < DailyAchievementsList.Count; i++)
        {
            if (DailyAchievementsList[i].Type.Length == 1)
            {
                if (DailyAchievementsList[i].Type[0] == type)
                {
                    if (DailyAchievementsList[i].CurrentCount < DailyAchievementsList[i].GoalCount)
                    {
                        // A daily goal marked earned stops counting even if its count is below the
                        // goal.
                        if (!DailyAchievementsList[i].AchievementEarned)
                        {
                            DailyAchievementsList[i].CurrentCount++;
                            DailyAchievementsList[i].CalcPercentEarned();
                            if (DailyAchievementsList[i].CurrentCount >= DailyAchievementsList[i].GoalCount)
                            {
                                if (!DailyAchievementsList[i].AchievementEarned)
                                {
                                    EarnedPanel.SetUp(DailyAchievementsList[i].AchievementName, true);
                                }
                            }
                        }
                    }

                }
            }
        }

        for (int i = 0; i < AchievementsList.Count; i++)
        {
            if (AchievementsList[i].Type.Length == 1)
            {
                if (AchievementsList[i].Type[0] == type)
                {
                    // Lifetime entries are capped by their goal rather than by the earned flag.
                    // Each unfinished tier sharing the type rises by one.
                    if (AchievementsList[i].CurrentCount < AchievementsList[i].GoalCount)
                    {
                        AchievementsList[i].CurrentCount++;
                        AchievementsList[i].CalcPercentEarned();
                        if (AchievementsList[i].CurrentCount >= AchievementsList[i].GoalCount)
                        {
                            if (!AchievementsList[i].AchievementEarned)
                            {
                                EarnedPanel.SetUp(AchievementsList[i].AchievementName, false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a numeric value to every single-type entry of the given type that is below its goal,
    /// in both lists. By default val is added. With compounded false, val replaces the count as an
    /// absolute total. The percentage is not recomputed here.
    /// </summary>
    public void AchievementEvent(AchievementType type, int val, bool compounded = true)
    {
        for (int i = 0; i < DailyAchievementsList.Count; i++)
        {
            if (DailyAchievementsList[i].Type.Length == 1)
            {
                if (DailyAchievementsList[i].Type[0] == type)
                {
                    if (DailyAchievementsList[i].CurrentCount < DailyAchievementsList[i].GoalCount)
                    {
                        // Adding can overshoot the goal: 8 plus 5 against a goal of 10 leaves 13.
                        // Replacing can also lower an existing count.
                        if (compounded)
                        {
                            DailyAchievementsList[i].CurrentCount += val;
                        }
                        else
                        {
                            DailyAchievementsList[i].CurrentCount = val;
                        }
                        // The panel fires only when the new count reaches the goal and the entry
                        // is not yet marked earned.
                        if (DailyAchievementsList[i].CurrentCount >= DailyAchievementsList[i].GoalCount)
                        {
                            if (!DailyAchievementsList[i].AchievementEarned)
                            {
                                EarnedPanel.SetUp(DailyAchievementsList[i].AchievementName, true);
                            }
                        }
                    }

                }
            }
        }

        for (int i = 0; i < AchievementsList.Count; i++)
        {
            if (AchievementsList[i].Type.Length == 1)
            {
                if (AchievementsList[i].Type[0] == type)
                {
                    if (AchievementsList[i].CurrentCount < AchievementsList[i].GoalCount)
                    {
                        if (compounded)
                        {
                            AchievementsList[i].CurrentCount += val;
                        }
                        else
                        {
                            AchievementsList[i].CurrentCount = val;
                        }
                        if (AchievementsList[i].CurrentCount >= AchievementsList[i].GoalCount)
                        {
                            if (!AchievementsList[i].AchievementEarned)
                            {
                                EarnedPanel.SetUp(AchievementsList[i].AchievementName, false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts one occurrence of a combined event against lifetime entries whose Type array has the
    /// same length as the argument and contains its first two types. Daily goals are not checked.
    /// </summary>
    public void AchievementEvent(AchievementType[] type)
    {
        string debugString = string.Empty;
        for (int i = 0; i < type.Length; i++)
        {
            debugString = debugString + type[i] + ", ";
        }

        for (int i = 0; i < AchievementsList.Count; i++)
        {
            if (AchievementsList[i].Type.Length == type.Length)
            {
                // Only type[0] and type[1] are checked, so the argument must hold at least two
                // elements. Order does not matter because Contains is used.
                if (AchievementsList[i].Type.Contains(type[0]) && AchievementsList[i].Type.Contains(type[1]))
                {
                    if (AchievementsList[i].CurrentCount < AchievementsList[i].GoalCount)
                    {
                        AchievementsList[i].CurrentCount++;
                        if (AchievementsList[i].CurrentCount >= AchievementsList[i].GoalCount)
                        {
                            if (!AchievementsList[i].AchievementEarned)
                            {
                                EarnedPanel.SetUp(AchievementsList[i].AchievementName, false);
                                Debug.Log("Achievement");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snapshots count, goal and earned flag for each lifetime entry, in list order.
    /// LoadAchievements reads the same shape back from JSON and applies it by index.
    /// </summary>
    public List<AchievementSaveData> SaveAchievements()
    {
        List<AchievementSaveData> DataToSave = new List<AchievementSaveData>();

        for (int i = 0; i < AchievementsList.Count; i++)
        {
            // The goal is stored alongside the count, but LoadAchievements keeps the goal from
            // SetUp.
            DataToSave.Add(new AchievementSaveData(AchievementsList[i].CurrentCount, AchievementsList[i].GoalCount, AchievementsList[i].AchievementEarned));
        }

        return DataToSave;
    }

    /// <summary>
    /// Snapshots each daily goal with its rolled goal, text, reward and state. LoadAchievements
    /// rebuilds an entry only when a template's name equals the saved name plus the saved asset
    /// name.
    /// </summary>
    public List<DailyAchievementSaveData> SaveDailyAchievements()
    {
        List<DailyAchievementSaveData> DataToSave = new List<DailyAchievementSaveData>();
        for (int i = 0; i < DailyAchievementsList.Count; i++)
        {
            DataToSave.Add(new DailyAchievementSaveData(DailyAchievementsList[i].CurrentCount, DailyAchievementsList[i].GoalCount, DailyAchievementsList[i].AchievementName, DailyAchievementsList[i].AchievementDesc, DailyAchievementsList[i].RewardVal, DailyAchievementsList[i].AchievementEarned, string.Empty));
        }
        return DataToSave;
    }

    /// <summary>
    /// Restores lifetime counts by position, then restores daily goals by name unless this session
    /// already rolled new ones. If there is no saved daily data, it rolls goals when none exist.
    /// SetUp calls it after its own roll decision.
    /// </summary>
    public void LoadAchievements()
    {
        List<AchievementSaveData> LoadData = new List<AchievementSaveData>();

        string saveString = PlayerPrefs.GetString(AchievementDataString, string.Empty);
        if (saveString != string.Empty)
        {
            // Entries are applied by index. A save shorter than the list leaves later entries at
            // their SetUp values, so entries must only be appended.
            LoadData = JsonConvert.DeserializeObject<List<AchievementSaveData>>(saveString);
            for (int i = 0; i < LoadData.Count; i++)
            {
                AchievementsList[i].CurrentCount = LoadData[i].AchievementCount;
                AchievementsList[i].AchievementEarned = LoadData[i].AchievementClaimed;
                AchievementsList[i].CalcPercentEarned();
            }
        }

        List<DailyAchievementSaveData> dailyLoadData = new List<DailyAchievementSaveData>();
        int tempCounter = 0;
        saveString = PlayerPrefs.GetString(DailyAcievementDataString, string.Empty);
        // We have daily data 
        if (saveString != string.Empty)
        {
            // Goals rolled this session take precedence, so the saved daily list is not read.
            if (_dailyAchievementFresh)
            {
                return;
            }
            dailyLoadData = JsonConvert.DeserializeObject<List<DailyAchievementSaveData>>(saveString);
            for (int i = 0; i < dailyLoadData.Count; i++)
            {
                bool match = false;
                DailyAchievementTemplates template = null;
                for (int j = 0; j < _dailyTypes.Count; j++)
                {
                    // A saved goal is kept only if a template's name equals the saved name plus
                    // asset name exactly. Renaming a template drops any goals saved under the old
                    // name.
                    if (_dailyTypes[j].AchievementName == (dailyLoadData[i].AchievementName + dailyLoadData[i].AssetName))
                    {
                        match = true;
                        template = (_dailyTypes[j]);
                        break;
                    }
                }

                if (match)
                {
                    Debug.Log("this " + dailyLoadData[i].Earned + " | " + dailyLoadData[i].AchievementCount);
                    // Type and asset come from the template, while goal, text, reward, count and
                    // earned flag come from the save. A saved roll therefore keeps its numbers
                    // even if the template's range changes.
                    DailyAchievementsList.Add(new AchievementObject(template.AchievementTypeDaily, template.AssetNameNeeded, dailyLoadData[i].AchievementCountGoal, dailyLoadData[i].AchievementName, dailyLoadData[i].AchievementDesc, PigeonValueType.REGULAR, dailyLoadData[i].Reward));
                    // tempCounter points at the row just added. This relies on the daily list
                    // starting empty, as it does when SetUp calls this method without having
                    // rolled.
                    DailyAchievementsList[tempCounter].CurrentCount = dailyLoadData[i].AchievementCount;
                    DailyAchievementsList[tempCounter].AchievementEarned = dailyLoadData[i].Earned;
                    DailyAchievementsList[tempCounter].CalcPercentEarned();
                    tempCounter++;

                }
            }
        }
        else // we dont have daily data yet cuz we havent been saved before
        {
            // The count check prevents a second roll when SetUp already rolled this session, which
            // would otherwise leave six goals.
            if (DailyAchievementsList.Count == 0)
            {
                GenerateRandomAchievements();
            }
        }
    }

    /// <summary>
    /// Blanks all three keys instead of deleting them. Empty strings read as no data, so the next
    /// SetUp rolls new daily goals and restores no saved progress. The bubble flags are not
    /// touched.
    /// </summary>
    public void ClearData()
    {
        PlayerPrefs.SetString(GenerationDateString, string.Empty);
        PlayerPrefs.SetString(AchievementDataString, string.Empty);
        PlayerPrefs.SetString(DailyAcievementDataString, string.Empty);
    }

    /// <summary>
    /// Switches between the daily and lifetime tabs and swaps the header and button labels. It then
    /// clears the bubble of the tab now shown.
    /// </summary>
    public void ToggleQuestsType()
    {
        _questType = !_questType;
        if (!_questType)
        {
            DailyQuestsScrollViewObj.SetActive(true);
            LifetimeQuestsScrollViewObj.SetActive(false);
            QuestsHeaderText.text = "DAILY QUESTS";
            // The button is labelled with the tab it will switch to.
            QuestsTypeButtonText.text = "LIFETIME QUESTS";
        }
        else
        {
            DailyQuestsScrollViewObj.SetActive(false);
            LifetimeQuestsScrollViewObj.SetActive(true);
            QuestsHeaderText.text = "LIFETIME QUESTS";
            QuestsTypeButtonText.text = "DAILY QUESTS";
        }
        TurnOffAppropriateNotification();
    }

    /// <summary>
    /// Reads _questType, so it must run after any toggle for the right bubble to be cleared.
    /// </summary>
    private void TurnOffAppropriateNotification()
    {
        if (!_questType) // currently showing daily quests
        {
            TurnOffDailyNotification();
        }
        else
        {
            TurnOffLifetimeNotification();
        }
    }

    private void TurnOffDailyNotification()
    {
        // A flag is cleared only when it exists and equals 1. The bubble is hidden in the same
        // step so the display matches the saved flag.
        if (PlayerPrefs.HasKey("DailyButtonState"))
        {
            if (PlayerPrefs.GetInt("DailyButtonState") == 1)
            {
                PlayerPrefs.SetInt("DailyButtonState", 0);
                DailyQuestNotificationBubble.enabled = false;
            }
        }
    }

    private void TurnOffLifetimeNotification()
    {
        // Same rule as the daily flag, applied to the lifetime bubble and its key.
        if (PlayerPrefs.HasKey("LifetimeButtonState"))
        {
            if (PlayerPrefs.GetInt("LifetimeButtonState") == 1)
            {
                PlayerPrefs.SetInt("LifetimeButtonState", 0);
                LifetimeQuestNotificationBubble.enabled = false;
            }
        }
    }
}
