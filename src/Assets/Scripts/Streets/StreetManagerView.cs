/*
 * Runs a single street scene as a singleton view: it lays out the street segments and the under
 * street, turns mouse drags into horizontal or vertical scrolling, and advances a turn-based
 * simulation from elapsed real minutes or from cheat increments. It also places catalogue items
 * into numbered slots, runs a photo mode that captures part of the rendered frame, and keeps two
 * capped currencies. All state is saved as JSON in PlayerPrefs, with photos in a file. Awake
 * builds the managers and then either loads a save or places three default items; Update polls
 * input and time each frame; LateUpdate captures a pending photo. Many placement methods share
 * _selectedSlotID and _selectedSlotItem, which callers must set before HandleItemCreation or
 * HandleProvisionCreationOnLoad reads them.
 */
using System;
using System.Collections.Generic;
using dranevel.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Street manager view.
/// </summary>
public class StreetManagerView : UIView
{
    /// <summary>
    /// Vars
    /// </summary>
    private const float _androidSizeMod = 1.3f;

    /// <summary>
    /// Vars.
    /// </summary>
    private const float _buildSizeMod = 0.3f;

    /// <summary>
    /// Vars.
    /// </summary>
    private const float _iphoneSizeMod = 1f;

    /// <summary>
    /// Vars.
    /// </summary>
    private int ShopIndex = 16;

    /// <summary>
    /// Vars.
    /// </summary>
    private int CartIndex = 8;

    /// <summary>
    /// Vars.
    /// </summary>
    private int TruckIndex = 0;

    /// <summary>
    /// Vars.
    /// </summary>
    private float _flashTime = 1f;

    /// <summary>
    /// Vars.
    /// </summary>
    private Color32 nightColor = new Color32(242, 244, 255, 255);

    /// <summary>
    /// Vars.
    /// </summary>
    private Color32 ssColor = new Color32(255, 198, 172, 255);

    /// <summary>
    /// Vars.
    /// </summary>
    private Color32 ClearWhite = new Color32(255, 255, 255, 0);

    /// <summary>
    /// Vars.
    /// </summary>
    private static Color32 ReplacableItemColor = new Color32(255, 255, 255, 170);

    /// <summary>
    /// Vars.
    /// </summary>
    private int cheatInc = 10;

    /// <summary>
    /// The drag information.
    /// </summary>
    public DragInformation DragInfo;
    
    /// <summary>
    /// The width of the android.
    /// </summary>
    public static float ANDROID_WIDTH = 1440f;

    /// <summary>
    /// The width of the iphone.
    /// </summary>
    public static float IPHONE_WIDTH = 1080f;

    /// <summary>
    /// The maximum amount of regular pigeons.
    /// </summary>
    public static int MAX_REGULAR_PIGEONS = 9999;

    /// <summary>
    /// The maximum amount of gold pigeons.
    /// </summary>
    public static int MAX_GOLD_PIGEONS = 999;

    /// <summary>
    /// The park price.
    /// </summary>
    public static int PARKPRICE = 50;

    /// <summary>
    /// The subway price.
    /// </summary>
    public static int SUBWAYPRICE = 50;

    /// <summary>
    /// The saved stats.
    /// </summary>
    private static string TIME_KEY = "TIME_KEY";

    /// <summary>
    /// The saved stats.
    /// </summary>
    private static string SAVED_STATS = "SAVED_STATS";

    /// <summary>
    /// The saved items.
    /// </summary>
    private static string SAVED_ITEMS = "SAVED_ITEMS";

    /// <summary>
    /// The saved store.
    /// </summary>
    private static string SAVED_ITEMSFILE = "SAVED_ITEMSFILE";

    /// <summary>
    /// The saved store.
    /// </summary>
    private static string SAVED_STORE = "SAVED_STORE";

    /// <summary>
    /// The saved people.
    /// </summary>
    private static string SAVED_PEOPLE = "SAVED_PEOPLE";

    /// <summary>
    /// The saved people.
    /// </summary>
    private static string SAVED_VISITLOG = "SAVED_VISITLOG";

    /// <summary>
    /// The saved people.
    /// </summary>
    private static string SAVED_FIRSTVISITLOG = "SAVED_FIRSTVISITLOG";

    /// <summary>
    /// The saved pigeons.
    /// </summary>
    private static string SAVED_PIGEONS = "SAVED_PIGEON";

    /// <summary>
    /// The saved pigeons.
    /// </summary>
    private static string SAVED_PICTURES = "PICTURE_FILE";

    /// <summary>
    /// The saved people.
    /// </summary>
    private static string SAVED_DATA = "SAVED_DATA";

    /// <summary>
    /// The saved pigeons.
    /// </summary>
    private static string SAVED_SETTINGS = "SAVED_SETTINGS";

    /// <summary>
    /// The transition time.
    /// </summary>
    private float _transitionTime = 0.5f;

    /// <summary>
    /// The transition variables.
    /// </summary>
    private bool _isXTransition;

    /// <summary>
    /// The transition variables.
    /// </summary>
    private bool _isInTransition;

    /// <summary>
    /// The transition variables.
    /// </summary>
    private GameObject _newStreetSegment;

    /// <summary>
    /// The transition variables.
    /// </summary>
    private Vector3 _curStreetPos = new Vector3();

    /// <summary>
    /// The transition variables.
    /// </summary>
    private Vector3 _newStreetPos = new Vector3();

    /// <summary>
    /// The transition variables.
    /// </summary>
    private Vector3 _newOffscreenPos = new Vector3();

    /// <summary>
    /// The transition variables.
    /// </summary>
    private float _transitionTimer;

    /// <summary>
    /// Street Segment vars.
    /// </summary>
    [Header("Street Segments")]
    public StreetSegmentElement CurrentStreetSegment;

    /// <summary>
    /// The street segments.
    /// </summary>
    public List<StreetSegmentElement> StreetSegments;

    /// <summary>
    /// The under street.
    /// </summary>
    public StreetSegmentElement UnderStreet;

    /// <summary>
    /// The under street transition.
    /// </summary>
    public RectTransform UnderStreetTransition0;

    /// <summary>
    /// The under street transition.
    /// </summary>
    public RectTransform UnderStreetTransition01;

    /// <summary>
    /// The backings for the upper street when a modal window happens.
    /// </summary>
    public GameObject UnderStreetBacking0;

    /// <summary>
    /// The backings for the upper street when a modal window happens.
    /// </summary>
    public GameObject UnderStreetBacking1;

    /// <summary>
    /// The is dragging.
    /// </summary>
    private bool _isDragging;

    /// <summary>
    /// The drag timer.
    /// </summary>
    private float _dragTimer;

    /// <summary>
    /// The drag start position.
    /// </summary>
    private Vector2 _dragStartPos = new Vector2();

    /// <summary>
    /// The dragged dist.
    /// </summary>
    private float _draggedDist;

    /// <summary>
    /// The drag multiplier.
    /// </summary>
    private float _dragStreetDist = 1.5f;

    /// <summary>
    /// The ground y modifier.
    /// </summary>
    private float _GroundYModifier;

    /// <summary>
    /// The drag array.
    /// </summary>
    private float[] _dragArray;

    /// <summary>
    /// The under street drag float.
    /// </summary>
    private float _underStreetDragFloat;

    /// <summary>
    /// Vars.
    /// </summary>
    private GameObject _draggedStreetSegment;

    /// <summary>
    /// Vars.
    /// </summary>
    private Vector3 _curStreetPosDrag = new Vector3();

    /// <summary>
    /// Vars.
    /// </summary>
    private Vector3 _newStreetPosDrag = new Vector3();

    /// <summary>
    /// Vars.
    /// </summary>
    private Vector3 _newOffscreenPosDrag = new Vector3();

    /// <summary>
    /// The tutorial object.
    /// </summary>
    public GameObject TutorialObj;

    /// <summary>
    /// The tutorial view.
    /// </summary>
    public TutorialViewController TutorialView;

    /// <summary>
    /// The tutorial bool.
    /// </summary>
    private bool TutorialBool;

    /// <summary>
    /// The left vec.
    /// </summary>
    private Vector2 LeftVec;

    /// <summary>
    /// The right vec.
    /// </summary>
    private Vector2 RightVec;

    /// <summary>
    /// The up vec.
    /// </summary>
    private Vector2 UpVec;

    /// <summary>
    /// The down vec.
    /// </summary>
    private Vector2 DownVec;

    /// <summary>
    /// Street UI objects.
    /// </summary>
    [Header("Street UI")]
    public GameObject CancelButtonObj;

    /// <summary>
    /// The is long click.
    /// </summary>
    [HideInInspector]
    public bool IsLongClick;

    /// <summary>
    /// Player stats file
    /// </summary>
    private PlayerStatsFile PlayerStats;

    /// <summary>
    /// The plot list.
    /// </summary>
    private List<GameObject> _plotList;

    /// <summary>
    /// The element sibling index.
    /// </summary>
    private List<int> _elementSiblingIndex;

    /// <summary>
    /// Camera variables
    /// </summary>
    [Header("Camera vars")]
    public GameObject CameraObj;

    /// <summary>
    /// The camera frame.
    /// </summary>
    public GameObject CameraFrame;

    /// <summary>
    /// The flash object.
    /// </summary>
    public Image FlashObj;
    
    /// <summary>
    /// The photo count notification.
    /// </summary>
    public UIFadeAwayFX PhotoCountNotification;
    
	/// <summary>
	/// The in camera mode.
	/// </summary>
	public bool _inCameraMode;

    /// <summary>
    /// Custom image list.
    /// </summary>
    [Header("Image list")]
    public List<Image> ObjImages;

    /// <summary>
    /// The replace alert object.
    /// </summary>
    public ReplaceConfirmationAlert ReplaceAlert;

    /// <summary>
    /// Plot objects
    /// </summary>
    [Header("Plot Objects")]
    public GameObject _largePlotObj;

    /// <summary>
    /// The small camera plot object.
    /// </summary>
    public GameObject _smallCameraPlotObj;

    /// <summary>
    /// The small plot object.
    /// </summary>
    public GameObject _smallPlotObj;

    /// <summary>
    /// Timing variables
    /// </summary>
    private bool _timeModeIsActive = false;

    /// <summary>
    /// Times the manager script.
    /// </summary>
    public TimeManager TimeManagerScript;

    /// <summary>
    /// The timer.
    /// </summary>
    private float _timer;

    /// <summary>
    /// The flash.
    /// </summary>
    private bool _flash;

    /// <summary>
    /// The flash timer.
    /// </summary>
    private float _flashTimer;

    /// <summary>
    /// The timer goal.
    /// </summary>
    private float _timerGoal = 1f;

    /// <summary>
    /// The temporary inc log.
    /// </summary>
    private int tempIncLog;

    /// <summary>
    /// Store objects
    /// </summary>
    public List<Item> StoreSlots;

    /// <summary>
    /// Bool Vars
    /// </summary>
    private bool _inputStarted;

    /// <summary>
    /// The input count.
    /// </summary>
    private float _inputCount;
    
    /// <summary>
    /// The input start position.
    /// </summary>
    private Vector3 _inputStartPos;

    /// <summary>
    /// The is toggled.
    /// </summary>
    private bool _placeMode;

    /// <summary>
    /// Provision numbers.
    /// </summary>
    ///
    private int _selectedSlotID;

    /// <summary>
    /// The selected slot item.
    /// </summary>
    private Item _selectedSlotItem;

    /// <summary>
    /// Single instance of his class.
    /// </summary>
    public static StreetManagerView Instance = null;

    /// <summary>
    /// Tweaked vars.
    /// </summary>
    private float _itemSizeMod;

    /// <summary>
    /// Manager vars
    /// </summary>
    private PersonManager _personManager;

    /// <summary>
    /// The item manager.
    /// </summary>
    public ItemManager ItemManager;

    /// <summary>
    /// The pigeon manager.
    /// </summary>
    private PigeonStreetView _pigeonManager;

    /// <summary>
    /// The street attractions list.
    /// </summary>
    ///
    public List<Attraction> StreetAttractionsList;
    /// <summary>
    /// The visit log list.
    /// </summary>
    public List<VisitLog> VisitLogList;

    /// <summary>
    /// The first visit log list.
    /// </summary>
    public List<FirstVisitLog> FirstVisitLogList;

    /// <summary>
    /// The object containers.
    /// </summary>
    [Header("BG Object Containers")]
    public GameObject Street0Container;

    /// <summary>
    /// The object containers.
    /// </summary>
    public GameObject Street1Container;

    /// <summary>
    /// The object containers.
    /// </summary>
    public GameObject Street2Container;

    /// <summary>
    /// Picture-related vars.
    /// </summary>
    private Vector2 _cameraFrame;

    /// <summary>
    /// Manager variables.
    /// </summary>
    private Vector2 _cameraPos;

    /// <summary>
    /// The camera half point.
    /// </summary>
    private Vector2 _cameraHalfPoint;

    /// <summary>
    /// The taking picture.
    /// </summary>
    private bool _takingPicture;

    /// <summary>
    /// The camera activated.
    /// </summary>
    private int _dogPictureID;

    /// <summary>
    /// The camera button list.
    /// </summary>
    private List<GameObject> _cameraButtonList;

    /// <summary>
    /// Flags for camera mode.
    /// </summary>
    private bool _cameraSetUp;

    /// <summary>
    /// The picture path.
    /// </summary>
    private string picPath;

    /// <summary>
    /// The building item list.
    /// </summary>
    private List<Item> _buildingItemList;

    /// <summary>
    /// Prefab-prefixed gameobjects to use as templates.
    /// </summary>
    private GameObject _activePersonPrefab;

    /// <summary>
    /// The diner layout prefab.
    /// </summary>
    private GameObject _dinerLayoutPrefab;

    /// <summary>
    /// The camera object prefab.
    /// </summary>
    private GameObject _cameraObjectPrefab;

    /// <summary>
    /// Cheat Objects.
    /// </summary>
    [Header("Cheat Objects")]
    public Text TurnsText;

    /// <summary>
    /// The turn increment text.
    /// </summary>
    public Text TurnIncrementText;

    /// <summary>
    /// The active increment text.
    /// </summary>
    public Text ActiveIncrementText;

    /// <summary>
    /// The increment panel.
    /// </summary>
    public GameObject IncrementPanel;

    /// <summary>
    /// The active panel.
    /// </summary>
    public GameObject ActivePanel;

    /// <summary>
    /// The cheat panel.
    /// </summary>
    public GameObject CheatPanel;

    /// <summary>
    /// Analytics handler.
    /// </summary>
    private AnalyticCard _playerAnalyticData;

    /// <summary>
    /// Vars.
    /// </summary>
    private Vector3 _sunStartPos;

    /// <summary>
    /// Vars.
    /// </summary>
    private float _savedActiveInc;

    /// <summary>
    /// Vars.
    /// </summary>
    private DateTime _lastSend;

    /// <summary>
    /// Cheat Modes.
    /// </summary>
    public bool CheatModeOn;

    /// <summary>
    /// The toggle count.
    /// </summary>
    private int _toggleCount;

    /// <summary>
    /// The toggle timer.
    /// </summary>
    private float _toggleTimer;

