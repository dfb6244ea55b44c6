using UnityEngine;

public class ItemFile
{

    public int ID;
    public int IemLocID;
    public int ItemHealth;
    public bool IsOwned;
    //Only used if an item is a building and has a Provision in it.
    public int ProvID;
    /// <summary>
    /// IemLocID holds a slot or list index, depending on the caller; ProvID -1 means none.
    /// </summary>
    public ItemFile(int id, int itemlocid, int itemhealth, bool isOwned, int provID = -1)
    {
        this.ID = id;
        this.IemLocID = itemlocid;
        this.ItemHealth = itemhealth;
        this.IsOwned = isOwned;
        this.ProvID = provID;


    }
}
