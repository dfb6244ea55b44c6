/*
 * Fills one visitor-log row from a VisitLog: the visitor's head sprite from StreetAssets, their
 * name, the object's name and the pigeon count.
 */
using dranevel.UI;
using UnityEngine.UI;

// One row of the visitor log.
public class VisitElement : ListElement
{
	public Image HeadImage;
	public Text NameText,
		ObjText,
		PigeonText;
	public LayoutElement objLayout;

	public void Setup (VisitLog log)
	{
		HeadImage.sprite = StreetAssets.Instance.GetHeadSprite (log.PersonAsset);
		NameText.text = log.PersonName;
		ObjText.text = log.ObjName;
		PigeonText.text = log.PigeonCount.ToString ();
	}
}
