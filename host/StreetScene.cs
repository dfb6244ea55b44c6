// The game's two scenes for the host (Loading, Street_Expanded) and the prefabs they use, with blank art.
using System;
using System.Collections.Generic;
using System.Linq;
using dranevel.UI;
using dranevel.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the scripts look up or reference, named as the code looks them up, with the game's
/// components wired to each other by hand; art and panels are blank placeholders.
/// </summary>
public partial class StreetScene
{
    /// <summary>The current scene's interface root, searched by tap and show.</summary>
    public static Transform Root;

    /// <summary>The street's cheat mode, as a developer build sets it: the CheatButton and the debug keys.</summary>
    public static bool CheatMode;

    /// <summary>Slot j of each street: the building, then a large object slot covering two small ones,
    /// a large consumable slot covering two small ones, and a lone small object slot.</summary>
    private static readonly ItemType[] _slotTypes = { ItemType.BUILDING, ItemType.OBJECT, ItemType.OBJECT, ItemType.OBJECT,
        ItemType.CONSUMABLE, ItemType.CONSUMABLE, ItemType.CONSUMABLE, ItemType.OBJECT };
    /// <summary>
    /// Indexed by slot j like _slotTypes. BuildSegment never reads entry 0, because the building
    /// slot takes its size from _buildingSizes[s]. For s = 1, slot 9 (j = 1) is LARGE and is paired
    /// with the SMALL slots 10 and 11.
    /// </summary>
    private static readonly ItemSize[] _slotSizes = { ItemSize.LARGE, ItemSize.LARGE, ItemSize.SMALL, ItemSize.SMALL,
        ItemSize.LARGE, ItemSize.SMALL, ItemSize.SMALL, ItemSize.SMALL };

    /// <summary>The buildings' sizes on Street0 (truck), Street1 (park stand) and Street2 (subway shop).</summary>
    private static readonly ItemSize[] _buildingSizes = { ItemSize.LARGE, ItemSize.SMALL, ItemSize.MEDIUM };

    /// <summary>
    /// Loaded from the People CSV at the start of Build. BuildManagers (sprite names), BuildPrefabs
    /// (animator layers) and BuildCollection (stickers) all read it, so it must be set before any
    /// of them runs.
    /// </summary>
    private List<Person> _people;
    /// <summary>
    /// Created in BuildManagers. BuildStreetView, BuildSegment and BuildCollection take sprites
    /// from it, so the managers must be built before the street and the collection.
    /// </summary>
    private StreetAssets _assets;
    /// <summary>
    /// The gold store lambdas read this field when a button is clicked, not when it is built.
    /// </summary>
    private IAPManager _iap;
    private PictureManager _pictures;
    /// <summary>
    /// The AudioManager object, with its two AudioSources, which the volume view is given.
    /// </summary>
    private GameObject _audio;
    /// <summary>
    /// Set first thing in BuildStreetView. The HUD, store, refit, camera and tutorial builders bind
    /// handlers or fields to it, so they must all run after it.
    /// </summary>
    private StreetManagerView _street;
    /// <summary>
    /// Each view field is written by its own builder and read by later builders; BuildTutorial
    /// reads most of them, which is why it runs last.
    /// </summary>
    private UIPanelView _hud;
    private StoreView _store;
    private Button _sort;
    private BuildingPanelView _refit;
    private CollectionView _collection;
    private PersonInfoView _person;
    private VisitorLogPanelAlert _mail;
    private AchievementsView _achievements;
    /// <summary>
    /// Three streets of 8 slots each, indexed i = 8 * s + j. BuildSegment fills them, and Pair, the
    /// truck lights, the time manager and the tutorial look slots up here.
    /// </summary>
    private readonly StreetSlotElement[] _slots = new StreetSlotElement[24];
    /// <summary>
    /// Three nodes per slot, 72 once all three streets are built. PigeonStreetView is handed this
    /// same list rather than a copy.
    /// </summary>
    private readonly List<PigeonNode> _nodes = new List<PigeonNode>();

    /// <summary>
    /// Registered by Program as the builder of the "Loading" scene. The splash is wired to the
    /// LoadingController on its parent and to an Animator on its own object.
    /// </summary>
    public static void BuildLoading()
    {
        // A parentless root, so tap and show find the splash only through Root.
        GameObject loading = new GameObject("Loading");
        SplashPigeon splash = Obj("SplashPigeon", loading.transform).AddComponent<SplashPigeon>();
        splash.LoadingController = loading.AddComponent<LoadingController>();
        splash.Animator = splash.gameObject.AddComponent<Animator>();
        splash.RectTransform = (RectTransform)splash.transform;
        // Root is set only once the tree is complete; from then on tap and show search this scene
        // and not the previous one.
        Root = loading.transform;
    }