    /// <summary>
    /// Setup function called once on initialization.
    /// </summary>
    private void Awake()
    {
        // Used to resize elements of the scene.
        picPath = Application.persistentDataPath + "/PicFile.json";
        // Item sprites are sized from the Android modifier scaled by the real screen width against
        // the 1440 reference. On a 1080-wide screen this gives 1.3 * 1080 / 1440 = 0.975, the
        // factor later applied to each placed item's sprite size.
        _itemSizeMod = _androidSizeMod;
        _itemSizeMod *= Screen.width / ANDROID_WIDTH;

        // DragInfo starts with no direction and zero travel; HandleInputCount rewrites both fields
        // on every frame while the pointer is held.
        DragInfo = new DragInformation(TransitionDirection.EMPTY, 0f);
        LeftVec = new Vector2(-Screen.width, 0f);
        RightVec = new Vector2(Screen.width, 0f);
        UpVec = new Vector2(0f, Screen.height);
        DownVec = new Vector2(0f, -Screen.height);

        Vector3 tempPos;

        // The transition strip's height is the vertical gap used by HandleDrag and HandleFlip to
        // keep the upper street, the strips and the under street stacked without overlap.
        _GroundYModifier = UnderStreetTransition0.rect.height;
        Debug.Log("set Ground Modifier to " + _GroundYModifier);

        // Resetting "Street 0" back to default value.
        tempPos = UnderStreetTransition0.transform.localPosition;
        // Both transition strips are lowered by one strip height and given the same position. The
        // second strip also takes the first strip's x here; HandleDrag later realigns each strip's
        // x to its own segment.
        tempPos.y -= _GroundYModifier;
        UnderStreetTransition0.transform.localPosition = tempPos;
        UnderStreetTransition01.transform.localPosition = tempPos;
        
        // Moving under street to the default transition position.
        tempPos = UnderStreet.transform.localPosition;
        // The under street starts one full screen plus one strip below its authored place. With a
        // 1920-high screen and a 200-high strip it drops by 2120, which is the resting position
        // HandleDrag scrolls up from.
        tempPos.y -= Screen.height + _GroundYModifier;
        UnderStreet.transform.localPosition = tempPos;

        // Moving the street segments to the right place.
        for(int i = 0; i < StreetSegments.Count; i++)
        {
            tempPos = StreetSegments[i].transform.localPosition;
            // Segments are laid out right to left, one screen width apart. With width 1080,
            // segment 0 sits at x = 540, segment 1 at -540 and segment 2 at -1620, so segment 0 is
            // the one on screen at start.
            tempPos.x = -1f * ((Screen.width * i) - (Screen.width / 2));
            StreetSegments[i].transform.localPosition = tempPos;
        }

        // These caches hold each segment's x and the under street's y at the start of a drag.
        // HandleDrag adds the pointer offset to them, and they are refreshed on release and
        // whenever the drag axis changes.
        _dragArray = new float[StreetSegments.Count];
        _underStreetDragFloat = UnderStreet.transform.localPosition.y;
        for(int i = 0; i < StreetSegments.Count;i++)
        {
            _dragArray[i] = StreetSegments[i].transform.localPosition.x;
        }

        // Various component setup.
        for(int i = 0; i < Elements.Count; i++)
        {
            // Each slot learns its own position in Elements, and that index is the slot ID shared
            // with ItemManager, which is sized to Elements.Count below. Every element must be a
            // StreetSlotElement or the cast throws.
            StreetSlotElement temp = (StreetSlotElement)Elements[i];
            temp.SlotIndex = i;
            Elements[i] = temp;
        }

        _plotList = new List<GameObject>(); 
        _cameraButtonList = new List<GameObject>();

        // Provisional stats for a first run: real time on and night. LoadData replaces this whole
        // object when a save exists, which is why TimeManager is initialised a second time after
        // loading.
        PlayerStats = new PlayerStatsFile();
        _timeModeIsActive = false;
        PlayerStats.IsRealTime = true;
        PlayerStats.Time = DayTime.NIGHT;

        // The TimeManager component must sit on this same GameObject; it is first bound to the
        // provisional stats object.
        TimeManagerScript = GetComponent<TimeManager>();
        TimeManagerScript.Init(PlayerStats);

        _playerAnalyticData = new AnalyticCard();

        // Saving this manager instance as singleton.
        Instance = this;
        // The pigeon view is looked up by its view name in the UI controller; the person and item
        // managers are plain objects created here.
        _pigeonManager = UIViewController.Instance.GetUIView("PigeonStreetView").GetComponent<PigeonStreetView>();
        _pigeonManager.Init();
        _personManager = new PersonManager();
        _personManager.Init();
        ItemManager = new ItemManager();
        ItemManager.Init(Elements.Count);

        StreetAttractionsList = new List<Attraction>();
        VisitLogList = new List<VisitLog>();
        FirstVisitLogList = new List<FirstVisitLog>();

        // Prefabs being handled.
        _activePersonPrefab = Resources.Load<GameObject>("Prefabs/ActivePerson");
        _dinerLayoutPrefab = Resources.Load<GameObject>("Prefabs/Layouts/DinerLayout");
        _cameraObjectPrefab = Resources.Load<GameObject>("Prefabs/UIFX/CameraButton");

        // The camera frame's full size sets the capture rectangle in TakeCameraPicture, and its
        // half size clamps the viewfinder in MoveCameraObject so the frame stays on screen.
        _cameraFrame = new Vector2(CameraFrame.GetComponent<RectTransform>().rect.width, CameraFrame.GetComponent<RectTransform>().rect.height);
        _cameraHalfPoint = new Vector2(CameraFrame.GetComponent<RectTransform>().rect.width / 2, CameraFrame.GetComponent<RectTransform>().rect.height / 2);
        PictureManager.Instance.InitPictureManager(_cameraFrame);
        _elementSiblingIndex = new List<int>();

        // Determine if there is something to load.
        if(PlayerPrefs.GetString(SAVED_STATS, string.Empty) != string.Empty)
        {
            // A non-empty saved stats string marks an existing save; only then is anything read
            // back from PlayerPrefs or the photo file.
            LoadData();
        }
        // Setup default scene if no data exists.
        else
        {
            // A first run fills the truck, cart and shop slots with three named catalogue items.
            // Each block sets the shared slot and item fields before HandleItemCreation(true)
            // reads them, and that call also marks the item owned, activates the slot and saves.
            _selectedSlotID = TruckIndex;
            _selectedSlotItem = ItemManager.GetItemByName("Treat Truck");
            HandleItemCreation(true);

            _selectedSlotID = CartIndex;
            _selectedSlotItem = ItemManager.GetItemByName("The Stand");
            HandleItemCreation(true);

            _selectedSlotID = ShopIndex;
            _selectedSlotItem = ItemManager.GetItemByName("Subway Stand");
            HandleItemCreation(true);
        }

        _buildingItemList = new List<Item>();

        // Load the time for gameplay depending on settings.
        TimeManagerScript.Init(PlayerStats);
        // In real-time mode this catches up on the whole minutes passed since the stored timestamp
        // before the first frame.
        if(PlayerStats.IsRealTime)
        {
            UpdateScene(0);
            TimeManagerScript.UpdateTime();
        }

        // Display the state of the cared-for system.
        TurnsText.text = PlayerStats.TurnCount.ToString();
        // Panel visibility follows the time mode; in real-time mode both cheat panels stay hidden.
        SetUpCheatPanels();

        if(!CheatModeOn)
        {
            // Without cheat mode the cheat button is looked up by name and removed from the scene.
            Destroy(GameObject.Find("CheatButton"));
        }

        // Until the tutorial is completed, its object stays active and receives the loaded stats;
        // afterwards the tutorial is cleaned up and its object destroyed.
        if(!PlayerStats.TutorialCompleted)
        {
            TutorialObj.SetActive(true);
            TutorialView.SetPlayerstats(PlayerStats);
        }
        else
        {
            TutorialView.CleanUpTutorial();
            Destroy(TutorialObj);
        }
        // Tinting and audio use PlayerStats only after loading, so they see the saved time of day
        // and audio settings rather than the provisional defaults.
        UpdateImageColors(PlayerStats.Time);
        AudioManager.Instance.Init(PlayerStats);
    }

    /// <summary>
    /// Update called once every frame
    /// </summary>
    private void Update()
    {
        // Handle flash FX.
        if(_flash)
        {
            // Smoothstep easing of the elapsed fraction: t = 0.25 becomes 0.0625 * 2.5 = 0.156 and
            // t = 0.5 stays 0.5, so the flash fades slowly at first, fastest in the middle, and
            // slowly at the end.
            float t = _flashTimer / _flashTime;
            t = t * t * (3f - (2f * t));
            FlashObj.color = Color.Lerp(Color.white, ClearWhite, t);
            _flashTimer += Time.deltaTime;
            // After _flashTime (1 second) the fade stops, leaving the overlay at its last, nearly
            // transparent colour.
            if(_flashTimer > _flashTime)
            {
                _flash = false;
            }
        }
        
        // Cheat for getting achievements.
        if (CheatModeOn && Input.GetKeyDown(KeyCode.A))
        {
            AchievementsView.Instance.TESTACHIEVEMENT();
        }

        // Timers activated from triple clicking.
        if(_toggleCount > 0)
        {
            // The click window runs only while clicks are counted. ToggleCheatMenu zeroes the
            // timer on each click, so clicks must come less than a second apart to keep adding up.
            _toggleTimer += Time.deltaTime;
        }

        // Resetting the timer.
        if(_toggleTimer > 1)
        {
            // One second with no click clears the count.
            _toggleCount = 0;
            _toggleTimer = 0f;
        }

        // Input is polled before the time update, so DragInfo and IsLongClick reflect this frame
        // for any later code.
        HandleInputCount();
        TimeManagerScript.UpdateTime();
        if(_timeModeIsActive && !PlayerStats.IsRealTime)
        {
            // Auto mode with simulated time: one forced turn each time the timer passes
            // _timerGoal. With a goal of 1 second that is about one turn per second, and
            // forcedTurns = 1 overrides cheatInc.
            _timer += Time.deltaTime;
            if(_timer > _timerGoal)
            {
                UpdateScene(1);
                _timer = 0f;
            }
        }
        else if(!_timeModeIsActive && !PlayerStats.IsRealTime)
        {
            // Manual simulated mode: pressing E runs UpdateScene(0), which advances cheatInc
            // turns.
            if(Input.GetKeyDown(KeyCode.E))
            {
                UpdateScene(0);
            }
        }

        if(CheatModeOn && Input.GetKeyDown(KeyCode.M))
        {
            // Cheat key M wipes every saved preference and reloads the scene.
            ResetData();
        }

        if(CheatModeOn && Input.GetKeyDown(KeyCode.D))
        {
            HandleAnalytics();
        }
        
        if(CheatModeOn && Input.GetKeyDown(KeyCode.S))
        {
            // Cheat key S saves immediately.
            SaveData("Key Command");
        }
        
        if (CheatModeOn && Input.GetKey(KeyCode.V))
        {
            // Held V adds 10 regular pigeons on every frame, written straight to the stats and so
            // outside the MAX_REGULAR_PIGEONS check that AddToPigeonWallet applies; held B does
            // the same for gold.
            PlayerStats.Regular_Wealth += 10;
        }      
        
        if (CheatModeOn && Input.GetKey(KeyCode.B))
        {
            PlayerStats.Gold_wealth += 10;
        }

        if (CheatModeOn && Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Cheat keys 0 and 9 force 240 or 480 turns in one call, whatever the time mode.
            UpdateScene(240);
        }
        if (CheatModeOn && Input.GetKeyDown(KeyCode.Alpha9))
        {
            UpdateScene(480);
        }

    }

    /// <summary>
    /// LateUpdate is called once every frame, if the Behaviour is enabled.
    /// </summary>
    private void LateUpdate()
    {
        // DeactivateCamera sets this flag after hiding the viewfinder, and the capture runs here,
        // after that frame's Update.
        if (_takingPicture)
        {
            TakeCameraPicture();
        }
        // The three background containers are moved to the front of the sibling order every frame.
        // Because Street2Container is moved last, it ends up first and is drawn beneath the other
        // two.
        SetBGObjectsAsFirstSiblings();
    }

    /// <summary>
    /// Handles the input count.
    /// </summary>
    private void HandleInputCount()
    {
        // A press records its start point twice: _inputStartPos is used for swipe classification,
        // while _dragStartPos is rebased by HandleDrag whenever the drag axis changes.
        if (Input.GetMouseButtonDown(0))
        {
            _inputStarted = true;
            _inputStartPos = Input.mousePosition;
            _dragStartPos.x = Input.mousePosition.x;
            _dragStartPos.y = Input.mousePosition.y;
        }

        // On release the drag baselines are refreshed to the current positions, so the next drag
        // continues from where the street stopped instead of snapping back.
        if(Input.GetMouseButtonUp(0))
        {
            _inputCount = 0;
            _inputStarted = false;
            _underStreetDragFloat = UnderStreet.transform.localPosition.y;
            for (int i = 0; i < StreetSegments.Count; i++)
            {
                _dragArray[i] = StreetSegments[i].transform.localPosition.x;
            }
        }

        // The larger displacement decides the axis, and a tie counts as vertical. Moving the
        // pointer left is labelled RIGHT. Example: start (500,500), now (300,520) gives |dy| = 20
        // < |dx| = 200, so the drag is horizontal and RIGHT, with percentage ≈ 201 / Screen.width.
        if(_inputStarted && Math.Abs(_inputStartPos.y - Input.mousePosition.y) < Math.Abs(_inputStartPos.x - Input.mousePosition.x))
        {
            if(_inputStartPos.x > Input.mousePosition.x)
            {
                // The percentage is the straight-line distance, including the minor axis, divided
                // by the screen dimension of the chosen axis.
                DragInfo.ScreenPercentage = Vector3.Distance(_inputStartPos, Input.mousePosition) / Screen.width;
                DragInfo.CurrentDirection = TransitionDirection.RIGHT;
            }
            else
            {
                DragInfo.ScreenPercentage = Vector3.Distance(_inputStartPos, Input.mousePosition) / Screen.width;
                DragInfo.CurrentDirection = TransitionDirection.LEFT;
            }
        }
        else if(_inputStarted)
        {
            // Vertical drags are labelled the same inverted way: pointer moving down gives UP, and
            // the fraction is taken of the screen height.
            if(_inputStartPos.y > Input.mousePosition.y)
            {
                DragInfo.ScreenPercentage = Vector3.Distance(_inputStartPos, Input.mousePosition) / Screen.height;
                DragInfo.CurrentDirection = TransitionDirection.UP;
            }
            else
            {
                DragInfo.ScreenPercentage = Vector3.Distance(_inputStartPos, Input.mousePosition) / Screen.height;
                DragInfo.CurrentDirection = TransitionDirection.DOWN;
            }
        }
        else
        {
            // With no press active the travel drops to zero, but the last direction is left in
            // place.
            DragInfo.ScreenPercentage = 0;
        }
        
        if(_inputStarted)
        {
            // A hold counts as long after 0.35 seconds. IsLongClick is only rewritten while input
            // is held, so after release it keeps the value from the last held frame until the next
            // press resets the counter and sets it false.
            _inputCount += Time.deltaTime; 
            if(_inputCount > .35f)
            {
                IsLongClick = true;
            }
            else
            {
                IsLongClick = false;
            }
        }
    }

