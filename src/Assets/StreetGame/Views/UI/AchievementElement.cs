/*
 * Shows one achievement row. SetUpElement scales the fonts and row height to screen width, fills
 * in the name, description and reward, and picks one of three states: a progress count, a
 * claimable button, or a finished row. ClaimAchievement, called from the claim button, marks the
 * achievement earned on both the row's object and its OriginalAchievementObj, plays the paw stamp
 * and pays the reward into the matching wallet. SetClaimed gives the finished look and is shared
 * by both paths.
 */
using dranevel.UI;
using UnityEngine;
using UnityEngine.UI;

public class AchievementElement : ListElement
{
	public Text AchievementText,
		ClaimCountText,
		PigeonCountText,
		AchievementDescText;
	public Button ClaimButton;
	public Outline ClaimButtonOutline;
	public Image AchievementImage,
		ClaimImage,
		PawImage,
		PigeonImage;
	public ParticleSystem BlackParticles,
		GoldParticles;
	public LayoutElement Layout;
	public Sprite RegularPigeon,
		GoldPigeon;
	public Animator PawStampAnimator;

	private const float CLAIM_ALPHA = 0.5f;
	private AchievementObject _achievement;

	public void SetUpElement (AchievementObject obj)
	{
		// Each call multiplies the current font size and row height, so SetUpElement expects to
		// run only once per element.
		AchievementText.fontSize = (int)(AchievementText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		ClaimCountText.fontSize = (int)(ClaimCountText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		AchievementDescText.fontSize = (int)(AchievementDescText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		_achievement = obj;
		AchievementText.text = _achievement.AchievementName;
		AchievementDescText.text = _achievement.AchievementDesc;
		if (_achievement.RewardType == PigeonValueType.REGULAR)
			PigeonImage.sprite = RegularPigeon;
		else
			PigeonImage.sprite = GoldPigeon;
		PigeonCountText.text = _achievement.RewardVal.ToString ();
		Layout.preferredHeight = (int)(Layout.preferredHeight * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		//If it was already earned
		if (_achievement.AchievementEarned || _achievement.CurrentCount == -1) {
			SetClaimed ();
		} else {
			// The float cast avoids integer division: 3 of 10 fills the bar to 0.3.
			ClaimImage.fillAmount = (float)_achievement.CurrentCount / _achievement.GoalCount;

			// The button only becomes clickable once the goal is reached; below that the row shows
			// a count such as "3/10".
			if (_achievement.CurrentCount >= _achievement.GoalCount) {
				ClaimButton.interactable = true;
				ClaimCountText.text = "CLAIM";
				ClaimButtonOutline.enabled = true;
			} else
				ClaimCountText.text = _achievement.CurrentCount + "/" + _achievement.GoalCount;
		}
		// The outline offset scales with screen size, so on a 570-wide screen newX is 5.
		float newX = 10 * (Screen.width / 1140f);
		float newY = -10 * (Screen.height / 2560f);
		ClaimButtonOutline.effectDistance = new Vector2 (newX,newY);
	}

	public void ClaimAchievement ()
	{
		// Pop stamp and get value added to wallet

		if (_achievement.CurrentCount >= _achievement.GoalCount) {
			// The original entry is updated as well as the row's own object, so that entry also
			// reads as claimed.
			_achievement.OriginalAchievementObj.CurrentCount = -1;
			_achievement.OriginalAchievementObj.AchievementEarned = true;
			_achievement.CurrentCount = -1;
			_achievement.AchievementEarned = true;
			ClaimButton.interactable = false;
			SetClaimed ();
			PawStampAnimator.SetTrigger ("PawStamp");
			// RewardType picks the wallet: REGULAR goes to the pigeon wallet, and anything else
			// goes to the gold one.
			if (_achievement.RewardType == PigeonValueType.REGULAR)
				StreetManagerView.Instance.AddToPigeonWallet (_achievement.RewardVal, false);
			else
				StreetManagerView.Instance.AddToGoldPigeonWallet (_achievement.RewardVal, false);
		}
	}

	private void SetClaimed ()
	{
		ClaimCountText.text = "DONE";
		PawImage.enabled = true;
		PigeonImage.color = new Color (1, 1, 1, CLAIM_ALPHA);
		PigeonCountText.color = new Color (0, 0, 0, CLAIM_ALPHA);
		AchievementText.color = new Color (0, 0, 0, CLAIM_ALPHA);
		ClaimImage.color = new Color (1, 1, 1, CLAIM_ALPHA);
	}
}