    /// <summary>Street_Expanded: the view controller, then the managers (awake before the street), then the views.</summary>
    public void Build()
    {
        // The three tables come from the Resources folder that Program.Start sets before loading a
        // scene. Items and provisions are only used to name sprites, so only the people are kept.
        List<Item> items = CSVImporter.GenerateList<Item>(Resources.Load<TextAsset>("Database/Database - Items"));
        List<Provision> provisions = CSVImporter.GenerateList<Provision>(Resources.Load<TextAsset>("Database/Database - Provisions"));
        _people = CSVImporter.GenerateList<Person>(Resources.Load<TextAsset>("Database/Database - People"));

        // Every view becomes a child of this object, so Program's Active(Root) walk reaches all of
        // them.
        OverridenAppNav nav = new GameObject("ViewController").AddComponent<OverridenAppNav>();
        Root = nav.transform;
        // Root is moved to the screen centre, so its children's local positions count from the
        // middle. For example, a HUD button at local y = -1100 sits 1100 below the centre.
        Root.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        BuildManagers(items, provisions);
        new GameObject("Main Camera").AddComponent<Camera>();
        // Registers the Resources prefabs before any view exists that might load them.
        BuildPrefabs();

        // Holds the sky and the sun, which BuildStreetView adds for the time manager.
        UIView background = Obj("BackgroundView", Root).AddComponent<UIView>();
        BuildStreetView(background);
        PigeonStreetView pigeons = Obj("PigeonStreetView", Root).AddComponent<PigeonStreetView>();
        // BuildStreetView has already filled _nodes with all 72 nodes by this point.
        pigeons.PigeonNodesList = _nodes;
        pigeons.pigeonPrefab = PigeonPrefab("Pigeon");
        pigeons.pigeonPrefabGold = PigeonPrefab("GoldPigeon");
        pigeons.pigeonPrefabDiamond = PigeonPrefab("DiamondPigeon");
        // Parentless and inactive, with the Text on the same object as the UITextPopup. Passing
        // null to Register fills the popup's fields without giving it a load path.
        GameObject popup = Obj("PigeonPopup", null, false);
        popup.AddComponent<UITextPopup>().textObj = popup.AddComponent<Text>();
        pigeons.UIPopup = Register(null, popup);
        BuildHud();
        BuildStore();
        BuildCollection();
        BuildPersonInfo();
        // Runs after BuildCollection because the mail reuses the collection's sticker letter
        // prefab.
        BuildMail();
        BuildRefit();
        SettingsView settings = BuildSettings();
        // Runs after BuildHud because it writes the HUD's _cameraView.
        CameraView camera = BuildCamera();
        // Runs last because it reads the slots, HUD, store, refit, collection and mail.
        BuildTutorial();

        // Starts inactive; Yes closes it with true and No with false, and the street holds the
        // alert itself.
        GameObject replace = Obj("ReplaceAlert", Root, false);
        ReplaceConfirmationAlert alert = replace.AddComponent<ReplaceConfirmationAlert>();
        Btn("ReplaceYes", replace.transform, () => alert.CloseMenu(true));
        Btn("ReplaceNo", replace.transform, () => alert.CloseMenu(false));
        _street.ReplaceAlert = alert;

        // The tutorial, the badge alert and the replace alert are left out of this list.
        nav.Views = new List<UIView> { background, _street, pigeons, _hud, _store, _collection, _person, _mail, _refit,
            settings, _achievements, settings.VolControl, camera };
        // Runs after all the hand wiring, so only public fields that are still null get filled.
        // Slot and pigeon node scripts are skipped.
        FillTree(Root);
        // Must follow FillTree, which supplies any of these bubble fields that are still null.
        // Each bubble component is then disabled while its object stays active.
        new[] { _hud.CollectionNotificationBubble, _hud.SettingsNotificationBubble, _hud.DailyQuestNotificationBubble,
            _hud.LifetimeQuestNotificationBubble, _achievements.DailyQuestNotificationBubble,
            _achievements.LifetimeQuestNotificationBubble }.ToList().ForEach(bubble => bubble.enabled = false);
    }

    /// <summary>
    /// Sprite arrays are named from the data tables. For instance, an item with ItemAssetID 7 gives
    /// ItemArt7 and Icon7, and, if it is a building, BuildingArt7 and BuildingArt7N.
    /// </summary>
    private void BuildManagers(List<Item> items, List<Provision> provisions)
    {
        GameObject managers = new GameObject("Managers");
        _assets = managers.AddComponent<StreetAssets>();
        // The two plot names use the same ItemArt prefix with the IDs _PlotLarge and _PlotSmall.
        // These are the keys the street code later passes to GetItemSprite.
        _assets.ItemSprites = Arts(items.Select(i => "ItemArt" + i.ItemAssetID).Concat(new[] { "ItemArt_PlotLarge", "ItemArt_PlotSmall" }));
        _assets.BuildingSprites = Arts(items.Where(i => i.ItemTypeText == "Building")
            .SelectMany(i => new[] { "BuildingArt" + i.ItemAssetID, "BuildingArt" + i.ItemAssetID + "N" }));
        _assets.IconSprites = Arts(items.Select(i => "Icon" + i.ItemAssetID));
        _assets.ProvisionSprites = Arts(provisions.Select(p => "ProvisionArt" + p.AssetName));
        // Person sprites use the lower-cased asset name, while heads and stickers keep the name's
        // case after their prefix.
        _assets.PersonSprites = Arts(_people.Select(p => p.AssetName.ToLower()));
        _assets.HeadSprites = Arts(_people.Select(p => "Head" + p.AssetName));
        _assets.StickerSprites = Arts(_people.Select(p => "Sticker" + p.AssetName));
        // One sprite for each PigeonType name, in the enum's declared order.
        _assets.PigeonSprites = Arts(Enum.GetNames(typeof(Pigeon.PigeonType)).Select(n => "Pigeon" + n));
        _pictures = managers.AddComponent<PictureManager>();
        managers.AddComponent<LocalNotificationManager>();
        _iap = managers.AddComponent<IAPManager>();
        managers.AddComponent<AnalyticManager>();
        managers.AddComponent<CameraShake>();

        _audio = new GameObject("AudioManager");
        // Two AudioSources are added before the AudioManager, on the same object.
        _audio.AddComponent<AudioSource>();
        _audio.AddComponent<AudioSource>();
        AudioManager audio = _audio.AddComponent<AudioManager>();
        // Each clip array has one mono, one-sample 44100 Hz clip per enum name, named after that
        // value and in declared order.
        audio.SoundEffects = Clips(typeof(SoundEffect));
        audio.SFXClips = Clips(typeof(SFX));
        audio.Songs = Clips(typeof(DayTime));
    }

