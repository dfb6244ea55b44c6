/*
 * Animated envelope in the mail stack. After ClickObject, Update steps a state machine from CLOSED
 * through FLIPPING (the envelope turns to its back) and FLIPPED (it swaps to the open envelope) to
 * OPENED (the envelope slides down while the letter scales up), then to DONE, where a short tap
 * destroys it. SetUpLetter must run first, since it stores the MailReaction that ClickObject
 * invokes. The owning panel gates clicks through ActivateMail and DeactivateMail, and
 * SetNoAchievement suppresses achievement events and the collection notification.
 */
using dranevel.UI;
using UnityEngine;
using UnityEngine.UI;

public class LetterElement : MailElement
{
	enum LetterState
	{
		CLOSED,
		FLIPPING,
		FLIPPED,
		OPENED,
		DONE
	}

	[Header ("lerp Objects")]
	public Image EnvelopeImage;
	public Image EnvelopeOpenImage;
	public Image EnvelopeRibbonOpen,
		EnvelopeRibbonClose;
	public Image LetterObj;

	[Header ("Person text")]
	public Text EnvelopeName;
	public Text LetterHeader;
	public Text LetterText;
	public Image LetterHeadImage;
	[Header("Sprites")]
	public Sprite FrontEnvelope;
	public Sprite BackEnvelope;
	public Sprite OpenEnvelope;

	[Header ("Timers")]
	public float FlippingTime = 1f;
	public float FlippedTime = 1f;
	public float OpenedTime = 1f;

	private LetterState _letterState;

	private Vector3 _startRot,
		_endPosRot,
		_startPos,
		_EndPos,
		_letterStartPos,
		_letterEndPos;

	/// <summary>
	/// Time spent in the current state; each state change resets it to 0.
	/// </summary>
	private float _timer;

	private float _headWiggleTimer,
		_headWiggleTime = 0.5f,
		_clickTiming;

	private bool _isDeletable = true,
		_isFancy,
		_isActive,
		_headKnodDir,
		_isLog,
		_isClicking,
		_noAchievement;

