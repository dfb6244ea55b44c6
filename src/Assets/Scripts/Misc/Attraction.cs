using UnityEngine;

//This is a small class object that saves the info for a place that a dog is heading
public class Attraction
{
    public Interests Interest;
    public StreetSlotElement InterestVisualElement;
    public Layout AttractionLayout;
    public int AttractionTime;
    public int AttractionValue;
    public string ObjName = "Unassigned";
    public string ObjAssetName;

    /// <summary>
    /// Pass in the attraction object and read its layout
    /// </summary>
    public Attraction(Interests attInterests, dranevel.UI.VisualElement attractionObj, int attTime, int attVal)
    {
        Interest = attInterests;
        // This explicit cast throws if the element is not a StreetSlotElement.
        InterestVisualElement = (StreetSlotElement)attractionObj;
        // The layout must be found here, because ObjName and ObjAssetName are read from it next.
        AttractionLayout = attractionObj.GetComponentInChildren<Layout>();
        AttractionTime = attTime;
        AttractionValue = attVal;
        ObjName = AttractionLayout.ObjName;
        ObjAssetName = AttractionLayout.ObjAssetName;
    }

    /// <summary>
    /// Use this overload when the layout is not the first one among the children.
    /// </summary>
    public Attraction(Interests attInterests, dranevel.UI.VisualElement attractionObj, Layout bLayOut, int attTime, int attVal)
    {
        Interest = attInterests;
        InterestVisualElement = (StreetSlotElement)attractionObj;
        AttractionLayout = bLayOut;
        AttractionTime = attTime;
        AttractionValue = attVal;
        ObjName = AttractionLayout.ObjName;
        ObjAssetName = AttractionLayout.ObjAssetName;
    }
}
