using dranevel.Utilities;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item manager is incharge of the items the player owns
/// and access to the item database
/// </summary>
public class ItemManager {
    private const string ITEM_PATH = "Database/Database - Items";
    private const string PROVISION_PATH = "Database/Database - Provisions";

    public List<Item> ItemList;
    public List<Provision> provisionList;
    public Item[] ActiveItemArray;


    /// <summary>
    /// itemCount sets how many slots there are. Each item's ID equals its row index, so callers
    /// index ItemList by ID directly.
    /// </summary>
    public void Init(int itemCount)
    {
        //Generates all avaiable items from database
        ItemList = CSVImporter.GenerateList<Item>(Resources.Load<TextAsset>(ITEM_PATH));
        //Sets up Item List
        ActiveItemArray = new Item[itemCount];

        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].SetupItems(i);

        }

        //We need to attach all the provisions to the same item in the database who is the same building behind the scenes
        //Generates all avaiable provision from database
        provisionList = CSVImporter.GenerateList<Provision>(Resources.Load<TextAsset>(PROVISION_PATH));

        // Each provision attaches to the first item whose asset ID equals its BuildingID. A
        // provision with no match is never SetUp and stays out of every item's list.
        for (int j = 0; j < provisionList.Count; j++)
        {
            for (int i = 0; i < ItemList.Count; ++i)
            {
                if (ItemList[i].ItemAssetID == provisionList[j].BuildingID)
                {
                    provisionList[j].SetUp(ItemList[i]);
                    ItemList[i].ProvisionList.Add(provisionList[j]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// This function is for passing player item related information into the item manager.
    /// Like ownership and active items.
    /// </summary>
    public void InitItem(ItemFile itemFile)
    {
        //gets the item in the item list using the ID
        ItemList[itemFile.ID].IsOwned = itemFile.IsOwned;
    }

    /// <summary>
    /// This function is for when there is a changed to player data
    /// that involves items. This thing function actually places
    /// items that are owned on the scene. (adds them to the active item list)
    /// </summary>
    public void PlaceItem(int itemID, int slotID, Attraction tempAtt)
    {
        // ToggleActive flips the flag, so this assumes the item is not already active. Buildings
        // are left untouched and are tracked through the attraction.
        ActiveItemArray[slotID] = ItemList[itemID];
        if (ItemList[itemID].Type != ItemType.BUILDING)
        {
            ItemList[itemID].ToggleActive();
        }
        // HandleDegredation reads this attraction, so it must be set before the next update.
        ItemList[itemID].SetAttraction(tempAtt);


        
    }

    /// <summary>
    /// This function is for when there is a changed to player data
    /// that involves items. This thing function actually places
    /// items that are owned on the scene. (adds them to the active item list)
    /// </summary>
    public void PlaceItem(int itemID, int slotID)
    {
        // This overload toggles buildings too and does not set an attraction; a non-building needs
        // one before degradation runs.
        ActiveItemArray[slotID] = ItemList[itemID];
        ItemList[itemID].ToggleActive();
    }


    //functions used on game's startup
    public int GetItemOwnedCount()
    {
        int ownedCount = 0;
        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i].IsOwned)
                ownedCount++;
        }
        return ownedCount;

    }
    /// <summary>
    /// This Function should be called once every game cycle 
    /// and so we can handle the active items in the scene. 
    /// </summary>
    /// <returns> boolean on whether there are active items or not</returns>
    public bool UpdateActiveItems()
    {
        // Returns true if any slot was occupied at the start of the pass, even if its item was
        // removed during it.
        bool activeItems = false;
        for (int i = 0; i < ActiveItemArray.Length; i++)
        {
            if (ActiveItemArray[i] != null)
            {
                if (ActiveItemArray[i].HandleDegredation())
                {
                     // Non-buildings free their slot; buildings keep it and only lose their
                     // attraction.
                     RemoveFromActiveList(i, ActiveItemArray[i]);
                }
                
                activeItems = true;

            }
            
        }
        return activeItems;
    }

    /// <summary>
    /// Returns the total tokens of buildings whose active provision has health above 0. The "Empty"
    /// placeholder has -1 and adds nothing.
    /// </summary>
    public int IsProvActive()
    {
        int tokens = 0;
        for (int i = 0; i < ActiveItemArray.Length; i++)
        {
            if (ActiveItemArray[i] != null)
            {
                if (ActiveItemArray[i].Type == ItemType.BUILDING)
                {

                    if (ActiveItemArray[i].ActiveProvision.GetHealth() > 0)
                    {
                        tokens += ActiveItemArray[i].ActiveProvision.Tokens;                      
                    }
                }
            }
        }
        return tokens;
    }


    public void SendNotificationsForProvisions()
    {
        for (int i = 0; i < ActiveItemArray.Length; i++)
            {
                if (ActiveItemArray[i] != null)
                {
                    if (ActiveItemArray[i].Type == ItemType.BUILDING)
                    {

                        // Same positive-health filter; the notification gets both remaining and
                        // full health.
                        if (ActiveItemArray[i].ActiveProvision.GetHealth() > 0)
                        {
                            LocalNotificationManager.Instance.CreateProvisionNotification(
                                ActiveItemArray[i].ItemName,
                                ActiveItemArray[i].ActiveProvision.Name,
                                ActiveItemArray[i].ActiveProvision.GetHealth(),
                                ActiveItemArray[i].ActiveProvision.Health);
                        }
                    }
                }
            }
    }
    //used for game data;
    public List<ItemFile> GetActiveItemList()
    {
        List<ItemFile> activeItems = new List<ItemFile>();

        for (int i = 0; i < ActiveItemArray.Length; i++)
        {
            if (ActiveItemArray[i] != null)
            {
                if (ActiveItemArray[i].Type == ItemType.BUILDING)
                {
                    //Need to set the provision name as well
                    //just set the int for the amount of provisions to be for the prov

                    //find
                    int tempProv = -1;
                    // If names repeat, the last match wins. When the placeholder is active,
                    // tempProv stays -1.
                    for (int j = 0; j < ActiveItemArray[i].ProvisionList.Count; j++)
                    {
                        if (ActiveItemArray[i].ProvisionList[j].Name == ActiveItemArray[i].ActiveProvision.Name)
                        {
                            tempProv = j;
                        }
                    }

                    // For buildings the saved health is the provision's, and the location is the
                    // slot index.
                    ItemFile tempItem = new ItemFile(ActiveItemArray[i].GetID(), i, ActiveItemArray[i].ActiveProvision.GetHealth(), ActiveItemArray[i].IsOwned, tempProv);
                    activeItems.Add(tempItem);

                }
                else
                {
                    ItemFile tempItem = new ItemFile(ActiveItemArray[i].GetID(), i, ActiveItemArray[i].GetItemHealth(), ActiveItemArray[i].IsOwned);
                    activeItems.Add(tempItem);
                }
            }
        }
        return activeItems;
    }


    public List<ItemFile> GetItemFileList()
    {
        List<ItemFile> itemFiles = new List<ItemFile>();

        for (int i = 0; i < ItemList.Count; i++)
        {
            if (ItemList[i] != null)
            {

                if (ItemList[i].Type == ItemType.BUILDING)
                {
                    //Need to set the provision name as well
                    //just set the int for the amount of provisions to be for the prov

                    //find
                    int tempProv = -1;
                    for (int j = 0; j < ItemList[i].ProvisionList.Count; j++)
                    {
                        if (ItemList[i].ProvisionList[j].Name == ItemList[i].ActiveProvision.Name)
                        {
                            tempProv = j;
                        }
                    }

                    // Here the location is the list index, which equals the ID after SetupItems.
                    ItemFile tempItem = new ItemFile(ItemList[i].GetID(), i, ItemList[i].ActiveProvision.GetHealth(), ItemList[i].IsOwned, tempProv);
                    itemFiles.Add(tempItem);

                }
                else
                {
                    ItemFile tempItem = new ItemFile(ItemList[i].GetID(), i, ItemList[i].GetItemHealth(), ItemList[i].IsOwned);
                    itemFiles.Add(tempItem);
                }
            }
        }
        return itemFiles;
    }

    public int GetItemPigVal(string assetName)
    {
        // Returns 0 when no asset ID matches.
        int pv = 0;
        for(int i = 0; i < ItemList.Count; i++)
        {
            if(ItemList[i].ItemAssetID == assetName)
            {
                pv = ItemList[i].PigeonValue;
                break;
            }
        }
        return pv;
    }

    public Item GetItemByName(string name)
    {
        // Returns the first item with that display name, or null if none matches.
        Item item = null;
        for(int j = 0; j < ItemList.Count; j++)
        {
            if(name == ItemList[j].ItemName)
            {
                item = ItemList[j];
                break;
            }
        }
        return item;
    }



    private void RemoveFromActiveList(int itemIndex, Item item)
    {

        // A building keeps its slot with its active flag flipped; only its attraction is removed.
        if (item.Type == ItemType.BUILDING)
        {
            //Deactivate the its attraction
            item.ToggleActive();
            StreetManagerView.Instance.RemoveAttraction(item.GetAttraction());
        }
        else
        {
            // The slot is reset in the scene before the array entry is cleared.
            item.ToggleActive();

            //Destroy the object
            StreetManagerView.Instance.ResetItemSlot(itemIndex, item);

            //remove item from array
            ActiveItemArray[itemIndex] = null;

            
        }



    }

    public void RemoveActiveItem(Item itemToRemove)
    {
        // Matches by ID and clears only the first slot that holds the item.
        for(int i = 0; i < ActiveItemArray.Length; i++)
        {
            if(ActiveItemArray[i] != null && ActiveItemArray[i].GetID() == itemToRemove.GetID())
            {
                itemToRemove.ToggleActive();
                StreetManagerView.Instance.ResetItemSlot(i, itemToRemove);
                ActiveItemArray[i] = null;
                break;
            }
        }
    }

}