    /// <summary>StreetView: the street manager and the day clock over Street0 (main), Street1 (park), Street2 (subway), from
    /// the screen's bottom left corner.</summary>
    private void BuildStreetView(UIView background)
    {
        _street = Obj("StreetView", Root).AddComponent<StreetManagerView>();
        // The street sits at world zero, the bottom-left corner, while Root is centred. Segments
        // placed at local x = Screen.width / 2 therefore end up centred horizontally.
        _street.transform.position = Vector3.zero;
        _street.CheatModeOn = CheatMode;
        TimeManager time = _street.gameObject.AddComponent<TimeManager>();
        _street.TimeManagerScript = time;
        // BuildSegment(0), (1) and (2) run in order. Together they fill _slots 0 to 23 and all the
        // pigeon nodes, which the lines below rely on.
        StreetSegmentElement[] segments = Enumerable.Range(0, 3).Select(BuildSegment).ToArray();
        // Only the two upper streets are listed; Street2 is wired separately as the under street.
        _street.StreetSegments = new List<StreetSegmentElement> { segments[0], segments[1] };
        _street.CurrentStreetSegment = segments[0];
        _street.UnderStreet = segments[2];
        // Each container is the FX holder that BuildSegment adds as FXObjects[0].
        _street.Street0Container = segments[0].FXObjects[0];
        _street.Street1Container = segments[1].FXObjects[0];
        _street.Street2Container = segments[2].FXObjects[0];
        // Both transition bands are screen-wide and 200 high, children of the street.
        _street.UnderStreetTransition0 = Band("UnderStreetTransition0", _street.transform, 200);
        _street.UnderStreetTransition01 = Band("UnderStreetTransition01", _street.transform, 200);
        _street.PhotoCountNotification = Obj("PhotoCountNotification", _street.transform, false).AddComponent<UIFadeAwayFX>();
        _street.ObjImages = new List<Image> { segments[0].GetComponent<Image>(), segments[1].GetComponent<Image>() };
        // Plot prefabs are passed to the street directly, so they are registered without a path.
        _street._largePlotObj = Register(null, ImagePrefab("LargePlot", _assets.GetItemSprite("_PlotLarge")));
        _street._smallPlotObj = Register(null, ImagePrefab("SmallPlot", _assets.GetItemSprite("_PlotSmall")));
        // The camera plot is a small plot that also has a Button and a pulse FX looping at scale
        // 1.2. It is registered at the path a script loads it from.
        GameObject cameraPlot = ImagePrefab("CameraPlot", _assets.GetItemSprite("_PlotSmall"));
        cameraPlot.AddComponent<Button>();
        UICameraSlotPulseFX pulse = cameraPlot.AddComponent<UICameraSlotPulseFX>();
        pulse.Loop = pulse.ActiveAtStart = pulse.IsActive = true;
        pulse.Scale = 1.2f;
        _street._smallCameraPlotObj = Register("Prefabs/UIFX/CameraButton", cameraPlot);

        time.StreetSeg0 = segments[0].GetComponent<Image>();
        time.StreetSeg1 = segments[1].GetComponent<Image>();
        time.UnderStreetSeg0 = segments[2].GetComponent<Image>();
        // The second under-street image is added to the transition band itself, not to a segment.
        time.UnderStreetSeg1 = _street.UnderStreetTransition0.gameObject.AddComponent<Image>();
        // SkyBoxObj is the Image and SkyBox is that Image's own GameObject, so both fields point
        // to one object.
        time.SkyBoxObj = Img("SkyBox", background.transform);
        time.SkyBox = time.SkyBoxObj.gameObject;
        time.SunImage = Img("Sun", background.transform);
        // Slot 0 is Street0's building slot (8 * 0 + 0), which already exists by now.
        time.TruckObj = _slots[0];
        // The cloud prefabs carry an Image with no sprite.
        time.Cloud0 = Register(null, ImagePrefab("Cloud0", null));
        time.Cloud1 = Register(null, ImagePrefab("Cloud1", null));
        BuildBackgroundFX(segments);
    }

