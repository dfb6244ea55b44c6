/*
 * Drives the panel for one street item: a grid of provision choices and a gauge for the health of
 * the item's active provision. SetUp binds the item and draws each choice as affordable or faded
 * against the player's regular or gold wealth. Select, Confirm and Cancel handle a purchase, which
 * goes through StreetManagerView and is followed by InternalSetUp to redraw. Update eases the
 * gauge needle toward its target angle and slides LerpObject in from one screen height below on
 * activation and back out on deactivation. The base deactivation runs from Update only after the
 * exit slide finishes, so OnDeactivate itself just starts that slide.
 */
using dranevel.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingPanelView : UIView
{
    public List<ProvisionElement> ProvisionElementList;
    public Image ActiveObj;
    public Image ActiveObjMeter;
    public GameObject ConfirmationPanel;
    public GameObject backingMenu0;
    public GameObject backingMenu1;
    public Text YesButtonText;
    public Text NoButtonText;
    public Text ConfirmText;
    public GridLayoutGroup ProvisionLayout;
    public Sprite GoldPig;
    public Sprite RegPig;

    /// <summary>
    /// Tint for choices the player cannot afford; its alpha of 120 out of 255 also makes them
    /// partly transparent.
    /// </summary>
    private Color32 Fade = new Color32(159, 159, 159, 120);
    private Item _item;
    /// <summary>
    /// Index of the choice waiting on the confirmation panel; Select stores it and Confirm reads
    /// it.
    /// </summary>
    private int _selectedIndex;
    private PlayerStatsFile _playerStats;
    /// <summary>
    /// _oldMeterRot is the needle angle currently shown and _newMeterRot is its target; Update
    /// moves the first toward the second.
    /// </summary>
    private Vector3 _oldMeterRot;
    private Vector3 _newMeterRot;
    private Vector3 _shakeMeterRot;
    public GameObject LerpObject;

    /// <summary>
    /// _startPos lies one screen height below _GoalPos, and the slide runs between the two over
    /// _lerpTimerGoal seconds.
    /// </summary>
    private Vector3 _startPos;
    private Vector3 _GoalPos;
    private float _lerpTimer;
    private float _lerpTimerGoal = 0.6f;
    private bool _isEntranceLerp;

    /// <summary>
    /// Only restarts the slide in the outward direction and hides the menus; the panel stays up
    /// until Update finishes the slide and calls base.OnDeactivate.
    /// </summary>
    protected override void OnDeactivate()
    {
        _lerpTimer = 0;
        _isEntranceLerp = false;
        backingMenu0.SetActive(false);
        ConfirmationPanel.SetActive(false);
    }

    /// <summary>
    /// Restarts the slide inward from _startPos and shows the backing menu before the base
    /// activation.
    /// </summary>
    protected override void OnActivate()
    {
        _lerpTimer = 0;
        _isEntranceLerp = true;
        backingMenu0.SetActive(true);
        base.OnActivate();
    }

    private void Start()
    {
        _playerStats = StreetManagerView.Instance.GetPlayerStats();
        for (int i = 0; i < ProvisionElementList.Count; i++)
        {
            // Fonts scale by the ratio of screen width to StreetManagerView.ANDROID_WIDTH, and the
            // product is cut to an int, so a ratio of 1.5 turns size 21 into 31.
            ProvisionElementList[i].ProvisionPrice.fontSize = (int)(ProvisionElementList[i].ProvisionPrice.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
            ProvisionElementList[i].ProvisionTitle.fontSize = (int)(ProvisionElementList[i].ProvisionTitle.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        }

        YesButtonText.fontSize = (int)(YesButtonText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        NoButtonText.fontSize = (int)(NoButtonText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        ConfirmText.fontSize = (int)(ConfirmText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        // Grid cells and gaps scale by the same ratio so the choices keep their proportions.
        ProvisionLayout.cellSize *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        ProvisionLayout.spacing *= Screen.width / StreetManagerView.ANDROID_WIDTH;

        _lerpTimer = 0;
        // The position set in the scene becomes the resting spot, and the object is moved one
        // screen height below it so the first entrance starts off-screen.
        _GoalPos = LerpObject.transform.localPosition;
        _startPos = _GoalPos;
        _startPos.y -= Screen.height;
        LerpObject.transform.localPosition = _startPos;
    }

    void Update()
    {
        if (gameObject.activeSelf && _item != null)
        {
            // The needle turns at 110 degrees per second toward its target and snaps onto it once
            // it passes, so it never overshoots.
            if (_oldMeterRot != _newMeterRot)
            {
                if (_newMeterRot.z > _oldMeterRot.z)
                {
                    _oldMeterRot.z += Time.deltaTime * 110;
                    ActiveObjMeter.transform.localEulerAngles = _oldMeterRot;
                    if (_oldMeterRot.z > _newMeterRot.z)
                    {
                        _oldMeterRot = _newMeterRot;
                    }
                }
                else
                {
                    _oldMeterRot.z -= Time.deltaTime * 110;
                    ActiveObjMeter.transform.localEulerAngles = _oldMeterRot;
                    if (_oldMeterRot.z < _newMeterRot.z)
                    {
                        _oldMeterRot = _newMeterRot;
                    }
                }
            }
            else
            {
                // At rest the needle jitters by up to one degree either way each frame around the
                // stored angle, without changing that angle.
                _shakeMeterRot = _oldMeterRot;
                _shakeMeterRot.z += UnityEngine.Random.Range(-1f, 1f);
                ActiveObjMeter.transform.localEulerAngles = _shakeMeterRot;
            }
        }

        if (_lerpTimer < _lerpTimerGoal)
        {
            _lerpTimer += Time.deltaTime;
            float t = _lerpTimer / _lerpTimerGoal;
            // Smoothstep easing: linear progress of 0.25 becomes 0.15625 and 0.5 stays 0.5, so the
            // slide starts and ends slowly.
            t = t * t * (3 - 2 * t);

            if (_isEntranceLerp)
            {
                LerpObject.transform.localPosition = Vector3.Lerp(_startPos,_GoalPos,t);
            }
            else
            {
                LerpObject.transform.localPosition = Vector3.Lerp(_GoalPos,_startPos,t);
            }

            // The snap is needed because smoothstep turns back past 1: t of 1.1 gives 0.968, which
            // would leave the object short of its endpoint.
            if (_lerpTimer > _lerpTimerGoal)
            {
                if (_isEntranceLerp)
                {
                    LerpObject.transform.localPosition = _GoalPos;
                }
                else
                {
                    LerpObject.transform.localPosition = _startPos;
                }
            }

        }
        else
        {
            // Once an exit slide is done, this hides the confirmation and runs the base
            // deactivation on every such frame.
            if (!_isEntranceLerp)
            {
                ConfirmationPanel.SetActive(false);
                base.OnDeactivate();
            }
        }
    }

    public void SetUp(Item building)
    {
        _item = building;

        _playerStats = StreetManagerView.Instance.GetPlayerStats();
        // Each UI element i is filled from _item.ProvisionList[i], so that list must hold at least
        // as many entries as ProvisionElementList.
        for (int i = 0; i < ProvisionElementList.Count; i++)
        {
            // When no icon sprite comes back for the asset name, the provision sprite is used
            // instead.
            ProvisionElementList[i].ProvisionImage.sprite = StreetAssets.Instance.GetIconSprite(_item.ProvisionList[i].AssetName);
            
            if(ProvisionElementList[i].ProvisionImage.sprite == null)
            {
                ProvisionElementList[i].ProvisionImage.sprite = StreetAssets.Instance.GetProvisionSprite(_item.ProvisionList[i].AssetName);
            }
            
            ProvisionElementList[i].ProvisionTitle.text = _item.ProvisionList[i].Name;
            ProvisionElementList[i].ProvisionPrice.text = _item.ProvisionList[i].RefitPrice.ToString();
            // Any PriceType other than "Regular" is priced in gold, and the matching wealth
            // decides between full colours and the faded look.
            if (_item.ProvisionList[i].PriceType == "Regular")
            {
                ProvisionElementList[i].ProvisionPigeon.sprite = RegPig;
                if (_playerStats.Regular_Wealth >= _item.ProvisionList[i].RefitPrice)
                {
                    ProvisionElementList[i].ProvisionImage.color = Color.white;
                    ProvisionElementList[i].ProvisionButton.color = Color.white;
                    ProvisionElementList[i].ProvisionPrice.color = Color.black;
                    ProvisionElementList[i].ProvisionTitle.color = Color.black;
                    ProvisionElementList[i].ProvisionPigeon.color = Color.white;

                }
                else
                {
                    ProvisionElementList[i].ProvisionImage.color = Fade;
                    ProvisionElementList[i].ProvisionButton.color = Fade;
                    ProvisionElementList[i].ProvisionPrice.color = Color.gray;
                    ProvisionElementList[i].ProvisionTitle.color = Color.gray;
                    ProvisionElementList[i].ProvisionPigeon.color = Fade;
                }
            }
            else
            {
                ProvisionElementList[i].ProvisionPigeon.sprite = GoldPig;
                if (_playerStats.Gold_wealth >= _item.ProvisionList[i].RefitPrice)
                {
                    ProvisionElementList[i].ProvisionImage.color = Color.white;
                    ProvisionElementList[i].ProvisionButton.color = Color.white;
                    ProvisionElementList[i].ProvisionPrice.color = Color.black;
                    ProvisionElementList[i].ProvisionTitle.color = Color.black;
                    ProvisionElementList[i].ProvisionPigeon.color = Color.white;
                }
                else
                {
                    ProvisionElementList[i].ProvisionImage.color = Fade;
                    ProvisionElementList[i].ProvisionButton.color = Fade;
                    ProvisionElementList[i].ProvisionPrice.color = Color.gray;
                    ProvisionElementList[i].ProvisionTitle.color = Color.gray;
                    ProvisionElementList[i].ProvisionPigeon.color = Fade;
                }
            }
        }


        // The needle angle is the health fraction mapped onto -55..55 and then negated: full
        // health gives -55 and half health gives 0. Both stored angles get the result, so the
        // needle starts there without animating.
        if (building.ActiveProvision.GetHealth() > 0)
        {
            ActiveObj.color = Color.white;
            ActiveObj.sprite = StreetAssets.Instance.GetProvisionSprite(_item.ActiveProvision.AssetName);
            Vector3 v = Vector3.zero;
            float d = 110;
            d *= ((float)building.ActiveProvision.GetHealth() / building.ActiveProvision.Health);
            d -= 55;
            v.z = -1 * d;
            _newMeterRot = v;
            _oldMeterRot = v;
            ActiveObjMeter.transform.localEulerAngles = v;
        }
        else
        {
            // With no health the needle sits at 55, the empty end, and the active image is hidden.
            Vector3 v = ActiveObjMeter.transform.localEulerAngles;
            v.z = 55;
            ActiveObjMeter.transform.localEulerAngles = v;
            _newMeterRot = v;
            _oldMeterRot = v;
            ActiveObj.color = Color.clear;
        }
    }

    /// <summary>
    /// Redraws after a purchase using the bound item and the _playerStats reference already held.
    /// Unlike SetUp, it leaves the coin sprites alone, tints unaffordable texts with Fade instead
    /// of gray, and sets only _newMeterRot, so Update animates the needle from its old angle.
    /// </summary>
    public void InternalSetUp()
    {
        for (int i = 0; i < ProvisionElementList.Count; i++)
        {
            ProvisionElementList[i].ProvisionImage.sprite = StreetAssets.Instance.GetIconSprite(_item.ProvisionList[i].AssetName);

            if (ProvisionElementList[i].ProvisionImage.sprite == null)
            {
                ProvisionElementList[i].ProvisionImage.sprite = StreetAssets.Instance.GetProvisionSprite(_item.ProvisionList[i].AssetName);
            }
            
            ProvisionElementList[i].ProvisionTitle.text = _item.ProvisionList[i].Name;
            ProvisionElementList[i].ProvisionPrice.text = _item.ProvisionList[i].RefitPrice.ToString();
            if (_item.ProvisionList[i].PriceType == "Regular")
            {
                if (_playerStats.Regular_Wealth >= _item.ProvisionList[i].RefitPrice)
                {
                    ProvisionElementList[i].ProvisionImage.color = Color.white;
                    ProvisionElementList[i].ProvisionButton.color = Color.white;
                    ProvisionElementList[i].ProvisionPrice.color = Color.black;
                    ProvisionElementList[i].ProvisionTitle.color = Color.black;
                    ProvisionElementList[i].ProvisionPigeon.color = Color.white;
                }
                else
                {
                    ProvisionElementList[i].ProvisionImage.color = Fade;
                    ProvisionElementList[i].ProvisionButton.color = Fade;
                    ProvisionElementList[i].ProvisionPrice.color = Fade;
                    ProvisionElementList[i].ProvisionTitle.color = Fade;
                    ProvisionElementList[i].ProvisionPigeon.color = Fade;
                }
            }
            else
            {
                if (_playerStats.Gold_wealth >= _item.ProvisionList[i].RefitPrice)
                {
                    ProvisionElementList[i].ProvisionImage.color = Color.white;
                    ProvisionElementList[i].ProvisionButton.color = Color.white;
                    ProvisionElementList[i].ProvisionPrice.color = Color.black;
                    ProvisionElementList[i].ProvisionTitle.color = Color.black;
                    ProvisionElementList[i].ProvisionPigeon.color = Color.white;
                }
                else
                {
                    ProvisionElementList[i].ProvisionImage.color = Fade;
                    ProvisionElementList[i].ProvisionButton.color = Fade;
                    ProvisionElementList[i].ProvisionPrice.color = Fade;
                    ProvisionElementList[i].ProvisionTitle.color = Fade;
                    ProvisionElementList[i].ProvisionPigeon.color = Fade;
                }
            }
        }

        if (_item.ActiveProvision.GetHealth() > 0)
        {
            ActiveObj.color = Color.white;
            ActiveObj.sprite = StreetAssets.Instance.GetProvisionSprite(_item.ActiveProvision.AssetName);
            Vector3 v = Vector3.zero;
            float d = 110;
            d *= ((float)_item.ActiveProvision.GetHealth() / _item.ActiveProvision.Health);
            d -= 55;
            v.z = -1 * d;
            _newMeterRot = v;
            ActiveObjMeter.transform.localEulerAngles = v;
        }
        else
        {
            Vector3 v = ActiveObjMeter.transform.localEulerAngles;
            v.z = 55;
            _newMeterRot = v;
            ActiveObjMeter.transform.localEulerAngles = v;
            ActiveObj.color = Color.clear;
        }
    }

    public void Select(int i)
    {        
        // If the player cannot afford the choice, the fail sound plays and the method stops before
        // anything changes.
        if (_item.ProvisionList[i].PriceType == "Regular")
        {
            if (_playerStats.Regular_Wealth < _item.ProvisionList[i].RefitPrice)
            {
                AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1f);
                return;
            }
        }
        else
        {
            if (_playerStats.Gold_wealth < _item.ProvisionList[i].RefitPrice)
            {
                AudioManager.Instance.PlayFX(SoundEffect.FAIL_PURCHASE, 1f);
                return;
            }
        }

        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1f);
        _selectedIndex = i;
        // Replacing a provision that still has health waits for Confirm; with no health left the
        // new provision is created at once.
        if (_item.ActiveProvision.GetHealth() > 0)
        {
            ConfirmationPanel.SetActive(true);
        }
        else
        {
            // The last argument is the item's position in ActiveItemArray found by Array.IndexOf,
            // which gives -1 when the item is absent.
            StreetManagerView.Instance.HandleProvisionCreation(_item, _item.ProvisionList[i],  Array.IndexOf(StreetManagerView.Instance.ItemManager.ActiveItemArray,_item));
            InternalSetUp();
        }
    }

    /// <summary>
    /// Completes the replacement that Select deferred, using _selectedIndex, then redraws.
    /// </summary>
    public void Confirm()
    {
        ConfirmationPanel.SetActive(false);
        AudioManager.Instance.PlayFX(SoundEffect.ITEM_PURCHASE, 1f);
        StreetManagerView.Instance.HandleProvisionCreation(_item, _item.ProvisionList[_selectedIndex], Array.IndexOf(StreetManagerView.Instance.ItemManager.ActiveItemArray, _item));
        InternalSetUp();
    }

    /// <summary>
    /// Leaves _selectedIndex set; the next Select overwrites it.
    /// </summary>
    public void Cancel()
    {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 1f);
        ConfirmationPanel.SetActive(false);
    }
}
