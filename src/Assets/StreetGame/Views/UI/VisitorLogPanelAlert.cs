/*
 * Mail panel that stacks letters and packages vertically and lets the player drag through them.
 * OnActivate builds the stack from StreetManagerView's first-visit list, a ready package and the
 * visit log, where the visit log is one letter wrapping a UIList of VisitElement rows. Update
 * eases each item's scale and position toward the focused index, removes destroyed items, and
 * closes the panel once none remain. HandleDrag turns the shared DragInformation into a new focus,
 * and the Handle*Open callbacks given to each item clear the data that item showed. ArchiveLetter
 * is a plain pair of name and asset strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class ArchiveLetter
{
	public string PersonName,
		PersonAssetName;

	public ArchiveLetter (string perName , string perAssetName)
	{
		PersonName = perName;
		PersonAssetName = perAssetName;
	}
}

public class VisitorLogPanelAlert : UIView
{
	public UIList VistorLogUIList;
	public LetterElement VisitLetterPrefab,
		StickerLetterPrefab,
		VisitorLetterPrefab;
	public PackageElement PackagePrefab;
	public GameObject BackPanel,
		ScrollBlock;
	public Transform visitLogObj;

	/// <summary>
	/// Set by any open callback and cleared when a destroyed item is removed; while it is set,
	/// HandleDrag ignores drags.
	/// </summary>
	private bool _letterOpened,
		_fired;
	/// <summary>
	/// Stack layout starts 0.5 s after activation; OnDeactivate resets the timer.
	/// </summary>
	private float _startTimer;
	/// <summary>
	/// Only the first assignment of "L" or "P" holds, since each one is guarded by an empty check.
	/// </summary>
	private string _CurMail = string.Empty;
	private DragInformation _dragInfo;
	private List<GameObject> _mailList;
	private List<VisitLog> VisitLogList;
	private List<FirstVisitLog> FirstVisitLogList;
	private List<ArchiveLetter> ArchiveLetterList;
	private PlayerStatsFile _playerStats;
	private VisitElement _visitLogPrefab;
	/// <summary>
	/// _posIndex is the focused item, _startPosIndex is the focus when the current drag began, and
	/// _activePosIndex is the item last activated.
	/// </summary>
	private int _posIndex,
		_startPosIndex,
		_activePosIndex;

	void Update ()
	{
		HandleDrag ();
		//sizing
		_startTimer += Time.deltaTime;
		if (_startTimer > 0.5f) {
			for (int i = 0; i < _mailList.Count; ++i) {
				// Destroyed items compare equal to null. Only one is removed per frame, with a
				// break, because removal shifts the later indices.
				if (_mailList [i] == null) {
					_mailList.RemoveAt (i);
					_letterOpened = false;
					// If the focus now points past the end, it steps back: with 3 items and
					// _posIndex 2, a removal leaves Count 2, so _posIndex becomes 1.
					if (_posIndex == _mailList.Count) {
						_posIndex--;
						_activePosIndex--;
					}
					if (_mailList.Count > 0)
						ActivateMail (_activePosIndex);
					break;
				}
				// Scale drops 0.15 per step away from the focus (1.0, 0.85, 0.7), and items sit
				// 0.3 screen heights apart with the focused one at y 0. Lerping by deltaTime*5.025
				// eases them there over several frames.
				_mailList [i].transform.localScale = Vector3.Lerp (_mailList [i].transform.localScale, Vector3.one *
				(1 + Mathf.Abs (i - _posIndex) * -0.15f), Time.deltaTime * 5.025f);
				//posing
				_mailList [i].transform.localPosition = Vector3.Lerp (_mailList [i].transform.localPosition, new Vector3 (0, Screen.height * (0.3f * i) - Screen.height * (0.3f * _posIndex), 0), Time.deltaTime * 5.025f);
				// The focused item is drawn on top, with BackPanel placed just beneath it.
				if (_mailList [_posIndex] != null) {
					_mailList [_posIndex].transform.SetAsLastSibling ();
					BackPanel.transform.SetSiblingIndex (_mailList [_posIndex].transform.GetSiblingIndex () - 1);
				}
			}
			if (_mailList.Count == 0) {
				Deactivate (string.Empty);
			}
		}
		// Once the log list is active, the visit-log data is cleared every frame.
		if (VistorLogUIList.gameObject.activeSelf) {
			VisitLogList.Clear ();
		}
	}

	protected override void OnActivate ()
	{
		base.OnActivate ();
		_dragInfo = StreetManagerView.Instance.DragInfo;
		_mailList = new List<GameObject> ();
		_visitLogPrefab = Resources.Load<VisitElement> ("Prefabs/UIElements/VisitLogElement");
		VistorLogUIList.gameObject.SetActive (false);
		VisitLogList = StreetManagerView.Instance.VisitLogList;
		FirstVisitLogList = StreetManagerView.Instance.FirstVisitLogList;
		_playerStats = StreetManagerView.Instance.GetPlayerStats ();

		// Build order sets stack order: first-visit letters come first, then the package, then the
		// visit-log letter.
		if (FirstVisitLogList.Count > 0) {
			if (_CurMail == string.Empty)
				_CurMail = "L";
			for (int i = 0; i < FirstVisitLogList.Count; ++i) {
				// IsASpeical chooses the sticker letter prefab over the plain visit letter.
				if (!FirstVisitLogList [i].IsASpeical) {
					CreateFirstVisitLetter (FirstVisitLogList [i].PersonName, FirstVisitLogList [i].PersonAsset);
				} else
					CreateArchiveVisitLetter (FirstVisitLogList [i].PersonName, FirstVisitLogList [i].PersonAsset);
			}
		}

		if (_playerStats.PackageReady) {
			if (_CurMail == string.Empty)
				_CurMail = "P";
			CreatePackage ();
		}

		if (VisitLogList.Count > 0) {
			if (_CurMail == string.Empty)
				_CurMail = "L";
			CreateVisitLogLetter ();
			for (int i = 0; i < VisitLogList.Count; i++) {
				VisitElement newlog = Instantiate (_visitLogPrefab, Vector3.zero, Quaternion.identity);
				newlog.Setup (VisitLogList [i]);
				// Rows in this panel are twice the prefab's preferred height.
				newlog.objLayout.preferredHeight *= 2;
				VistorLogUIList.AddListElement (newlog);
			}
		}

		_posIndex = 0;
		_activePosIndex = 0;
		ActivateMail (_posIndex);
		BackPanel.gameObject.SetActive (true);
		BackPanel.transform.SetAsFirstSibling ();
	}

	protected override void OnDeactivate ()
	{
		_startTimer = 0;
		BackPanel.gameObject.SetActive (false);
		VistorLogUIList.ClearElements ();
		visitLogObj.SetParent (transform);
		// Every item left in the stack is destroyed, walking backwards, before the list is
		// cleared.
		for (int i = _mailList.Count - 1; i > -1; --i) {
			if (_mailList [i].gameObject)
				Destroy (_mailList [i]);
		}
		_mailList.Clear ();
		base.OnDeactivate ();
	}

	/// <summary>
	/// Each Create method instantiates an item, appends it to _mailList, parents it behind the
	/// panel's existing children, and stretches it with zero offsets. It then places the item one
	/// screen height up at full scale so Update can ease it into the stack.
	/// </summary>
	private void CreateFirstVisitLetter (string dogName, string assets)
	{
		LetterElement newMail = Instantiate (VisitLetterPrefab, Vector3.zero, Quaternion.identity);
		_mailList.Add (newMail.gameObject);
		newMail.transform.SetParent (transform);
		newMail.transform.SetAsFirstSibling ();
		newMail.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		newMail.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		newMail.SetUpLetter (dogName, assets, false, HandleMailOpen);
		Vector3 newPos = newMail.transform.localPosition;
		newPos.z = 0;
		newPos.y = Screen.height;
		newPos.x = 0;
		newMail.transform.localPosition = newPos;
		newMail.transform.localScale = new Vector3 (1, 1, 1);
	}

	private void CreateArchiveVisitLetter (string dogName, string assets)
	{
		LetterElement newMail = Instantiate (StickerLetterPrefab, Vector3.zero, Quaternion.identity);
		_mailList.Add (newMail.gameObject);
		newMail.transform.SetParent (transform);
		newMail.transform.SetAsFirstSibling ();
		newMail.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		newMail.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		newMail.SetUpLetter (dogName, assets, true, HandleMailOpen);
		Vector3 newPos = newMail.transform.localPosition;
		newPos.z = 0;
		newPos.y = Screen.height;
		newPos.x = 0;
		newMail.transform.localPosition = newPos;

		newMail.transform.localScale = new Vector3 (1, 1, 1);
	}

	private void CreateVisitLogLetter ()
	{
		LetterElement newMail = Instantiate (VisitorLetterPrefab, Vector3.zero, Quaternion.identity);
		_mailList.Add (newMail.gameObject);
		newMail.transform.SetParent (transform);
		newMail.transform.SetAsFirstSibling ();
		newMail.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		newMail.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		// The visit-log UIList is passed as otherContent, so it animates in place of the letter
		// body.
		newMail.SetUpLetter ("", "A", false, HandleLogOpen, VistorLogUIList.gameObject);
		Vector3 newPos = newMail.transform.localPosition;
		newPos.z = 0;
		newPos.y = Screen.height;
		newPos.x = 0;
		newMail.transform.localPosition = newPos;
		newMail.transform.localScale = new Vector3 (1, 1, 1);
	}

	private void CreatePackage ()
	{
		PackageElement newMail = Instantiate (PackagePrefab, Vector3.zero, Quaternion.identity);
		_mailList.Add (newMail.gameObject);
		newMail.transform.SetParent (transform);
		newMail.transform.SetAsFirstSibling ();
		newMail.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		newMail.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		newMail.SetUp (HandlePackageOpen);
		Vector3 newPos = newMail.transform.localPosition;
		newPos.z = 0;
		newPos.y = Screen.height;
		newPos.x = 0;
		newMail.transform.localPosition = newPos;
		newMail.transform.localScale = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// Removes the first-visit entry at the focused index. This lines up only because OnActivate
	/// adds first-visit letters at the front of _mailList.
	/// </summary>
	public void HandleMailOpen ()
	{
		_letterOpened = true;
		if (FirstVisitLogList.Count > 0)
			FirstVisitLogList.RemoveAt (_posIndex);
	}

	public void HandleLogOpen ()
	{
		_letterOpened = true;
		// The log view is brought to the front once the log letter opens.
		visitLogObj.transform.SetAsLastSibling ();
		if (VisitLogList.Count > 0)
			VisitLogList.Clear ();
	}

	public void HandlePackageOpen ()
	{
		_letterOpened = true;
		// Clearing the flag means the next activation builds no package.
		_playerStats.PackageReady = false;
	}

	public void CloseMenu ()
	{
		// The menu closes only when no drag is in progress and the log list scrolls slower than a
		// twentieth of the screen height.
		if (_dragInfo.ScreenPercentage < 0.01f)
			if (Mathf.Abs (VistorLogUIList.Scroll.velocity.y) < Screen.height / 20f)
				StreetManagerView.Instance.CancelMenus ();
	}

	private void HandleDrag ()
	{
		if (!_letterOpened) {
			if (_dragInfo.ScreenPercentage > 0) {
				if (!ScrollBlock.activeSelf)
					ScrollBlock.SetActive (true);
				if (_dragInfo.CurrentDirection == TransitionDirection.UP) {
					// Each 10% of screen dragged moves one item: dragging 35% up from index 1
					// gives 1 + 3 = 4, which is then clamped to the last index.
					_posIndex = (int)((_dragInfo.ScreenPercentage) / 0.1f) + _startPosIndex;
				} else {
					_posIndex = (int)(_startPosIndex - (_dragInfo.ScreenPercentage) / 0.1f);
				}
				if (_posIndex < 0)
					_posIndex = 0;
				else if (_posIndex > _mailList.Count - 1)
					_posIndex = _mailList.Count - 1;
				// The active item changes only when the focus moves; the new one is activated
				// before the old one is deactivated.
				if (_activePosIndex != _posIndex) {
					ActivateMail (_posIndex);
					DeactivateMail (_activePosIndex);
					_activePosIndex = _posIndex;
					if (ScrollBlock.activeSelf)
						ScrollBlock.SetActive (false);
				}
			} else
				_startPosIndex = _posIndex;
		}

	}

	private void ActivateMail (int index)
	{
		// Packages and letters are told apart by whether the GameObject name contains "P".
		if (_mailList [index].name.Contains ("P"))
			_mailList [index].GetComponent<PackageElement> ().ActivateMail ();
		else
			_mailList [index].GetComponent<LetterElement> ().ActivateMail ();
	}

	private void DeactivateMail (int index)
	{
		// The null check skips items already destroyed.
		if (_mailList [index] != null) {
			if (_mailList [index].name.Contains ("P"))
				_mailList [index].GetComponent<PackageElement> ().DeactivateMail ();
			else
				_mailList [index].GetComponent<LetterElement> ().DeactivateMail ();
		}
	}
}