    /// <summary>Street s, centred on the screen (the manager moves the upper two aside): its 8 slots (the building's
    /// shown, the others hidden while empty; 3 pigeon nodes each), the building's sign above it, a cancel backing and
    /// the FX holder.</summary>
    private StreetSegmentElement BuildSegment(int s)
    {
        // Named Street0, Street1 and Street2, under the street manager's object.
        StreetSegmentElement segment = Obj("Street" + s, _street.transform).AddComponent<StreetSegmentElement>();
        Transform t = segment.transform;
        t.localPosition = new Vector3(Screen.width / 2f, 0, 0);
        segment.gameObject.AddComponent<Image>();
        // Starts inactive and calls the street's CancelMenus. The method group binds to _street,
        // which is already set.
        segment.PageCancelButton = Btn("PageCancel" + s, t, _street.CancelMenus, false).gameObject;
        segment.FXObjects.Add(Obj("Street" + s + "FX", t));
        // The FX holder sits 1200 above the segment's origin.
        segment.FXObjects[0].transform.localPosition = new Vector3(0, 1200, 0);
        for (int j = 0; j < 8; j++)
        {
            // The global slot index; for s = 1, j = 3 it gives i = 11. Because it is declared
            // inside the loop, each click lambda captures its own value.
            int i = 8 * s + j;
            // The shadow is a sibling of the slot, created just before it.
            Image shadow = Img("Shadow" + i, t);
            // Only the building slot (j = 0) starts active.
            GameObject go = Obj("Slot" + i, t, j == 0);
            // The x position runs from -630 (j = 0) to 630 (j = 7) in steps of 180, symmetric
            // about the segment's centre, at y = 600.
            go.transform.localPosition = new Vector3(180 * j - 630, 600, 0);
            StreetSlotElement slot = go.AddComponent<StreetSlotElement>();
            slot.SlotType = _slotTypes[j];
            slot.ItemSlotSize = j == 0 ? _buildingSizes[s] : _slotSizes[j];
            slot.SlotImage = go.AddComponent<Image>();
            // SMALL slots get the small plot; MEDIUM and LARGE both get the large plot.
            slot.SlotImage.sprite = _assets.GetItemSprite(slot.ItemSlotSize == ItemSize.SMALL ? "_PlotSmall" : "_PlotLarge");
            slot.ShadowImage = shadow;
            slot.ShadowTrans = shadow.transform;
            go.AddComponent<UIPulseFX>();
            Button button = go.AddComponent<Button>();
            // Every slot reports its global index to the street when clicked. The FX listeners
            // below are added after this one, so they run after it.
            button.onClick.AddListener(() => _street.HandleItemInteraction(i));
            if (slot.SlotType == ItemType.OBJECT)
            {
                FXSquashStretch squash = go.AddComponent<FXSquashStretch>();
                button.onClick.AddListener(() => squash.HandleMouseClick());
            }
            else if (slot.SlotType == ItemType.CONSUMABLE)
            {
                UIShakeFX shake = go.AddComponent<UIShakeFX>();
                button.onClick.AddListener(() => shake.HandleMouseClick());
            }
            else
            {
                // Only the building slot reaches this branch. Its sign sits 400 above it and also
                // reports the slot index.
                slot.SignElement = Btn("Sign" + i, t, () => _street.HandleSignInteraction(i)).gameObject;
                slot.SignElement.transform.localPosition = go.transform.localPosition + new Vector3(0, 400, 0);
            }
            // Three inactive nodes at x offsets -60, 0 and 60, 150 above the slot. Each carries
            // the slot's global index as its NodeID.
            for (int n = 0; n < 3; n++)
            {
                PigeonNode node = Obj("Node" + i + "_" + n, t, false).AddComponent<PigeonNode>();
                node.NodeID = i;
                node.transform.localPosition = go.transform.localPosition + new Vector3(60 * n - 60, 150, 0);
                _nodes.Add(node);
            }
            _slots[i] = slot;
            _street.Elements.Add(slot);
        }
        // Links the large object slot to its two small ones and the large consumable slot to its
        // two. For s = 2, that is 17 with 18 and 19, and 20 with 21 and 22; slot 23 stays
        // unpaired.
        Pair(8 * s + 1, 8 * s + 2, 8 * s + 3);
        Pair(8 * s + 4, 8 * s + 5, 8 * s + 6);
        return segment;
    }

    /// <summary>
    /// Each link is added both ways, so either slot of a pair lists the other.
    /// </summary>
    private void Pair(int large, params int[] smalls)
    {
        foreach (int small in smalls)
        {
            _slots[large].PairedSlots.Add(_slots[small]);
            _slots[small].PairedSlots.Add(_slots[large]);
        }
    }

    /// <summary>The easter eggs: door, phone, truck lights, flower and mouse on the main street, the duck pond in
    /// the park, the train and the lights in the subway.</summary>
    private void BuildBackgroundFX(StreetSegmentElement[] segments)
    {
        // Each effect is placed under its street's FX holder.
        Transform main = segments[0].FXObjects[0].transform;
        Transform park = segments[1].FXObjects[0].transform;
        Transform subway = segments[2].FXObjects[0].transform;
        // Tappable returns the component, so its fields can be set straight after the call.
        Tappable<BG_DoorFX>("Door", main, fx => fx.ActivateEffect).ForAndroid = true;
        Tappable<BG_PhoneFX>("Phone", main, fx => fx.HandleClick);
        Tappable<BG_TruckLightFX>("TruckLights", main, fx => fx.HandleClick).SlotObj = _slots[0].gameObject;
        Tappable<BG_FlowerFX>("Flower", main, fx => fx.HandleMouseClick);
        // Two mouse frames, Mouse0 and Mouse1.
        Tappable<BG_MouseFX>("Mouse", main, fx => fx.HandleClick).MouseSpriteList = Arts(new[] { "Mouse0", "Mouse1" }).ToList();
        // Five duck sprites, Duck0 to Duck4.
        Tappable<BG_PondFX>("Pond", park, fx => fx.HandleClick).DuckSpriteList = Arts(Enumerable.Range(0, 5).Select(k => "Duck" + k)).ToList();
        BG_TrainFX train = Tappable<BG_TrainFX>("Train", subway, fx => fx.HandleClick);
        train._isAndroid = true;
        // Two train car Images under the train, both hidden at start.
        train.TrainList = new List<Image> { Img("Train0", train.transform), Img("Train1", train.transform) };
        train.TrainList.ForEach(car => car.gameObject.SetActive(false));
        Tappable<BG_SubwayTopLightFX>("SubwayLight", subway, fx => fx.HandleClick);
        Tappable<BG_SubwyLightFX>("Lamps", subway, fx => fx.ToggleLights);
    }

