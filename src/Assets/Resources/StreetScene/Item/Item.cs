/*
 * Holds one row of the item database, read through the CSVColumn headers, plus the runtime state
 * built from it. SetupItems must run first: it copies health and degradation, assigns the ID, and
 * creates a placeholder provision. It also turns the size, type and value strings into enums.
 * HandleDegredation then wears the item down each cycle and reports when it should leave the
 * active set; buildings wear down their active provision instead.
 */
using dranevel.Utilities;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This is the item and building class.
/// </summary>
public class Item {

  

    protected int _itemID;
    private int _degradationRate;
    private int _itemHealth;
    private int _totalHealth;
    private Interests[] _interestList;
    private Attraction _itemAttraction;
    private PigeonValueType _pigeonType;

    [CSVColumn("Item Name")]
    public string ItemName;
    [CSVColumn("Item ID")]
    public string ItemAssetID;
    [CSVColumn("Item Interest")]
    public string ItemInterest;
    [CSVColumn("Item Health")]
    public int ItemHealth;
    [CSVColumn("Item Degradation")]
    public int ItemDegredation;
    [CSVColumn("Item Value")]
    public int ItemValue;
    [CSVColumn("Value Type")]
    public string ValueType;
    [CSVColumn("Item Type")]
    public string ItemTypeText;
    [CSVColumn("Item Size")]
    public string ItemSize;
    [CSVColumn("Item Description")]
    public string ItemDescription;
    [CSVColumn("Active Time")]
    public int ActiveTime;
    [CSVColumn("Pigeon Value")]
    public int PigeonValue;
    public bool IsActive;
    public bool IsOwned;
    /// <summary>
    /// Filled with the provisions whose BuildingID matches this item's ItemAssetID; the list itself
    /// is created in SetupItems.
    /// </summary>
    public List<Provision> ProvisionList;
    public Provision ActiveProvision;
    public ItemSize Size;
    public ItemType Type;



    public void SetupItems(int i)
    {

        _itemHealth = ItemHealth;
        _totalHealth = ItemHealth;
        _degradationRate = ItemDegredation;
        _itemID = i;

        ProvisionList = new List<Provision>();
        // Placeholder provision named "Empty" with health -1. Degrade never counts down a negative
        // health, and HandleDegredation skips this provision by name.
        ActiveProvision = new Provision();
        ActiveProvision.Name = "Empty";
        ActiveProvision.BuildingID = "_Empty";
        ActiveProvision.SetHealth(-1);

        DetermineInterests();



        // Strings that match none of these leave Size and Type at their enum defaults.
        if (ItemSize == "Small")
        {
            Size = global::ItemSize.SMALL;
        }
        else if (ItemSize == "Medium")
        {
            Size = global::ItemSize.MEDIUM;
        }
        else if (ItemSize == "Large")
        {
            Size = global::ItemSize.LARGE;
        }

        if (ItemTypeText == "Object")
        {
            Type = ItemType.OBJECT;
        }
        else if (ItemTypeText == "Consumable")
        {
            Type = ItemType.CONSUMABLE;
        }
        else if (ItemTypeText == "Building")
        {
            Type = ItemType.BUILDING;
        }

        // Any value other than exactly "Regular", including an empty cell, counts as gold.
        if (ValueType == "Regular")
        {
            _pigeonType = PigeonValueType.REGULAR;
        }
        else
        {
            _pigeonType = PigeonValueType.GOLD;
        }
    }

    private void DetermineInterests()
    {
        // An empty ItemInterest leaves _interestList unset. Otherwise "A/B" gives two entries, and
        // names not found in Person.INTEREST_STRINGS become (Interests)(-1).
        if (ItemInterest != string.Empty)
        {
            string[] tempStrings = ItemInterest.Split('/');

            _interestList = new Interests[tempStrings.Length];

            for (int i = 0; i < tempStrings.Length; i++)
            {
                _interestList[i] = (Interests)System.Array.IndexOf(Person.INTEREST_STRINGS, tempStrings[i]);

            }
        }

    }
    public void ToggleActive()
    {
        IsActive = !IsActive;
    }

    /// <summary>
    /// If the item is active, handle its degradation.
    /// </summary>
    /// <returns>Whether this item should be removed from the itemManager's 
    /// active items.</returns>
    public bool HandleDegredation()
    {
        //if the item is a BUILDING, check the provision degradation.
        if (Type != ItemType.BUILDING)
        {
            // Example with health 3 and rate 2: the first call leaves 1 and returns false. The
            // second leaves -1 and returns true unless the attraction's layout reports it is in
            // use.
            if (_itemHealth > 0)
            {
                _itemHealth -= _degradationRate;
                // While in use, a spent item stays. Later calls fall to the next branch and return
                // true once the item is active and no longer in use; both paths need SetAttraction
                // to have been called.
                if (_itemHealth > 0 || ((_itemAttraction.AttractionLayout.CheckForUse())))
                {
                    return false;
                }
                return true;
            }
            else if(_itemHealth < 1 && IsActive && !((_itemAttraction.AttractionLayout.CheckForUse())))
                return true;
            else
            {
                return false;
            }
        }
        else
        {
            if (ActiveProvision.Name != "Empty")
            {
                // Degrade returns true only when the provision's health reaches exactly zero, and
                // the attraction is then removed here. Buildings always report false, so the
                // caller keeps them in its array.
                if (ActiveProvision.Degrade())
                {
                    //remove item
                    StreetManagerView.Instance.RemoveAttraction(_itemAttraction);
                    return false;
                }
            }
            return false;
        }
    }

    public int GetItemValue()
    {
        
        // Gold values are scaled by 10000 in int arithmetic, so 5 becomes 50000.
        if (_pigeonType == PigeonValueType.REGULAR)
            return ItemValue;
        else
            return ItemValue * 10000;
    }

    public Interests GetItemInterest()
    {
        // Only the first listed interest is returned.
        return _interestList[0];
    }

    public void SetAttraction(Attraction temp)
    {
        this._itemAttraction = temp;
    }

    public Attraction GetAttraction()
    {
        return _itemAttraction;
    }

    public int GetID()
    {
        return _itemID;
    }

    public int GetItemHealth()
    {
        return _itemHealth;
    }

    public int GetTotalHealth()
    {
        return _totalHealth;
    }
    public void SetItemHealth(int newHeath)
    {
        _itemHealth = newHeath;
    }

    public PigeonValueType GetValueType()
    {
        return _pigeonType;
    }

}
