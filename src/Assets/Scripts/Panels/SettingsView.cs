/*
 * A settings panel that shows one of two sub-views, volume controls or achievements, and swaps
 * between them. isVol records which one is showing, starts false after OnInit, and decides which
 * sub-view OnActivate reopens.
 */
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class SettingsView : UIView 
{
	public VolumeControlView VolControl;
	public AchievementsView AchieveControl;
	bool isVol;
	// Use this for initialization
	protected override void OnInit () 
	{
		base.OnInit();
		AchieveControl.SetUp();
		isVol = false;
	}
	
	protected override void OnActivate()
	{
		base.OnActivate();
		if(isVol)
		{
			UIViewController.ActivateUIView(VolControl.name);
		}
		else
		{
			UIViewController.ActivateUIView(AchieveControl.name);

			// Achievement lists are refreshed each time the panel opens on that tab.
			AchieveControl.InitializeListsAndNotifications();
		}
	}

	public void Toggle()
	{
		if(isVol)
		{
			UIViewController.ActivateUIView(AchieveControl.name);
			UIViewController.DeactivateUIView(VolControl.name);
		}
		else
		{
			UIViewController.ActivateUIView(VolControl.name);
			UIViewController.DeactivateUIView(AchieveControl.name);
		}
		isVol = !isVol;
	}
}