    /// <summary>The prefabs that the code loads from Resources.</summary>
    private void BuildPrefabs()
    {
        // The person prefab is inactive. Its Button calls TapPerson on its own PersonTapControl.
        GameObject person = Obj("ActivePerson", null, false);
        person.AddComponent<Image>();
        PersonTapControl tap = person.AddComponent<PersonTapControl>();
        tap.AnimatorController = person.AddComponent<Animator>();
        // The animator layers are "Base Layer" followed by one per person in table order, so
        // person k is on layer k + 1.
        UnityHost.SetAnimatorLayers(tap.AnimatorController, new[] { "Base Layer" }.Concat(_people.Select(p => p.AssetName)).ToArray());
        person.AddComponent<Button>().onClick.AddListener(tap.TapPerson);
        Register("Prefabs/ActivePerson", person);

        GameObject layout = Obj("GenericLayout", null, false);
        Layout spots = layout.AddComponent<Layout>();
        spots.AnimationType = AnimType.HOLD;
        // Spots 50 apart, so that visitors at one attraction stand apart.
        spots.BuildingPositions = Enumerable.Range(0, 3).Select(k => Obj("Spot" + k, layout.transform).transform).ToList();
        // Sets the spots to x = 0, 50 and 100.
        for (int k = 0; k < 3; k++)
        {
            spots.BuildingPositions[k].localPosition = new Vector3(50 * k, 0, 0);
        }
        // Gives one layer value per spot, in the same order as the spots.
        spots.BuildingPositionsLayers = new List<int> { 0, 1, 0 };
        Register("Prefabs/Layouts/GenericLayout", layout);

        GameObject hold = Obj("GenericHoldLayout", null, false);
        hold.AddComponent<HoldLayout>();
        Register("Prefabs/HoldLayouts/GenericHoldLayout", hold);

        GameObject visit = Obj("VisitLogElement", null, false);
        // Each visit log row asks its list for a preferred height of 60.
        visit.AddComponent<VisitElement>().objLayout = Row(visit, 60);
        Register("Prefabs/UIElements/VisitLogElement", visit);
    }

    /// <summary>
    /// An inactive image prefab with its own named sprite, a Button, a ParticleSystem and an
    /// Animator controller. It is registered without a path.
    /// </summary>
    private static GameObject PigeonPrefab(string name)
    {
        GameObject pigeon = ImagePrefab(name, Art(name));
        pigeon.AddComponent<Button>();
        pigeon.AddComponent<ParticleSystem>();
        pigeon.AddComponent<PigeonAnimationController>().AnimatorControl = pigeon.AddComponent<Animator>();
        return Register(null, pigeon);
    }

    /// <summary>A letter or package prefab of the mail stack or the sticker book; the envelope is its Button, and a
    /// letter's texts and head are on the letter inside.</summary>
    private static T LetterPrefab<T>(string name, Func<T, UnityAction> onClick) where T : MailElement
    {
        // The handler factory is called once here with the new element, and its result becomes the
        // Button's listener.
        GameObject letter = Obj(name, null, false);
        letter.AddComponent<Image>();
        T element = letter.AddComponent<T>();
        letter.AddComponent<Button>().onClick.AddListener(onClick(element));
        // Only LetterElement gets the inner letter with a header, text and head image; a
        // PackageElement does not.
        if (element is LetterElement paper)
        {
            paper.LetterObj = Img("LetterObj", letter.transform);
            paper.LetterHeader = Obj("LetterHeader", paper.LetterObj.transform).AddComponent<Text>();
            paper.LetterText = Obj("LetterText", paper.LetterObj.transform).AddComponent<Text>();
            paper.LetterHeadImage = Img("LetterHeadImage", paper.LetterObj.transform);
        }
        // Register returns the same object it is given, so this is the element added above.
        return Register(null, letter).GetComponent<T>();
    }

    /// <summary>
    /// The HUD (view "UIView"): the menu buttons, the wallets, the drop tab and the cancel button; as on a phone, the buttons
    /// that UIPanelView slides away (y from the screen's centre times 1.25 or more) sit near the bottom and top edges.
    /// </summary>
    private void BuildHud()
    {
        // The HUD's object is named "UIView".
        _hud = Obj("UIView", Root).AddComponent<UIPanelView>();
        Transform t = _hud.transform;
        // CameraButtonObject is the Button and CameraObj is its GameObject.
        _hud.CameraButtonObject = Btn("CameraButton", t, _hud.CameraButton);
        _hud.CameraObj = _hud.CameraButtonObject.gameObject;
        _hud.CollectionObj = Btn("CollectionButton", t, _hud.CollectionButton).gameObject;
        _hud.StoreObj = Btn("StoreButton", t, _hud.StoreButton).gameObject;
        _hud.SettingButtonObj = Btn("SettingsButton", t, _hud.ToggleAudioSettings).gameObject;
        Button journal = Btn("JournalButton", t, _hud.LogButton);
        _hud.JournalImage = journal.GetComponent<Image>();
        _hud.JournalFlag = Img("JournalFlag", journal.transform);
        _hud.PigeonsObj = Obj("Pigeons", t);
        _hud.PigeonText = Obj("PigeonText", _hud.PigeonsObj.transform).AddComponent<Text>();
        _hud.GoldPigeonsObj = Obj("GoldPigeons", t);
        _hud.GoldPigeonText = Obj("GoldPigeonText", _hud.GoldPigeonsObj.transform).AddComponent<Text>();
        // UITab holds the tab button's Image, not the Button.
        _hud.UITab = Btn("UITab", t, _hud.ToggleUIDropButton).GetComponent<Image>();
        _hud.TestCancelButton = Btn("CancelButton", t, _street.CancelMenus).gameObject;
        // Built whatever the value of CheatMode, and wired to the street's cheat menu toggle.
        Btn("CheatButton", t, _street.ToggleCheatMenu);
        GameObject[] bottom = { _hud.CameraObj, _hud.CollectionObj, _hud.StoreObj, journal.gameObject };
        GameObject[] top = { _hud.PigeonsObj, _hud.GoldPigeonsObj, _hud.TestCancelButton, _hud.SettingButtonObj };
        // Both rows are at x = -450, -150, 150 and 450. The bottom row is at y = -1100 and the top
        // row at y = 1100 from the centre.
        for (int k = 0; k < 4; k++)
        {
            bottom[k].transform.localPosition = new Vector3(300 * k - 450, -1100, 0);
            top[k].transform.localPosition = new Vector3(300 * k - 450, 1100, 0);
        }
    }

