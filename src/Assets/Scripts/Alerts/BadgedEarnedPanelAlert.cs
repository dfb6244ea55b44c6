/*
 * Shows a timed badge-earned banner. SetUp writes the upper-cased badge name, restores the opaque
 * colours, shows the frame and raises the settings notification plus either a daily or a lifetime
 * one on UIPanelView. Update then keeps the banner fully visible for 0.5 s, fades the frame and
 * both texts over 1 s, and hides the frame once the fade passes its goal.
 */
using UnityEngine;
using UnityEngine.UI;

public class BadgedEarnedPanelAlert: MonoBehaviour {

	public Image PanelFrame;
	public Text PanelText;
	public Text CompleteText;
	public AchievementsView AchievementsView;

	bool _isActive;
	bool _openAchievement;
	float _stayTimer;
	float _stayTimerGoal;
	float _fadeTimer;
	float _fadeTimerGoal;

	Color32 EndColor = new Color(255, 255, 255, 0); 

	public void SetUp(string badgeName,bool daily = false) {

		_stayTimer = 0;
		_stayTimerGoal = .5f;

		_isActive = true;
		_fadeTimer = 0;
		_fadeTimerGoal = 1;

		PanelText.text = badgeName.ToUpper();
		PanelText.color = Color.black;
		PanelFrame.color = Color.white;
		CompleteText.color = Color.white;

		PanelFrame.gameObject.SetActive(true);

		UIPanelView.Instance.SetSettingsNotification();
        if (daily)
        {
			UIPanelView.Instance.SetDailyNotification();
        }
        else
        {
			UIPanelView.Instance.SetLifetimeNotification();
        }
	}

	void Update() {

		if (_isActive) {
			_stayTimer += Time.deltaTime;
			if (_stayTimer > _stayTimerGoal) {
				_fadeTimer += Time.deltaTime;
				// The fraction climbs from 0 to past 1 and Color.Lerp clamps it, so 0.5 s into the
				// fade gives half alpha and later frames hold the end colour.
				PanelFrame.color = Color.Lerp(Color.white,EndColor,_fadeTimer/_fadeTimerGoal);
				PanelText.color = Color.Lerp(Color.black,Color.clear,_fadeTimer/_fadeTimerGoal);
				CompleteText.color = Color.Lerp(Color.white,EndColor,_fadeTimer/_fadeTimerGoal);

				if (_fadeTimer > _fadeTimerGoal) {
					_isActive = false;
					PanelFrame.gameObject.SetActive(false);
				}
			}
		}
		
	}
}