	/// <summary>
	/// Poses are recorded before the letter and open envelope are hidden. The flip target is the
	/// start rotation with y set to 180.
	/// </summary>
	void Awake ()
	{
		LetterHeader.fontSize = (int)(LetterHeader.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		EnvelopeName.fontSize = (int)(EnvelopeName.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		LetterText.fontSize = (int)(LetterText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
		_startRot = EnvelopeImage.transform.eulerAngles;
		_endPosRot = _startRot;
		_endPosRot.y = 180;
		LetterObj.gameObject.SetActive (false);
		EnvelopeOpenImage.gameObject.SetActive (false);
		_letterStartPos = LetterObj.transform.localPosition;
		_letterEndPos = _letterStartPos;
		_letterEndPos.y += Screen.height / 8f;

		_letterState = LetterState.CLOSED;
		EnvelopeRibbonOpen.gameObject.SetActive (false);
		EnvelopeRibbonClose.gameObject.SetActive (false);
	}

	void Update ()
	{
		//Scale Letter
		float t = 0;
		if (_letterState == LetterState.FLIPPING) {
			//Motion equation ease in out
			t = _timer / FlippingTime;
			// Smoothstep easing: t of 0.25 gives 0.15625 and t of 0.5 gives 0.5, so motion is slow
			// at both ends.
			t = t * t * (3 - 2 * t);
			EnvelopeImage.transform.eulerAngles = Vector3.Slerp (_startRot, _endPosRot, t);
			// The sprite swaps to the back at the halfway point of the eased turn, and the name
			// text is hidden at the same moment.
			if (t < 0.5f)
				EnvelopeImage.sprite = FrontEnvelope;
			else {
				EnvelopeName.gameObject.SetActive (false);
				EnvelopeImage.sprite = BackEnvelope;
			}
			_timer += Time.deltaTime;
			if (_timer > FlippingTime) {
				_timer = 0;
				_letterState = LetterState.FLIPPED;
			}
		} else if (_letterState == LetterState.FLIPPED) {
			//Envelope opens
			_timer += Time.deltaTime;
			// The open envelope appears only in the second half of FlippedTime; the first half
			// holds the back view.
			if (_timer > FlippedTime / 2f && _timer < FlippedTime) {
				EnvelopeOpenImage.gameObject.SetActive (true);
				EnvelopeImage.gameObject.SetActive (false);
			} else if (_timer > FlippedTime) {
				_letterState = LetterState.OPENED;
				_timer = 0;
				AudioManager.Instance.PlaySFX (SFX.Paper_Rip1, 10);
				// The collection notification fires only for sticker letters when achievements are
				// allowed.
				if (_isFancy && !_noAchievement) {
					UIPanelView.Instance.SetCollectionNotification ();
				}
			}
		} else if (_letterState == LetterState.OPENED) {
			//Envelope pops up
			t = _timer / OpenedTime;
			t = t * t * (3 - 2 * t);
			LetterObj.gameObject.SetActive (true);
			// _startPos and _EndPos are set in ClickObject, so the open envelope slides one screen
			// height down.
			EnvelopeOpenImage.transform.localPosition = Vector3.Lerp (_startPos, _EndPos, t);
			LetterObj.transform.localScale = Vector3.SlerpUnclamped (new Vector3 (0, 0, 0), new Vector3 (1, 1, 1), t);

			_timer += Time.deltaTime;
			// Fill rises by 2 per second, so it is full after 0.5 s whatever OpenedTime is.
			if (LetterObj.fillAmount < 1)
				LetterObj.fillAmount += Time.deltaTime * 2;
			if (_timer > OpenedTime) {
				_timer = 0;
				_letterState = LetterState.DONE;
				if (_isFancy)
					AudioManager.Instance.PlaySFX (SFX.Horray1, 0.5f);
			}
		} else if (_letterState == LetterState.DONE) {
			// Only a release after a press shorter than 0.15 s dismisses the letter. _clickTiming
			// is read here before the code below resets it on release, so a hold or drag does not
			// close the letter.
			if (_isDeletable && Input.GetMouseButtonUp (0) && _clickTiming < 0.15f) {
				LetterObj.gameObject.SetActive (false);
				// A borrowed log list is moved back to this element's parent first, so Destroy
				// does not take it along with the letter.
				if (_isLog)
					LetterObj.transform.SetParent (transform.parent);
				Destroy (gameObject);
			}

		}
		// Press duration is tracked every frame for both the 0.5 s open check and the 0.15 s
		// dismiss check.
		if (Input.GetMouseButtonDown (0)) {
			_isClicking = true;
		} else if (Input.GetMouseButtonUp (0)) {
			_isClicking = false;
		}
		if (_isClicking) {
			_clickTiming += Time.deltaTime;
		} else
			_clickTiming = 0;

		// The head image nods between +20 and -20 degrees every 0.5 s in every state.
		_headWiggleTimer += Time.deltaTime;
		if (_headWiggleTimer > _headWiggleTime) {
			_headWiggleTimer = 0;
			_headKnodDir = !_headKnodDir;
			if (_headKnodDir) {
				Vector3 newAngles = LetterHeadImage.transform.localEulerAngles;
				newAngles.z = 20;
				LetterHeadImage.transform.localEulerAngles = newAngles;
			} else {
				Vector3 newAngles = LetterHeadImage.transform.localEulerAngles;
				newAngles.z = -20;
				LetterHeadImage.transform.localEulerAngles = newAngles;
			}
		}
	}

	public void ClickObject ()
	{
		// Opening needs the CLOSED state, the active flag from the panel, and a press under 0.5 s.
		// Because the state then leaves CLOSED, this runs only once.
		if (_letterState == LetterState.CLOSED && _isActive && _clickTiming < 0.5f) {
			_startPos = EnvelopeOpenImage.transform.localPosition;
			_EndPos = _startPos;
			_EndPos.y -= Screen.height;
			_letterState = LetterState.FLIPPING;
			if (!_noAchievement)
				AchievementsView.Instance.AchievementEvent (AchievementType.LETTER_OPENED);
			if (_isFancy && !_noAchievement)
				AchievementsView.Instance.AchievementEvent (AchievementType.STICKER_COUNT);
			_mailmethod.Invoke ();
		}
	}

	public void SetUpLetter (string name, string assetName, bool isaFancy, MailReaction meth, GameObject otherContent = null)
	{
		_mailmethod = meth;
		EnvelopeName.text = name;
		LetterHeader.text = name;
		// A plain letter uses the person's head sprite and a welcome text built from their
		// interest. A fancy letter uses a sticker sprite and fixed text.
		if (!isaFancy) {
			LetterHeadImage.sprite = StreetAssets.Instance.GetHeadSprite (assetName);
			LetterText.text = "Hi! Welcome! My name is " + name + "! I enjoy " + StreetManagerView.Instance.GetInterestByPersonAsset (assetName) + ".";
		} else {
			_isFancy = isaFancy;
			LetterHeadImage.sprite = StreetAssets.Instance.GetStickerSprite (assetName);
			LetterText.text = "Hey! I love hanging out on this street! You have done a rad job!";
		}
		// A null or destroyed UnityEngine.Object tests false here. Otherwise the default letter is
		// hidden, and the Image on otherContent, moved under this element, is animated in its
		// place.
		if (otherContent) {
			_isLog = true;
			LetterObj.gameObject.SetActive (false);
			LetterObj = otherContent.GetComponent<Image> ();
			LetterObj.transform.SetParent (transform);
		}

	}

	public void ActivateMail ()
	{
		_isActive = true;
	}

	public void DeactivateMail ()
	{
		_isActive = false;
	}

	public void SetNoAchievement (bool noAchievement)
	{
		_noAchievement = noAchievement;
	}
}