    /// <summary>The store: 4 items a page, then the streets page, the pigeon exchange page and the gold store.</summary>
    private void BuildStore()
    {
        // Starts inactive, like every view below except the HUD.
        _store = Obj("StoreView", Root, false).AddComponent<StoreView>();
        _store.StoreBackPanel = Btn("StoreBack", _store.transform, _street.HomeScreenClicked).gameObject;
        _store.StorePanel = Obj("StorePanel", _store.transform);
        // The panel's transform is both the store's _lerpObj and the parent of the store's
        // controls.
        Transform panel = _store._lerpObj = _store.StorePanel.transform;
        _store.StoreLayoutObj = Obj("StoreLayout", panel);
        _store.StoreLayout = _store.StoreLayoutObj.AddComponent<GridLayoutGroup>();
        // Four item buttons. Each lambda captures its own Select index k and opens the
        // confirmation for that cell.
        _store.StoreElements = Enumerable.Range(0, 4).Select(k => Tappable<StoreElement>("BuyItem" + k, _store.StoreLayoutObj.transform,
            e => () => _store.OpenConfirmationMenu(k))).ToList();
        _store.LeftButton = Btn("StoreLeft", panel, () => _store.ChangePage(-1)).gameObject;
        _store.RightButton = Btn("StoreRight", panel, () => _store.ChangePage(1)).gameObject;

        _store.StreetPanel = Obj("StreetPanel", panel, false);
        // Park is street 1 and subway is street 2, matching Street1 and Street2.
        _store.StreetElements = new List<StoreStreetElement>
        {
            Tappable<StoreStreetElement>("BuyPark", _store.StreetPanel.transform, e => () => _store.HandleStreetConfirm(1)),
            Tappable<StoreStreetElement>("BuySubway", _store.StreetPanel.transform, e => () => _store.HandleStreetConfirm(2))
        };
        _store.Pigeonpanel = Obj("PigeonPanel", panel, false);
        Transform exchange = _store.Pigeonpanel.transform;
        _store.PigeonStoreElements = Enumerable.Range(0, 4).Select(k => Tappable<StoreElement>("Exchange" + k, exchange,
            e => () => _store.HandlePigeonExchange(k))).ToList();
        _store.PigeonLeftButton = Btn("PigeonLeft", exchange, () => _store.ChangePage(-1)).gameObject;
        _store.PigeonRightButton = Btn("PigeonRight", exchange, () => _store.ChangePage(1)).gameObject;
        _store.IAPPanel = Obj("IAPPanel", panel, false);
        for (int k = 0; k < 4; k++)
        {
            // C# shares a for-loop variable across iterations, so product is copied to give each
            // buy button its own value, 0 to 3.
            int product = k;
            Btn("BuyGold" + k, _store.IAPPanel.transform, () => _iap.BuyConsumable(product));
        }
        Btn("RestorePurchases", _store.IAPPanel.transform, _iap.RestorePurchases);
        // Starts inactive, with its text as a child.
        _store.GoldStoreButton = Btn("GoldStoreButton", panel, _store.ToggleGoldMenu, false).gameObject;
        _store.GoldStoreText = Obj("GoldStoreText", _store.GoldStoreButton.transform).AddComponent<Text>();

        _sort = Btn("SortButton", panel, _store.ActivateDropDown);
        _store.SelectedSortText = Obj("SelectedSortText", _sort.transform).AddComponent<Text>();
        _store.DropDownPanel = Obj("DropDownPanel", panel, false);
        // SortButtons holds the four buttons' Images; SortButtonText holds one Text child for each
        // of them.
        _store.SortButtons = Enumerable.Range(0, 4).Select(k => Btn("Sort" + k, _store.DropDownPanel.transform,
            () => _store.SelectSortButton(k)).GetComponent<Image>()).ToList();
        _store.SortButtonText = _store.SortButtons.Select(b => Obj("SortText", b.transform).AddComponent<Text>()).ToList();

        Transform confirm = (_store.ConfirmationPanel = Obj("ConfirmationPanel", panel, false)).transform;
        // True asks for buy and place, false for buy only. Their labels are the store's BuyText0
        // and BuyText1.
        _store.BuyText0 = Label(Btn("BuyAndPlace", confirm, () => _store.HandlePurchase(true)));
        _store.BuyText1 = Label(Btn("BuyOnly", confirm, () => _store.HandlePurchase(false)));
        Btn("BuyCancel", confirm, _store.CancelConfirmation);
        Transform street = (_store.StreetConfirmationPanel = Obj("StreetConfirmationPanel", panel, false)).transform;
        // The street confirmation passes true for yes and false for no; both labels are kept.
        _store.StreetConfirm = Label(Btn("StreetYes", street, () => _store.BuyStreet(true)));
        _store.StreetCancel = Label(Btn("StreetNo", street, () => _store.BuyStreet(false)));
        Transform pigeons = (_store.PigeonConfirmationPanel = Obj("PigeonConfirmationPanel", panel, false)).transform;
        Btn("ExchangeYes", pigeons, () => _store.PigeonConfirmation(true));
        Btn("ExchangeNo", pigeons, () => _store.PigeonConfirmation(false));
        _store.PercentText = Obj("PercentText", panel).AddComponent<Text>();
        _store.PageText = Obj("PageText", panel).AddComponent<Text>();
    }