    /// <summary>
    /// Updates the scene.
    /// </summary>
    /// <param name="forcedTurns">Turns to run instead of the time passed, if above zero.</param>
    public void UpdateScene(int forcedTurns = 0)
    {
        // Handling the logic of how much time has passed between the two scenarios.
        int timePassed;
		// Simulated time advances cheatInc turns per call and adds them to a running tally.
		if (!PlayerStats.IsRealTime)
		{
			timePassed = cheatInc;
            tempIncLog += timePassed;
        }
        else
        {
            if(PlayerPrefs.GetString(TIME_KEY) != string.Empty)
            {
                // Real time counts the whole minutes since the invariant-culture UTC stamp. Saved
                // at 10:00:00 and read at 10:02:59 gives 2.98 minutes, cast down to 2 turns; the
                // stamp is then rewritten to now, so the 59 extra seconds are not carried forward.
                timePassed = (int)(DateTime.UtcNow - Convert.ToDateTime(PlayerPrefs.GetString(TIME_KEY), System.Globalization.CultureInfo.InvariantCulture)).TotalMinutes;
            }
            else
            {
                // With no stamp yet, as on a first run, no turns pass.
                timePassed = 0;
            }
        }

        // A positive forcedTurns replaces both computed counts; zero or negative keeps them.
        if(forcedTurns > 0)
        {
            timePassed = forcedTurns;
        }

        // Handling the rest of turn logic.
		for (int i = 0; i < timePassed; i++)
		{
			// Each turn runs in this order: items tick, people check their needs against the time
			// of day and the active provision count, the background updates, and the turn counter
			// rises.
			ItemManager.UpdateActiveItems();
			_personManager.CheckNeeds(PlayerStats.Time, ItemManager.IsProvActive());
			TimeManagerScript.HandleBGUpdates();
			PlayerStats.TurnCount++;

			// Handle package thingies
			if (DateTime.UtcNow.Date != PlayerStats.PackageTime.Date)
			{
				// Package rolls happen only on a UTC date other than the last package date, and
				// only during morning, day, dawn or dusk. Random.Range(0, 100) on ints returns 0
				// to 99, so the roll hits 1 with a 1% chance per turn.
				if (PlayerStats.Time == DayTime.MORNING || PlayerStats.Time == DayTime.DAY || PlayerStats.Time == DayTime.DAWN || PlayerStats.Time == DayTime.DUSK)
				{
					// Add chance to also have heads up package.
					if (UnityEngine.Random.Range(0, 100) == 1)
					{
						// Recording today's date stops any further package rolls until the UTC
						// date changes; analytics are sent at the same moment.
						PlayerStats.PackageReady = true;
						PlayerStats.PackageTime = DateTime.UtcNow.Date;
						HandleAnalytics();
					}
				}
			}
		}

		// Number management and book keeping.
		TurnsText.text = PlayerStats.TurnCount.ToString();
		// The save and the new timestamp are written even when zero turns passed, so the next
		// real-time count starts from this call.
		SaveData("UpdateScene");
		PlayerPrefs.SetString(TIME_KEY, DateTime.UtcNow.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }


	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="isPaused">Is paused.</param>
	private void OnApplicationPause(bool isPaused)
	{
		// On pause, provision notifications are sent only if the item manager reports more than
		// zero active provisions; on resume the scene catches up through UpdateScene(0).
		if (isPaused)
		{
			if (ItemManager.IsProvActive() > 0)
			{
				ItemManager.SendNotificationsForProvisions();
			}
		}
		else
		{
			UpdateScene(0);
		}
	}

    /// <summary>
    /// Handles the streeet movements when dragged.
    /// </summary>
    /// <param name="isLowerStreet">If set to <c>true</c> is lower street.</param>
    public void HandleDrag(bool isLowerStreet)
    {
        Vector3 tempPos;
        // Drags do nothing in camera mode or while pigeons are flying; the transition strips are
        // still realigned at the end.
        if (!_inCameraMode && !_pigeonManager.ArePigeonsFlying())
        {
            // Vertical scrolling needs subway access and a drag that is more vertical than
            // horizontal, measured from _dragStartPos.
            if (PlayerStats.SubwayAccess && (Math.Abs(Input.mousePosition.x - _dragStartPos.x) < Math.Abs(Input.mousePosition.y - _dragStartPos.y)))
            {
                // When the axis switches from horizontal to vertical, the start point and caches
                // are rebased to the current positions so the street does not jump by the distance
                // already dragged sideways.
                if (_isXTransition)
                {
                    _isXTransition = false;
                    _dragStartPos.x = Input.mousePosition.x;
                    _dragStartPos.y = Input.mousePosition.y;
                    _underStreetDragFloat = UnderStreet.transform.localPosition.y;
                    for (int i = 0; i < StreetSegments.Count; i++)
                    {
                        _dragArray[i] = StreetSegments[i].transform.localPosition.x;
                    }
                }
                tempPos = UnderStreet.transform.localPosition;
                // The target value is the cached under-street y plus the strip height plus the
                // pointer's vertical travel. At the Awake rest position (authored y 0) this is
                // -Screen.height plus the travel, so dragging up from rest raises it.
                tempPos.y = _underStreetDragFloat + _GroundYModifier;
                tempPos.y += (Input.mousePosition.y - _dragStartPos.y);

                // The open range runs from -Screen.height (upper street fully shown) to
                // _GroundYModifier (under street fully shown); exactly at either bound none of the
                // three branches moves anything.
                if (tempPos.y > (-Screen.height) && tempPos.y < (_GroundYModifier))
                {

                    // From the target value t, the segments go to t + H, the under street to t -
                    // G, and both strips to t + G/2. With H = 1920, G = 200 and t = -1820 this
                    // gives segments 100, under street -2020 and strips 0, keeping their spacing
                    // fixed.
                    tempPos.y += Screen.height;
                    tempPos.x = StreetSegments[0].transform.localPosition.x;
                    StreetSegments[0].transform.localPosition = tempPos;
                    tempPos.x = StreetSegments[1].transform.localPosition.x;
                    StreetSegments[1].transform.localPosition = tempPos;
                    tempPos.y -= Screen.height;
                    tempPos.y -= _GroundYModifier;
                    tempPos.x = UnderStreet.transform.localPosition.x;
                    UnderStreet.transform.localPosition = tempPos;
                    tempPos.y += Screen.height;
                    tempPos.y += _GroundYModifier/2;
                    UnderStreetTransition0.transform.localPosition = tempPos;
                    tempPos.x = UnderStreetTransition01.transform.localPosition.x;
                    tempPos.z = UnderStreetTransition01.transform.localPosition.z;
                    UnderStreetTransition01.transform.localPosition = tempPos;

                }
                else if (tempPos.y < (-Screen.height))
                {
                    // Below the range the value is clamped to -H, which puts the segments at 0,
                    // the under street at -H - G and the strips at -G/2, the same as the starting
                    // layout.
                    tempPos.y = -Screen.height;
                    tempPos.y += Screen.height;
                    tempPos.x = StreetSegments[0].transform.localPosition.x;
                    StreetSegments[0].transform.localPosition = tempPos;
                    tempPos.x = StreetSegments[1].transform.localPosition.x;
                    StreetSegments[1].transform.localPosition = tempPos;
                    tempPos.y -= Screen.height;
                    tempPos.y -= _GroundYModifier;
                    tempPos.x = UnderStreet.transform.localPosition.x;
                    UnderStreet.transform.localPosition = tempPos;
                    tempPos.y += Screen.height;
                    tempPos.y += _GroundYModifier / 2;
                    UnderStreetTransition0.transform.localPosition = tempPos;
                    tempPos.x = UnderStreetTransition01.transform.localPosition.x;
                    tempPos.z = UnderStreetTransition01.transform.localPosition.z;
                    UnderStreetTransition01.transform.localPosition = tempPos;

                } else if (tempPos.y > (_GroundYModifier))
                {

                    // Above the range the value is clamped to G, which puts the under street at y
                    // 0 on screen and the segments at H + G, the same layout HandleFlip(false)
                    // produces.
                    tempPos.y = _GroundYModifier;
                    tempPos.y += Screen.height;
                    tempPos.x = StreetSegments[0].transform.localPosition.x;
                    StreetSegments[0].transform.localPosition = tempPos;
                    tempPos.x = StreetSegments[1].transform.localPosition.x;
                    StreetSegments[1].transform.localPosition = tempPos;
                    tempPos.y -= Screen.height;
                    tempPos.y -= _GroundYModifier;
                    tempPos.x = UnderStreet.transform.localPosition.x;
                    UnderStreet.transform.localPosition = tempPos;
                    tempPos.y += Screen.height;
                    tempPos.y += _GroundYModifier / 2;
                    UnderStreetTransition0.transform.localPosition = tempPos;
                    tempPos.x = UnderStreetTransition01.transform.localPosition.x;
                    tempPos.z = UnderStreetTransition01.transform.localPosition.z;
                    UnderStreetTransition01.transform.localPosition = tempPos;
                }


            }
            else if (PlayerStats.ParkAccess && (!isLowerStreet))
            {
                // Sideways scrolling is allowed only while the under street is more than one
                // screen below, meaning the upper street is in view. With H = 1920, y = -2120
                // gives -1.10 and passes, while y = -1000 gives -0.52 and blocks it.
                if (UnderStreet.transform.localPosition.y / Screen.height < -1)
                {
                    // When the axis switches from vertical to horizontal, the baselines are
                    // refreshed so the sideways offset counts from this frame.
                    if(!_isXTransition)
                    {
                        _isXTransition = true;
                        _dragStartPos.x = Input.mousePosition.x;
                        _dragStartPos.y = Input.mousePosition.y;
                        _underStreetDragFloat = UnderStreet.transform.localPosition.y;
                        for (int i = 0; i < StreetSegments.Count; i++)
                        {
                            _dragArray[i] = StreetSegments[i].transform.localPosition.x;
                        }
                    }

                    // Each segment's proposed x is its cached x plus the pointer's horizontal
                    // travel; the bounds below are checked against segments 0 and 1 only.
                    for(int i = 0; i < StreetSegments.Count; i++)
                    {
                        tempPos = StreetSegments[i].transform.localPosition;
                        tempPos.x = _dragArray[i];
                        tempPos.x += (Input.mousePosition.x - _dragStartPos.x);

                        // Free movement is allowed while segment 0 stays right of centre and
                        // segment 1 stays left of it. With W = 1080 and the start layout (540,
                        // -540), a travel of +300 gives 840 and -240 and moves; a travel of -10
                        // gives 530 and falls to the clamp branch.
                        if(_dragArray[0] + (Input.mousePosition.x - _dragStartPos.x) > (Screen.width / 2f) && _dragArray[1] + (Input.mousePosition.x - _dragStartPos.x) < (Screen.width / 2f))
                        {
                            StreetSegments[i].transform.localPosition = tempPos;
                        }
                        else if(_dragArray[0] + (Input.mousePosition.x - _dragStartPos.x) < (Screen.width / 2f))
                        {
                            // Dragging past the starting end: if segment 0 is currently right of
                            // centre, it snaps to x = W/2 and every later segment goes back to the
                            // Awake layout -(jW - W/2), with the caches updated so further travel
                            // counts from there.
                            float temp = (Screen.width / 2f) - StreetSegments[0].transform.localPosition.x;
                            if (temp < 0)
                            {
                                if (i == 0)
                                {
                                    tempPos = StreetSegments[i].transform.localPosition;
                                    tempPos.x = _dragArray[i];
                                    temp = (Screen.width / 2f) - _dragArray[i];
                                    tempPos.x += temp;
                                    StreetSegments[i].transform.localPosition = tempPos;
                                    _dragArray[i] = StreetSegments[i].transform.localPosition.x;
                                }
                                // With W = 1080 the re-laid segments land at -540, -1620 and so
                                // on, exactly as set in Awake.
                                for(int j = 1; j < StreetSegments.Count; j++)
                                {
                                    tempPos = StreetSegments[j].transform.localPosition;
                                    tempPos.x = -1 * ((j * Screen.width) - (Screen.width / 2));
                                    StreetSegments[j].transform.localPosition = tempPos;
                                    _dragArray[j] = StreetSegments[j].transform.localPosition.x;
                                }
                            }
                        }
                        else if (_dragArray[1] + (Input.mousePosition.x - _dragStartPos.x) >= (Screen.width / 2f))
                        {
                            // Dragging past the far end: if segment 1 would reach the centre while
                            // it is still left of it, the layout snaps so the last segment is
                            // centred.
                            float temp = (Screen.width / 2f) - StreetSegments[1].transform.localPosition.x;
                            if (temp > 0)
                            {
                                if (i == (StreetSegments.Count - 1))
                                {
                                    tempPos = StreetSegments[i].transform.localPosition;
                                    tempPos.x = _dragArray[i];
                                    temp = (Screen.width / 2f) - _dragArray[i];
                                    tempPos.x += temp;
                                    StreetSegments[i].transform.localPosition = tempPos;
                                    _dragArray[i] = StreetSegments[i].transform.localPosition.x;
                                }
                                // For j below the last index, x = (Count - 1 - j) * W + W/2; the
                                // last segment gets W/2. With two segments and W = 1080 this gives
                                // segment 0 at 1620 and segment 1 at 540, the same layout
                                // HandleFlip(true) sets.
                                for(int j = 0; j < StreetSegments.Count; j++)
                                {
                                    int k = StreetSegments.Count - 1 - j;
                                    if (j == (StreetSegments.Count - 1))
                                    {
                                        tempPos = StreetSegments[j].transform.localPosition;
                                        tempPos.x = (Screen.width / 2f);
                                        StreetSegments[j].transform.localPosition = tempPos;
                                        _dragArray[j] = StreetSegments[j].transform.localPosition.x;
                                    }
                                    else
                                    {
                                        tempPos = StreetSegments[j].transform.localPosition;
                                        tempPos.x = (k * Screen.width) + (Screen.width / 2);
                                        StreetSegments[j].transform.localPosition = tempPos;
                                        _dragArray[j] = StreetSegments[j].transform.localPosition.x;
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }


        // The strips follow the x of segments 0 and 1 on every call, so each ground strip stays
        // under its segment during sideways scrolling.
        tempPos = UnderStreetTransition0.transform.localPosition;
        tempPos.x = StreetSegments[0].transform.localPosition.x;
        UnderStreetTransition0.transform.localPosition = tempPos;
        tempPos = UnderStreetTransition01.transform.localPosition;
        tempPos.x = StreetSegments[1].transform.localPosition.x;
        UnderStreetTransition01.transform.localPosition = tempPos;
    }

    /// <summary>
    /// Flips the scenery to better account for new segments.
    /// </summary>
    /// <param name="toPark">If set to <c>true</c> to park.</param>
    public void HandleFlip(bool toPark)
    {
        Vector3 temp;
        // Park view: the vector starts from zero, so the segments sit at y 0 with segment 0 at
        // 1.5W and segment 1 at W/2. With W = 1080 that is 1620 and 540, which puts segment 1 on
        // screen.
        if (toPark)
        {

            temp = Vector3.zero;
            temp.x = StreetSegments[(0)].transform.localPosition.x;
            temp.x = -1 * ((Screen.width * 0) - (Screen.width * 1.5f));
            StreetSegments[(0)].transform.localPosition = temp;
            temp.x = StreetSegments[(1)].transform.localPosition.x;
            temp.x = -1 * ((Screen.width - (Screen.width * 1.5f)));
            StreetSegments[(1)].transform.localPosition = temp;
            // Starting from y 0, the under street goes to -H - G and the first strip to -G/2, the
            // resting vertical layout from Awake. The strip also takes the under street's x until
            // the next HandleDrag realigns it.
            temp.y -= Screen.height;
            temp.y -= _GroundYModifier;
            temp.x = UnderStreet.transform.localPosition.x;
            UnderStreet.transform.localPosition = temp;
            temp.y += Screen.height;
            temp.y += _GroundYModifier / 2;
            UnderStreetTransition0.transform.localPosition = temp;

        }
        else
        {
            // Subway view: the segments go to G + H, the under street to 0 and the first strip to
            // H + G/2. With H = 1920 and G = 200 that is 2120, 0 and 2020, matching HandleDrag's
            // upper clamp, so the under street is shown.
            temp = UnderStreet.transform.localPosition;
            temp.y = _GroundYModifier;
            temp.y += Screen.height;
            temp.x = StreetSegments[0].transform.localPosition.x;
            StreetSegments[0].transform.localPosition = temp;
            temp.x = StreetSegments[1].transform.localPosition.x;
            StreetSegments[1].transform.localPosition = temp;
            temp.y -= Screen.height;
            temp.y -= _GroundYModifier;
            temp.x = UnderStreet.transform.localPosition.x;
            UnderStreet.transform.localPosition = temp;
            temp.y += Screen.height;
            temp.y += _GroundYModifier / 2;
            UnderStreetTransition0.transform.localPosition = temp;
        }
    }

    /// <summary>
    /// Sets up the camera view.
    /// </summary>
    public void SetUpCameraView()
    {
        // Each call adds a new tap target for every person with a live object; the cancel-button
        // setup runs only on the first call after a reset.
        List<ActivePerson> personList = _personManager.GetActivePersonList();
        GameObject newButton;

        // Cancel buttons are turned on and pushed to the back of their street, so they catch taps
        // that land on no person or camera button.
        if(!_cameraSetUp)
        {
            for(int i = 0; i < StreetSegments.Count; i++)
            {
                StreetSegments[i].PageCancelButton.SetActive(true);
                StreetSegments[i].PageCancelButton.transform.SetAsFirstSibling();
            }
            UnderStreet.PageCancelButton.SetActive(true);
            UnderStreet.PageCancelButton.transform.SetAsFirstSibling();
            _cameraSetUp = true;
        }

        // Shows little tappable buttons underneath the participant to activate the camera function.
        for(int i = 0; i < personList.Count; i++)
        {
            if(personList[i].PersonObj)
            {
                // The button is spawned under the person to take its position, then moved to the
                // person's parent with world position kept, so it does not move or scale with the
                // person object afterwards.
                newButton = Instantiate(_smallCameraPlotObj, Vector3.zero, Quaternion.identity, personList[i].PersonObj.transform);

                newButton.transform.position = personList[i].PersonObj.transform.position;
                newButton.transform.SetParent(personList[i].PersonObj.transform.parent);
                newButton.transform.SetAsFirstSibling();
                // The index and position are copied into per-iteration locals, so each lambda
                // keeps its own person rather than the last loop value.
                int index = personList[i].PersonIndex;
                Vector3 pos = newButton.transform.localPosition;
                // The button is lowered by one fourteenth of the screen height (about 137 units on
                // a 1920-high screen), sent behind its siblings and shrunk to 20% scale.
                pos.y -= Screen.height / 14f;
                newButton.transform.localPosition = pos;
                Vector2 tempVec = new Vector2(newButton.transform.position.x, newButton.transform.position.y);
                // Tapping either the small button or the person itself opens the camera for that
                // person's index.
                newButton.GetComponent<Button>().onClick.AddListener(() => { ActivateCameraMode(index, tempVec); });
                personList[i].PersonObj.GetComponent<Button>().onClick.AddListener(() => { ActivateCameraMode(index, tempVec); });
                Vector3 temp = newButton.transform.localScale;
                temp *= .2f;
                newButton.transform.localScale = temp;
                newButton.GetComponent<UICameraSlotPulseFX>().SetupPulse();
                _cameraButtonList.Add(newButton);
            }
            else
            {
                Debug.Log("this problem");
            }
        }

        // While a subject is being picked, the main UI view is hidden.
        if (_cameraSetUp)
        {
            UIViewController.DeactivateUIView("UIView");
        }
    }

    /// <summary>
    /// Deactivates the camera set up.
    /// </summary>
	public void DeactivateCameraSetUp()
    {
        List<ActivePerson> personList = _personManager.GetActivePersonList();
        // Camera buttons are checked with Unity's null test before being destroyed, because some
        // may already have been destroyed with their parents.
        for (int i = 0; i < _cameraButtonList.Count; i++)
        {
            if(_cameraButtonList[i])
            {
                Destroy(_cameraButtonList[i]);
            }
        }
        for(int i = 0; i < personList.Count; i++)
        {
            if(personList[i].PersonObj)
            {
                // Every click listener is removed from each person's button, not only the two
                // camera listeners added in setup.
                personList[i].PersonObj.GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }
        for(int i = 0; i < StreetSegments.Count; i++)
        {
            StreetSegments[i].PageCancelButton.SetActive(false);
            StreetSegments[i].PageCancelButton.transform.SetAsFirstSibling();
        }
        UnderStreet.PageCancelButton.SetActive(false);
        UnderStreet.PageCancelButton.transform.SetAsFirstSibling();
        // Clearing the list lets the next SetUpCameraView start from an empty set.
        _cameraButtonList.Clear();
    }

    /// <summary>
    /// Activates the camera mode.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="pos">Position.</param>
    public void ActivateCameraMode(int id, Vector2 pos)
    {
        // A person may have at most 8 photos; at the limit only the count notification is shown
        // and camera mode does not start.
        if(PictureManager.Instance.GetPicturesCountByPersonID(id) < 8)
        {
            // Leaving subject selection first removes the temporary buttons and cancel buttons.
            if(_cameraSetUp)
            {
                _cameraSetUp = false;
                DeactivateCameraSetUp();
            }
            CameraObj.SetActive(true);
            _inCameraMode = true;
            _dogPictureID = id;
            // The chosen person's id is kept for the photo file, while the viewfinder itself is
            // placed from the current pointer position, not from pos.
            _cameraPos = pos;
            MoveCameraObject();
        }
        else
        {
            PhotoCountNotification.gameObject.SetActive(true);
            PhotoCountNotification.Set();
        }
    }

    /// <summary>
    /// Deactivates the camera.
    /// </summary>
    public void DeactivateCamera(bool takingPicture = true)
    {
        // The end of a long press does not close the camera or take a shot.
        if(IsLongClick)
        {
            return;
        }

        CameraObj.SetActive(false);
        // The capture itself is deferred to LateUpdate through the flag; this save runs before the
        // new photo is added, and TakeCameraPicture writes the photo file again afterwards.
        if (takingPicture)
        {
            _takingPicture = true;
            SaveData("DeactivateCamera");
        }
        // Camera mode ends and the main UI returns whether or not a photo was requested.
        _inCameraMode = false;
        UIViewController.ActivateUIView("UIView");
        return;
    }

    /// <summary>
    /// Moves the camera object.
    /// </summary>
    public void MoveCameraObject()
    {
        // The pointer is converted to centre-origin coordinates to match the viewfinder's local
        // space.
        Vector2 camObjPos = new Vector2(Input.mousePosition.x - (Screen.width / 2f), Input.mousePosition.y - (Screen.height / 2f));
        // The viewfinder is clamped so its edge stays inside the screen. With W = 1080, a 400-wide
        // frame (half 200) and the pointer at x = 1000, the offset is 460, and 460 + 200 > 540, so
        // x is clamped to 340.
        if (Math.Abs(camObjPos.x) + _cameraHalfPoint.x > Screen.width / 2f)
        {
            if (camObjPos.x > 0)
            {
                camObjPos.x = (Screen.width / 2f) - _cameraHalfPoint.x;
            }
            else
            {
                camObjPos.x = -1 * ((Screen.width / 2f) - _cameraHalfPoint.x);
            }
        }

        // The same clamp is applied vertically using the screen height and the frame's half
        // height.
        if (Math.Abs(camObjPos.y) + _cameraHalfPoint.y > Screen.height / 2f)
        {
            if (camObjPos.y > 0)
            {
                camObjPos.y = (Screen.height / 2f) - _cameraHalfPoint.y;
            }
            else
            {
                camObjPos.y = -1 * ((Screen.height / 2f) - _cameraHalfPoint.y);
            }
        }
        CameraObj.transform.localPosition = camObjPos; ;
    }

    /// <summary>
    /// Takes the camera picture.
    /// </summary>
    private void TakeCameraPicture()
    {
        AudioManager.Instance.PlayFX(SoundEffect.CAMERA_CLICK, 1.5f);
        // The main camera renders once into a screen-sized texture with a 24-bit depth buffer; the
        // destination texture has the frame's size.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Camera.main.targetTexture = rt;
        Texture2D screenShot = new Texture2D((int)_cameraFrame.x, (int)_cameraFrame.y, TextureFormat.ARGB32, false);
        Camera.main.Render();
        // ReadPixels reads from the active render texture, so it must be made active before the
        // read.
        RenderTexture.active = rt;
        Vector3 pos = Camera.main.WorldToScreenPoint(CameraFrame.transform.position);
        // The capture rectangle is centred on the frame's screen point. A 400x300 frame at (540,
        // 960) reads x from 340 to 740 and y from 810 to 1110.
        screenShot.ReadPixels(new Rect(pos.x - _cameraFrame.x / 2, pos.y - _cameraFrame.y / 2, _cameraFrame.x, _cameraFrame.y), 0, 0);
        // Clearing the camera target and the active texture returns rendering to the screen before
        // the temporary texture is destroyed.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        // Apply uploads the pixels before the texture is encoded as JPG; the encoded bytes are
        // stored with the photographed person's id.
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToJPG();
        // The photo is added to the manager and the full photo list is written to disk at once.
        PictureManager.Instance.AddPicture(new PictureFile(_dogPictureID, bytes));
        SaveCameraData();

        Destroy(screenShot);

        AchievementsView.Instance.AchievementEvent(AchievementType.PICTURE_TAKEN);
        AchievementsView.Instance.AchievementEvent(AchievementType.PICTURE_COUNT, PictureManager.Instance.PictureList.Count, false);
        // When the count for this person is exactly 1 after the add, this was their first photo,
        // so the collection and person notifications are raised.
        if(PictureManager.Instance.GetPicturesCountByPersonID(_dogPictureID) == 1)
        {
            UIPanelView.Instance.SetCollectionNotification();
            _personManager.SetPersonPhotoNotification(_dogPictureID);
        }

        _takingPicture = false;

        // Restarting the flash timer makes Update fade the white overlay out over _flashTime.
        ToggleFlash();
    }

    /// <summary>
    /// Toggles the flash.
    /// </summary>
    private void ToggleFlash()
    {
        // The flag and the zeroed timer together restart the fade in Update from full white.
        _flash = true;
        _flashTimer = 0f;
    }

    /// <summary>
    /// Creates a log of the first time an attraction even went by.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="assetname">Assetname.</param>
    public void CreateFirstVisitLog(string name, string assetname)
    {
        // Ordinary discoveries are stored with the flag false and count toward both discovery
        // counters in the analytics data.
        FirstVisitLog temp = new FirstVisitLog(name, assetname, false);
        FirstVisitLogList.Add(temp);
        // Handling the analytic data of discovery.
        _playerAnalyticData.UniqueVisits++;
        // Known-dogs is a running total, while unique visits is zeroed each time HandleAnalytics
        // sends.
        _playerAnalyticData.Dogs_Known++;
    }

    /// <summary>
    /// Creates a specific first visit log for the artifact people that are awarded periodically.
    /// </summary>
    /// <param name="per">Per.</param>
    public void AddArtifactLetter(Person per)
    {
        // Artifact letters are first-visit entries flagged true and add nothing to the analytics
        // counters.
        FirstVisitLog temp = new FirstVisitLog(per.Name, per.AssetName, true);
        FirstVisitLogList.Add(temp);
    }

    /// <summary>
    /// Adds the log entry.
    /// </summary>
    /// <param name="personOrigin">Person origin.</param>
    public void AddLogEntry(Person personOrigin)
    {
        VisitLog tempVisit;

		// The source of a visit depends on the slot type: building slots use the asset of the
		// provision currently active in that slot, while other slots use the attraction layout's
		// object asset.
		if (personOrigin.SavedAttraction.InterestVisualElement.SlotType == ItemType.BUILDING)
        {
            // The slot index stored on the person's saved attraction indexes
            // ItemManager.ActiveItemArray directly.
            string itemSource = ItemManager.ActiveItemArray[personOrigin.SavedAttraction.InterestVisualElement.SlotIndex].ActiveProvision.AssetName;
			personOrigin.AddVisitLog(itemSource);
			tempVisit = new VisitLog(personOrigin.Name, personOrigin.AssetName, Pigeon.PigeonType.REGULAR, 1, personOrigin.SavedAttraction.AttractionLayout.ObjName, itemSource, PlayerStats.Time);
        }
        else
        {
            // Every visit log entry records one regular pigeon and the current time of day.
            personOrigin.AddVisitLog(personOrigin.SavedAttraction.AttractionLayout.ObjAssetName);
			tempVisit = new VisitLog(personOrigin.Name, personOrigin.AssetName, Pigeon.PigeonType.REGULAR, 1, personOrigin.SavedAttraction.AttractionLayout.ObjName, personOrigin.SavedAttraction.AttractionLayout.ObjAssetName, PlayerStats.Time);
        }
        // New entries go to the front, so the list is kept newest first; the change is saved at
        // once.
        VisitLogList.Insert(0, tempVisit);
        SaveData("AddLogEntry");
    }

    /// <summary>
    /// Cancel any input to help with errors.
    /// </summary>
    public void CancelInput()
    {
        // HandleInputCount stops updating the drag direction once this flag is cleared, and its
        // travel value drops to zero the next frame.
        _inputStarted = false;
    }

    /// <summary>
    /// Gets the interest by person asset.
    /// </summary>
    /// <returns>The interest by person asset.</returns>
    /// <param name="assetName">Asset name.</param>
    public string GetInterestByPersonAsset(string assetName)
    {
        // The lookup is handled by the person manager.
        return _personManager.GetHobbiesFromAssetName(assetName);
    }

    /// <summary>
    /// Determines whether this instance is toggled.
    /// </summary>
    /// <returns><c>true</c> if this instance is toggled; otherwise, <c>false</c>.</returns>
    public bool InNoUIMode()
    {
        // Placement mode, active camera mode and subject selection each count as a mode without
        // the normal UI.
        if(_placeMode || _inCameraMode || _cameraSetUp)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Determines whether the slots are filled.
    /// </summary>
    /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
    public bool SlotsFilled()
    {
        // The result is true as soon as any OBJECT-type slot is active; building and other slot
        // types are ignored, and an empty element list returns false.
        for(int i = 0; i < Elements.Count; i++)
        {
            StreetSlotElement temp = (StreetSlotElement)Elements[i];
            // Just for filling up the active slots... the people slots can add themselves accordingly. 
            if(temp.SlotType == ItemType.OBJECT && temp.IsActive)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Advances the tutorial person.
    /// </summary>
    public void TutorialUpdateScene()
    {
		// The tutorial moves forward one person by the fixed name the person manager looks up.
		_personManager.IncrementPersonTut("Winston");
    }

    /// <summary>
    /// Updates the image colors.
    /// </summary>
    /// <param name="dt">Dt.</param>
    public void UpdateImageColors(DayTime dt)
    {
        // Clean up entire list before we start anything.
        int i = 0;
        // Destroyed images (Unity null) and images whose parent or grandparent is named Street2
        // are removed from the list; the index advances only when an image is kept, so consecutive
        // removals are not skipped. Street2 images are therefore never tinted.
        while (i < ObjImages.Count)
        {
            // Person images added in GenerateActivePerson can be destroyed between calls, so this
            // cleanup runs before every recolour.
            if(!ObjImages[i])
            {
                ObjImages.RemoveAt(i);
            }
            else if(ObjImages[i].transform.parent.name == "Street2" || ObjImages[i].transform.parent.transform.parent.name == "Street2")
            {
                // These removals are permanent, so a Street2 image stays out of the list for later
                // calls too.
                ObjImages.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

            // The "NIGHT" instances of TIME can become DAY or NIGHT so we need to handle it differently.
            if (dt == DayTime.DAY || dt == DayTime.MORNING)
        {
            StreetSlotElement temp = (StreetSlotElement)Elements[TruckIndex];
            string currentSlotImage = temp.SlotImage.sprite.name;
            // Only the truck and cart slots switch sprites. A night sprite is one whose name ends
            // in N: a sprite named XN is replaced by X when StreetAssets has a building sprite X;
            // otherwise the current sprite stays.
            if (currentSlotImage[currentSlotImage.Length - 1] == 'N' && StreetAssets.Instance.BuildingSpriteExists(currentSlotImage.Remove(currentSlotImage.Length - 1)))
            {
                temp.SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(currentSlotImage.Remove(currentSlotImage.Length - 1));
            }
            temp = (StreetSlotElement)Elements[CartIndex];
            currentSlotImage = temp.SlotImage.sprite.name;
            if (currentSlotImage[currentSlotImage.Length - 1] == 'N' && StreetAssets.Instance.BuildingSpriteExists(currentSlotImage.Remove(currentSlotImage.Length - 1)))
            {
                temp.SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(currentSlotImage.Remove(currentSlotImage.Length - 1));
            }

            // Morning and day use an untinted white on every tracked image.
            for (i = 0; i < ObjImages.Count; i++)
            {
                ObjImages[i].color = Color.white;
            }
        }
        else if(dt == DayTime.NIGHT || dt == DayTime.NONE)
        {
            StreetSlotElement temp = (StreetSlotElement)Elements[TruckIndex];
            string currentSlotImage = temp.SlotImage.sprite.name;
            // For night or NONE, a sprite named X becomes XN when such a building sprite exists
            // and X does not already end in N.
            if (currentSlotImage[currentSlotImage.Length - 1] != 'N' && StreetAssets.Instance.BuildingSpriteExists(currentSlotImage + "N"))
            {
                temp.SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(currentSlotImage + "N");
            }
            temp = (StreetSlotElement)Elements[CartIndex];
            currentSlotImage = temp.SlotImage.sprite.name;
            if (currentSlotImage[currentSlotImage.Length - 1] != 'N' && StreetAssets.Instance.BuildingSpriteExists(currentSlotImage + "N"))
            {
                temp.SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(currentSlotImage + "N");
            }

            for (i = 0; i < ObjImages.Count; i++)
            {
                // Night applies the cool, near-white tint to every tracked image.
                ObjImages[i].color = nightColor;
            }
        }
        else
        {
            // Every other time of day, such as dawn or dusk, uses the day sprites with the warm
            // tint.
            StreetSlotElement temp = (StreetSlotElement)Elements[TruckIndex];
            string currentSlotImage = temp.SlotImage.sprite.name;
            if (currentSlotImage[currentSlotImage.Length - 1] == 'N' && StreetAssets.Instance.BuildingSpriteExists(currentSlotImage.Remove(currentSlotImage.Length - 1)))
            {
                temp.SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(currentSlotImage.Remove(currentSlotImage.Length - 1));
            }
            temp = (StreetSlotElement)Elements[CartIndex];
            currentSlotImage = temp.SlotImage.sprite.name;
            if (currentSlotImage[currentSlotImage.Length - 1] == 'N' && StreetAssets.Instance.BuildingSpriteExists(currentSlotImage.Remove(currentSlotImage.Length - 1)))
            {
                temp.SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(currentSlotImage.Remove(currentSlotImage.Length - 1));
            }

            for (i = 0; i < ObjImages.Count; i++)
            {
                ObjImages[i].color = ssColor;
            }
        }
    }

    /// <summary>
    /// Pigeons the flying.
    /// </summary>
    /// <returns><c>true</c>, if flying was pigeoned, <c>false</c> otherwise.</returns>
    public bool PigeonsFlying()
    {
        // This is the same flag HandleDrag and HandleSignInteraction check to block input while
        // pigeons fly.
        return _pigeonManager.ArePigeonsFlying();
    }

    /// <summary>
    /// Pigeons the active.
    /// </summary>
    /// <returns><c>true</c>, if active was pigeoned, <c>false</c> otherwise.</returns>
    public bool PigeonsActive()
    {
        return _pigeonManager.ArePigeonsActive();
    }

    /// <summary>
    /// Removes all people method.
    /// </summary>
    public void RemoveAllPeople()
    {
        _personManager.RemoveAllPeople();
    }

    /// <summary>
    /// Gets the player stats.
    /// </summary>
    /// <returns>The player stats.</returns>
    public PlayerStatsFile GetPlayerStats()
    {
        // The live stats object is returned, so callers' changes show up in the next save.
        return PlayerStats;
    }

    /// <summary>
    /// Gets the person list.
    /// </summary>
    /// <returns>The person list.</returns>
    public List<Person> GetPersonList()
    {
        // The person manager's own list is returned, not a copy made here.
        return _personManager.PersonList;
    }

    /// <summary>
    /// Finds the person by asset name.
    /// </summary>
    /// <returns>The person by asset name.</returns>
    /// <param name="assetName">Asset name.</param>
    public Person FindPersonByAssetName(string assetName)
    {
        // The loop has no break, so when several people share an asset name the last match wins;
        // no match returns null.
        Person temp = null;
        for(int i = 0; i < _personManager.PersonList.Count;i++)
        {
            if(_personManager.PersonList[i].AssetName == assetName)
            {
                temp = _personManager.PersonList[i];
            }
        }
        return temp;
    }

    /// <summary>
    /// Adds to pigeon wallet.
    /// </summary>
    /// <param name="pigeonVal">Pigeon value.</param>
    public void AddToPigeonWallet(int pigeonVal, bool triggerAchievement = true)
    {
        // The amount is added only if the new total fits the cap. Example: 9990 plus 20 is 10010,
        // which exceeds 9999, so the wallet is set to 9999 with no analytics or achievement
        // credit.
        if(MAX_REGULAR_PIGEONS >= PlayerStats.Regular_Wealth + pigeonVal)
        {
            PlayerStats.Regular_Wealth += pigeonVal;
            _playerAnalyticData.RegularEarned += pigeonVal;
            if(triggerAchievement)
            {
                AchievementsView.Instance.AchievementEvent(AchievementType.PIGEON_EARNED, pigeonVal, true);
            }
        }
        else
        {
            PlayerStats.Regular_Wealth = MAX_REGULAR_PIGEONS;
        }
        // Both paths save immediately.
        SaveData("AddToPigeonWallet");
    }

    /// <summary>
    /// Adds to gold pigeon wallet.
    /// </summary>
    /// <param name="pigeonVal">Pigeon value.</param>
    public void AddToGoldPigeonWallet(int pigeonVal, bool triggerAchievement = true)
    {
        // The gold wallet uses the same rule with a cap of 999: 990 plus 20 sets the wallet to 999
        // and skips the analytics and achievement.
        if(MAX_GOLD_PIGEONS >= PlayerStats.Gold_wealth + pigeonVal)
        {
            PlayerStats.Gold_wealth += pigeonVal;
            _playerAnalyticData.GoldEarned += pigeonVal;
            if (triggerAchievement)
            {
                AchievementsView.Instance.AchievementEvent(AchievementType.GOLD_EARNED, pigeonVal, true);
            }
        }
        else
        {
            PlayerStats.Gold_wealth = MAX_GOLD_PIGEONS;
        }
        SaveData("AddToGoldPigeonWallet");
    }

    /// <summary>
    /// Adds the pigeon method.
    /// </summary>
    /// <param name="pigeonCount">Pigeon count.</param>
    /// <param name="personOrigin">Person origin.</param>
    public void AddPigeons(int pigeonCount, Person personOrigin)
    {
        // The pigeons appear at the slot of the attraction the person visited.
        int slotIndex = personOrigin.SavedAttraction.InterestVisualElement.SlotIndex;

        // Chance taken off for the invalid stuff oh well.
        bool fixProbability = UnityEngine.Random.Range(0f,100f) > 8;

        // About 92% of calls pass the first roll. The regular branch then also needs PigeonValue *
        // 0.3 to be below a 0 to 100 roll. With PigeonValue 50 the threshold is 15, so regular
        // pigeons come about 0.92 * 0.85 ≈ 78% of the time and one gold pigeon otherwise.
        if ((personOrigin.PigeonValue / 10f * 3f) < UnityEngine.Random.Range(0f,100f) && fixProbability)
        {
            // The regular amount is (int)(PigeonValue * AttractionValue / 10) plus 0 to 3, since
            // the integer upper bound is exclusive. With 50 and 2 this gives 10 to 13 pigeons.
            _pigeonManager.AddPigeons((int)(personOrigin.PigeonValue * personOrigin.SavedAttraction.AttractionValue / 10f) + UnityEngine.Random.Range(0, 4), Pigeon.PigeonType.REGULAR, slotIndex, true);
        }
        else
        {
            _pigeonManager.AddPigeons(1, Pigeon.PigeonType.GOLD, slotIndex, false);
        }
        // The save runs right away, after the pigeons are handed to the pigeon view.
        SaveData("AddPigeons");
    }

    /// <summary>
    /// Addpigeons the specified pigeonCount, slotID, isRegular and isSpecial.
    /// </summary>
    /// <param name="pigeonCount">Pigeon count.</param>
    /// <param name="slotID">Slot identifier.</param>
    /// <param name="isRegular">If set to <c>true</c> is regular.</param>
    /// <param name="isSpecial">If set to <c>true</c> is special.</param>
    public void AddPigeons(int pigeonCount, int slotID, bool isRegular, bool isSpecial = false)
    {
        // The type is chosen by the flag, and both paths pass true as the final argument to the
        // pigeon view.
        if(isRegular)
        {
            _pigeonManager.AddPigeons(pigeonCount, Pigeon.PigeonType.REGULAR, slotID, true);
        }
        else
        {
            _pigeonManager.AddPigeons(pigeonCount, Pigeon.PigeonType.GOLD, slotID, true);
        }
    }

    /// <summary>
    /// Addpigs the fx.
    /// </summary>
    /// <param name="toActivate">If set to <c>true</c> to activate.</param>
    public void AddPigFX(bool toActivate)
    {
        // The pigeon effect is switched on or off in the pigeon view.
        _pigeonManager.AddPigeonEffect(toActivate);
    }

    /// <summary>
    /// Resets the item slot.
    /// </summary>
    /// <param name="itemNum">Item number.</param>
    /// <param name="tempItem">Temp item.</param>
    public void ResetItemSlot(int itemNum, Item tempItem)
    {
        // If there was a building here we want to cache the current provision in a saving slot.
        // For effecient coding and so the data is written here directly we can assume the provision was fine.
        if(tempItem.Type == ItemType.BUILDING)
        {
            // A building keeps its item but loses its provision. If the provision still has
            // health, its attraction is removed and a placeholder named Empty with health -1 takes
            // its place; HandleProvisionCreation treats the name Empty as no provision.
            if(tempItem.ActiveProvision.GetHealth() > 0)
			{
				RemoveAttraction(tempItem.GetAttraction());
                tempItem.ActiveProvision = new Provision();
                tempItem.ActiveProvision.Name = "Empty";
                tempItem.ActiveProvision.BuildingID = "_Empty";
                tempItem.ActiveProvision.SetHealth(-1);
			}
        }

        else
        {
			// A non-building slot always loses its attraction.
			RemoveAttraction(tempItem.GetAttraction());
        }

        // The slot is deactivated and its layout removed, then large and small slots get their
        // empty plot sprite back; a medium slot keeps its sprite.
        StreetSlotElement temp = (StreetSlotElement)Elements[itemNum];
        temp.SetActiveSlot(false, null);
        Elements[itemNum].GetComponentInChildren<Layout>().Remove();

        if (temp.ItemSlotSize == ItemSize.LARGE)
        {
            temp.SlotImage.sprite = StreetAssets.Instance.GetItemSprite("_PlotLarge");
        }
        else if (temp.ItemSlotSize == ItemSize.SMALL)
        {
            temp.SlotImage.sprite = StreetAssets.Instance.GetItemSprite("_PlotSmall");
        }
        // After resizing, HideItemSlots restores the sibling order and the main UI.
        temp.Resize();

        // Hide the plot sign on the slot.
        HideItemSlots();
    }

    /// <summary>
    /// Removes the attraction.
    /// </summary>
    /// <param name="attractionToRemove">Attraction to remove.</param>
    public void RemoveAttraction(Attraction attractionToRemove)
    {
		// The attraction must be in the list; otherwise IndexOf returns -1 and RemoveAt throws
		// ArgumentOutOfRangeException.
		StreetAttractionsList.RemoveAt(StreetAttractionsList.IndexOf(attractionToRemove));
    }

    /// <summary>
    /// Adds the attraction.
    /// </summary>
    /// <param name="attractionToAdd">Attraction to add.</param>
    public void AddAttraction(Attraction attractionToAdd)
    {
        // Attractions are appended to the list.
        StreetAttractionsList.Add(attractionToAdd);
    }

    /// <summary>
    /// Gets the random OW n item.
    /// </summary>
    /// <returns>The random OW n item.</returns>
    public string GetRandomOwnedItem()
    {
        // The loop keeps drawing random catalogue indexes until the name is non-empty.
        string itemPath = string.Empty;
        while (itemPath == string.Empty)
        {
            // When exactly three items are owned, the first catalogue item's name is taken; a
            // random hit in the same pass can still replace it.
            if(ItemManager.GetItemOwnedCount() == 3)
            {
                itemPath = ItemManager.ItemList[0].ItemName;
            }
            // A draw counts only for an owned item that is not a building.
            int randomInt = UnityEngine.Random.Range(0, ItemManager.ItemList.Count);
            if (ItemManager.ItemList[randomInt].IsOwned && ItemManager.ItemList[randomInt].Type != ItemType.BUILDING)
            {
                itemPath = ItemManager.ItemList[randomInt].ItemName;
            }
        }
        return itemPath;
    }

    /// <summary>
    /// Generates the active person.
    /// </summary>
    /// <returns>The active person.</returns>
    public GameObject GenerateActivePerson()
    {
        // Person visuals
        GameObject newActivePerson = Instantiate(_activePersonPrefab, Vector3.zero, Quaternion.identity);
        // The new person's image joins ObjImages so time-of-day tinting applies to it.
        ObjImages.Add(newActivePerson.GetComponent<Image>());
        // Analytics counter
        _playerAnalyticData.VisitsToday++;
        // Each generated person counts as one visit in today's analytics.
        return newActivePerson;
    }

    /// <summary>
    /// Deletes the active person.
    /// </summary>
    /// <param name="deleteref">Deleteref.</param>
    public void DeleteActivePerson(GameObject deleteref)
    {
        // The object is destroyed, but its image entry stays in ObjImages until the next
        // UpdateImageColors cleanup drops it.
        Destroy(deleteref);
    }

    /// <summary>
    /// Idses the person active.
    /// </summary>
    /// <returns><c>true</c>, if person active was idsed, <c>false</c> otherwise.</returns>
    public bool IsPersonActive()
    {
        // The result is true if any active person still has a live object, using Unity's null test
        // for destroyed objects.
        for(int i = 0; i < _personManager.GetActivePersonList().Count; i++)
        {
            if(_personManager.GetActivePersonList()[i].PersonObj != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the visit log.
    /// </summary>
    public void ClearVisitLog()
    {
        // Only the in-memory list is cleared; SaveData stores an empty string for it on the next
        // save.
        VisitLogList.Clear();
    }

    /// <summary>
    /// Gets the person identifier from assetname.
    /// </summary>
    /// <returns>The person identifier from assetname.</returns>
    /// <param name="assetName">Asset name.</param>
    public int GetPersonIDFromAssetname(string assetName)
    {
        // The first match wins and the loop stops there; the result is -1 when no person has that
        // asset name.
        int temp = -1;
        for(int i = 0; i < _personManager.PersonList.Count; i++)
        {
            if(_personManager.PersonList[i].AssetName == assetName)
            {
                temp = i;
                break;
            }
        }
        return temp;
    }

    /// <summary>
    /// Check mail status.
    /// </summary>
    /// <returns><c>true</c>, if mail status was checked, <c>false</c> otherwise.</returns>
    public bool CheckMailStatus()
    {
        // Mail is pending when there is any first-visit entry, any visit entry, or a waiting
        // package.
        if (FirstVisitLogList.Count > 0 || VisitLogList.Count > 0 || PlayerStats.PackageReady)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles the analytics.
    /// </summary>
    public void HandleAnalytics()
    {
        // Nothing is sent or reset when no AnalyticManager instance exists.
        if (AnalyticManager.Instance)
        {
            AnalyticManager.Instance.SendLog(_playerAnalyticData);
            // After sending, only the per-period counters are zeroed; owned items, known dogs and
            // the park and subway flags carry over.
            _playerAnalyticData.Purchases = 0;
            _playerAnalyticData.UniqueVisits = 0;
            _playerAnalyticData.VisitsToday = 0;
            _playerAnalyticData.RegularEarned = 0;
            _playerAnalyticData.GoldEarned = 0;
        }
    }

    /// <summary>
    /// Resets the data.
    /// </summary>
    private void ResetData()
    {
        // Every PlayerPrefs key is deleted, including the time stamp and achievements, and the
        // scene is reloaded so Awake takes the first-run path.
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Save data to file.
    /// </summary>
    public void SaveData(string origin)
    {
		// The person manager's SaveCheck runs before its save list is serialised.
		_personManager.SaveCheck();
         // Audio settings are also written under their own key, next to the full stats JSON.
         string settingsJson = JsonConvert.SerializeObject(PlayerStats.SavedAudioSettings);
         PlayerPrefs.SetString(SAVED_SETTINGS, settingsJson);

        // Each part is serialised to JSON with Newtonsoft and stored as a string under its own
        // key.
        string statsJson = JsonConvert.SerializeObject(PlayerStats);
        PlayerPrefs.SetString(SAVED_STATS, statsJson);

        string personJson = JsonConvert.SerializeObject(_personManager.GetSaveList());
        PlayerPrefs.SetString(SAVED_PEOPLE, personJson);

        string itemsJson = JsonConvert.SerializeObject(ItemManager.GetActiveItemList());
        PlayerPrefs.SetString(SAVED_ITEMS, itemsJson);

        string itemFilesJson = JsonConvert.SerializeObject(ItemManager.GetItemFileList());
        PlayerPrefs.SetString(SAVED_ITEMSFILE, itemFilesJson);

        string pigeonJson = JsonConvert.SerializeObject(_pigeonManager.GetPigeonSave());
        PlayerPrefs.SetString(SAVED_PIGEONS, pigeonJson);
        
        string analyticsJson = JsonConvert.SerializeObject(_playerAnalyticData);
        PlayerPrefs.SetString(SAVED_DATA, analyticsJson);

		// An empty visit log is stored as an empty string, which LoadData treats as nothing to
		// load.
		if (VisitLogList.Count > 0)
		{
			string visitlogJson = JsonConvert.SerializeObject(VisitLogList);
			PlayerPrefs.SetString(SAVED_VISITLOG, visitlogJson);
		}
		else
		{
			// The first-visit log follows the same empty-string rule.
			PlayerPrefs.SetString(SAVED_VISITLOG, string.Empty);
		}

		if (FirstVisitLogList.Count > 0)
		{
			string firstVisitlogJson = JsonConvert.SerializeObject(FirstVisitLogList);
			PlayerPrefs.SetString(SAVED_FIRSTVISITLOG, firstVisitlogJson);
		}
		else
		{
			PlayerPrefs.SetString(SAVED_FIRSTVISITLOG, string.Empty);
		}

        // Achievements are written only when the achievements view exists, so a save without it
        // keeps the previous achievement strings.
        if(AchievementsView.Instance)
        {
            string achievementsJson = JsonConvert.SerializeObject(AchievementsView.Instance.SaveAchievements());
            PlayerPrefs.SetString("ACHIEVEMENT_DATA", achievementsJson);

            string dailiesJson = JsonConvert.SerializeObject(AchievementsView.Instance.SaveDailyAchievements());
            PlayerPrefs.SetString("DAILY_ACHIEVEMENT_DATA", dailiesJson);
        }
        // Every save ends by rewriting the full photo file.
        SaveCameraData();
    }

    /// <summary>
    /// Load data method.
    /// </summary>
    private void LoadData()
    {
        // Each key is read with an empty default and deserialised only when something is stored.
        string settingsJson = PlayerPrefs.GetString(SAVED_SETTINGS, string.Empty);
        if(settingsJson != string.Empty)
        {
            // Audio settings are stored as a Vector2.
            PlayerStats.SavedAudioSettings = JsonConvert.DeserializeObject<Vector2>(settingsJson);
        }

        // Restored lists replace the empty ones created in Awake.
        string visitlogJson = PlayerPrefs.GetString(SAVED_VISITLOG, string.Empty);
        if (visitlogJson != string.Empty)
        {
            VisitLogList = JsonConvert.DeserializeObject<List<VisitLog>>(visitlogJson);
        }

        string firstVisitlogJson = PlayerPrefs.GetString(SAVED_FIRSTVISITLOG, string.Empty);
        if (firstVisitlogJson != string.Empty)
        {
            FirstVisitLogList = JsonConvert.DeserializeObject<List<FirstVisitLog>>(firstVisitlogJson);
        }

        // The restored analytics data replaces the fresh card, so counters carry over between
        // sessions.
        string analyticsJson = PlayerPrefs.GetString(SAVED_DATA, string.Empty);
        if (analyticsJson != string.Empty)
        {
            _playerAnalyticData = JsonConvert.DeserializeObject<AnalyticCard>(analyticsJson);
        }

        string visitedItemJson = PlayerPrefs.GetString(SAVED_ITEMS, string.Empty);
        // Placed items are rebuilt first. Each saved entry names a catalogue index, a slot index
        // and a health value, and is placed through HandleItemCreationFromLoad.
        if(visitedItemJson != string.Empty)
        {
            // Need to load itemfiles first.
            List<ItemFile> itemFileList = JsonConvert.DeserializeObject<List<ItemFile>>(visitedItemJson);
            for (int i = 0; i < itemFileList.Count; i++)
            {
                // The saved ID indexes ItemManager.ItemList directly, so catalogue order must not
                // change between saves.
                HandleItemCreationFromLoad(ItemManager.ItemList[itemFileList[i].ID], itemFileList[i].IemLocID, itemFileList[i].ItemHealth, itemFileList[i]);
            }

        }


        // Per-item file data is applied to the catalogue after the placements above.
        string itemFileJson = PlayerPrefs.GetString(SAVED_ITEMSFILE, string.Empty);
        if (itemFileJson != string.Empty)
        {
            List<ItemFile> itemFileList = JsonConvert.DeserializeObject<List<ItemFile>>(itemFileJson);
            for (int i = 0; i < itemFileList.Count; i++)
            {
                ItemManager.InitItem(itemFileList[i]);
            }
        }

        // People are restored from their own save list.
        string visitedPersonJson = PlayerPrefs.GetString(SAVED_PEOPLE, string.Empty);
        if(visitedPersonJson != string.Empty)
        {
            _personManager.ReadSaveList(JsonConvert.DeserializeObject<List<PersonFile>>(visitedPersonJson));
        }

        // Player stat handling
        string visitedStatsJson = PlayerPrefs.GetString(SAVED_STATS, string.Empty);
        // Stats are read without an empty check, since Awake calls LoadData only when this key
        // exists. The object created in Awake is replaced, and Awake then reinitialises
        // TimeManager with it.
        PlayerStats = JsonConvert.DeserializeObject<PlayerStatsFile>(visitedStatsJson);

        // Pigeon Handling
        string visitedPigeonJson = PlayerPrefs.GetString(SAVED_PIGEONS, string.Empty);
        // Pigeons are restored from their own save list.
        if(visitedPigeonJson != string.Empty)
        {
            _pigeonManager.LoadPigeonSave(JsonConvert.DeserializeObject<List<PigeonFile>>(visitedPigeonJson));
        }

        // Pictures Handling
        string visitedPicturesJson = PlayerPrefs.GetString(SAVED_PICTURES, string.Empty);
        // Photos stored in the older PlayerPrefs key take priority. After loading them the key is
        // blanked, so later loads fall through to the file that SaveCameraData writes.
        if (visitedPicturesJson != string.Empty)
        {
            PictureManager.Instance.PictureList = JsonConvert.DeserializeObject<List<PictureFile>>(visitedPicturesJson);
            // Clear it for the save off in the future.
            PlayerPrefs.SetString(SAVED_PICTURES, string.Empty);
            // Picture types are updated only on this PlayerPrefs path, not when reading the file.
            PictureManager.Instance.UpdatePictureListTypes();
        }
        else if (System.IO.File.Exists(picPath))
        {
            // Otherwise the photo list comes from the JSON file in persistentDataPath, if that
            // file exists.
            visitedPicturesJson = System.IO.File.ReadAllText(picPath);
            PictureManager.Instance.PictureList = JsonConvert.DeserializeObject<List<PictureFile>>(visitedPicturesJson);
        }
    }

    /// <summary>
    /// Saves the camera data.
    /// </summary>
    public void SaveCameraData()
    {
        // The whole list is serialised and overwrites the file each time; nothing is appended.
        string jsonPics = JsonConvert.SerializeObject(PictureManager.Instance.PictureList);
        System.IO.File.WriteAllText(picPath, jsonPics);
    }

    /// <summary>
    /// Handles the item purchase.
    /// </summary>
    /// <returns><c>true</c>, if item purchase was handled, <c>false</c> otherwise.</returns>
    /// <param name="itemToBuy">Item to buy.</param>
    public bool HandleItemPurchase(Item itemToBuy)
    {
        // The wallet is chosen by the item's value type, and the price must not exceed the
        // balance. With a price of 50, a balance of 50 buys the item and a balance of 49 fails.
        if (itemToBuy.GetValueType() == PigeonValueType.REGULAR && itemToBuy.ItemValue <= PlayerStats.Regular_Wealth)
        {
            AudioManager.Instance.PlayFX(SoundEffect.ITEM_PURCHASE, 1f);
            itemToBuy.IsOwned = true;
            PlayerStats.Regular_Wealth -= itemToBuy.ItemValue;
            _playerAnalyticData.Purchases++;
            _playerAnalyticData.OwnedItems++;
            AchievementsView.Instance.AchievementEvent(AchievementType.ITEM_BOUGHT);
            return true;
        }
        else if (itemToBuy.GetValueType() == PigeonValueType.GOLD && itemToBuy.ItemValue <= PlayerStats.Gold_wealth)
        {
            // A gold purchase does the same as a regular one, marking the item owned and counting
            // the purchase, but spends gold. Buying does not place the item.
            AudioManager.Instance.PlayFX(SoundEffect.ITEM_PURCHASE, 1f);
            itemToBuy.IsOwned = true;
            PlayerStats.Gold_wealth -= itemToBuy.ItemValue;
            AchievementsView.Instance.AchievementEvent(AchievementType.ITEM_BOUGHT);
            _playerAnalyticData.Purchases++;
            _playerAnalyticData.OwnedItems++;
            return true;
        }
        else
        {
            // A failed purchase plays the fail sound and changes nothing.
            AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1f);
            return false;
        }
    }

    /// <summary>
    /// Handles the item return.
    /// </summary>
    /// <param name="item">Item.</param>
    public void HandleItemReturn(Item item)
    {
        // The item is removed from the active set and the place sound plays.
        ItemManager.RemoveActiveItem(item);
        AudioManager.Instance.PlayFX(SoundEffect.ITEM_PLACE, 5f);
    }

    /// <summary>
    /// Shows the item slots.
    /// </summary>
    /// <param name="item">Item.</param>
    public void ShowItemSlots(Item item)
    {
        // This starts placement: the item is remembered for HandleItemInteraction and people are
        // hidden so the slots can be tapped.
        _selectedSlotItem = item;
        _personManager.HideActivePersons();

        // Handling items.
        for (int i = 0; i < Elements.Count; i++)
        {
            // Each element's sibling index is saved before the reordering below; HideItemSlots
            // restores from this list and then clears it.
            _elementSiblingIndex.Add(Elements[i].transform.GetSiblingIndex());
        }

        StreetSlotElement tempElement;
        Image tempPlot;
        GameObject tempObj;
        // One counter for each of Street0, Street1 and Street2 holds how many non-matching slots
        // were sent to the back of that street; it is indexed by StreetSegments position below, so
        // there can be at most three segments.
        int[] count = new int[3];
        for(int i = 0; i < Elements.Count; i++)
        {
            tempElement = (StreetSlotElement)Elements[i];
            // Every slot that is not a building becomes clickable.
            if(tempElement.SlotType != ItemType.BUILDING)
            {
                tempElement.GetComponent<Button>().interactable = true;
            }
            // Condition where it fits into the new undersized slots.
            if (tempElement.ItemSlotSize == item.Size && tempElement.SlotType == item.Type)
            {
                // A matching slot is one with the item's size and type. A free slot is shown in
                // white and pulses. A taken slot gets a plot marker the size of the sprite times
                // the slot's plot size, placed just above that street's cancel button and nudged
                // down 1.5 units.
                if(_selectedSlotItem.Type != ItemType.BUILDING && tempElement.SlotType != ItemType.BUILDING)
                {
                    _placeMode = true;
                    if (!tempElement.IsActive)
                    {
                        tempElement.gameObject.SetActive(true);
                        tempElement.SlotImage.color = Color.white;
                        tempElement.StartPulse();
                    }
                    else
                    {
                        // Occupied matching slots get the small or large plot marker by the item's
                        // size.
                        if(item.Size == ItemSize.SMALL)
                        {
                            tempObj = Instantiate(_smallPlotObj, Vector3.one, Quaternion.identity);
                        }
                        else
                        {
                            tempObj = Instantiate(_largePlotObj, Vector3.one, Quaternion.identity);
                        }

                        tempPlot = tempObj.GetComponent<Image>();
                        // Creating the "Plots"
                        tempPlot.rectTransform.sizeDelta = new Vector2(tempPlot.sprite.rect.width, tempPlot.sprite.rect.height) * tempElement.GetPlotSize();
                        // The marker is parented to the slot to copy its position, then moved to
                        // the street so it is not drawn as part of the slot.
                        tempPlot.transform.SetParent(tempElement.transform);
                        tempPlot.transform.position = tempElement.transform.position;
                        tempPlot.transform.SetParent(tempElement.transform.parent);
                        tempPlot.transform.SetSiblingIndex(GetIndex(tempElement.transform.parent.name) + 1);
                        tempPlot.transform.Translate(0f, -1.5f, 0f);
                        tempPlot.transform.localScale = new Vector3(1, 1, 1);
                        _plotList.Add(tempObj);
                    }
                }
                else if(_selectedSlotItem.Type == ItemType.BUILDING && tempElement.SlotType == _selectedSlotItem.Type)
                {
                    // Building slots always get the large plot marker, with fixed offsets and
                    // scales by slot size so it lines up over the building.
                    _placeMode = true;
                    tempObj = Instantiate(_largePlotObj, Vector3.zero, Quaternion.identity);
                    tempPlot = tempObj.GetComponent<Image>();
                    tempPlot.transform.SetParent(tempElement.transform.parent);
                    tempPlot.transform.SetSiblingIndex(GetIndex(tempElement.transform.parent.name) + 1); 
                    tempPlot.transform.position = tempElement.transform.position;

                    // Hacked in values to force the plots to line up.
                    if(tempElement.ItemSlotSize == ItemSize.SMALL)
                    {
                        tempPlot.transform.Translate(-5f, -10f, 0f);
                        tempPlot.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if(tempElement.ItemSlotSize == ItemSize.MEDIUM)
                    {
                        tempPlot.transform.Translate(-8f, -20f, 0f);
                        tempPlot.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
                    }
                    else
                    {
                        tempPlot.transform.Translate(25f, 5f, 0f);
                        tempPlot.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }
                    tempPlot.rectTransform.sizeDelta = new Vector2(tempPlot.sprite.rect.width, tempPlot.sprite.rect.height) * tempElement.GetPlotSize();
                    _plotList.Add(tempObj);
                }
                else
                {
                    tempElement.transform.SetSiblingIndex(GetIndex(tempElement.transform.parent.name) - 1);
                }
            }
            else
            {
                // Non-matching slots are counted per street and sent to the back.
                if(tempElement.transform.parent.name == "Street0")
                {
                    count[0]++;
                }
                else if(tempElement.transform.parent.name == "Street1")
                {
                    count[1]++;
                }
                else if(tempElement.transform.parent.name == "Street2")
                {
                    count[2]++;
                }

                // Sibling index 0 draws beneath everything else, including the cancel button
                // placed above these slots.
                tempElement.transform.SetSiblingIndex(0);

                // Occupied slots that have paired slots fade to about half opacity, showing they
                // would be replaced.
                if(tempElement.PairedSlots.Count > 0 && tempElement.IsActive)
                {
                    tempElement.SlotImage.color = new Color32(255,255,255,125);
                }
            }
        }

        // Looks clunky but need to modify all of the information accordingly.
        GameObject o;
        for(int i = 0; i < StreetSegments.Count; i++)
        {
            // Each segment's cancel button goes to index count[i], just above the non-matching
            // slots and below the matching ones, so a tap anywhere except a valid slot hits
            // cancel.
            o = StreetSegments[i].PageCancelButton;
            o.SetActive(true);
            o.transform.SetSiblingIndex(count[i]);
        }
        // Effects are hidden and backings shown on the two upper segments, and the main UI is
        // turned off until HideItemSlots.
        StreetSegments[0].HideFXObj();
        StreetSegments[1].HideFXObj();
        UnderStreetBacking0.SetActive(true);
        UnderStreetBacking1.SetActive(true);
        UnderStreet.PageCancelButton.SetActive(true);
        UIViewController.DeactivateUIView("UIView");
    }

    /// <summary>
    /// Gets the index of a street.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="name">Name.</param>
    private int GetIndex(string name)
    {
        // The index returned is the street's cancel-button position, which ShowItemSlots uses as
        // the layer to stack markers just above.
        if(StreetSegments[0].name == name)
        {
            return StreetSegments[0].PageCancelButton.transform.GetSiblingIndex();
        }
        else if(StreetSegments[1].name == name)
        {
            return StreetSegments[1].PageCancelButton.transform.GetSiblingIndex();
        }
        else if(UnderStreet.name == name)
        {
            return UnderStreet.PageCancelButton.transform.GetSiblingIndex();
        }
        else
        {
            // An unknown street name falls back to index 1.
            return 1;
        }
    }

    /// <summary>
    /// Hides the item slots.
    /// </summary>
    public void HideItemSlots()
    {
        // Leaving placement hides every cancel button and shows people again.
        for(int i = 0; i < StreetSegments.Count; i++)
        {
            StreetSegments[i].PageCancelButton.SetActive(false);
        }
        UnderStreet.PageCancelButton.SetActive(false);

        _personManager.ShowActivePersons();

        StreetSlotElement tempElement;
        for(int i = 0; i < Elements.Count; i++)
        {
            tempElement = (StreetSlotElement)Elements[i];
            tempElement.SlotImage.color = Color.white;
            tempElement.EndPulse();
            // The sibling index is restored only for elements that were recorded by ShowItemSlots.
            if(_elementSiblingIndex.Count > i)
            {
                // The element goes one above its saved index and its shadow takes the saved index,
                // so the shadow sits directly beneath the slot.
                tempElement.transform.SetSiblingIndex(_elementSiblingIndex[i] + 1);
                if(tempElement.ShadowTrans != null)
                {
                    tempElement.ShadowTrans.SetSiblingIndex(_elementSiblingIndex[i]);
                }
            }

            // A building's sign is kept just above its slot.
            if(tempElement.SlotType == ItemType.BUILDING)
            {
                tempElement.SignElement.transform.SetSiblingIndex(tempElement.transform.GetSiblingIndex() + 1);
            }

            // Empty slots are hidden along with their shadows, and filled slots return to full
            // opacity.
            if(!tempElement.IsActive)
            {
                tempElement.gameObject.SetActive(false);
                tempElement.DisableShadow();
            }
            else
            {
                tempElement.GetComponent<Image>().color = Color.white;
            }
        }

        // Every plot marker created in ShowItemSlots is destroyed.
        foreach(GameObject tempObj in _plotList)
        {
            Destroy(tempObj);
        }

        StreetSegments[0].ShowFxObj();
        StreetSegments[1].ShowFxObj();
        UnderStreetBacking0.SetActive(false);
        UnderStreetBacking1.SetActive(false);
        UIViewController.ActivateUIView("UIView");
        // The saved order is cleared so the next placement records fresh indexes.
        _elementSiblingIndex.Clear();
    }

    /// <summary>
    /// Handles the item interaction.
    /// </summary>
    /// <param name="slotID">Slot I.</param>
    public void HandleItemInteraction(int slotID)
    {
        // The tapped slot's paired slots are checked first for a conflict.
        StreetSlotElement tempStreetObj = (StreetSlotElement)Elements[slotID];
        // If any paired slot is active, the replace alert opens and placement stops. Large slots
        // pass their first two paired slots, so a large slot must have at least two; other slots
        // pass the first one. HandleItemReplacement is the path that continues after confirmation.
        if (tempStreetObj.PairedSlots.Count > 0)
        {
            for(int i = 0; i < tempStreetObj.PairedSlots.Count; i++)
            {
                if(tempStreetObj.PairedSlots[i].IsActive)
                {
                    if(tempStreetObj.ItemSlotSize == ItemSize.LARGE)
                    {
                        ReplaceAlert.SetUp(tempStreetObj.PairedSlots[0], tempStreetObj.PairedSlots[1], slotID);
                    }
                    else
                    {
                        ReplaceAlert.SetUp(tempStreetObj.PairedSlots[0], slotID);
                    }
                    return;
                }
            }
        }
        // With a free slot of matching size and type, the slot is activated and the item placed.
        // Only buildings hand the item to the slot; other types pass null.
        if (_placeMode && !tempStreetObj.IsActive && _selectedSlotItem.Size == tempStreetObj.ItemSlotSize && tempStreetObj.SlotType == _selectedSlotItem.Type)
        {
            _selectedSlotID = slotID;
            if(_selectedSlotItem.Type == ItemType.BUILDING)
            {
                tempStreetObj.SetActiveSlot(true, _selectedSlotItem);
            }
            else
            {
                tempStreetObj.SetActiveSlot(true, null);
            }

            _placeMode = false;
            tempStreetObj.gameObject.SetActive(true);
            HandleItemCreation();
            tempStreetObj.SetShadowScale();
        }
        else if(_placeMode && tempStreetObj.IsActive && _selectedSlotItem.Size == tempStreetObj.ItemSlotSize && tempStreetObj.SlotType == _selectedSlotItem.Type)
        {
            // With a taken matching slot, the current item is returned first and then the new one
            // is placed the same way.
            _selectedSlotID = slotID;
            HandleItemReturn(ItemManager.ActiveItemArray[_selectedSlotID]);
            if(_selectedSlotItem.Type == ItemType.BUILDING)
            {
                tempStreetObj.SetActiveSlot(true, _selectedSlotItem);
            }
            else
            {
                tempStreetObj.SetActiveSlot(true, null);
            }

            _placeMode = false;
            tempStreetObj.gameObject.SetActive(true);
            HandleItemCreation();
            tempStreetObj.SetShadowScale();
        }
    }

    /// <summary>
    /// Handles the sign interaction.
    /// </summary>
    /// <param name="slotID">Slot I.</param>
    public void HandleSignInteraction(int slotID)
    {
        // Signs do nothing while pigeons fly or during placement.
        if(_pigeonManager.ArePigeonsFlying() || _placeMode)
        {
            return;
        }
        StreetSlotElement tempStreetObj = (StreetSlotElement)Elements[slotID];
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1f);
        // Only an active building slot opens the refit view.
        if (tempStreetObj.IsActive && ItemManager.ActiveItemArray[slotID].Type == ItemType.BUILDING)
        {
            _selectedSlotID = slotID;
            UIView temp = UIViewController.Instance.GetUIView("BuildingRefitView");
            UIViewController.ActivateUIView(temp.name);
            // The refit panel is set up with the catalogue entry found by the placed item's ID.
            temp.gameObject.GetComponent<BuildingPanelView>().SetUp(ItemManager.ItemList[ItemManager.ActiveItemArray[_selectedSlotID].GetID()]);
        }
    }

    /// <summary>
    /// Handles the item creation.
    /// </summary>
    /// <param name="atStart">If set to <c>true</c> at start.</param>
    public void HandleItemCreation(bool atStart = false)
    {
        // The method uses the shared slot and item fields set by its callers; with no item
        // selected it does nothing.
        if(_selectedSlotItem == null)
        {
            return;
        }

        // The layout prefab is chosen by the item's asset id, placed on the slot and parented to
        // it.
        StreetSlotElement currentSlot = Elements[_selectedSlotID] as StreetSlotElement;

        GameObject newLayout = GenerateItemLayout(_selectedSlotItem.ItemAssetID);
        newLayout.transform.position = Elements[_selectedSlotID].transform.position;
        newLayout.transform.SetParent(Elements[_selectedSlotID].transform);

        // Non-building items become attractions right away: the attraction is built from the
        // item's interest, the slot, its layout, active time and pigeon value, then registered
        // with ItemManager and the street list.
        if (_selectedSlotItem.Type != ItemType.BUILDING)
        {
            // This is to make sure the layout sits on top of the slot image.
            newLayout.GetComponent<Layout>().SetUp(currentSlot, _selectedSlotItem.ItemName, _selectedSlotItem.ItemAssetID, currentSlot.SlotImage, string.Empty);
            Attraction tempAttraction = new Attraction(_selectedSlotItem.GetItemInterest(), Elements[_selectedSlotID], newLayout.GetComponent<Layout>(), _selectedSlotItem.ActiveTime, _selectedSlotItem.PigeonValue);
            ItemManager.PlaceItem(_selectedSlotItem.GetID(), _selectedSlotID, tempAttraction);
            StreetAttractionsList.Add(tempAttraction);
        }
        else
        {
            // Buildings pass their current provision's asset to the layout and are placed without
            // an attraction; HandleProvisionCreation adds one later when a provision is bought.
            newLayout.GetComponent<Layout>().SetUp(currentSlot, _selectedSlotItem.ItemName, _selectedSlotItem.ItemAssetID, currentSlot.SlotImage, _selectedSlotItem.ActiveProvision.AssetName);
            ItemManager.PlaceItem(_selectedSlotItem.GetID(), _selectedSlotID);
        }

        // Buildings set up their building sprites, while other items take their item sprite.
        if (_selectedSlotItem.Type == ItemType.BUILDING)
        {
            currentSlot.SetUpBuildingSprites(_selectedSlotItem.ItemAssetID);
        }
        else
        {
            // Placing an item that is not a building reports its name to the achievements view.
            Sprite tempSprite = StreetAssets.Instance.GetItemSprite(_selectedSlotItem.ItemAssetID);

            AchievementsView.Instance.AchievementEvent(_selectedSlotItem.ItemName);

            Elements[_selectedSlotID].GetComponent<Image>().sprite = tempSprite;

            // The slot is resized to the sprite's pixel size times _itemSizeMod. A 200x150 sprite
            // at 0.975 becomes 195x146.25.
            Vector3 size = new Vector3(tempSprite.rect.width, tempSprite.rect.height, 0);
            size *= _itemSizeMod;
            Elements[_selectedSlotID].GetComponent<RectTransform>().sizeDelta = size;
        }

        // Handling the consumables.
        if(_selectedSlotItem.Type == ItemType.CONSUMABLE)
        {
            // Consumables have their health set again from their own ItemHealth value on
            // placement.
            _selectedSlotItem.SetItemHealth(_selectedSlotItem.ItemHealth);
        }

        // The start-up path activates the slot and marks the item owned itself, since no purchase
        // happened; both paths end by restoring the layout through HideItemSlots.
        if (atStart)
        {
            currentSlot.SetActiveSlot(true, _selectedSlotItem);
            Elements[_selectedSlotID].gameObject.SetActive(true);
            _selectedSlotItem.IsOwned = true;
            HideItemSlots();
        }
        else
        {
            AudioManager.Instance.PlayFX(SoundEffect.ITEM_PLACE, 5f);
            HideItemSlots();
        }

        // Rename the slot after the item.
        currentSlot.gameObject.name = _selectedSlotItem.ItemName;

        // The slot is saved under its new name, and the day/night sprites and tint are updated for
        // the new item.
        SaveData("HandleItemCreation");
        UpdateImageColors(PlayerStats.Time);
    }

    /// <summary>
    /// Handles the item replacement.
    /// </summary>
    /// <param name="slotID">Slot I.</param>
    public void HandleItemReplacement(int slotID)
    {
        // Confirming a replacement first returns every active item in the slot's paired slots.
        StreetSlotElement tempElement = (StreetSlotElement)Elements[slotID];
        if(tempElement.PairedSlots.Count > 0)
        {
            for(int i = 0; i < tempElement.PairedSlots.Count; i++)
            {
				if (tempElement.PairedSlots[i].IsActive)
				{
					HandleItemReturn(ItemManager.ActiveItemArray[tempElement.PairedSlots[i].SlotIndex]);
				}
            }
        }

        // The placement is then retried, and the conflict check there reads the paired slots
        // again.
        HandleItemInteraction(slotID);
    }

    /// <summary>
    /// Handles the item creation from load.
    /// </summary>
    /// <param name="itemToPlace">Item to place.</param>
    /// <param name="itemSlot">Item slot.</param>
    /// <param name="itemHealth">Item health.</param>
    public void HandleItemCreationFromLoad(Item itemToPlace, int itemSlot, int itemHealth, ItemFile itemFile)
    {
        // Items already marked active are skipped, so a duplicate save entry is placed only once.
        if (!itemToPlace.IsActive)
        {
            _selectedSlotID = itemSlot;

            // This repeats HandleItemCreation without sound, saving, achievements, HideItemSlots
            // or recolouring, and it also writes the shared slot and item fields.
            itemToPlace.SetItemHealth(itemHealth);

            _selectedSlotItem = itemToPlace;

            StreetSlotElement currentSlot = (StreetSlotElement)Elements[_selectedSlotID];

            // The layout is generated from the asset id exactly as in the live placement path.
            GameObject newLayout = GenerateItemLayout(_selectedSlotItem.ItemAssetID);
            newLayout.transform.position = Elements[_selectedSlotID].transform.position;
            newLayout.transform.SetParent(Elements[_selectedSlotID].transform);

            if (_selectedSlotItem.Type != ItemType.BUILDING)
            {
                newLayout.GetComponent<Layout>().SetUp(currentSlot, _selectedSlotItem.ItemName, _selectedSlotItem.ItemAssetID, currentSlot.SlotImage, string.Empty);
                Attraction tempAttraction = new Attraction(_selectedSlotItem.GetItemInterest(), Elements[_selectedSlotID], newLayout.GetComponent<Layout>(), _selectedSlotItem.ActiveTime, _selectedSlotItem.PigeonValue);
                ItemManager.PlaceItem(_selectedSlotItem.GetID(), _selectedSlotID, tempAttraction);
                StreetAttractionsList.Add(tempAttraction);
            }
            else
            {
                // Buildings are placed with no attraction first; one is added only if the saved
                // provision still has health.
                newLayout.GetComponent<Layout>().SetUp(currentSlot, _selectedSlotItem.ItemName, _selectedSlotItem.ItemAssetID, currentSlot.SlotImage, _selectedSlotItem.ActiveProvision.AssetName);
                ItemManager.PlaceItem(_selectedSlotItem.GetID(), _selectedSlotID);
                // A saved ProvID of -1 means the building had no provision.
                if(itemFile.ProvID != -1)
                {
                    // The provision is chosen from the item's ProvisionList by the saved index,
                    // and its health is restored from the file.
                    _selectedSlotItem.ActiveProvision = _selectedSlotItem.ProvisionList[itemFile.ProvID];
                    _selectedSlotItem.ActiveProvision.SetHealth(itemFile.ItemHealth);

                    // Provisions with zero health are restored but do not become attractions.
                    if (_selectedSlotItem.ActiveProvision.GetHealth() > 0)
                    {
                        // The attraction is created for the slot set just above in
                        // _selectedSlotID.
                        Instance.HandleProvisionCreationOnLoad(_selectedSlotItem, _selectedSlotItem.ActiveProvision);
                    }
                }
            }

            // The sprite setup matches the live path: building sprites for buildings, item sprites
            // for everything else.
            if (_selectedSlotItem.Type == ItemType.BUILDING)
            {
                currentSlot.SetUpBuildingSprites(_selectedSlotItem.ItemAssetID);
            }
            else
            {

                Sprite tempSprite = StreetAssets.Instance.GetItemSprite(_selectedSlotItem.ItemAssetID);

                Elements[_selectedSlotID].GetComponent<Image>().sprite = tempSprite;

                // Saving this in case we need to resize the physical element.
                Vector3 size = new Vector3(tempSprite.rect.width, tempSprite.rect.height, 0);
                // Loaded item sprites get the same _itemSizeMod scaling as live placements.
                size *= _itemSizeMod;
                Elements[_selectedSlotID].GetComponent<RectTransform>().sizeDelta = size;
            }

            // Only buildings hand their item to the slot.
            if (_selectedSlotItem.Type == ItemType.BUILDING)
            {
                currentSlot.SetActiveSlot(true, _selectedSlotItem);
            }
            else
            {
                currentSlot.SetActiveSlot(true, null);
            }

            currentSlot.gameObject.name = _selectedSlotItem.ItemName;

            // The slot is shown and its shadow scaled to the restored item.
            Elements[_selectedSlotID].gameObject.SetActive(true);
            currentSlot.SetShadowScale();
        }
    }

    /// <summary>
    /// Handles the provision creation.
    /// </summary>
    /// <param name="building">Building.</param>
    /// <param name="prov">Prov.</param>
    /// <param name="slotId">Slot identifier.</param>
    public void HandleProvisionCreation(Item building, Provision prov, int slotId)
    {
        // The fill sound plays before the price check, so it also plays when the purchase fails.
        AudioManager.Instance.PlaySFX(SFX.ProvisionFill1, 1f);

        // This checks the specific currency type of the provision as well as any incoming changes.  
        if (prov.PriceType == "Regular")
        {
            // A PriceType of exactly Regular is charged in regular pigeons; any other value is
            // charged in gold. With RefitPrice 30 and 100 regular pigeons, 70 remain.
            if(prov.RefitPrice <= PlayerStats.Regular_Wealth)
            {
                PlayerStats.Regular_Wealth -= prov.RefitPrice;
                AchievementsView.Instance.AchievementEvent(AchievementType.SET_PROVISIONS);
            }
            else
            {
                // If the player cannot afford it, the method returns before the slot or the
                // building changes.
                return;
            }
        }
        else
        {
            // Gold refits raise their own achievement event.
            if (prov.RefitPrice <= PlayerStats.Gold_wealth)
            {
                PlayerStats.Gold_wealth -= prov.RefitPrice;
                AchievementsView.Instance.AchievementEvent(AchievementType.PROVISON_GOLD);
            }
            else
            {
                return;
            }
        }

        // Attraction construction below reads the slot from this shared field.
        _selectedSlotID = slotId;

        // A building holding the Empty placeholder from ResetItemSlot takes the new provision
        // directly.
        if (building.ActiveProvision.Name != "Empty")
        {
            // Refitting the same provision adds an attraction only if the old one has run out
            // (health 0 or less); a live one keeps its existing attraction.
            if (building.ActiveProvision.Name == prov.Name)
            {
                if (building.ActiveProvision.GetHealth() <= 0)
                {
                    Attraction tempAttraction = new Attraction(prov.GetInterest(), Elements[_selectedSlotID], Elements[_selectedSlotID].GetComponentInChildren<Layout>(), building.ActiveTime, building.PigeonValue);
                    ItemManager.PlaceItem(building.GetID(), _selectedSlotID, tempAttraction);
                    StreetAttractionsList.Add(tempAttraction);
                }
            }
            else
            {
                // A different provision replaces the old one, removing its attraction only if it
                // still had health, since expired provisions have already lost theirs.
                if(building.ActiveProvision.GetHealth() > 0)
                {
                    RemoveAttraction(building.GetAttraction());
                }

                building.ActiveProvision = prov;
                Attraction tempAttraction = new Attraction(prov.GetInterest(), Elements[_selectedSlotID], Elements[_selectedSlotID].GetComponentInChildren<Layout>(), building.ActiveTime, building.PigeonValue);
                ItemManager.PlaceItem(building.GetID(), _selectedSlotID, tempAttraction);
                StreetAttractionsList.Add(tempAttraction);
            }
            // Health is reset only when the building already had a non-Empty provision; the Empty
            // path keeps whatever health the new provision arrives with.
            building.ActiveProvision.ResetHealth();
        }
        else
        {
            // From the Empty state, the provision is assigned and the attraction created in one
            // step.
            building.ActiveProvision = prov;
            Attraction tempAttraction = new Attraction(prov.GetInterest(), Elements[_selectedSlotID], Elements[_selectedSlotID].GetComponentInChildren<Layout>(), building.ActiveTime, building.PigeonValue);
            ItemManager.PlaceItem(building.GetID(), _selectedSlotID, tempAttraction);
            StreetAttractionsList.Add(tempAttraction);
        }
    }

    /// <summary>
    /// Handles the provision creation on load.
    /// </summary>
    /// <param name="building">Building.</param>
    /// <param name="prov">Prov.</param>
    public void HandleProvisionCreationOnLoad(Item building, Provision prov)
    {
        // The caller must set _selectedSlotID first, since this builds the attraction for that
        // slot from its existing layout.
        Attraction tempAttraction = new Attraction(prov.GetInterest(), Elements[_selectedSlotID], Elements[_selectedSlotID].GetComponentInChildren<Layout>(), building.ActiveTime, building.PigeonValue);
        ItemManager.PlaceItem(building.GetID(), _selectedSlotID, tempAttraction);
        StreetAttractionsList.Add(tempAttraction);
    }

    /// <summary>
    /// Handles the store placement.
    /// </summary>
    /// <param name="itemToPlace">Item to place.</param>
    public void HandleStorePlacement(Item itemToPlace)
    {
        // The store places items in fixed slots by size: LARGE goes to the truck slot (0), MEDIUM
        // to the shop slot (16) and any other size to the cart slot (8).
        if(itemToPlace.Size == ItemSize.LARGE)
        {
            _selectedSlotID = TruckIndex;
        }
        else if(itemToPlace.Size == ItemSize.MEDIUM)
        {
            _selectedSlotID = ShopIndex;
        }
        else
        {
            _selectedSlotID = CartIndex;
        }

        // The slot's current item is returned before the new one is placed.
        StreetSlotElement tempStreetObj = (StreetSlotElement)Elements[_selectedSlotID];
        _selectedSlotItem = itemToPlace;
        HandleItemReturn(ItemManager.ActiveItemArray[_selectedSlotID]);
        if (_selectedSlotItem.Type == ItemType.BUILDING)
        {
            tempStreetObj.SetActiveSlot(true, _selectedSlotItem);
        }
        else
        {
            tempStreetObj.SetActiveSlot(true, null);
        }

        _placeMode = false;
        tempStreetObj.gameObject.SetActive(true);
        // Here the shadow is scaled before HandleItemCreation runs, which also saves and
        // recolours.
        tempStreetObj.SetShadowScale();
        HandleItemCreation();
    }

    /// <summary>
    /// Generates the item layout.
    /// </summary>
    /// <returns>The item layout.</returns>
    /// <param name="itemName">Item name.</param>
    private GameObject GenerateItemLayout(string itemName)
    {
        // The prefab is looked up at Prefabs/Layouts/ followed by the name and Layout, and
        // GenericLayout is used when it is missing.
        if(Resources.Load<GameObject>("Prefabs/Layouts/" + itemName + "Layout"))
        {
            return Instantiate(Resources.Load<GameObject>("Prefabs/Layouts/" + itemName + "Layout"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            return Instantiate(Resources.Load<GameObject>("Prefabs/Layouts/GenericLayout"), Vector3.zero, Quaternion.identity);
        }
    }

    /// <summary>
    /// Generates the hold layout with item name.
    /// </summary>
    /// <returns>The hold layout.</returns>
    /// <param name="itemName">Item name.</param>
    public GameObject GenerateHoldLayout(string itemName)
    {
        // Hold layouts follow the same rule under Prefabs/HoldLayouts, falling back to
        // GenericHoldLayout.
        if (Resources.Load<GameObject>("Prefabs/HoldLayouts/" + itemName + "HoldLayout"))
        {
            return Instantiate(Resources.Load<GameObject>("Prefabs/HoldLayouts/" + itemName + "HoldLayout"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            return Instantiate(Resources.Load<GameObject>("Prefabs/HoldLayouts/GenericHoldLayout"), Vector3.zero, Quaternion.identity);
        }
    }

    /// <summary>
    /// Generates the hold layout with Person.
    /// </summary>
    /// <returns>The hold layout.</returns>
    /// <param name="per">Per.</param>
    public GameObject GenerateHoldLayout(Person per)
    {
        GameObject holdLayout;
        // Generate the item first.
        if (Resources.Load<GameObject>("Prefabs/HoldLayouts/" + per.AssetName + "HoldLayout"))
        {
            // The layout is chosen by the person's asset name, with the generic one as fallback.
            holdLayout = Instantiate(Resources.Load<GameObject>("Prefabs/HoldLayouts/" + per.AssetName + "HoldLayout"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            holdLayout = Instantiate(Resources.Load<GameObject>("Prefabs/HoldLayouts/GenericHoldLayout"), Vector3.zero, Quaternion.identity);
        }

        // What the person holds depends on the slot they visited: the active provision's sprite
        // for a building, or else the attraction's object sprite.
        if (ItemManager.ActiveItemArray[per.SavedAttraction.InterestVisualElement.SlotIndex].Type == ItemType.BUILDING)
        {
            holdLayout.GetComponent<HoldLayout>().InitLayout(StreetAssets.Instance.GetProvisionSprite(ItemManager.ActiveItemArray[per.SavedAttraction.InterestVisualElement.SlotIndex].ActiveProvision.AssetName));
        }
        else
        {
            holdLayout.GetComponent<HoldLayout>().InitLayout(StreetAssets.Instance.GetItemSprite(per.SavedAttraction.ObjAssetName));
        }
        return holdLayout;
    }

    /// <summary>
    /// Sets the background objects as first siblings.
    /// </summary>
    private void SetBGObjectsAsFirstSiblings()
    {
        // Called every LateUpdate. The containers are moved to the front in order, so
        // Street2Container ends up first and is drawn beneath the other two.
        Street0Container.transform.SetAsFirstSibling();
        Street1Container.transform.SetAsFirstSibling();
        Street2Container.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Gets the money.
    /// </summary>
    public void GetMoney()
    {
        // Going through the wallet methods keeps the caps, achievements and saves.
        AddToPigeonWallet(100);
        AddToGoldPigeonWallet(100);
    }

    /// <summary>
    /// Toggles the cheat menu.
    /// </summary>
    public void ToggleCheatMenu()
    {
        // Each click counts and restarts the one-second window that Update uses to clear the
        // count.
        _toggleCount++;
        _toggleTimer = 0;

        if (CheatModeOn)
        {
            // In cheat mode every second quick click toggles the panel: the 2nd opens it, the 4th
            // closes it, and so on.
            if (_toggleCount % 2 == 0)
            {
                if (CheatPanel.activeSelf)
                {
                    CheatPanel.SetActive(false);
                    IncrementPanel.SetActive(false);
                    ActivePanel.SetActive(false);
                }
                else
                {
                    CheatPanel.SetActive(true);
                    SetUpCheatPanels();
                }
            }

            // An 11th quick click wipes all data.
            if(_toggleCount > 10)
            {
                ResetData();
            }
        }
        else if(_toggleCount >= 2)
        {
            // Without cheat mode, two clicks less than a second apart wipe the save and reload the
            // scene.
            ResetData();
        }
    }

    /// <summary>
    /// Sets up the cheat panels.
    /// </summary>
    private void SetUpCheatPanels()
    {
        // Auto mode shows the seconds-per-turn panel; manual mode shows the turn-increment panel.
        if(_timeModeIsActive)
        {
            IncrementPanel.SetActive(false);
            ActivePanel.SetActive(true);
        }
        else
        {
            IncrementPanel.SetActive(true);
            ActivePanel.SetActive(false);
        }

        // Real-time mode hides both panels whatever the sub-mode.
        if(PlayerStats.IsRealTime)
        {
            IncrementPanel.SetActive(false);
            ActivePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Changes the incremeny.
    /// </summary>
    /// <param name="i">The index.</param>
    public void ChangeIncrement(int i)
    {
        // Minus steps by 10 only while the increment is above 0; plus always adds 10.
        if(i < 0)
        {
            if(cheatInc > 0)
            {
                cheatInc -= 10;
            }
        }
        else
        {
            cheatInc += 10;
        }

        // A long click multiplies the result by 10: from 10, a long plus gives 20 * 10 = 200.
        if(IsLongClick)
        {
            cheatInc *= 10;
        }

        // The label shows the new increment.
        TurnIncrementText.text = "Increment " + cheatInc + " turns";
    }

    /// <summary>
    /// Changes the active time.
    /// </summary>
    /// <param name="i">The index.</param>
    public void ChangeActiveTime(int i = 0)
    {
        // The goal drops by 0.1 only while it is above zero; any other call, including a minus at
        // zero, adds 0.1.
        if(_timerGoal > 0 && i < 0)
        {
            _timerGoal -= 0.1f;
        }
        else
        {
            _timerGoal += 0.1f;
        }

        ActiveIncrementText.text = "A turn is " + _timerGoal + " second(s)";
    }

    /// <summary>
    /// Alters the time.
    /// </summary>
    public void AlterTime()
    {
        // In auto mode this toggles the goal between 0 and the saved value. With a goal of 0,
        // Update's check passes on any frame with nonzero deltaTime, so one turn runs each frame.
        if(_timeModeIsActive)
        {
            // The current goal is stored before being zeroed, so the next toggle restores it.
            if(_timerGoal>0)
            {
                _savedActiveInc = _timerGoal;
                _timerGoal = 0.0f;
            }
            else
            {
                _timerGoal = _savedActiveInc;
            }
            ActiveIncrementText.text = "A turn is " + _timerGoal + " second(s)";
        }
        else
        {
            // Outside auto mode this advances one batch of cheatInc turns, or real minutes in
            // real-time mode.
            UpdateScene(0);
        }
    }

    /// <summary>
    /// Toggles the time method.
    /// </summary>
    public void ToggleTimeMethod()
    {
        // The modes cycle through four states: manual simulated, auto simulated, auto real time,
        // manual real time, then back to manual simulated.
        if(!_timeModeIsActive && !PlayerStats.IsRealTime)
        {
            _timeModeIsActive = true;
        }
        else if(_timeModeIsActive && !PlayerStats.IsRealTime)
        {
            PlayerStats.IsRealTime = true;
        }
        else if(_timeModeIsActive && PlayerStats.IsRealTime)
        {
            _timeModeIsActive = false;
        }
        else
        {
            PlayerStats.IsRealTime = false;
        }

        // Panels and labels are set for the new sub-mode.
        if(_timeModeIsActive)
        {
            IncrementPanel.SetActive(false);
            ActivePanel.SetActive(true);
            ActiveIncrementText.text = "A turn is " + _timerGoal + " second(s)";
        }
        else
        {
            IncrementPanel.SetActive(true);
            ActivePanel.SetActive(false);
            TurnIncrementText.text = "Increment " + cheatInc + " turns";
        }

        // Real time overrides this and hides both panels.
        if(PlayerStats.IsRealTime)
        {
            IncrementPanel.SetActive(false);
            ActivePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Handles the street purchase.
    /// </summary>
    /// <returns><c>true</c>, if street purchase was handled, <c>false</c> otherwise.</returns>
    /// <param name="i">The index.</param>
    public bool HandleStreetPurchase(int i)
    {
        // Index 1 buys the park and index 2 the subway, each for 50 gold. Owning it already or any
        // other index returns false with no sound or charge.
        if(i == 1 && PlayerStats.ParkAccess == false)
        {
            if(PlayerStats.Gold_wealth >= PARKPRICE)
            {
                PlayerStats.ParkAccess = true;
                PlayerStats.Gold_wealth -= PARKPRICE;
                AchievementsView.Instance.AchievementEvent(AchievementType.PARK_EARNED);
                AudioManager.Instance.PlayFX(SoundEffect.EXPANSION_PURCHASE, 1f);
                _playerAnalyticData.ParkOwned = true;
                // After buying, the view flips to the park layout, which puts segment 1 on screen.
                HandleFlip(true);
                return true;
            }
            AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1f);
            return false;
        }
        else if(i == 2 && PlayerStats.SubwayAccess == false)
        {
            // The subway charges gold the same way and records its analytics flag.
            if(PlayerStats.Gold_wealth >= SUBWAYPRICE)
            {
                AchievementsView.Instance.AchievementEvent(AchievementType.SUBWAY_EARNED);
                PlayerStats.SubwayAccess = true;
                PlayerStats.Gold_wealth -= SUBWAYPRICE;
                AudioManager.Instance.PlayFX(SoundEffect.EXPANSION_PURCHASE, 1f);
                _playerAnalyticData.SubwayOwned = true;
                // After buying, the view scrolls to the under street.
                HandleFlip(false);
                return true;
            }
            AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1f);
            return false;
        }
        // Reached for an unknown index or a street already owned.
        return false;
    }

    /// <summary>
    /// Closes the modals.
    /// </summary>
    public void HomeScreenClicked()
    {
        // Every active view except the four base views is closed.
        for(int i = 0; i < UIViewController.Instance.Views.Count; i++)
        {
            if(UIViewController.Instance.Views[i].gameObject.activeSelf)
            {
                string currentView = UIViewController.Instance.Views[i].name;
                // These four names are the base views that stay open; the same list appears in
                // CancelMenus and MenuCheck.
                if(currentView != "BackgroundView" && currentView != "StreetView" && currentView != "PigeonStreetView"  && currentView != "UIView")
                {
                    UIViewController.DeactivateUIView(currentView);
                }
            }
        }
    }

    /// <summary>
    /// Cancels the menus.
    /// </summary>
    public void CancelMenus()
    {
        // Clearing the camera flags first means DeactivateCameraSetUp and DeactivateCamera run as
        // a full teardown.
        _inCameraMode = false;
        _cameraSetUp = false;
        DeactivateCameraSetUp();
        // No photo is requested. If IsLongClick is still true, DeactivateCamera returns early, but
        // the rest of this method still runs.
        DeactivateCamera(false);
        _placeMode = false;
        HideItemSlots();
        // Overlay views are closed with the same base-view rule as HomeScreenClicked, and the
        // state is saved afterwards.
        for (int i = 0; i < UIViewController.Instance.Views.Count; i++)
        {
            if (UIViewController.Instance.Views[i].gameObject.activeSelf)
            {
                string currentView = UIViewController.Instance.Views[i].name;
                if (currentView != "BackgroundView" && currentView != "StreetView" && currentView != "PigeonStreetView" && currentView != "UIView")
                {
                    UIViewController.DeactivateUIView(currentView); ;
                }
            }
        }
        // The save records state after camera and placement modes are cleared.
        SaveData("Menu cancel");
    }

    /// <summary>
    /// Menus the check.
    /// </summary>
    /// <returns><c>true</c>, if check was menued, <c>false</c> otherwise.</returns>
    public bool MenuCheck()
    {
        // The result is false as soon as any active view is not one of the four base views.
        for (int i = 0; i < UIViewController.Instance.Views.Count; i++)
        {
            if (UIViewController.Instance.Views[i].gameObject.activeSelf)
            {
                string currentView = UIViewController.Instance.Views[i].name;
                if (currentView != "BackgroundView" && currentView != "StreetView" && currentView != "PigeonStreetView" && currentView != "UIView")
                {
                    return false;
                }
            }
        }

        // No overlay view is open.
        return true;
    }
}
