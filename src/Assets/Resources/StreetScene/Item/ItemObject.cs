using UnityEngine;

/// <summary>
/// The item prefabs will deliniate their size using this
/// component, use the ItemSlotSize field to change the size.
/// </summary>
public class ItemObject : MonoBehaviour {

	/// <summary>
	/// Set per prefab in the inspector to give the item's slot size.
	/// </summary>
	[SerializeField]
    public ItemSize ItemSlotSize;




}