    /// <summary>The collection book: 4 dogs a page, one sticker per dog on the cover.</summary>
    private void BuildCollection()
    {
        // The book holder parents the cover, the page and the page controls.
        _collection = Obj("CollectionView", Root, false).AddComponent<CollectionView>();
        Transform book = (_collection.BookHolder = Obj("Book", _collection.transform)).transform;
        Button cover = Btn("BookCover", book, _collection.CoverTapped);
        _collection.BookCover = cover.GetComponent<Image>();
        _collection.OpenCover = Btn("OpenCover", _collection.transform, _collection.CoverTapped).GetComponent<Image>();
        // One sticker per person, in table order, under the cover. Each sticker's click passes its
        // own Image to TapSticker.
        _collection.StickerList = _people.Select(p =>
        {
            Button sticker = Btn("Sticker" + p.AssetName, cover.transform, null);
            Image image = sticker.GetComponent<Image>();
            image.sprite = _assets.GetStickerSprite(p.AssetName);
            sticker.onClick.AddListener(() => _collection.TapSticker(image));
            return image;
        }).ToList();
        _collection.BookPage = Img("BookPage", book);
        for (int k = 0; k < 4; k++)
        {
            // A per-iteration copy, so each cell's lambda gets its own value, 0 to 3.
            int cell = k;
            _collection.Elements.Add(Tappable<CollectionViewElement>("Person" + k, _collection.BookPage.transform,
                e => () => _collection.SelectPerson(cell)));
        }
        _collection.PageText = Obj("PageText", book).AddComponent<Text>();
        Btn("BookLeft", book, () => _collection.ChangePage(-1));
        Btn("BookRight", book, () => _collection.ChangePage(1));
        // Starts inactive and opens the letter.
        _collection.OpenStickerButtonObj = Btn("OpenSticker", _collection.transform, _collection.OpenLetter, false).gameObject;
        // The mail view reuses this prefab.
        _collection.StickerLetterPrefab = LetterPrefab<LetterElement>("StickerLetter", e => e.ClickObject);
    }

    /// <summary>A dog's page: 8 photos, back, and the delete confirmation.</summary>
    private void BuildPersonInfo()
    {
        _person = Obj("PersonInfoView", Root, false).AddComponent<PersonInfoView>();
        Transform page = (_person.PersonPage = Obj("PersonPage", _person.transform)).transform;
        // Eight photo buttons. Each lambda captures its own copy of the index, and each Picture is
        // the button's Image.
        for (int k = 0; k < 8; k++)
        {
            int photo = k;
            PersonMomentElement moment = Tappable<PersonMomentElement>("Photo" + k, page, e => () => _person.PictureSelect(photo));
            moment.Picture = moment.GetComponent<Image>();
            _person.Elements.Add(moment);
        }
        Btn("PersonBack", page, _person.BackButton);
        // Starts inactive; Yes deletes the picture and No leaves without deleting.
        Transform delete = (_person.DeletePanel = Obj("DeletePanel", _person.transform, false)).transform;
        Btn("DeleteYes", delete, () => _person.DeletePicture(true));
        Btn("DeleteNo", delete, _person.ExitDeletePicture);
    }

    /// <summary>The mail stack ("VisitorLogAlert") with its letter and package prefabs and the visit log list.</summary>
    private void BuildMail()
    {
        _mail = Obj("VisitorLogAlert", Root, false).AddComponent<VisitorLogPanelAlert>();
        // The backing starts inactive and closes the mail menu.
        _mail.BackPanel = Btn("MailBack", _mail.transform, _mail.CloseMenu, false).gameObject;
        GameObject log = Obj("VisitLog", _mail.transform);
        log.AddComponent<Image>();
        // The UIList and visitLogObj are on the same object.
        _mail.VistorLogUIList = log.AddComponent<UIList>();
        _mail.visitLogObj = log.transform;
        // Three letter and package prefabs are built here, and the sticker letter is shared with
        // the collection.
        _mail.VisitLetterPrefab = LetterPrefab<LetterElement>("Letter", e => e.ClickObject);
        _mail.StickerLetterPrefab = _collection.StickerLetterPrefab;
        _mail.VisitorLetterPrefab = LetterPrefab<LetterElement>("LogLetter", e => e.ClickObject);
        _mail.PackagePrefab = LetterPrefab<PackageElement>("Package", e => e.ClickObject);
    }

    /// <summary>The building refit panel ("BuildingRefitView") with one element per provision of a building.</summary>
    private void BuildRefit()
    {
        _refit = Obj("BuildingRefitView", Root, false).AddComponent<BuildingPanelView>();
        // The backing returns to the home screen, as the store's does.
        _refit.backingMenu0 = Btn("RefitBack", _refit.transform, _street.HomeScreenClicked).gameObject;
        Transform panel = (_refit.LerpObject = Obj("RefitPanel", _refit.transform)).transform;
        // Three provision elements, each selecting its own index.
        _refit.ProvisionElementList = Enumerable.Range(0, 3).Select(k => Tappable<ProvisionElement>("Provision" + k, panel,
            e => () => _refit.Select(k))).ToList();
        Transform confirm = (_refit.ConfirmationPanel = Obj("RefitConfirm", panel, false)).transform;
        _refit.YesButtonText = Label(Btn("RefitYes", confirm, _refit.Confirm));
        _refit.NoButtonText = Label(Btn("RefitNo", confirm, _refit.Cancel));
    }

