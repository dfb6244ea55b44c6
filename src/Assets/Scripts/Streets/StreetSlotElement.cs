using System.Collections.Generic;
using dranevel.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot of the street that holds an item or a building (its index in StreetManagerView.Elements is SlotIndex).
/// </summary>
public class StreetSlotElement : VisualElement
{
    /// <summary>
    /// The size of the slot art relative to its sprite, as StreetManagerView sizes the items.
    /// </summary>
    private const float _plotSizeMod = 1.3f;

    public int SlotIndex;
    public ItemType SlotType;
    public ItemSize ItemSlotSize;
    public bool IsActive;

    public Image SlotImage;

    /// <summary>
    /// The slots this one overlaps.
    /// </summary>
    public List<StreetSlotElement> PairedSlots = new List<StreetSlotElement>();

    public Image ShadowImage;
    public Transform ShadowTrans;

    /// <summary>
    /// The sign of a building slot.
    /// </summary>
    public GameObject SignElement;

    public void SetActiveSlot(bool active, Item building)
    {
        IsActive = active;
    }

    /// <summary>
    /// Whether a dog is at the slot's layout.
    /// </summary>
    public bool HasAPerson()
    {
        // GetComponentInChildren finds only an active layout, so an inactive or missing one counts
        // as no person.
        Layout layout = GetComponentInChildren<Layout>();
        return layout != null && layout.CheckForUse();
    }

    public void Resize()
    {
        // Needs a sprite on SlotImage; e.g. a 200 x 100 sprite at a plot size of 1.3 becomes 260 x
        // 130.
        GetComponent<RectTransform>().sizeDelta = new Vector2(SlotImage.sprite.rect.width, SlotImage.sprite.rect.height) * GetPlotSize();
    }

    public void StartPulse()
    {
        UIPulseFX pulse = GetComponent<UIPulseFX>();
        // A running pulse is left alone rather than activated again.
        if (!pulse.IsActive)
        {
            pulse.Activate();
        }
    }

    public void EndPulse()
    {
        GetComponent<UIPulseFX>().Disable();
    }

    public float GetPlotSize()
    {
        // Float division: on a screen as wide as ANDROID_WIDTH this is 1.3, and at half that width
        // it is 0.65.
        return _plotSizeMod * Screen.width / StreetManagerView.ANDROID_WIDTH;
    }

    /// <summary>
    /// Shows the shadow under the slot, as wide as the slot.
    /// </summary>
    public void SetShadowScale()
    {
        ShadowImage.enabled = true;
        // Keeps the shadow's own height and copies only the slot's width, so call it after Resize.
        ShadowImage.rectTransform.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, ShadowImage.rectTransform.sizeDelta.y);
    }

    public void DisableShadow()
    {
        ShadowImage.enabled = false;
    }

    public void SetUpBuildingSprites(string itemAssetId)
    {
        SlotImage.sprite = StreetAssets.Instance.GetBuildingSprite(itemAssetId);
    }
}
