using dranevel.UI;
using UnityEngine.UI;

// One photo cell of the person page.
public class PersonMomentElement : VisualElement
{
    /// <summary>
    /// Set from outside the class; nothing in this file assigns it.
    /// </summary>
    public Image Picture;
}