    /// <summary>Settings with its two nested views, achievements (daily and lifetime lists) and volume; the badge
    /// alert sits outside so that it shows over the street.</summary>
    private SettingsView BuildSettings()
    {
        SettingsView settings = Obj("SettingsView", Root, false).AddComponent<SettingsView>();
        Btn("SettingsToggle", settings.transform, settings.Toggle);
        // Achievements is nested in settings and starts inactive.
        _achievements = settings.AchieveControl = Obj("AchievementsView", settings.transform, false).AddComponent<AchievementsView>();
        Transform t = _achievements.transform;
        _achievements.QuestsTypeButtonText = Label(Btn("QuestsTypeButton", t, _achievements.ToggleQuestsType));
        // The daily list starts shown and the lifetime list starts hidden.
        _achievements.DailyQuestsScrollViewObj = Obj("DailyQuests", t);
        _achievements.DailyAchievementUIList = Obj("DailyList", _achievements.DailyQuestsScrollViewObj.transform).AddComponent<UIList>();
        _achievements.LifetimeQuestsScrollViewObj = Obj("LifetimeQuests", t, false);
        _achievements.GeneralAchievementUIList = Obj("LifetimeList", _achievements.LifetimeQuestsScrollViewObj.transform).AddComponent<UIList>();
        // The claim button starts non-interactable, and each row asks its list for a height of
        // 150.
        GameObject element = Obj("AchievementElement", null, false);
        AchievementElement achievement = element.AddComponent<AchievementElement>();
        achievement.ClaimButton = Btn("Claim", element.transform, achievement.ClaimAchievement);
        achievement.ClaimButton.interactable = false;
        achievement.Layout = Row(element, 150);
        _achievements.AchievementPrefab = Register(null, element).GetComponent<AchievementElement>();

        // Parented to Root rather than to settings, so it is active while settings is hidden.
        BadgedEarnedPanelAlert badge = Obj("Badge", Root).AddComponent<BadgedEarnedPanelAlert>();
        badge.AchievementsView = _achievements;
        badge.PanelFrame = Img("PanelFrame", badge.transform);
        // Only the frame starts hidden; the alert's own object stays active.
        badge.PanelFrame.gameObject.SetActive(false);
        badge.PanelText = Obj("PanelText", badge.PanelFrame.transform).AddComponent<Text>();
        badge.CompleteText = Obj("CompleteText", badge.PanelFrame.transform).AddComponent<Text>();
        _achievements.EarnedPanel = badge;

        // Volume is nested in settings and is given the audio object and the achievements object.
        VolumeControlView volume = settings.VolControl = Obj("VolumeControlView", settings.transform, false).AddComponent<VolumeControlView>();
        volume.SoundManagerObj = _audio;
        volume.AchievementView = _achievements.gameObject;
        Btn("VolumeToggle", volume.transform, volume.ToggleUI);
        return settings;
    }

    /// <summary>Camera mode: the frame that follows the finger and the shutter.</summary>
    private CameraView BuildCamera()
    {
        CameraView camera = Obj("CameraView", Root, false).AddComponent<CameraView>();
        Btn("Shutter", camera.transform, camera.TakePicture);
        // The same CameraView object is held by both the street and the HUD.
        _street.CameraObj = _hud._cameraView = camera.gameObject;
        // One screen-wide band, 400 high, is shared by the street and the picture manager.
        _street.CameraFrame = _pictures.CameraFrame = Band("CameraFrame", camera.transform, 400).gameObject;
        return camera;
    }

    /// <summary>The tutorial (not a registered view, so that closing menus leaves it open), pointing at the
    /// buttons it pulses and listens to.</summary>
    private void BuildTutorial()
    {
        TutorialViewController tutorial = Obj("Tutorial", Root, false).AddComponent<TutorialViewController>();
        // Both panels are inactive buttons with no listener, each with a Text label.
        tutorial.CentrePanel = Btn("CentrePanel", tutorial.transform, null, false);
        tutorial.CentreText = Label(tutorial.CentrePanel);
        tutorial.LowerPanel = Btn("LowerPanel", tutorial.transform, null, false);
        tutorial.LowerText = Label(tutorial.LowerPanel);
        tutorial.UIPanelViewObject = _hud;
        // Slot 0 is a building slot, so its SignElement was set in BuildSegment; the sign gets its
        // pulse here.
        tutorial.ProvisionButton = _slots[0].SignElement.GetComponent<Button>();
        tutorial.ProvisionButtonPulse = _slots[0].SignElement.AddComponent<UIPulseFX>();
        // The tutorial points at the first provision element and the first store item.
        tutorial.ProvisionSelectButton = _refit.ProvisionElementList[0].GetComponent<Button>();
        tutorial.StoreButton = _hud.StoreObj.GetComponent<Button>();
        tutorial.StoreButtonPulse = _hud.StoreObj.AddComponent<UIPulseFX>();
        tutorial.StoreItemButton = _store.StoreElements[0].GetComponent<Button>();
        tutorial.StoreItemButtonPulse = _store.StoreElements[0].gameObject.AddComponent<UIPulseFX>();
        tutorial.StoreSortControl = _sort;
        tutorial.CameraButton = _hud.CameraButtonObject;
        tutorial.CameraPulseController = _hud.CameraObj.AddComponent<UIPulseFX>();
        tutorial.CollectionsButtonPulse = _hud.CollectionObj.AddComponent<UIPulseFX>();
        tutorial.collectionsObect = _collection.gameObject;
        tutorial.JournalButtonPulse = _hud.JournalImage.gameObject.AddComponent<UIPulseFX>();
        tutorial.JournalObject = _mail.gameObject;
        // The street holds the tutorial both as an object and as its controller.
        _street.TutorialObj = tutorial.gameObject;
        _street.TutorialView = tutorial;
    }
}
