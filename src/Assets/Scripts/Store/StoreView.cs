using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// story view is responsible for updating each element so that the user knows the page they're on in the store and can see the items that they can purchase.
// The items can't individually be bought so all purchasing logic is handled using a confirmation panel after the item has been selected.
// The items are sorted using the playerstats class and only items that they have acces to see world marts and stands will show up in the store options for the player.
//Gold pigeons are available for purchase if the player selects the Gold Store button with a pigeon on it.

public class StoreView : dranevel.UI.UIView
{
    [HeaderAttribute("Store Pages")]
    public GameObject StorePanel;
    public GameObject StoreBackPanel;
    public GameObject StreetPanel;
    public GameObject Pigeonpanel;
    public GameObject IAPPanel;
    public GameObject StoreLayoutObj;
    [HeaderAttribute("Nav Buttons")]
    public GameObject LeftButton;
    public GameObject RightButton;
    public GameObject PigeonLeftButton;
    public GameObject PigeonRightButton;
    [HeaderAttribute("Confirmation panels")]
    public GameObject ConfirmationPanel;
    public GameObject ConfirmationBackPanel;
    public GameObject StreetConfirmationPanel;
    public GameObject StreetConfirmationBackPanel;
    public GameObject PigeonConfirmationBackPanel;
    public GameObject PigeonConfirmationPanel;
    public GameObject GoldStoreButton;
    public Text GoldStoreText;
    [HeaderAttribute("Text for resizing")]
    public Text PageText;
    public Text BuyText0;
    public Text BuyText1;
    public Text StreetConfirm;
    public Text StreetCancel;
    public Text PercentText;
    public Sprite RegularPigeonImage;
    public Sprite GoldPigeonImage;
    [HeaderAttribute("Store Elements")]
    public List<StoreElement> StoreElements;
    public List<StoreStreetElement> StreetElements;
    public List<StoreElement> PigeonStoreElements;
    [HeaderAttribute("Grids")]
    public GridLayoutGroup StoreLayout;
    public GridLayoutGroup PigeonLayout;
    public GridLayoutGroup StreetLayout;
    public GridLayoutGroup GoldStoreLayout;
    public GridLayoutGroup SortButtonLayout;
    [HeaderAttribute("Sort UI")]
    public GameObject DropDownPanel;
    public Text SelectedSortText;
    public Text TopBarText;
    public List<Image> SortButtons;
    public List<Text> SortButtonText;
    public GameObject SortButtonArrow;
    public Sprite SelectedSortButton;
    public Sprite UnSelectedSortButton;

    // Various lists for filtering items that are bought or sold.
    List<Item> _sortedItemList, _itemList;
    /// <summary>
    /// Both lists hold indexes into _sortedItemList, not item IDs, so they go stale whenever
    /// _sortedItemList is rebuilt.
    /// </summary>
    List<int> _activeItemList = new List<int>();
    List<int> _ownedItemList = new List<int>();
    private int _pageNum;
    /// <summary>
    /// Items per page. Paging multiplies by this but SetUpSlots fills StoreElements.Count slots, so
    /// the two must match or items get skipped or repeated across pages.
    /// </summary>
    private int _slotNum = 4;
    private int _storePageCount;
    private int _pageCap;
    private int _selectedItemID;
    private int _SelectedPigonPurchase;
    private bool _inGoldStore = false;
    private int _selectedStreetPurchase;
    private bool _isStore = true;

    // price for each pigeon purchase. 
    private int _pigeonPrice0 = 5;
    private int _pigeonPrice1 = 25;
    private int _pigeonPrice2 = 50;
    private int _pigeonPrice3 = 200;

    private DragInformation dragInformation;
    private PlayerStatsFile playerStats;

    //Just some colors defined for different buttons.
    private Color32 DarkGrey = new Color32(150, 150, 150, 255);
    private Color32 LightGrey = new Color32(183, 183, 183, 255);
    private Color32 DarkGreyFont = new Color32(93, 94, 93, 255);
    private Color32 Fade = new Color32(159, 159, 159, 255);
    private Color32 AlphaFade = new Color32(255, 255, 255, 100);

    // variables for lerping the scale of the store untill it's active
    private float _lerpTimer = 9.99f, _lerpTimerGoal = 0.6f;
    public Transform _lerpObj;
    private bool _isStart;
    private Vector3 _startPos, _targPos;

    // variables for sorting and sorting types.
    private SortTypeActive _activeSort, _selectedSort;
    private enum SortTypeActive { REGULAR, PRICE_LOWHIGH, PRICE_HIGHLOW, OWNED, NOTOWNED, ONLYGOLD, ONLYREGULAR, ALPHABETICAL };

