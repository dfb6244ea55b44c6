using System.Collections.Generic;
using dranevel.UI;
using UnityEngine;

/// <summary>
/// One street of the scene (Street0, Street1, Street2).
/// </summary>
public class StreetSegmentElement : VisualElement
{
    /// <summary>
    /// The backing that cancels place mode when tapped.
    /// </summary>
    public GameObject PageCancelButton;

    /// <summary>
    /// The background FX objects, hidden during place mode.
    /// </summary>
    public List<GameObject> FXObjects = new List<GameObject>();

    public void HideFXObj()
    {
        SetFX(false);
    }

    public void ShowFxObj()
    {
        SetFX(true);
    }

    private void SetFX(bool show)
    {
        // Every entry is set the same way, so an empty list does nothing and a null entry throws.
        foreach (GameObject fx in FXObjects)
        {
            fx.SetActive(show);
        }
    }
}
