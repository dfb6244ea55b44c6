/*
 * Person tile in a collection. Start scales the name font to screen width once, SetPhoto loads a
 * sticker sprite by asset name from StreetAssets, and the two toggles show or hide the
 * notification badge and the sticker.
 */
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class CollectionViewElement : VisualElement
{
	public Text PersonName;
	public Image PersonPicture,
		PersonTape,
		HeadPicture,
		NotificationImage,
		StickerImage;



	void Start ()
	{
		PersonName.fontSize = (int)(PersonName.fontSize * ( Screen.width / StreetManagerView.ANDROID_WIDTH));
	}

	public void SetNotification (bool on)
	{
		if (on) {
			NotificationImage.enabled = true;
		} else {
			NotificationImage.enabled = false;
		}
	}

	public void SetPhoto (string assetName)
	{
		StickerImage.sprite = StreetAssets.Instance.GetStickerSprite(assetName);
	}

	public void TogglePhoto(bool show)
	{
		if (show) {
			StickerImage.enabled = true;
		} else {
			StickerImage.enabled = false;
		}
	}
}