    //This is the sorting logic for what will display in the store when the sorting button is clicked.
    void SortByListOrder() {
        // The default order is list order. Non-buildings are kept only while not placed, and
        // buildings only while not owned, so owned buildings vanish here but not in the other
        // sorts.
        _activeItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].Type != ItemType.BUILDING && _sortedItemList[i].IsActive == false) {
                _activeItemList.Add(i);
            } else if (_sortedItemList[i].Type == ItemType.BUILDING && _sortedItemList[i].IsOwned == false) {
                _activeItemList.Add(i);
            }
        }
    }

    /// <summary>
    /// This reorders rather than filters: items matching isOwned come first, then all the rest.
    /// Only placed buildings are left out.
    /// </summary>
    void SortByOwnerShip(bool isOwned) {
        _activeItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].IsOwned == isOwned) {
                if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                    _activeItemList.Add(i);
                }
            }
        }
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].IsOwned != isOwned) {
                if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                    _activeItemList.Add(i);
                }
            }
        }
    }

    /// <summary>
    /// Insertion sort on GetItemValue. With &lt;= an item goes before the first equal price, so
    /// among equal prices later list items come first. Example: A(10) then B(10) gives B, A.
    /// </summary>
    void SortByPriceLowHigh() {
        bool added = false;
        _activeItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            added = false;
            if (_activeItemList.Count > 0) {
                for (int j = 0; j < _activeItemList.Count; j++) {
                    if (_sortedItemList[i].GetItemValue() <= _sortedItemList[_activeItemList[j]].GetItemValue()) {
                        if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                            _activeItemList.Insert(j, i);
                            added = true;
                            break;
                        }
                    }
                }
                if (added == false) {
                    if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                        _activeItemList.Add(i);
                    }
                }
            } else if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                _activeItemList.Add(i);
            }
        }
    }

    /// <summary>
    /// With a strict &gt; an item goes after any equal price, so equal prices keep list order.
    /// Example: A(10) then B(10) gives A, B.
    /// </summary>
    void SortByPriceHighLow() {
        bool added = false;
        _activeItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            added = false;
            if (_activeItemList.Count > 0) {
                for (int j = 0; j < _activeItemList.Count; j++) {
                    if (_sortedItemList[i].GetItemValue() > _sortedItemList[_activeItemList[j]].GetItemValue()) {
                        if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                            _activeItemList.Insert(j, i);
                            added = true;
                            break;
                        }
                    }
                }
                if (added == false) {
                    if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                        _activeItemList.Add(i);
                    }
                }
            } else if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                _activeItemList.Add(i);
            }
        }
    }

    //only display gold items
    void SortOnlyGold() {
        // Despite the name, regular items are appended after the gold ones. Nothing is dropped
        // except placed buildings.
        _activeItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].GetValueType() == PigeonValueType.GOLD) {
                if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                    _activeItemList.Add(i);
                }
            }
        }
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].GetValueType() == PigeonValueType.REGULAR) {
                if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                    _activeItemList.Add(i);
                }
            }
        }
    }

    //only display Regular Items
    void SortOnlyRegular() {
        // Regular items first, then gold items appended. This is the mirror of SortOnlyGold.
        _activeItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].GetValueType() == PigeonValueType.REGULAR) {
                if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                    _activeItemList.Add(i);
                }
            }
        }
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].GetValueType() == PigeonValueType.GOLD) {
                if (_sortedItemList[i].Type != ItemType.BUILDING || _sortedItemList[i].IsActive == false) {
                    _activeItemList.Add(i);
                }
            }
        }
    }

    // this is used for sorting the names of each items alphabetically
    void SortByAlphabet() {
        if (_activeSort != SortTypeActive.ALPHABETICAL) {
            _activeSort = SortTypeActive.ALPHABETICAL;
        }
        _activeItemList.Clear();
        List<string> _names = new List<string>();

        for (int i = 0; i < _sortedItemList.Count; i++) {
            _names.Add(_sortedItemList[i].ItemName);
        }
        // List<string>.Sort uses the default culture-sensitive string comparer, so the order can
        // vary with the device's culture.
        _names.Sort();

        for (int i = 0; i < _names.Count; i++) {
            for (int j = 0; j < _sortedItemList.Count; j++) {
                // The Contains check lets two items with the same name map to two different
                // indexes instead of the first one twice.
                if (_names[i] == _sortedItemList[j].ItemName && !_activeItemList.Contains(j)) {
                    if (_sortedItemList[j].Type != ItemType.BUILDING || _sortedItemList[j].IsActive == false) {
                        _activeItemList.Add(j);
                        // Setting j to Count ends the inner loop once a match is placed.
                        j = _sortedItemList.Count;
                    }
                }
            }
        }
    }

    // when awake is called all the sizes of the elements of the store are adjusted and the _sorttype is set to regular.
    void Awake() {
        // Awake runs once, so each size is scaled a single time. Scaling again would compound: a
        // ratio of 2 turns font size 20 into 40, then 80.
        _selectedSort = SortTypeActive.REGULAR;

        // The (int) cast truncates, so scaled font sizes round down.
        GoldStoreText.fontSize = (int)(GoldStoreText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        PageText.fontSize = (int)(PageText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        BuyText0.fontSize = (int)(BuyText0.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        BuyText1.fontSize = (int)(BuyText1.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        StreetConfirm.fontSize = (int)(StreetConfirm.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        StreetCancel.fontSize = (int)(StreetCancel.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        for (int i = 0; i < SortButtonText.Count; i++) {
            SortButtonText[i].fontSize = (int)(SortButtonText[i].fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        }
        SelectedSortText.fontSize = (int)(SelectedSortText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        TopBarText.fontSize = (int)(TopBarText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        PercentText.fontSize = (int)(PercentText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        _targPos = _lerpObj.localPosition;
        _startPos = _targPos;
        // The panel starts 1.05 screen heights below its resting place so it is fully hidden. For
        // a 1920-high screen that is 2016 units lower.
        _startPos.y -= (Screen.height * 1.05f);

        _lerpObj.localPosition = _startPos;

        StoreLayout.cellSize *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        StoreLayout.spacing *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        StoreLayout.padding.left = (int)(StoreLayout.padding.left * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        StoreLayout.padding.top = (int)(StoreLayout.padding.top * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        PigeonLayout.cellSize *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        PigeonLayout.spacing *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        PigeonLayout.padding.left = (int)(PigeonLayout.padding.left * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        PigeonLayout.padding.top = (int)(PigeonLayout.padding.top * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        StreetLayout.cellSize *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        StreetLayout.spacing *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        StreetLayout.padding.left = (int)(StreetLayout.padding.left * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        StreetLayout.padding.top = (int)(StreetLayout.padding.top * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        GoldStoreLayout.cellSize *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        GoldStoreLayout.spacing *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        GoldStoreLayout.padding.left = (int)(GoldStoreLayout.padding.left * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        GoldStoreLayout.padding.top = (int)(GoldStoreLayout.padding.top * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        SortButtonLayout.cellSize *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        SortButtonLayout.spacing *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        SortButtonLayout.padding.left = (int)(SortButtonLayout.padding.left * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        SortButtonLayout.padding.top = (int)(SortButtonLayout.padding.top * (Screen.width / StreetManagerView.ANDROID_WIDTH));

    }

    // the player stats is given to the function so that the player data can be loaded and the set up slots method is called.
    protected override void OnActivate() {
        base.OnActivate();
        // _sortedItemList is rebuilt on every activation. SetupList only appends, so reusing the
        // old list would duplicate items.
        _itemList = StreetManagerView.Instance.ItemManager.ItemList;
        _sortedItemList = new List<Item>();
        // playerStats must be set before SetupList, which reads the park and subway access flags.
        playerStats = StreetManagerView.Instance.GetPlayerStats();
        SetupList();

        dragInformation = StreetManagerView.Instance.DragInfo;
        IAPPanel.SetActive(false);
        UpdateOwnedList();
        UpdatePageCount();
        _inGoldStore = false;

        // SelectSortButton(0) toggles, so it is skipped when ABC is already selected; otherwise it
        // would flip back to None. After the tutorial each open resets to ABC and page 0.
        // Otherwise the current page is kept.
        if (_selectedSort != SortTypeActive.ALPHABETICAL && playerStats.TutorialCompleted == true) {
            SelectSortButton(0);
        } else {
            SetUpSlots();
        }
        // These start the slide-in that Update runs.
        _lerpTimer = 0;
        _isStart = true;

    }

    // the confirmation panel is turned off and the time variables are reset. 
    protected override void OnDeactivate() {
        // base.OnDeactivate is not called here. Update calls it once the slide-out has finished.
        ConfirmationPanel.SetActive(false);
        _lerpTimer = 0;
        _isStart = false;

    }

    //This is used for getting the items in the store that the player has access 
    void SetupList() {
        for (int i = 0; i < _itemList.Count; i++) {
            // ItemAssetID.Contains is case-sensitive. Asset IDs containing "Stand" stay hidden
            // until park access, and those containing "Shop" until subway access.
            if (_itemList[i].ItemAssetID.Contains("Stand") && playerStats.ParkAccess == false) {
                continue;
            }
            if (_itemList[i].ItemAssetID.Contains("Shop") && playerStats.SubwayAccess == false) {
                continue;
            }
            _sortedItemList.Add(_itemList[i]);
        }
    }

    //This is for setting up the options to purchase items and adjusting the elements depending on what the player has access to. 
    public void SetUpSlots() {
        // The page layout is: item pages 0 to _storePageCount-1, then the street page at
        // _storePageCount, then the pigeon page at _storePageCount+1. For example, 9 items at 4
        // per page gives item pages 0–2, street 3, pigeons 4. This count uses the previous sort's
        // list and is redone after sorting.
        UpdatePageCount();
        // if the player is in the gold store and the page is the store page the street panel is set to false, else on the pages displaying the pigeon purchases the pigeon panel is set to active
        if (_inGoldStore) {
            StreetPanel.SetActive(false);
        } else if (_isStore && _pageNum == _storePageCount) {
            StreetPanel.SetActive(true);
            Pigeonpanel.SetActive(false);
            // if the player could buy the park or the subway then they can see it in the options to purchase
            if (!playerStats.ParkAccess) {
                StreetElements[0].Toggle(false, playerStats.Gold_wealth);

            } else {
                StreetElements[0].Toggle(true, 0);
            }
            if (!playerStats.SubwayAccess) {
                StreetElements[1].Toggle(false, playerStats.Gold_wealth);

            } else {
                StreetElements[1].Toggle(true, 0);
            }
        } else if (_isStore && _pageNum == _storePageCount + 1) {
            Pigeonpanel.SetActive(true);
            StreetPanel.SetActive(false);
            // if the player has enough gold and regular currency and pigeon cap has not been reached then the option is available
            if (playerStats.Gold_wealth >= _pigeonPrice0 && playerStats.Regular_Wealth + 25 <= StreetManagerView.MAX_REGULAR_PIGEONS) {
                PigeonStoreElements[0].StoreElementCore.color = Color.white;
            } else {
                PigeonStoreElements[0].StoreElementCore.color = AlphaFade;

            }
            if (playerStats.Gold_wealth >= _pigeonPrice1 && playerStats.Regular_Wealth + 150 <= StreetManagerView.MAX_REGULAR_PIGEONS) {
                PigeonStoreElements[1].StoreElementCore.color = Color.white;

            } else {
                PigeonStoreElements[1].StoreElementCore.color = AlphaFade;

            }
            if (playerStats.Regular_Wealth >= _pigeonPrice2 && playerStats.Gold_wealth + 5 <= StreetManagerView.MAX_GOLD_PIGEONS) {
                PigeonStoreElements[2].StoreElementCore.color = Color.white;

            } else {
                PigeonStoreElements[2].StoreElementCore.color = AlphaFade;

            }
            if (playerStats.Regular_Wealth >= _pigeonPrice3 && playerStats.Gold_wealth + 25 <= StreetManagerView.MAX_GOLD_PIGEONS) {
                PigeonStoreElements[3].StoreElementCore.color = Color.white;

            } else {
                PigeonStoreElements[3].StoreElementCore.color = AlphaFade;

            }
        } else if (_isStore) {
            PercentText.text = "Percent Owned - " + getOwnedPercent() + "%";
            Pigeonpanel.SetActive(false);
            StreetPanel.SetActive(false);
            // given _selected sort the correct order of items is checked
            switch (_selectedSort) {
                case SortTypeActive.REGULAR:
                    SortByListOrder();
                    break;
                case SortTypeActive.ALPHABETICAL:
                    SortByAlphabet();
                    break;
                case SortTypeActive.NOTOWNED:
                    SortByOwnerShip(false);
                    break;
                case SortTypeActive.OWNED:
                    SortByOwnerShip(true);
                    break;
                case SortTypeActive.ONLYGOLD:
                    SortOnlyGold();
                    break;
                case SortTypeActive.ONLYREGULAR:
                    SortOnlyRegular();
                    break;
                case SortTypeActive.PRICE_HIGHLOW:
                    SortByPriceHighLow();
                    break;
                case SortTypeActive.PRICE_LOWHIGH:
                    SortByPriceLowHigh();
                    break;
                default:
                    break;
            }
            // the page count and store pages are updated.
            UpdatePageCount();
            // if the new count makes this page the street or pigeon page, that page is set up instead.
            if (_pageNum == _storePageCount || _pageNum == _storePageCount + 1) {
                SetUpSlots();
                return;
            }

            int slotIndex;
            // this is for populating the store with the items that each cell will have. If the player is not wealthy enough, the alpha is changed for that item slot.
            // the images and names are also set for each slot.
            for (int i = 0; i < StoreElements.Count; i++) {
                // Example: slot 2 on page 3 shows _activeItemList[14].
                slotIndex = i + GetPageMod();
                if (slotIndex < _activeItemList.Count) {
                    StoreElements[i].gameObject.SetActive(true);
                    StoreElements[i].ItemName.text = _sortedItemList[_activeItemList[slotIndex]].ItemName;
                    if (_sortedItemList[_activeItemList[slotIndex]].IsOwned == false) {
                        StoreElements[i].PriceText.text = _sortedItemList[_activeItemList[slotIndex]].ItemValue.ToString();
                        if (_sortedItemList[_activeItemList[slotIndex]].GetValueType() == PigeonValueType.REGULAR) {
                            StoreElements[i].PigeonImage.sprite = RegularPigeonImage;
                            if (playerStats.Regular_Wealth >= _sortedItemList[_activeItemList[slotIndex]].ItemValue || _sortedItemList[_activeItemList[slotIndex]].IsOwned == true) {
                                StoreElements[i].StoreElementCore.color = Color.white;
                                StoreElements[i].ItemImage.color = Color.white;
                                StoreElements[i].PigeonImage.color = Color.white;
                                StoreElements[i].BorderImage.color = Color.white;
                                StoreElements[i].ItemName.color = Color.black;
                                StoreElements[i].PriceText.color = Color.black;

                            } else {
                                StoreElements[i].StoreElementCore.color = Fade;
                                StoreElements[i].ItemImage.color = Fade;
                                StoreElements[i].PigeonImage.color = AlphaFade;
                                StoreElements[i].BorderImage.color = Fade;
                                StoreElements[i].ItemName.color = Color.black;
                                StoreElements[i].PriceText.color = Color.black;
                            }
                        } else {
                            StoreElements[i].PigeonImage.sprite = GoldPigeonImage;
                            if (playerStats.Gold_wealth >= _sortedItemList[_activeItemList[slotIndex]].ItemValue || _sortedItemList[_activeItemList[slotIndex]].IsOwned == true) {
                                StoreElements[i].StoreElementCore.color = Color.white;
                                StoreElements[i].ItemImage.color = Color.white;
                                StoreElements[i].PigeonImage.color = Color.white;
                                StoreElements[i].ItemName.color = Color.black;
                                StoreElements[i].BorderImage.color = Color.white;
                                StoreElements[i].PriceText.color = Color.black;
                            } else {
                                StoreElements[i].StoreElementCore.color = Fade;
                                StoreElements[i].ItemImage.color = Fade;
                                StoreElements[i].PigeonImage.color = AlphaFade;
                                StoreElements[i].BorderImage.color = Fade;
                                StoreElements[i].ItemName.color = Color.black;
                                StoreElements[i].PriceText.color = Color.black;
                            }
                        }
                    } else {
                        StoreElements[i].StoreElementCore.color = Color.white;
                        StoreElements[i].ItemImage.color = Color.white;
                        StoreElements[i].PigeonImage.color = Color.white;
                        StoreElements[i].BorderImage.color = Color.white;
                        StoreElements[i].ItemName.color = Color.black;
                        StoreElements[i].PriceText.color = Color.black;

                        // Owned items show their action instead of a price: "Return" while placed,
                        // "Place" otherwise.
                        if (_sortedItemList[_activeItemList[slotIndex]].IsActive) {
                            StoreElements[i].PriceText.text = "Return";
                        } else {
                            StoreElements[i].PriceText.text = "Place";
                        }
                        if (_sortedItemList[_activeItemList[slotIndex]].GetValueType() == PigeonValueType.REGULAR) {
                            StoreElements[i].PigeonImage.sprite = RegularPigeonImage;
                        } else {
                            StoreElements[i].PigeonImage.sprite = GoldPigeonImage;
                        }
                    }
                    StoreElements[i].ItemImage.sprite = StreetAssets.Instance.GetIconSprite(_sortedItemList[_activeItemList[slotIndex]].ItemAssetID);
                } else {
                    // Empty slots are made transparent rather than deactivated, so the grid keeps
                    // its layout.
                    StoreElements[i].BorderImage.color = Color.clear;
                    StoreElements[i].ItemImage.color = Color.clear;
                    StoreElements[i].ItemName.color = Color.clear;
                    StoreElements[i].PriceText.color = Color.clear;
                    StoreElements[i].PigeonImage.color = Color.clear;
                    StoreElements[i].StoreElementCore.color = Color.clear;
                }
            }
            //If each item slot has a value it is assigned an image and an alpha value dependant on if the player has enough currency of the matching pigeon type

        }

        if (_inGoldStore == false) {
            // if the player is not in the gold store the text is set to gold store and the page text is set.
            GoldStoreText.text = "Gold Store";

            // The page shows 1-based, for example "1/5" on page 0 of 5.
            PageText.text = (_pageNum+1) + "/" + _pageCap;
            ToggleNavButtons(true);

            // In store mode the last two pages are the street and pigeon pages, which have their
            // own panels, so the item grid is hidden there.
            if (_pageNum == _pageCap - 1 || _pageNum == _pageCap - 2) {
                StoreLayoutObj.SetActive(false);
            } else {
                StoreLayoutObj.SetActive(true);
            }

        } else {
            StoreLayoutObj.SetActive(false);
            GoldStoreText.text = "Back";
            ToggleNavButtons(false);
            PageText.text = string.Empty;
        }
    }

    //No nav buttons are shown when the player is in the gold store.
    void ToggleNavButtons(bool show) {
        LeftButton.SetActive(show);
        RightButton.SetActive(show);
        PigeonLeftButton.SetActive(show);
        PigeonRightButton.SetActive(show);
    }

    // the owned list is updated for the correct items if the player has bought something
    void UpdateOwnedList() {
        // This holds owned non-buildings and owned buildings that are not placed.
        // HandleInventorySelection indexes into it.
        _ownedItemList.Clear();
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].IsOwned == true && _sortedItemList[i].Type != ItemType.BUILDING) {
                _ownedItemList.Add(i);
            } else if (_sortedItemList[i].IsOwned == true && _sortedItemList[i].Type == ItemType.BUILDING && _sortedItemList[i].IsActive == false) {
                _ownedItemList.Add(i);
            }
        }
    }

    //pagecoung is updated for the number of slots that can be accessed
    void UpdatePageCount() {
        if (_isStore == true) {
            // This is a ceiling division with at least one item page. For example, 9 items gives 3
            // pages, and 0 items still gives 1. Store mode then adds the street and pigeon pages,
            // giving _pageCap 5 or 3.
            _pageCap = _activeItemList.Count / _slotNum;
            if (_pageCap * _slotNum < _activeItemList.Count) {
                _pageCap++;
            }
            if (_pageCap == 0) {
                _pageCap = 1;
            }
            _storePageCount = _pageCap;

            // the extra two pages are added for the pigeon pages.
            _pageCap += 2;
        } else {
            _pageCap = _ownedItemList.Count / _slotNum;
            if (_pageCap * _slotNum < _ownedItemList.Count) {
                _pageCap++;
            }
            if (_pageCap == 0) {
                _pageCap = 1;
            }
        }
    }

    public int GetPageMod() {
        return _pageNum * _slotNum;
    }

    // this function is used to get the store owned items percent
    private int getOwnedPercent() {
        // Placed items count as owned too. The value truncates, so 2 of 3 gives 66.
        int ownedCount = 0;
        for (int i = 0; i < _sortedItemList.Count; i++) {

            if (_sortedItemList[i].IsOwned == true) {
                ownedCount++;
            }
        }

        float numbertoPercent = (float)ownedCount / _sortedItemList.Count;
        return (int)(numbertoPercent * 100);
    }

    // if the store isActive we start the method
    void Update() {
        if (_isStart) {

            //lerp the store size.
            if (_lerpTimer < _lerpTimerGoal) {
                StoreBackPanel.SetActive(true);
                _lerpTimer += Time.deltaTime;
                float amount = (_lerpTimer / _lerpTimerGoal);

                // Smoothstep, 3t² − 2t³, eases the slide in and out. For example, t = 0.25 gives
                // 0.15625 and t = 0.5 gives 0.5.
                amount = amount * amount * (3 - 2 * amount);

                _lerpObj.localPosition = Vector3.Lerp(_startPos, _targPos, amount);

            } else {
                // The gold store button appears only after the slide-in ends and never at tutorial
                // step 5.
                if (!GoldStoreButton.activeSelf && playerStats.TutorialSteps != 5) {
                    GoldStoreButton.SetActive(true);
                }
            }

        } else {
            // if the store is not active then the store back panel is deAactivated
            if (_lerpTimer < _lerpTimerGoal) {
                StoreBackPanel.SetActive(false);
                _lerpTimer += Time.deltaTime;

                // The button is hidden as soon as the slide-out begins.
                if (GoldStoreButton.activeSelf) {
                    GoldStoreButton.SetActive(false);
                    
                }
                float amount = (_lerpTimer / _lerpTimerGoal);

                amount = amount * amount * (3 - 2 * amount);

                _lerpObj.localPosition = Vector3.Lerp(_targPos, _startPos, amount);
            } else {
                base.OnDeactivate();
            }
        }

        // this checks for the drag intput from the begin point
        if (dragInformation.CurrentDirection == TransitionDirection.LEFT && dragInformation.ScreenPercentage > 0.4f) {
            ChangePage(-1);
            StreetManagerView.Instance.CancelInput();
        } else if (dragInformation.CurrentDirection == TransitionDirection.RIGHT && dragInformation.ScreenPercentage > 0.4f) {
            ChangePage(1);
            StreetManagerView.Instance.CancelInput();
        }

        // this checks for buyttons on the keyboard that are pressed so that the different sortings can be changed.
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            _selectedSort = SortTypeActive.REGULAR;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            _selectedSort = SortTypeActive.ALPHABETICAL;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            _selectedSort = SortTypeActive.NOTOWNED;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            _selectedSort = SortTypeActive.OWNED;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5)) {
            _selectedSort = SortTypeActive.PRICE_HIGHLOW;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha6)) {
            _selectedSort = SortTypeActive.PRICE_LOWHIGH;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha7)) {
            _selectedSort = SortTypeActive.ONLYGOLD;
            SetUpSlots();
        }
        if (Input.GetKeyDown(KeyCode.Alpha8)) {
            _selectedSort = SortTypeActive.ONLYREGULAR;
            SetUpSlots();
        }
    }

    // toggles the gold store
    public void ToggleGoldMenu() {
        // While in the gold store, SetUpSlots hides the street panel, item grid and nav buttons,
        // and relabels the button "Back".
        _inGoldStore = !_inGoldStore;
        IAPPanel.gameObject.SetActive(_inGoldStore);
        SetUpSlots();
    }
    // this function turns off the gold store so that we can have the right buying flow.
    public void CheckGoldMenu() {
        // This only leaves the gold store and never enters it.
        if (_inGoldStore) {
            _inGoldStore = !_inGoldStore;
            IAPPanel.gameObject.SetActive(_inGoldStore);
            SetUpSlots();
        }
    }

    // this function is used for changing the pages of the store on the UI
    public void ChangePage(int change) {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
        DropDownPanel.SetActive(false);
        SortButtonArrow.transform.eulerAngles = new Vector3(0, 0, 90);
        // Pages wrap in both directions. With _pageCap 5, page 4 + 1 gives 0 and page 0 − 1 gives
        // 4.
        _pageNum += change;
        if (_pageNum > _pageCap - 1) {
            _pageNum = 0;
        } else if (_pageNum < 0) {
            _pageNum = _pageCap - 1;
        }
        SetUpSlots();
    }

    // this is for the confirmation panel that handles UI and from there it goes into the itemmanager
    public void OpenConfirmationMenu(int ID) {
        DropDownPanel.SetActive(false);
        SortButtonArrow.transform.eulerAngles = new Vector3(0, 0, 90);
        // ID is the slot on the current page. The item is found again from ID and _pageNum later,
        // so neither may change before HandlePurchase.
        _selectedItemID = ID;
        // The first purchase skips both the panel and the affordability check here;
        // HandleItemPurchase alone decides it. The flag is cleared even if that purchase fails.
        if (playerStats.IsFirstPurcahse == true) {
            HandlePurchase(true);
            playerStats.IsFirstPurcahse = false;
        } else {
            // Owned items go straight to place or return instead of a purchase.
            if (_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].IsOwned == true) {
                HandleInventoryStoreSelection(ID);
                return;
            } else {
                if (_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].GetValueType() == PigeonValueType.REGULAR &&
                    playerStats.Regular_Wealth >= _sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].ItemValue) {
                    AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
                    if (!_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].IsOwned) {
                        ConfirmationPanel.SetActive(true);
                        StoreBackPanel.SetActive(false);
                        ConfirmationBackPanel.SetActive(true);
                        return;
                    }
                } else if (_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].GetValueType() == PigeonValueType.GOLD &&
                    playerStats.Gold_wealth >= _sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].ItemValue) {
                    AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
                    if (!_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]].IsOwned) {
                        ConfirmationPanel.SetActive(true);
                        StoreBackPanel.SetActive(false);
                        ConfirmationBackPanel.SetActive(true);
                        return;
                    }
                }
            }
            // This is reached only when the matching currency is short.
            AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 5);
        }
    }

    // This function checks if an item when the confirmation menu is pressed if the pruchase was a place or buy and place
    public void HandlePurchase(bool buyAndPlace) {
        // The item is read by slot and page again, so these must be unchanged since
        // OpenConfirmationMenu.
        if (StreetManagerView.Instance.HandleItemPurchase(_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]])) {
            if (buyAndPlace) {
                // PlaceItem uses the same index before SetUpSlots re-sorts. Sorting first could
                // move another item into that index.
                PlaceItem(_sortedItemList[_activeItemList[_selectedItemID + GetPageMod()]]);
            }
            SetUpSlots();
            AudioManager.Instance.PlayFX(SoundEffect.ITEM_PURCHASE, 1);
        } else {
            AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1);
        }
        ConfirmationPanel.SetActive(false);
        StoreBackPanel.SetActive(true);
        ConfirmationBackPanel.SetActive(false);
        SetUpSlots();
    }

    // if the user has selected an item in their inventory, the place would be called
    public void HandleInventoryStoreSelection(int slotID) {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
        // This indexes _activeItemList. HandleInventorySelection indexes _ownedItemList, so the
        // two slot IDs are not interchangeable.
        Item item = _sortedItemList[_activeItemList[slotID + GetPageMod()]];
        if (item.IsActive) {
            StreetManagerView.Instance.HandleItemReturn(item);
        } else {
            PlaceItem(item);
        }
        SetUpSlots();
    }

    // handles the owned items in the itemslist when called
    public void HandleInventorySelection(int slotID) {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
        // Slot IDs here index _ownedItemList, not the store order.
        Item item = _sortedItemList[_ownedItemList[slotID + GetPageMod()]];
        if (item.IsActive) {
            StreetManagerView.Instance.HandleItemReturn(item);
        } else {
            PlaceItem(item);
        }
        SetUpSlots();
    }

    //This function is used for placing  the item on the street if the item is a building then it we return to the store otherwise we are returned to display mode.
    public void PlaceItem(Item item) {
        // Either path closes this view by its object name. Buildings go to store placement and
        // other items to the slot display.
        if (item.Type == ItemType.BUILDING) {
            AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
            StreetManagerView.Instance.HandleStorePlacement(item);
            
            dranevel.UI.UIViewController.DeactivateUIView(base.name);
            SetUpSlots();

        } else {

            AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
            StreetManagerView.Instance.ShowItemSlots(item);
            dranevel.UI.UIViewController.DeactivateUIView(base.name);
            SetUpSlots();

            
        }
    }

    // the street panel is updated when going into the store
    public void HandleStreetConfirm(int i) {
        // i is 1 for the park and 2 for the subway, unlike the 0 and 1 of StreetElements.
        // BuyStreet reads the stored value.
        _selectedStreetPurchase = i;
        if (_selectedStreetPurchase == 1 && playerStats.Gold_wealth >= StreetManagerView.PARKPRICE) {
            AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1);
            // If the offer is already owned the click plays but no panel opens.
            if (!playerStats.ParkAccess) {
                StreetConfirmationBackPanel.gameObject.SetActive(true);
                StreetConfirmationPanel.gameObject.SetActive(true);
            }
        } else if (_selectedStreetPurchase == 2 && playerStats.Gold_wealth >= StreetManagerView.SUBWAYPRICE) {
            AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1);
            if (!playerStats.SubwayAccess) {
                StreetConfirmationBackPanel.gameObject.SetActive(true);
                StreetConfirmationPanel.gameObject.SetActive(true);
            }
        } else {
            AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1);
        }
    }

    // This function checks if the user is buying the item, then either buy or exit back to the display mode.
    public void BuyStreet(bool buy) {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1);
        // Both panels close whether or not the player buys.
        StreetConfirmationBackPanel.gameObject.SetActive(false);
        StreetConfirmationPanel.gameObject.SetActive(false);
        if (buy) {
            AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5);
            // Menus are cancelled only when the purchase succeeds.
            if (StreetManagerView.Instance.HandleStreetPurchase(_selectedStreetPurchase)) {
                StreetManagerView.Instance.CancelMenus();
            }
            SetUpSlots();
        }
    }

    // CancelingConfirmation specified for the item buying confirmation and the street buying confirmation.
    public void CancelConfirmation() {

        // This closes both the item and street confirmations. The pigeon confirmation is closed by
        // PigeonConfirmation(false) instead.
        ConfirmationPanel.SetActive(false);
        StoreBackPanel.SetActive(true);
        ConfirmationBackPanel.SetActive(false);
        StreetConfirmationPanel.gameObject.SetActive(false);
        StreetConfirmationBackPanel.gameObject.SetActive(false);
    }

    // This function sets us up for the confirmation of converting a pigeon type to another.
    public void HandlePigeonExchange(int i) {
        // Indexes outside 0–3 do nothing and play no sound. The checks run again in
        // PigeonConfirmation, since wealth can change while the panel is open.
        bool canCompletePurchase = false;
        if (i == 0) {
            if (playerStats.Gold_wealth >= 5 && playerStats.Regular_Wealth + 25 <= StreetManagerView.MAX_REGULAR_PIGEONS) {
                canCompletePurchase = true;
            }
        } else if (i == 1) {
            if (playerStats.Gold_wealth >= 25 && playerStats.Regular_Wealth + 150 <= StreetManagerView.MAX_REGULAR_PIGEONS) {
                canCompletePurchase = true;
            }
        } else if (i == 2) {
            if (playerStats.Regular_Wealth >= 50 && playerStats.Gold_wealth + 5 <= StreetManagerView.MAX_GOLD_PIGEONS) {
                canCompletePurchase = true;
            }
        } else if (i == 3) {
            if (playerStats.Regular_Wealth >= 200 && playerStats.Gold_wealth + 25 <= StreetManagerView.MAX_GOLD_PIGEONS) {
                canCompletePurchase = true;
            }
        }
        if (canCompletePurchase) {
            _SelectedPigonPurchase = i;
            PigeonConfirmationPanel.SetActive(true);
            PigeonConfirmationBackPanel.SetActive(true);
        }
    }

    //This function actually does the transaction of the pigeon transactions which are exchanges of gold and regular pigeons
    public void PigeonConfirmation(bool ConvertWealth) {
        // The exchanges are: 0 is 5 gold for 25 regular, 1 is 25 gold for 150, 2 is 50 regular for
        // 5 gold, and 3 is 200 regular for 25 gold. For example, 30 gold and 100 regular with
        // option 1 gives 5 gold and 250 regular.
        if (ConvertWealth) {
            switch (_SelectedPigonPurchase) {
                case 0:
                    if (playerStats.Gold_wealth >= 5 && playerStats.Regular_Wealth + 25 <= StreetManagerView.MAX_REGULAR_PIGEONS) {
                        playerStats.Regular_Wealth += 25;
                        playerStats.Gold_wealth -= 5;
                    }
                    break;
                case 1:
                    if (playerStats.Gold_wealth >= 25 && playerStats.Regular_Wealth + 150 <= StreetManagerView.MAX_REGULAR_PIGEONS) {
                        playerStats.Regular_Wealth += 150;
                        playerStats.Gold_wealth -= 25;
                    }
                    break;
                case 2:
                    if (playerStats.Regular_Wealth >= 50 && playerStats.Gold_wealth + 5 <= StreetManagerView.MAX_GOLD_PIGEONS) {
                        playerStats.Regular_Wealth -= 50;
                        playerStats.Gold_wealth += 5;
                    }
                    break;
                case 3:
                    if (playerStats.Regular_Wealth >= 200 && playerStats.Gold_wealth + 25 <= StreetManagerView.MAX_GOLD_PIGEONS) {
                        playerStats.Regular_Wealth -= 200;
                        playerStats.Gold_wealth += 25;
                    }
                    break;
            }
        }
        PigeonConfirmationPanel.SetActive(false);
        PigeonConfirmationBackPanel.SetActive(false);
        // The game is saved on both confirm and cancel.
        StreetManagerView.Instance.SaveData("Store");
        SetUpSlots();
    }

    // checks whether any item in the store is owned
    bool AnyItemOwned() {
        for (int i = 0; i < _sortedItemList.Count; i++) {
            if (_sortedItemList[i].IsOwned) {
                return true;
            }
        }

        return false;
    }

    // This turns the activation on the drop down panel for all sorting options for the store
    public void ActivateDropDown() {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1);
        // The arrow angle tracks the panel: 270 when open and 90 when closed. Other methods that
        // close the panel also reset it to 90.
        if (DropDownPanel.activeSelf) {
            DropDownPanel.SetActive(false);
            SortButtonArrow.transform.eulerAngles = new Vector3(0, 0, 90);
        } else {
            DropDownPanel.SetActive(true);
            SortButtonArrow.transform.eulerAngles = new Vector3(0, 0, 270);
        }
    }

    // Thisis used in the UI for the sorting options
    public void SelectSortButton(int index) {

        // Every sort choice returns to page 0.
        _pageNum = 0;
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1);
        // Each button toggles between its two sorts. Pressing a different button selects its
        // else-branch sort, so price starts at High-Low, then Low-High, then High-Low again.
        if (index == 0) {
            if (_selectedSort != SortTypeActive.ALPHABETICAL) {
                _selectedSort = SortTypeActive.ALPHABETICAL;
                SelectedSortText.text = "ABC's";
            } else {
                _selectedSort = SortTypeActive.REGULAR;
                SelectedSortText.text = "None";
            }
        } else if (index == 1) {
            if (_selectedSort == SortTypeActive.PRICE_HIGHLOW) {
                _selectedSort = SortTypeActive.PRICE_LOWHIGH;
                SelectedSortText.text = "Low-High";
            } else {
                _selectedSort = SortTypeActive.PRICE_HIGHLOW;
                SelectedSortText.text = "High-Low";
            }
        } else if (index == 2) {
            if (_selectedSort == SortTypeActive.OWNED) {
                _selectedSort = SortTypeActive.NOTOWNED;
                SelectedSortText.text = "Store";
            } else {
                _selectedSort = SortTypeActive.OWNED;
                SelectedSortText.text = "Owned";
            }
        } else if (index == 3) {
            if (_selectedSort == SortTypeActive.ONLYREGULAR) {
                _selectedSort = SortTypeActive.ONLYGOLD;
                SelectedSortText.text = "Gold First";
            } else {
                _selectedSort = SortTypeActive.ONLYREGULAR;
                SelectedSortText.text = "Regular First";
            }
        }
        // The highlight is matched by position, so SortButtons must be ordered as indexes 0–3.
        for (int i = 0; i < SortButtons.Count; i++) {
            if (i == index) {
                SortButtons[i].sprite = SelectedSortButton;
            } else {
                SortButtons[i].sprite = UnSelectedSortButton;
            }
        }

        SetUpSlots();
    }
}
