using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Link Pigeon level to saving loading system 
/// </summary>
public class PigeonFile {
    public int SlotIndex;
    public int PigeonValue;
    public Pigeon.PigeonType PigType;

    /// <summary>
    /// Stores the values as given; slot index and value are not range-checked.
    /// </summary>
    public PigeonFile(int slotindex, int pigeonval, Pigeon.PigeonType pigeontype) {
        SlotIndex = slotindex;
        PigeonValue = pigeonval;
        PigType = pigeontype;
    }
}
