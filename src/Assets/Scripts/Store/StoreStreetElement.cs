using UnityEngine;

// The park or subway offer on the last store page (the two cost the same).
public class StoreStreetElement : StoreElement
{
    private Color32 AlphaFade = new Color32(255, 255, 255, 100);

    /// <summary>
    /// Both offers are priced and greyed against PARKPRICE, so the park and subway prices have to
    /// stay equal for this to be right.
    /// </summary>
    public void Toggle(bool owned, int goldWealth) {
        // The tint is reset first so a fade left by an earlier call does not stay once the offer
        // is owned or affordable.
        StoreElementCore.color = Color.white;
        if (owned) {
            PriceText.text = "Owned";
        } else {
            PriceText.text = StreetManagerView.PARKPRICE.ToString();
            if (goldWealth < StreetManagerView.PARKPRICE) {
                StoreElementCore.color = AlphaFade;
            }
        }
    }
}
