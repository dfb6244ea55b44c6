/*
 * Inventory item tile that only scales its button and name fonts by screen width when it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class InventoryElement : VisualElement
{
	public Image ItemImage,
		FrameImage;
	public Text ItemName,
		ButtonText;

	void Start ()
	{
		ButtonText.fontSize = (int)(ButtonText.fontSize * ( Screen.width / StreetManagerView.ANDROID_WIDTH));
		ItemName.fontSize = (int)(ItemName.fontSize * ( Screen.width / StreetManagerView.ANDROID_WIDTH));
	}
}
