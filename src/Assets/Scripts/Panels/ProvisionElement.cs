using dranevel.UI;
using UnityEngine.UI;

// One provision of the building refit panel; BuildingPanelView fills it.
public class ProvisionElement : VisualElement
{
    public Image ProvisionImage;
    public Image ProvisionButton;
    public Image ProvisionPigeon;
    public Text ProvisionPrice;
    public Text ProvisionTitle;
}
