/*
 * Drives the main on-screen HUD: the two wealth counters, six sliding menu buttons, the journal
 * button with its mail flag, notification bubbles and a close button. Start makes the first
 * instance the static singleton and runs Init. Init reads player stats and visit logs from
 * StreetManagerView, attaches a UILerptoPosition to each button, looks up the overlay views by
 * name and restores saved bubbles from PlayerPrefs. Every LateUpdate then reads which views are
 * open and the street state, and issues ActivateLerp calls so each button reaches the side its
 * rule asks for; while the tutorial is unfinished, ActiveUIArray filters those calls. Button
 * handlers usually close other menus through CloseMenus before opening their own view, and
 * SetUpTutorial unlocks buttons step by step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

/// <summary>
/// Kept as one instance through Instance. LateUpdate depends on Init having filled playerStat, the
/// view references and UIList. Unity runs Start before this object's first LateUpdate, so that
/// order holds.
/// </summary>
public class UIPanelView : UIView
{
    #region Variables
    //=== PUBLIC VARIABLES ================================================================
    public static UIPanelView Instance;

    /// <summary>
    /// Shows playerStat.Regular_Wealth and is rewritten every LateUpdate; its font size is scaled
    /// once in Init by the screen-width ratio.
    /// </summary>
    public Text PigeonText;
    /// <summary>
    /// Shows playerStat.Gold_wealth, refreshed and scaled the same way as PigeonText.
    /// </summary>
    public Text GoldPigeonText;

    /// <summary>
    /// Init gives each of these six objects a UILerptoPosition and adds them to UIList in this
    /// order: 0 CameraObj, 1 CollectionObj, 2 StoreObj, 3 PigeonsObj, 4 GoldPigeonsObj, 5
    /// SettingButtonObj. Every UIList[n] and ActiveUIArray[n] reference relies on that order.
    /// </summary>
    public GameObject CameraObj;
    public GameObject CollectionObj;
    public GameObject StoreObj;
    public GameObject PigeonsObj;
    public GameObject GoldPigeonsObj;
    public GameObject SettingButtonObj;
    /// <summary>
    /// Tab image whose color HandleUITab fades between fade and clear after ToggleTab restarts
    /// tabTimer.
    /// </summary>
    public Image UITab;

    /// <summary>
    /// Made interactable each LateUpdate only while StreetManagerView reports an active person.
    /// </summary>
    public Button CameraButtonObject;
    /// <summary>
    /// Gets its own UILerptoPosition (_journalButtonLerp) in Init; SetUpTutorial keeps its object
    /// hidden for steps 0 to 5 and shows it at steps 6 and 7.
    /// </summary>
    public Image JournalImage;
    /// <summary>
    /// Rotated on z each LateUpdate: it rocks between +4 and -4 degrees while mail is waiting, and
    /// is otherwise held at -90.
    /// </summary>
    public Image JournalFlag;

    /// <summary>
    /// Init replaces this with a fresh list, so anything assigned to it beforehand is dropped. Once
    /// Count &gt; 0, LateUpdate and SetUpTutorial index entries 0 to 5 directly.
    /// </summary>
    public List<UILerptoPosition> UIList;

    /// <summary>
    /// Checked by both ToggleUIDropButton overloads; while this object is active, the drop toggle
    /// does nothing.
    /// </summary>
    public GameObject _cameraView;

    /// <summary>
    /// LateUpdate moves its controller (_testCancelLerpControl) depending on whether an overlay
    /// view or no-UI mode is on; ToggleCloseButton shows or hides the object itself.
    /// </summary>
    public GameObject TestCancelButton;
    private UILerptoPosition _testCancelLerpControl;

    //=== PRIVATE VARIABLES ===============================================================

    //constants to save button notification state
    private const string COLLECTION_BUTTON_SAVE_KEY = "CollectionButtonState";
    /// <summary>
    /// These PlayerPrefs keys hold 1 while a bubble should show and 0 once the player has opened
    /// that menu. Init reads them back, so bubbles survive a restart.
    /// </summary>
    private const string SETTINGS_BUTTON_SAVE_KEY = "SettingsButtonState";
    /// <summary>
    /// The daily and lifetime keys are public, unlike the other two, so code outside this class can
    /// use them.
    /// </summary>
    public const string DAILY_BUTTON_SAVE_KEY = "DailyButtonState";
    public const string LIFETIME_BUTTON_SAVE_KEY = "LifetimeButtonState";

    /// <summary>
    /// Obtained from StreetManagerView in Init. Wealth and TutorialCompleted are read from it every
    /// frame, and LogButton writes VisitCount to it.
    /// </summary>
    private PlayerStatsFile playerStat;
    /// <summary>
    /// Visit log list from StreetManagerView; LogButton copies its Count into playerStat.VisitCount
    /// when the journal opens.
    /// </summary>
    private List<VisitLog> _playerLogs;

    /// <summary>
    /// Overlay views looked up by name in Init. Their activeSelf states pick the button layout rule
    /// in LateUpdate and decide whether the drop toggle may act.
    /// </summary>
    private GameObject _storeView;
    private GameObject _collectionView;
    private GameObject _journalView;
    private GameObject _personView;
    private GameObject _refitView;
    private GameObject _settingsView;
    private GameObject _provisionView;

    //UI animiation
    private bool[] ActiveUIArray = new bool[] { true, true, true, true, true };

    /// <summary>
    /// Elapsed time of the current tab fade. Init sets it to tabTimerGoal, so no fade runs until
    /// ToggleTab resets it to 0.
    /// </summary>
    private float tabTimer;
    /// <summary>
    /// In no-UI mode, LateUpdate moves the buttons only while this is true; the toggle methods keep
    /// it in step with _toggledOn or flip it.
    /// </summary>
    private bool _droppedDown = true;
    /// <summary>
    /// Drop state set by the ToggleUIDropButton overloads; HandleUITab also reads it to pick the
    /// fade direction and speed.
    /// </summary>
    private bool _toggledOn = true;
    /// <summary>
    /// Full tab tint: white with alpha 122 out of 255, a little under half opacity.
    /// </summary>
    private Color fade = new Color32(255, 255, 255, 122);
    /// <summary>
    /// Length in seconds of a full tab fade at normal speed.
    /// </summary>
    private float tabTimerGoal = 1f;
    private bool TabBool = true;
    /// <summary>
    /// Tutorial step last passed to SetUpTutorial; -1 until the first call.
    /// </summary>
    private int _lastStep = -1;
    private bool _firsPlace; //if the user got first pull since last tutorial step
    /// <summary>
    /// Lerp controller for the journal button. It is kept out of UIList, so the layout rules and
    /// drop toggles never move it.
    /// </summary>
    private UILerptoPosition _journalButtonLerp;
    /// <summary>
    /// Counts up to 0.2 seconds between flips of the mail flag.
    /// </summary>
    private float _mailFlagTimer = 0f;

    //notification bubble components
    public Image CollectionNotificationBubble;
    public Image SettingsNotificationBubble;
    public Image DailyQuestNotificationBubble;
    public Image LifetimeQuestNotificationBubble;

    //timer for achievements
    private float _achievementTimer = 0f;
    /// <summary>
    /// Delay in seconds after resuming before the APP_OPENED achievement is raised.
    /// </summary>
    private const float ACHIEVEMENT_TIME = 0.5f;
    /// <summary>
    /// Which way the mail flag tilts next; flipped on every 0.2-second tick.
    /// </summary>
    private bool _flagShift = false;

    //bool to start timer for app opened achievement
    private bool _settingAchievement = false;
    #endregion

    #region Unity Lifecycle Methods
    /// <summary>
    /// The first instance becomes Instance and initialises. Any later one destroys its own
    /// GameObject, so Init runs only for the singleton.
    /// </summary>
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;

            Init();
        }
        else
        {
            Destroy(gameObject);
        }        
    }

    void OnApplicationPause(bool isPaused)
    {
        // Only a resume (isPaused false) starts the timer. It restarts from zero, so pausing and
        // resuming quickly still waits the full delay.
        if(!isPaused)
        {
            _settingAchievement = true;
            _achievementTimer = 0f;
        }
    }

    /// <summary>
    /// Recomputes all HUD state every frame from current view and street state, so a view opened or
    /// closed anywhere is reflected within a frame.
    /// </summary>
    private void LateUpdate()
    {
        if(_settingAchievement)
        {
            _achievementTimer += Time.deltaTime;

            // Strictly greater than 0.5 s. The flag is cleared before raising the event, so
            // APP_OPENED fires once per resume.
            if(_achievementTimer > ACHIEVEMENT_TIME)
            {
                _settingAchievement = false;

                AchievementsView.Instance.AchievementEvent(AchievementType.APP_OPENED);
            }
        }

        // Counters are rewritten every frame, so wealth changes made elsewhere show up without any
        // callback.
        PigeonText.text = playerStat.Regular_Wealth.ToString();
        GoldPigeonText.text = playerStat.Gold_wealth.ToString();

        if (StreetManagerView.Instance.CheckMailStatus())
        {
            //Deactivate any lerp motion
            if (_journalButtonLerp.InStart)
            {
                // Issued only while the journal button is still at its start, so the call is not
                // repeated every frame while mail waits.
                _journalButtonLerp.ActivateLerp(false); 
            }

          
            //Make the flag twist
            _mailFlagTimer += Time.deltaTime;
            // Example: at 60 fps the timer passes 0.2 s after about 12 to 13 frames. The flag then
            // snaps to the other tilt and the timer restarts, giving roughly five flips per
            // second.
            if(_mailFlagTimer > 0.2f)
            {
                _mailFlagTimer = 0f;
                if(_flagShift)
                {
                    JournalFlag.transform.eulerAngles = new Vector3(0, 0, 4);
                    _flagShift = !_flagShift;
                }
                else
                {
                    JournalFlag.transform.eulerAngles = new Vector3(0, 0, -4);
                    _flagShift = !_flagShift;
                }
            }
        } 
        else
        {
            // Without mail the flag rests at -90 degrees, the same angle Init sets.
            JournalFlag.transform.eulerAngles = new Vector3(0, 0, -90);
        }

        if (StreetManagerView.Instance.IsPersonActive())
        {
            CameraButtonObject.interactable = true;
        }
        else
        {
            CameraButtonObject.interactable = false;
        }

        // The close button's controller is driven one way while any listed overlay or no-UI mode
        // is on, and the other way otherwise. Each call is guarded by InStart, so it is issued
        // only when the control is not yet on the side wanted. _refitView is not part of this
        // test.
        if (_collectionView.activeSelf || _provisionView.activeSelf || _journalView.activeSelf || _personView.activeSelf || _storeView.activeSelf ||  _settingsView.activeSelf || StreetManagerView.Instance.InNoUIMode())
        {
            if (_testCancelLerpControl.InStart)
            {
                _testCancelLerpControl.ActivateLerp(false);
            }
        }
        else
        {
            if (!_testCancelLerpControl.InStart)
            {
                _testCancelLerpControl.ActivateLerp(false);
            }
        }

        // After Init, UIList holds six entries, and indices 0 to 5 are used directly. The branches
        // below are tested in order, so when several views are open the first match wins; for
        // example, store open together with collection uses the store rule.
        if (UIList.Count > 0)
        {
            // With the tutorial finished, every rule applies to all the buttons it lists. The
            // unfinished-tutorial block below uses the same order but adds the ActiveUIArray
            // filter.
            if (playerStat.TutorialCompleted)
            {
                // Store or refit: menu buttons 0, 1, 2 and 5 are driven until InStart is true, and
                // the wealth counters 3 and 4 until it is false. This is the only rule that treats
                // the counters differently from the menu buttons.
                if(_storeView.activeSelf || _refitView.activeSelf)
                {
                    if (!UIList[0].InStart)
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart)
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart)
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (UIList[3].InStart)
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (UIList[4].InStart)
                    {
                        UIList[4].ActivateLerp(false);
                    }                   
                    if (!UIList[5].InStart)
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else if(_collectionView.activeSelf || _journalView.activeSelf || _personView.activeSelf)
                {
                    if (!UIList[0].InStart)
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart)
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart)
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (!UIList[3].InStart)
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (!UIList[4].InStart)
                    {
                        UIList[4].ActivateLerp(false);
                    }
                    if (!UIList[5].InStart)
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else if (StreetManagerView.Instance.InNoUIMode())
                {
                    if (_droppedDown)
                    {
                        if (!UIList[0].InStart)
                        {
                            UIList[0].ActivateLerp(false);
                        }
                        if (!UIList[1].InStart)
                        {
                            UIList[1].ActivateLerp(false);
                        }
                        if (!UIList[2].InStart)
                        {
                            UIList[2].ActivateLerp(false);
                        }
                        if (!UIList[3].InStart)
                        {
                            UIList[3].ActivateLerp(false);
                        }
                        if (!UIList[4].InStart)
                        {
                            UIList[4].ActivateLerp(false);
                        }                       
                        if (!UIList[5].InStart)
                        {
                            UIList[5].ActivateLerp(false);
                        }
                    }
                }
                else if (StreetManagerView.Instance.PigeonsFlying())
                {
                    if (!UIList[0].InStart)
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart)
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart)
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (!UIList[3].InStart)
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (!UIList[4].InStart)
                    {
                        UIList[4].ActivateLerp(false);
                    }                   
                    if (!UIList[5].InStart)
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else if(_settingsView.activeSelf)
                {
                    if (!UIList[0].InStart)
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart)
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart)
                    {
                        UIList[2].ActivateLerp(false);
                    }                   
                    if (!UIList[5].InStart)
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else
                {
                    if (UIList[0].InStart)
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (UIList[1].InStart)
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (UIList[2].InStart)
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (UIList[3].InStart)
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (UIList[4].InStart)
                    {
                        UIList[4].ActivateLerp(false);
                    }                    
                    if (UIList[5].InStart)
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
            }
            else
            {
                if (_storeView.activeSelf || _refitView.activeSelf)
                {
                    if (!UIList[0].InStart && ActiveUIArray[0])
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart && ActiveUIArray[1])
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart && ActiveUIArray[2])
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (UIList[3].InStart && ActiveUIArray[3])
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (UIList[4].InStart && ActiveUIArray[4])
                    {
                        UIList[4].ActivateLerp(false);
                    }
                    if (!UIList[5].InStart && ActiveUIArray[5])
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else if(_collectionView.activeSelf || _journalView.activeSelf || _personView.activeSelf)
                {
                    if (!UIList[0].InStart && ActiveUIArray[0])
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart && ActiveUIArray[1])
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart && ActiveUIArray[2])
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (!UIList[3].InStart && ActiveUIArray[3])
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (!UIList[4].InStart && ActiveUIArray[4])
                    {
                        UIList[4].ActivateLerp(false);
                    }
                    if (!UIList[5].InStart && ActiveUIArray[5])
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else if (StreetManagerView.Instance.InNoUIMode())
                {
                    if (_droppedDown)
                    {
                        if (!UIList[0].InStart && ActiveUIArray[0])
                        {
                            UIList[0].ActivateLerp(false);
                        }
                        if (!UIList[1].InStart && ActiveUIArray[1])
                        {
                            UIList[1].ActivateLerp(false);
                        }
                        if (!UIList[2].InStart && ActiveUIArray[2])
                        {
                            UIList[2].ActivateLerp(false);
                        }
                        if (!UIList[3].InStart && ActiveUIArray[3])
                        {
                            UIList[3].ActivateLerp(false);
                        }
                        if (!UIList[4].InStart && ActiveUIArray[4])
                        {
                            UIList[4].ActivateLerp(false);
                        }
                        if (!UIList[5].InStart && ActiveUIArray[5])
                        {
                            UIList[5].ActivateLerp(false);
                        }
                    }
                }
                else if (StreetManagerView.Instance.PigeonsFlying())
                {
                    if (!UIList[0].InStart && ActiveUIArray[0])
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart && ActiveUIArray[1])
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart && ActiveUIArray[2])
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (!UIList[3].InStart && ActiveUIArray[3])
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (!UIList[4].InStart && ActiveUIArray[4])
                    {
                        UIList[4].ActivateLerp(false);
                    }
                    if (!UIList[5].InStart && ActiveUIArray[5])
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else if(_settingsView.activeSelf)
                {
                    if (!UIList[0].InStart)
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (!UIList[1].InStart)
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (!UIList[2].InStart)
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (!UIList[3].InStart)
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (!UIList[4].InStart)
                    {
                        UIList[4].ActivateLerp(false);
                    }
                    if (!UIList[5].InStart)
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
                else
                {
                    if (UIList[0].InStart && ActiveUIArray[0])
                    {
                        UIList[0].ActivateLerp(false);
                    }
                    if (UIList[1].InStart && ActiveUIArray[1])
                    {
                        UIList[1].ActivateLerp(false);
                    }
                    if (UIList[2].InStart && ActiveUIArray[2])
                    {
                        UIList[2].ActivateLerp(false);
                    }
                    if (UIList[3].InStart && ActiveUIArray[3])
                    {
                        UIList[3].ActivateLerp(false);
                    }
                    if (UIList[4].InStart && ActiveUIArray[4])
                    {
                        UIList[4].ActivateLerp(false);
                    }
                    if (UIList[5].InStart && ActiveUIArray[5])
                    {
                        UIList[5].ActivateLerp(false);
                    }
                }
            }
        }
    }
    #endregion

    #region Initialisation
    /// <summary>
    /// Needs StreetManagerView.Instance and UIViewController.Instance to exist already, because it
    /// reads player data and finds views through them. UIList must be filled before the SetUp calls
    /// that index it.
    /// </summary>
    private void Init()
    {
        // Fixed to false, so the else branch below, with the 1.25 and 1.65 values, is the one that
        // runs.
        bool testBool = false;

        playerStat = StreetManagerView.Instance.GetPlayerStats();
        _playerLogs = StreetManagerView.Instance.VisitLogList;

        // Font size is multiplied by Screen.width over StreetManagerView.ANDROID_WIDTH, then
        // truncated to int; for example, a ratio of 1.5 turns size 40 into 60.
        PigeonText.fontSize = (int)(PigeonText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        GoldPigeonText.fontSize = (int)(GoldPigeonText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        UIList = new List<UILerptoPosition>();
        // Replaces the field initializer with six entries, all false, one per UIList index. While
        // the tutorial runs, no button moves until SetUpTutorial sets its entry true.
        ActiveUIArray = new bool[6];

        // Each object gets a new controller through AddComponent. The order of the Add calls below
        // fixes the indices used everywhere else.
        _testCancelLerpControl = TestCancelButton.AddComponent<UILerptoPosition>();
        UIList.Add(CameraObj.AddComponent<UILerptoPosition>());
        UIList.Add(CollectionObj.AddComponent<UILerptoPosition>());
        UIList.Add(StoreObj.AddComponent<UILerptoPosition>());
        UIList.Add(PigeonsObj.AddComponent<UILerptoPosition>());
        UIList.Add(GoldPigeonsObj.AddComponent<UILerptoPosition>());
        UIList.Add(SettingButtonObj.AddComponent<UILerptoPosition>());

        _journalButtonLerp = JournalImage.gameObject.AddComponent<UILerptoPosition>();
        // The journal controller is set up with its third argument true and given one
        // ActivateLerp(false) right away, and the flag starts at -90 degrees.
        _journalButtonLerp.SetUp(1.5f, 1f, true);
        JournalFlag.transform.eulerAngles = new Vector3(0, 0, -90);
        _journalButtonLerp.ActivateLerp(false);

        if (testBool)
        {
            if (playerStat.TutorialCompleted)
            {
                UIList[0].SetUp(1.45f, .5f, false);
                UIList[1].SetUp(1.45f, .5f, false);
                UIList[2].SetUp(1.45f, .5f, false);
                UIList[3].SetUp(1.75f, .5f, false);
                UIList[4].SetUp(1.45f, .5f, false);
                UIList[5].SetUp(1.45f, .5f, false);
            }
            else
            {
                UIList[0].SetUp(1.45f, .5f, true);
                UIList[1].SetUp(1.45f, .5f, true);
                UIList[2].SetUp(1.45f, .5f, true);
                UIList[3].SetUp(1.75f, .5f, true);
                UIList[4].SetUp(1.45f, .5f, true);
                UIList[5].SetUp(1.45f, .5f, true);

                _toggledOn = true;
            }
            _testCancelLerpControl.SetUp(1.45f, .5f, true);
        }
        else
        {
            // The third SetUp argument is false once the tutorial is done and true while it runs.
            // Index 3, the regular pigeon counter, gets 1.65 instead of 1.25 as its first
            // argument.
            if (playerStat.TutorialCompleted)
            {
                UIList[0].SetUp(1.25f, .5f, false);
                UIList[1].SetUp(1.25f, .5f, false);
                UIList[2].SetUp(1.25f, .5f, false);
                UIList[3].SetUp(1.65f, .5f, false);
                UIList[4].SetUp(1.25f, .5f, false);
                UIList[5].SetUp(1.25f, .5f, false);
            }
            else
            {
                UIList[0].SetUp(1.25f, .5f, true);
                UIList[1].SetUp(1.25f, .5f, true);
                UIList[2].SetUp(1.25f, .5f, true);
                UIList[3].SetUp(1.65f, .5f, true);
                UIList[4].SetUp(1.25f, .5f, true);
                UIList[5].SetUp(1.25f, .5f, true);

                // _toggledOn is already true from its initializer; it is set again here for the
                // tutorial case.
                _toggledOn = true;
            }
            // The close button controller is always set up with its third argument true, whatever
            // the tutorial state.
            _testCancelLerpControl.SetUp(1.25f, .5f, true);
        }    

        // Starting at the goal makes HandleUITab's tabTimer < tabTimerGoal test fail until
        // ToggleTab resets the timer.
        tabTimer = tabTimerGoal;
        // These names must match views registered with UIViewController. Each view's GameObject is
        // kept for activeSelf checks and for its name in ActivateUIView and DeactivateUIView.
        _collectionView = UIViewController.Instance.GetUIView("CollectionView").gameObject;
        _storeView = UIViewController.Instance.GetUIView("StoreView").gameObject;
        _journalView = UIViewController.Instance.GetUIView("VisitorLogAlert").gameObject;
        _personView = UIViewController.Instance.GetUIView("PersonInfoView").gameObject;
        _refitView = UIViewController.Instance.GetUIView("BuildingRefitView").gameObject;
        _settingsView = UIViewController.Instance.GetUIView("SettingsView").gameObject;
        _provisionView = UIViewController.Instance.GetUIView("BuildingRefitView").gameObject;

        //activate notification sticker for collection if achievement notification is saved
        if(PlayerPrefs.HasKey(COLLECTION_BUTTON_SAVE_KEY) && PlayerPrefs.GetInt(COLLECTION_BUTTON_SAVE_KEY) == 1)
        {
            // Each restore goes through the public setter, which also writes 1 back to PlayerPrefs
            // and saves.
            SetCollectionNotification();
        }

        //activate notification sticker for settings if daily quest/lifetime quest/achievement notification is saved
        if (PlayerPrefs.HasKey(SETTINGS_BUTTON_SAVE_KEY) && PlayerPrefs.GetInt(SETTINGS_BUTTON_SAVE_KEY) == 1)
        {
            SetSettingsNotification();
        }

        //activate notification sticker for daily quest if quest is completed
        if (PlayerPrefs.HasKey(DAILY_BUTTON_SAVE_KEY) && PlayerPrefs.GetInt(DAILY_BUTTON_SAVE_KEY) == 1)
        {
            // Restoring the daily or lifetime bubble also turns on the settings bubble, because
            // those setters enable it too.
            SetDailyNotification();
        }

        //activate notification sticker for lifetime quest if quest is completed
        if (PlayerPrefs.HasKey(LIFETIME_BUTTON_SAVE_KEY) && PlayerPrefs.GetInt(LIFETIME_BUTTON_SAVE_KEY) == 1)
        {
            SetLifetimeNotification();
        }

    }
    #endregion

    /// <summary>
    /// Fades UITab over tabTimerGoal seconds after ToggleTab. With _toggledOn, the timer runs at
    /// double speed and the tint goes from fade to clear; otherwise it goes from clear to fade at
    /// normal speed. Example: toggled on, after 0.25 s tabTimer is 0.5 and the tab is halfway.
    /// Color.Lerp clamps t to 0..1, so an overshoot on the last frame still lands on the end color.
    /// </summary>
    private void HandleUITab()
    {
        if(tabTimer < tabTimerGoal)
        {
            if(!_toggledOn)
            {
                tabTimer += Time.deltaTime; 
            }
            else
            {
                tabTimer += Time.deltaTime * 2f;
            }
            
            float tempLerp = (tabTimer / tabTimerGoal);

            if (_toggledOn)
            {
                UITab.color = Color.Lerp(fade, Color.clear, tempLerp);
            }
            else
            {
                UITab.color = Color.Lerp(Color.clear, fade, tempLerp);
            }
            
        }
    }

    /// <summary>
    /// Flips TabBool and restarts the fade by zeroing tabTimer. HandleUITab reads _toggledOn on
    /// later frames, so a value the caller sets after this call is the one used.
    /// </summary>
    private void ToggleTab()
    {
        TabBool = !TabBool;
        tabTimer = 0f;
    }

    #region Set Other Public Variables
    /// <summary>
    /// Applies the unlock state for a tutorial step. Steps 0 to 7 each set some ActiveUIArray
    /// entries and button interactability; any other value only updates _lastStep. Entries are only
    /// ever set true here, so unlocks build up; for example, step 3 after step 1 leaves 0, 2, 3, 4
    /// and 5 unlocked and 1 still locked. Before Init, with UIList empty, only _lastStep changes.
    /// </summary>
    public void SetUpTutorial(int steps)
    {
        _lastStep = steps;
        if (UIList.Count > 0)
        {
            if (steps == 0)
            {
                // Step 0 calls SetToComplete(false) on all six buttons and the journal controller
                // and hides the journal button, without touching ActiveUIArray.
                UIList[0].SetToComplete(false);
                UIList[1].SetToComplete(false);
                UIList[2].SetToComplete(false);
                UIList[3].SetToComplete(false);
                UIList[4].SetToComplete(false);
                UIList[5].SetToComplete(false);
                _journalButtonLerp.SetToComplete(false);
                _journalButtonLerp.gameObject.SetActive(false);
            }
            else if (steps == 1)
            {
                // Step 1 unlocks only store (2) and settings (5) for the layout rules.
                ActiveUIArray[2] = true;
                ActiveUIArray[5] = true;
                _journalButtonLerp.SetToComplete(false);
                _journalButtonLerp.gameObject.SetActive(false);
            }
            else if (steps == 2)
            {
                ActiveUIArray[2] = true;
                ActiveUIArray[3] = true;
                ActiveUIArray[4] = true;
                ActiveUIArray[5] = true;
                // Step 2 also unlocks both wealth counters but stops the store button from being
                // pressed.
                StoreObj.GetComponent<Button>().interactable = false;
                _journalButtonLerp.SetToComplete(false);
                _journalButtonLerp.gameObject.SetActive(false);
            }
            else if (steps == 3)
            {
                ActiveUIArray[0] = true;
                ActiveUIArray[2] = true;
                ActiveUIArray[3] = true;
                ActiveUIArray[4] = true;
                ActiveUIArray[5] = true;
                // Step 3 adds the camera button (0) and makes the settings and store buttons
                // non-interactable.
                SettingButtonObj.GetComponent<Button>().interactable = false;
                StoreObj.GetComponent<Button>().interactable = false;
                _journalButtonLerp.SetToComplete(false);
                _journalButtonLerp.gameObject.SetActive(false);
            }
            else if (steps == 4)
            {
                ActiveUIArray[0] = true;
                ActiveUIArray[1] = true;
                ActiveUIArray[2] = true;
                ActiveUIArray[3] = true;
                ActiveUIArray[4] = true;
                ActiveUIArray[5] = true;
                // Step 4 unlocks all six for the layout rules; of the three menu buttons, only
                // collection can be pressed.
                CollectionObj.GetComponent<Button>().interactable = true;
                SettingButtonObj.GetComponent<Button>().interactable = false;
                StoreObj.GetComponent<Button>().interactable = false;
                _journalButtonLerp.SetToComplete(false);
                _journalButtonLerp.gameObject.SetActive(false);
            }
            else if (steps == 5)
            {
                ActiveUIArray[0] = true;
                ActiveUIArray[1] = true;
                ActiveUIArray[2] = true;
                ActiveUIArray[3] = true;
                ActiveUIArray[4] = true;
                ActiveUIArray[5] = true;
                CollectionObj.GetComponent<Button>().interactable = true;
                // Step 5 makes the collection, settings and store buttons interactable; the
                // journal is still hidden.
                SettingButtonObj.GetComponent<Button>().interactable = true;
                StoreObj.GetComponent<Button>().interactable = true;
                _journalButtonLerp.SetToComplete(false);
                _journalButtonLerp.gameObject.SetActive(false);
            }
            else if (steps == 6)
            {
                ActiveUIArray[0] = true;
                ActiveUIArray[1] = true;
                ActiveUIArray[2] = true;
                ActiveUIArray[3] = true;
                ActiveUIArray[4] = true;
                ActiveUIArray[5] = true;
                CollectionObj.GetComponent<Button>().interactable = true;
                SettingButtonObj.GetComponent<Button>().interactable = true;
                StoreObj.GetComponent<Button>().interactable = true;
                // Step 6 shows the journal button through SetToComplete(true) and makes it
                // clickable.
                _journalButtonLerp.SetToComplete(true);
                _journalButtonLerp.gameObject.SetActive(true);
                JournalImage.GetComponent<Button>().interactable = true;
            }
            else if (steps == 7)
            {
                // Step 7 leaves ActiveUIArray as it is, makes all four buttons non-interactable,
                // and keeps the journal shown.
                CollectionObj.GetComponent<Button>().interactable = false;
                SettingButtonObj.GetComponent<Button>().interactable = false;
                StoreObj.GetComponent<Button>().interactable = false;
                JournalImage.GetComponent<Button>().interactable = false;
                _journalButtonLerp.SetToComplete(true);
                _journalButtonLerp.gameObject.SetActive(true);
            }
        }
    }

    public void SetFirstPlace(bool firstPlace)
    {
        _firsPlace = firstPlace;
    }
    #endregion

    #region Button Methods
    /// <summary>
    /// On the first press after the collection bubble appears, it clears the bubble and saves 0. It
    /// then closes open menus, toggles the collection view and turns off the camera setup.
    /// </summary>
    public void CollectionButton()
    {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 10f);

        //remove the notification when the UI is pressed
        if (CollectionNotificationBubble != null && CollectionNotificationBubble.enabled == true)
        {
            CollectionNotificationBubble.enabled = false;

            PlayerPrefs.SetInt(COLLECTION_BUTTON_SAVE_KEY, 0);
            PlayerPrefs.Save();
        }

        CloseMenus();

        // This activeSelf check runs after CloseMenus, so it sees whatever state CloseMenus left
        // the collection view in.
        if (!_collectionView.activeSelf)
        {
            UIViewController.ActivateUIView(_collectionView.name);
        }
        else
        {
            UIViewController.DeactivateUIView(_collectionView.name);
        }

        StreetManagerView.Instance.DeactivateCameraSetUp();
    }

    /// <summary>
    /// Closes open menus and then hands over to the camera setup, while the other menu buttons end
    /// by turning the camera setup off.
    /// </summary>
    public void CameraButton()
    {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 10f);

        CloseMenus();

        StreetManagerView.Instance.SetUpCameraView();
    }

    /// <summary>
    /// Same close-then-toggle pattern as CollectionButton, but without a notification bubble.
    /// </summary>
    public void StoreButton()
    {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 10f);

        CloseMenus();

        if(!_storeView.activeSelf)
        {
            UIViewController.ActivateUIView(_storeView.name);
        }
        else
        {
            UIViewController.DeactivateUIView(_storeView.name);
        }

        StreetManagerView.Instance.DeactivateCameraSetUp();
    }

    /// <summary>
    /// Opens or closes the journal only while mail is waiting. Without mail, a press just plays the
    /// sound and turns off the camera setup.
    /// </summary>
    public void LogButton()
    {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 10f);

        if (StreetManagerView.Instance.CheckMailStatus())
        {
            if (!_journalView.activeSelf)
            {
                CloseMenus();

                UIViewController.ActivateUIView(_journalView.name);

                // Records the current log count on the player stats at the moment the journal
                // opens.
                playerStat.VisitCount = _playerLogs.Count;
            }
            else
            {
                CloseMenus();

                UIViewController.DeactivateUIView(_journalView.name);
            }
        }
        StreetManagerView.Instance.DeactivateCameraSetUp();
    }

    /// <summary>
    /// Deactivates every active view registered with UIViewController, except the four base views
    /// named below, which are left as they are. Views is read again from the controller on each
    /// pass of the loop.
    /// </summary>
    public void CloseMenus()
    {
		for (int n = 0; n < UIViewController.Instance.Views.Count; n++) 
		{
			if(UIViewController.Instance.Views[n].gameObject.activeSelf)
			{
				string _viewName = UIViewController.Instance.Views[n].name;
				if(_viewName != "BackgroundView" && _viewName != "StreetView" && _viewName != "PigeonStreetView" && _viewName != "UIView")
				{
					UIViewController.DeactivateUIView(_viewName);
				}
			}
		}
    }

    /// <summary>
    /// Flips _droppedDown with no conditions and passes the new value to every button's
    /// ActivateLerp. Unlike the ToggleUIDropButton overloads, it leaves _toggledOn unchanged and
    /// checks neither views nor readiness.
    /// </summary>
    public void ToggleUIDrop()
    {
        ToggleTab();
        _droppedDown = !_droppedDown;

        for(int n = 0; n < UIList.Count; n++)
        {
            UIList[n].ActivateLerp(_droppedDown);
        }
    }

    public void ToggleUIDropButton()
    {
        // Acts only when no pigeons are flying and the camera, collection, journal, store, person
        // and refit views are all inactive. An open settings view does not block it.
        if (!StreetManagerView.Instance.PigeonsFlying() && !_cameraView.activeSelf && !_collectionView.activeSelf && !_journalView.activeSelf && !_storeView.activeSelf && !_personView.activeSelf && !_refitView.activeSelf)
        {
            // Button 0's CheckIfReady is the single readiness check for all six controllers.
            if (UIList.Count > 0 && UIList[0].CheckIfReady())
            {
                ToggleTab();
                _toggledOn = !_toggledOn;
                // _droppedDown is set equal to _toggledOn after the flip, so LateUpdate's no-UI
                // rule follows the new state.
                _droppedDown = _toggledOn;

                for (int n = 0; n < UIList.Count; n++)
                {
                    UIList[n].ActivateLerp(false);
                }
            }
        }       
    }

    /// <summary>
    /// Same gates as the overload above, plus a no-op when _toggledOn already equals toggleDown.
    /// Example: with _toggledOn true, a call with false flips the state once, and a second call
    /// with false returns without change.
    /// </summary>
    public void ToggleUIDropButton(bool toggleDown)
    {
        if (!StreetManagerView.Instance.PigeonsFlying() && !_cameraView.activeSelf && !_collectionView.activeSelf && !_journalView.activeSelf && !_storeView.activeSelf && !_personView.activeSelf && !_refitView.activeSelf)
        {
            if (UIList.Count > 0 && UIList[0].CheckIfReady() && _toggledOn != toggleDown)
            {
                if (!toggleDown)
                {
                    ToggleTab();
                    _toggledOn = false;
                    _droppedDown = _toggledOn;

                    for (int n = 0; n < UIList.Count; n++)
                    {
                        UIList[n].ActivateLerp(false);
                    }
                }
                else
                {
                    ToggleTab();
                    _toggledOn = true;
                    _droppedDown = _toggledOn;

                    for (int n = 0; n < UIList.Count; n++)
                    {
                        UIList[n].ActivateLerp(false);
                    }
                }
            }
        }
    }

    public void ToggleAudioSettings()
    {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 10f);

        // Clears only the settings bubble and its key; the daily and lifetime bubbles and their
        // keys stay set.
        if (SettingsNotificationBubble != null && SettingsNotificationBubble.enabled == true)
        {
            SettingsNotificationBubble.enabled = false;

            PlayerPrefs.SetInt(SETTINGS_BUTTON_SAVE_KEY, 0);
            PlayerPrefs.Save();
        }

        // Always activates the settings view rather than toggling it, and other menus are not
        // closed first.
        UIViewController.ActivateUIView(_settingsView.name);
    }

    /// <summary>
    /// Shows or hides the close button object itself, separately from the lerp that LateUpdate
    /// applies to it.
    /// </summary>
    public void ToggleCloseButton(bool active)
    {
        TestCancelButton.gameObject.SetActive(active);
    }
    #endregion

    /// <summary>
    /// Reports activeSelf of the view stored in _provisionView during Init.
    /// </summary>
    public bool IsProvisionActive()
    {
        return _provisionView.gameObject.activeSelf;
    }

    #region Notification Bubbles on Menu Buttons

    /// <summary>
    /// Shows the collection bubble and saves 1 under its key at once, so Init can restore it after
    /// a restart. When the bubble is not assigned, nothing is shown or saved.
    /// </summary>
    public void SetCollectionNotification()
    {
        if (CollectionNotificationBubble != null)
        {
            CollectionNotificationBubble.enabled = true;

            PlayerPrefs.SetInt(COLLECTION_BUTTON_SAVE_KEY, 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same as the collection setter, for the settings bubble and its key.
    /// </summary>
    public void SetSettingsNotification()
    {
        if (SettingsNotificationBubble != null)
        {
            SettingsNotificationBubble.enabled = true;

            PlayerPrefs.SetInt(SETTINGS_BUTTON_SAVE_KEY, 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Also lights the settings bubble, but only the lifetime key is saved. On restart, Init's
    /// lifetime restore relights both bubbles through this method.
    /// </summary>
    public void SetLifetimeNotification()
    {
        if (SettingsNotificationBubble != null)
        {
            SettingsNotificationBubble.enabled = true;
            LifetimeQuestNotificationBubble.enabled = true;

            PlayerPrefs.SetInt(LIFETIME_BUTTON_SAVE_KEY, 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same as the lifetime setter, for the daily quest bubble and its key.
    /// </summary>
    public void SetDailyNotification()
    {
        if (SettingsNotificationBubble != null)
        {
            SettingsNotificationBubble.enabled = true;
            DailyQuestNotificationBubble.enabled = true;

            PlayerPrefs.SetInt(DAILY_BUTTON_SAVE_KEY, 1);
            PlayerPrefs.Save();
        }
    }
    #endregion
}
