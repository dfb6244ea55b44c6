/*
 * Switches off full-screen mode each time the view activates, before the base activation runs.
 */
using UnityEngine;

public class OverriddenViewController : dranevel.UI.UIViewController
{
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnActivate()
    {
        Screen.fullScreen = false;
        base.OnActivate();
    }
}
