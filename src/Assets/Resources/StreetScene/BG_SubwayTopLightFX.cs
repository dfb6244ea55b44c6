/*
 * Toggles a light overlay between clear and white on each click, with a light sound every time and
 * an achievement event on each switch-on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BG_SubwayTopLightFX : MonoBehaviour {

    public Image LightImage;

    private bool _active;

	// Use this for initialization
	void Start () {
        LightImage.color = Color.clear;
    }
	
    public void HandleClick()
    {
        _active = !_active;
        AudioManager.Instance.PlaySFX(SFX.Light1, 2.0f);
        if (_active)
        {
            AchievementsView.Instance.AchievementEvent(AchievementType.LIGHTFX_FOUND);
            LightImage.color = Color.white;
        }
        else
            LightImage.color = Color.clear;

    }
}
