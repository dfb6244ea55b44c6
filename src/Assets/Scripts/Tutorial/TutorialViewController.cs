/*
 * Runs a one-way tutorial over the game's UI. Every frame, Update reads the player's saved
 * TutorialSteps counter and performs the setup for the step it holds. Some steps are split into
 * sub-phases counted by _halfSteps. The _setUp flag makes each phase's setup (showing the speech
 * panel, pulsing a button, wiring a click listener) run once, until AdvanceTutorialStep or
 * AdvanceTutorialHalfStep clears it. Clicks, closed panels, elapsed timers, cleared pigeons and an
 * application pause move the counter forward, and each full step is saved through
 * StreetManagerView; nothing runs until SetPlayerstats supplies the stats file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using dranevel.UI;
using dranevel.Utilities;

/// <summary>
/// One row of the tutorial CSV: the CSVColumn attribute binds the "Text" column to TutText when
/// CSVImporter builds the list.
/// </summary>
public class TutorialText
{
    [CSVColumn("Text")]
    public string TutText;
}

public class TutorialViewController : UIView
{

    [Header("General UI")]
    public GameObject BlockerPanel;
    public Button CentrePanel;
    public Animator SpeechBubbleAnimator;
    public Animator DogAnimator;
    public Image SpeechBubble;
    public Text CentreText;
    public Image CentreDogImage;

    public Button LowerPanel;
    public Text LowerText;

    public UIPanelView UIPanelViewObject;
    public GameObject StoreUIPanel;
    public Text StoreUIText;

    [Header("Step 1")]
    public UIPulseFX ProvisionButtonPulse;
    public Button ProvisionButton;
    public Button ProvisionSelectButton;

    /// <summary>
    /// Seconds accumulated during step 1's later sub-phases; it is zeroed when the provision panel
    /// closes so the final wait starts fresh.
    /// </summary>
    private float _timer01;

    [Header("Step 2")]
    public UIPulseFX StoreButtonPulse;
    public Button StoreButton;
    public Button StoreItemButton;
    public UIPulseFX StoreItemButtonPulse;
    public Button StoreSortControl;

    [Header("Step 6")]
    public UIPulseFX CameraPulseController;
    public Button CameraButton;

    [Header("Step 7")]
    public UIPulseFX CollectionsButtonPulse;
    public GameObject collectionsObect;

    [Header("Step 8")]
    public UIPulseFX JournalButtonPulse;
    public GameObject JournalObject;

    /// <summary>
    /// Rows are read by fixed index 0 to 5 at steps 0, 2, 3, 5, 8 and 10, so the CSV needs at least
    /// six rows or that step throws when it indexes the list.
    /// </summary>
    List<TutorialText> TutorialList;

    string TUTORIAL_PATH = "Database/Tutorial - Strings";

    /// <summary>
    /// Seconds step 1 waits before re-enabling the panel's close button, and again before finishing
    /// the step.
    /// </summary>
    float _timer01Goal = 0.7f;

    /// <summary>
    /// Sub-phase within the current TutorialSteps value; reset to 0 whenever the full step advances
    /// or new stats are set.
    /// </summary>
    int _halfSteps;
    /// <summary>
    /// True once the current phase's one-time setup has run; cleared by every advance so the next
    /// phase's setup runs on the following frame.
    /// </summary>
    private bool _setUp;
    bool _getPigeonsTextShown;

    private PlayerStatsFile _playerStatsFile;

    bool _initStart = true;

    /// <summary>
    /// Blocks all tutorial logic in Update until SetPlayerstats has supplied a stats file, since
    /// every branch dereferences _playerStatsFile.
    /// </summary>
    private bool _psSetup;

    /// <summary>
    /// Update does nothing while _delayTimer is below _delayTimerGoal; with both starting at 1, the
    /// gate is already open on the first frame.
    /// </summary>
    float _delayTimer = 1;
    float _delayTimerGoal = 1;


    void Awake()
    {
        // Scales each font by the ratio of the current screen width to
        // StreetManagerView.ANDROID_WIDTH, then truncates the result to an int.
        CentreText.fontSize = (int)(CentreText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        LowerText.fontSize = (int)(LowerText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        StoreUIText.fontSize = (int)(StoreUIText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        TutorialList = CSVImporter.GenerateList<TutorialText>(Resources.Load<TextAsset>(TUTORIAL_PATH));

        for (int i = 0; i < TutorialList.Count; i++)
        {
            // Every '<' in the loaded text becomes a comma. A comma can then appear in the
            // displayed text without being written literally in the comma-separated file.
            TutorialList[i].TutText = TutorialList[i].TutText.Replace('<', ',');
        }
        _halfSteps = 0;

        _setUp = false;
        _initStart = false;
        _psSetup = false;
    }


    void Update()
    {
        if (_delayTimer < _delayTimerGoal)
        {
            _delayTimer += Time.deltaTime;
        }
        else if (_psSetup)
        {
            // Step 0: show the opening line and advance the full step on a centre-panel click.
            // AddListener adds another handler on each call, so step 1 removes it before wiring
            // the next button.
            if (_playerStatsFile.TutorialSteps == 0)
            {
                if (!_setUp)
                {
                    _setUp = true;
                    
                    UIPanelViewObject.SetUpTutorial(0);

                    CentrePanel.gameObject.SetActive(true);

                    SetText(TutorialList[0].TutText);

                    AudioManager.Instance.PlaySFX(SFX.AnimalSound1, 1);

                    LowerPanel.gameObject.SetActive(false);

                    CentrePanel.onClick.AddListener(delegate {
                        AdvanceTutorialStep();
                    });
                }
            }
            else if (_playerStatsFile.TutorialSteps == 1)
            {
                // Step 1 chain: half 0 pulses the provision button and waits for a click; half 1
                // waits for the select button; half 2 waits for the provision panel to close; half
                // 3 waits 0.7 s.
                if (!_setUp && _halfSteps == 0)
                {
                    UIPanelViewObject.SetUpTutorial(0);

                    _setUp = true;

                    CentrePanel.onClick.RemoveAllListeners();
                    CentrePanel.gameObject.SetActive(false);

                    UIPanelViewObject.ToggleCloseButton(false);

                    ProvisionButton.onClick.AddListener(delegate
                    {
                        AdvanceTutorialHalfStep();
                    });

                    ProvisionButtonPulse.Activate();

                }
                else if (!_setUp && _halfSteps == 1)
                {
                    _setUp = true;

                    ProvisionSelectButton.onClick.AddListener(delegate
                    {
                        AdvanceTutorialHalfStep();
                    });

                    ProvisionButtonPulse.Disable();
                    ProvisionButton.onClick.RemoveAllListeners();

                }
                else if (_halfSteps == 2)
                {
                    if (!_setUp)
                    {
                        _setUp = true;
                        ProvisionSelectButton.onClick.RemoveAllListeners();
                    }

                    // The close button is re-enabled once 0.7 s have passed, even if the provision
                    // panel is still open.
                    _timer01 += Time.deltaTime;

                    if (_timer01 > _timer01Goal)
                    {
                        UIPanelViewObject.ToggleCloseButton(true);
                    }

                    // Closing the provision panel moves to half 3 with the timer at zero. That
                    // half then needs a little over 0.7 s of frames before the full step advances.
                    if (!UIPanelViewObject.IsProvisionActive())
                    {
                        UIPanelViewObject.ToggleCloseButton(true);
                        _timer01 = 0;
                        AdvanceTutorialHalfStep();
                    }
                }
                else if (_halfSteps == 3)
                {
                    _timer01 += Time.deltaTime;

                    if (_timer01Goal < _timer01)
                    {
                        AdvanceTutorialStep();
                    }
                }
            }
            else if (_playerStatsFile.TutorialSteps == 2)
            {
                // Step 2: half 0 shows text, half 1 pulses the store button, half 2 tidies up
                // after the store click, and half 3 waits for StreetManagerView to report its
                // slots filled.
                if (!_setUp && _halfSteps == 0)
                {
                    UIPanelViewObject.SetUpTutorial(0);
                    _setUp = true;

                    CentrePanel.gameObject.SetActive(true);

                    CentrePanel.onClick.AddListener(delegate {
                        AdvanceTutorialHalfStep();
                    });

                    SetText(TutorialList[1].TutText);
                }
                else if (!_setUp && _halfSteps == 1)
                {
                    _setUp = true;

                    CentrePanel.gameObject.SetActive(false);
                    CentrePanel.onClick.RemoveAllListeners();

                    UIPanelViewObject.SetUpTutorial(1);

                    StoreButtonPulse.Activate();
                    StoreButtonPulse.Loop = true;

                    StoreButton.onClick.AddListener(delegate
                    {
                        AdvanceTutorialHalfStep();
                    });
                }
                else if (!_setUp && _halfSteps == 2)
                {
                    _setUp = true;

                    StoreButtonPulse.Disable();
                    StoreButtonPulse.Loop = false;

                    StoreButton.onClick.RemoveAllListeners();

                    // Advances straight away, so half 3's slot check begins on the next frame
                    // without another click.
                    AdvanceTutorialHalfStep();
                }
                else if (!_setUp && _halfSteps == 3 && StreetManagerView.Instance.SlotsFilled())
                {
                    _setUp = true;

                    AdvanceTutorialStep();
                }
            }
            else if (_playerStatsFile.TutorialSteps == 3)
            {
                if (!_setUp)
                {
                    UIPanelViewObject.SetUpTutorial(1);
                    _setUp = true;

                    CentrePanel.gameObject.SetActive(true);

                    SetText(TutorialList[2].TutText);

                    CentrePanel.onClick.AddListener(delegate {
                        AdvanceTutorialStep();
                    });
                }
            }
            else if (_playerStatsFile.TutorialSteps == 4)
            {
                if (!_setUp)
                {
                    _setUp = true;

                    CentrePanel.onClick.RemoveAllListeners();
                    CentrePanel.gameObject.SetActive(false);
                    UIPanelViewObject.SetUpTutorial(2);

                    // Spawned only once per setup; the arguments are passed through as they stand.
                    StreetManagerView.Instance.AddPigeons(50, 0, true, true);
                    StreetManagerView.Instance.AddPigeons(50, 0, true, true);
                    StreetManagerView.Instance.AddPigeons(10, 0, false, true);
                }

                // Checked every frame, including the frame that spawns the pigeons. When
                // PigeonsActive turns false, the step advances and the stats file's wealth is set
                // to exactly 10 gold and 100 regular.
                if (!StreetManagerView.Instance.PigeonsActive())
                {
                    AdvanceTutorialStep();

                    _playerStatsFile.Gold_wealth = 10;
                    _playerStatsFile.Regular_Wealth = 100;

                }
            }
            else if (_playerStatsFile.TutorialSteps == 5)
            {
                if (!_setUp)
                {
                    UIPanelViewObject.SetUpTutorial(2);
                    _setUp = true;

                    CentrePanel.gameObject.SetActive(true);

                    // Step 5 adds no click listener to the centre panel; the only advance shown
                    // for it is in OnApplicationPause.
                    SetText(TutorialList[3].TutText);
                }
            }
            else if (_playerStatsFile.TutorialSteps == 6)
            {
                if (!_setUp)
                {
                    _setUp = true;

                    UIPanelViewObject.SetUpTutorial(3);

                    CameraPulseController.Loop = true;
                    CameraPulseController.Activate();

                    CameraButton.onClick.AddListener(delegate
                    {
                        AdvanceTutorialStep();
                    });

                    CentrePanel.gameObject.SetActive(false);

                }
            }
            else if (_playerStatsFile.TutorialSteps == 7)
            {
                // Step 7 uses separate ifs rather than else-if. On the frame half 0 runs, _setUp
                // becomes true, so the half 1 block cannot run in that same frame.
                if (!_setUp && _halfSteps == 0)
                {
                    _setUp = true;

                    CameraButton.onClick.RemoveAllListeners();
                    UIPanelViewObject.SetUpTutorial(4);

                    CameraPulseController.Disable();
                    CameraPulseController.Loop = false;

                    CollectionsButtonPulse.Activate();
                    CollectionsButtonPulse.Loop = true;

                    CollectionsButtonPulse.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        AdvanceTutorialHalfStep();
                    });
                }
                if (!_setUp && _halfSteps == 1)
                {
                    _setUp = true;

                    CollectionsButtonPulse.Disable();
                    CollectionsButtonPulse.Loop = false;

                    CollectionsButtonPulse.GetComponent<Button>().onClick.RemoveAllListeners();

                    UIPanelViewObject.SetUpTutorial(5);
                }

                // The half-step check stops the collections object's inactive state from ending
                // the step before the player has opened it.
                if (!collectionsObect.activeSelf && _halfSteps == 1)
                {
                    AdvanceTutorialStep();
                }
            }
            else if (_playerStatsFile.TutorialSteps == 8)
            {
                if (!_setUp && _halfSteps == 0)
                {
                    _setUp = true;

                    UIPanelViewObject.SetUpTutorial(5);

                    CentrePanel.gameObject.SetActive(true);
                    SetText(TutorialList[4].TutText);

                    CentrePanel.onClick.AddListener(delegate {
                        AdvanceTutorialHalfStep();
                    });
                }

                if (!_setUp && _halfSteps == 1)
                {
                    UIPanelViewObject.SetUpTutorial(6);

                    _setUp = true;

                    CentrePanel.onClick.RemoveAllListeners();
                    CentrePanel.gameObject.SetActive(false);

                    JournalButtonPulse.Activate();
                    JournalButtonPulse.Loop = true;

                    JournalButtonPulse.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        AdvanceTutorialStep();
                    });
                }
            }
            else if (_playerStatsFile.TutorialSteps == 9)
            {
                if (!_setUp)
                {
                    _setUp = true;

                    UIPanelViewObject.SetUpTutorial(6);

                    JournalButtonPulse.Disable();
                    JournalButtonPulse.Loop = false;

                    JournalButtonPulse.GetComponent<Button>().onClick.RemoveAllListeners();
                }

                // Polled from the first frame of step 9. If JournalObject is already inactive
                // then, the step advances at once.
                if (!JournalObject.activeSelf)
                {
                    AdvanceTutorialStep();
                }
            }
            else if (_playerStatsFile.TutorialSteps == 10)
            {
                if (!_setUp)
                {
                    _setUp = true;

                    CentrePanel.gameObject.SetActive(true);

                    SetText(TutorialList[5].TutText);

                    CentrePanel.onClick.AddListener(delegate {
                        AdvanceTutorialStep();
                    });

                    UIPanelViewObject.SetUpTutorial(7);
                }
            }
            else if (_playerStatsFile.TutorialSteps == 11)
            {
                if (!_setUp)
                {
                    _setUp = true;

                    CentrePanel.gameObject.SetActive(false);

                    CentrePanel.onClick.RemoveAllListeners();

                    UIPanelViewObject.SetUpTutorial(6);

                    // Step 11 is the last value handled; after this setup _setUp stays true and
                    // later frames do nothing.
                    _playerStatsFile.TutorialCompleted = true;
                }
            }
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        // The null check covers a pause that arrives before SetPlayerstats. Only step 5 reacts, so
        // leaving the app during that step is what ends it.
        if (isPaused && _playerStatsFile != null && _playerStatsFile.TutorialSteps == 5)
        {

            if (!StreetManagerView.Instance.IsPersonActive())
            {
                StreetManagerView.Instance.TutorialUpdateScene();
            }

            AdvanceTutorialStep();
        }
    }

    public void AdvanceTutorialStep()
    {
        // The counter lives on the shared stats file, so it is saved and then read back by Update
        // on the next frame; the save happens on every full step.
        _playerStatsFile.TutorialSteps++;
        _halfSteps = 0;

        _setUp = false;

        StreetManagerView.Instance.SaveData("AdvanceTutorialStep");

        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1f);
    }

    public void AdvanceTutorialHalfStep()
    {
        // Only the sub-phase moves; TutorialSteps and the saved data are untouched.
        _halfSteps++;

        _setUp = false;
    }


    public void SetPlayerstats(PlayerStatsFile ps)
    {

        // Clearing _halfSteps and _setUp makes Update rerun the setup for whatever step the loaded
        // file holds, so a saved tutorial resumes at the start of that step.
        _playerStatsFile = ps;
        _halfSteps = 0;
        _psSetup = true;
        _setUp = false;

        if (!_initStart)
        {
            _initStart = true;
        }

    }

    public void CleanUpTutorial()
    {
        // Destroys the store panel object outright rather than hiding it, so nothing here can show
        // it again.
        Object.Destroy(StoreUIPanel.gameObject);
    }

    void SetText(string text)
    {
        // Collapsing the bubble to zero scale first lets the "ScaleIn" trigger grow it from
        // nothing each time the text changes.
        SpeechBubble.transform.Scale(0f, 0f, 0f);

        CentreText.text = text;

        SpeechBubbleAnimator.SetTrigger("ScaleIn");

        DogAnimator.SetTrigger("Bounce");
    }

    void Block(bool block)
    {
        BlockerPanel.SetActive(block);
    }
}
