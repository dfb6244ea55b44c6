using dranevel.UI;
using UnityEngine.UI;

// One item (or pigeon exchange) of a store page; StoreView fills it.
public class StoreElement : VisualElement
{
    /// <summary>
    /// StoreView sets each image to white when affordable, to Fade or AlphaFade when not, and to
    /// clear when the slot is empty.
    /// </summary>
    public Image StoreElementCore;
    public Image ItemImage;
    public Image PigeonImage;
    public Image BorderImage;
    public Text ItemName;
    public Text PriceText;
}
