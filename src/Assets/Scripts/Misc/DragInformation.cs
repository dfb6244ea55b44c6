/*
 * Holds a drag's transition direction and its screen percentage, both set at construction.
 */
using UnityEngine;

public class DragInformation
{
    public TransitionDirection CurrentDirection;
    public float ScreenPercentage;

    //Constructor
    public DragInformation(TransitionDirection td, float per)
    {
        CurrentDirection = td;
        ScreenPercentage = per;
    }
}
