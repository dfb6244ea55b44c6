/*
 * Volume settings. Start loads the saved volumes from player stats into the first two AudioSources
 * on SoundManagerObj and into their sliders. Update copies the slider values back to the sources
 * and the stats every frame. ToggleUI flips AchievementView between active and inactive.
 */
using dranevel.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VolumeControlView : UIView
{
	public Slider SFXSlider;
	public Slider SoundSlider;

	public Text TitleText,
		SFXText,
		SoundText;

	public GameObject SoundManagerObj;
	public GameObject AchievementView;

	public List<Text> TextList;

	private AudioSource[] Sources;
	PlayerStatsFile ps;

	// Use this for initialization
	void Start ()
	{
		// Relies on component order: index 0 is driven by SFXSlider and index 1 by SoundSlider,
		// and SavedAudioSettings x and y follow the same order.
		Sources = SoundManagerObj.GetComponents<AudioSource> ();
		ps = StreetManagerView.Instance.GetPlayerStats ();
		Sources [0].volume = ps.SavedAudioSettings.x;
		Sources [1].volume = ps.SavedAudioSettings.y;
		SFXSlider.value = Sources [0].volume;
		SoundSlider.value = Sources [1].volume;
		// Every text in TextList is scaled once to screen width.
		for (int i = 0; i < TextList.Count; i++) {
			TextList [i].fontSize = (int)(TextList [i].fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Writing every frame keeps the saved settings equal to the sliders without a change
		// callback.
		Sources [0].volume = SFXSlider.value;
		Sources [1].volume = SoundSlider.value;
		ps.SavedAudioSettings.x = Sources [0].volume;
		ps.SavedAudioSettings.y = Sources [1].volume;
	}

	public void ToggleUI ()
	{
		if (AchievementView.activeSelf)
			AchievementView.SetActive (false);
		else
			AchievementView.SetActive (true);
	}
}
