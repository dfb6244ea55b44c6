/*
 * A confirmation popup that shows either two paired item sprites or one solo sprite, copied from
 * street slots, and remembers the slot id. On close it asks StreetManagerView to replace the item
 * in that slot only when the player confirmed.
 */
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class ReplaceConfirmationAlert : UIAlert 
{
	public Image PairedItem0, PairedItem1, SoloItme0;
	public Text Description;
	private int _slotId;

	// Use this for initialization
	void Start () 
	{
		// Scales the inspector font size in proportion to screen width against
		// StreetManagerView.ANDROID_WIDTH.
		Description.fontSize = (int) (Description.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	//Example 1
	public void SetUp(StreetSlotElement slot0, StreetSlotElement slot1, int SlotId)
	{
		Activate(string.Empty);
		_slotId = SlotId;
		PairedItem0.sprite 	= slot0.SlotImage.sprite;
		PairedItem1.sprite 	= slot1.SlotImage.sprite;
		// Unused images are hidden by making them transparent rather than by disabling them.
		SoloItme0.color 	= Color.clear;
		PairedItem1.color 	= Color.white;
		PairedItem0.color	= Color.white;
	}

	//Example 2
	public void SetUp(StreetSlotElement slot0, int SlotId)
	{
		_slotId				= SlotId;
		Activate(string.Empty);

		SoloItme0.sprite 	= slot0.SlotImage.sprite;
		SoloItme0.color 	= Color.white;
		PairedItem1.color 	= Color.clear;
        PairedItem0.color   = Color.clear;
	}

	public void CloseMenu(bool replace)
	{
		// The alert closes whether or not replace is true, and _slotId must already have been set
		// by one of the SetUp overloads.
		Deactivate(string.Empty);
		if(replace)
		{
			StreetManagerView.Instance.HandleItemReplacement(_slotId);
		}
	}
}
