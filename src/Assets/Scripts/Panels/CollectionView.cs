/*
 * Shows a paged book of the people from StreetManagerView, _picCount per page, and animates the
 * book in and out. OnActivate refreshes the list, resets every animated part and calls SetUp.
 * Update then runs a timed state machine on _stage that raises the book, drops the tail and slides
 * the cover away. Once OnDeactivate clears _open, Update slides the book off to the left and only
 * then calls the base deactivation. _bookTimer is shared by every phase, so anything that resets
 * it restarts the phase that is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CollectionView : dranevel.UI.UIView {

    /// <summary>
    /// Zero-based current page; SetUp shows it one-based in PageText.
    /// </summary>
    private int _pageNum;
    /// <summary>
    /// Number of pages, never below 1, set by UpdatePageCount.
    /// </summary>
    private int _pageCap;
    /// <summary>
    /// Slots per page and the stride that turns a slot index into a list index in SetUp and
    /// SelectPerson.
    /// </summary>
    private const int _picCount = 4;

    private CollectionViewElement _tempElement;
    public GridLayoutGroup StickerLayoutGroup;
    private List<Person> _personList;
    public Text PageText;

    /// <summary>
    /// Current phase of the opening animation; only read while _open is true.
    /// </summary>
    private Stage _stage;
    /// <summary>
    /// Endpoints for the lerps in Update, computed once in Start from the scene layout and the
    /// screen size.
    /// </summary>
    private Vector3 _bookFinishPos, _bookStartPos, _bookEndPos, _tailStartPos, _tailEndPos, _coverStartPos, _coverEndPos;
    /// <summary>
    /// _bookTimer counts seconds within the current phase; the caps are the durations of the book
    /// rise, the tail drop, the cover slide and the closing slide.
    /// </summary>
    private float _bookTimer, _bookTimerCap = 0.6f, _tailTimerCap = 0.3f, _coverTimerCap = 0.4f, _bookEndTimerCap = 0.3f;
    /// <summary>
    /// _open picks the opening or the closing branch of Update; _coverActive is flipped by
    /// CoverTapped and decides whether the cover slides back over the page or away again.
    /// </summary>
    private bool _open, _coverActive;

    public GameObject BookHolder;
    public Image BookCover, BookTail, BookPage, BookSticker, OpenCover;

    public LetterElement StickerLetterPrefab;
    public GameObject OpenStickerButtonObj;
    public List<Image> StickerList;
    private bool _stickerLetterActive;
    private LetterElement _stickerLetter;

    private void Start() {
        _personList = StreetManagerView.Instance.GetPersonList();

        // Multiplies by the screen width over the reference width, so text keeps its proportion on
        // other resolutions.
        PageText.fontSize = (int)(PageText.fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));

        // The holder's scene position is the resting open position: the start is one screen height
        // below it and the finish one screen width to its left, so the book rises in and leaves
        // sideways.
        _bookEndPos = BookHolder.transform.localPosition;
        _bookStartPos = _bookEndPos;
        _bookStartPos.y -= Screen.height;

        _bookFinishPos = _bookEndPos;
        _bookFinishPos.x = _bookEndPos.x - Screen.width;

        _tailStartPos = BookTail.transform.localPosition;
        _tailEndPos = _tailStartPos;
        _tailEndPos.y -= Screen.height;

        _coverStartPos = BookCover.transform.localPosition;
        _coverEndPos = _coverStartPos;
        _coverEndPos.x = _coverStartPos.x - Screen.width;

        // OpenCover is lined up with the open book and kept hidden until the cover starts to move.
        Vector3 vect = OpenCover.transform.localPosition;
        vect.y = _bookEndPos.y;
        OpenCover.transform.localPosition = vect;
        OpenCover.gameObject.SetActive(false);

        StickerLayoutGroup.cellSize *= (Screen.width / StreetManagerView.ANDROID_WIDTH);
        StickerLayoutGroup.spacing *= (Screen.width / StreetManagerView.ANDROID_WIDTH);
        // Parks the book off-screen so nothing shows before the first opening.
        BookHolder.transform.localPosition = _bookStartPos;
    }

    private void Update() {
        float progress = 0;

        if (_open) {
            if (_stage == Stage.START) {
                // Each phase eases its progress with smoothstep p*p*(3-2p): a raw 0.25 becomes
                // 0.15625 and 0.5 stays 0.5, so motion starts and ends slowly.
                if (_bookTimer < _bookTimerCap) {
                    _bookTimer += Time.deltaTime;
                    progress = _bookTimer / _bookTimerCap;

                    ////Smooth interpolation.
                    progress = progress * progress * (3 - 2 * progress);

                    BookHolder.transform.localPosition = Vector3.Lerp(_bookStartPos, _bookEndPos, progress);
                } else {
                    _bookTimer = 0;
                    progress = 0;
                    // Snaps to the exact end, because the last timed frame can stop short of
                    // progress 1.
                    BookHolder.transform.localPosition = Vector3.Lerp(_bookStartPos, _bookEndPos, 1);
                    // The timer was reset just above, so the tail phase starts counting from zero.
                    _stage = Stage.TAIL;
                    AudioManager.Instance.PlaySFX(SFX.Paper_Flip1, 1);
                }
            } else if (_stage == Stage.TAIL) {
                if (_bookTimer < _tailTimerCap) {
                    _bookTimer += Time.deltaTime;
                    progress = _bookTimer / _tailTimerCap;

                    ////Smooth interpolation.
                    progress = progress * progress * (3 - 2 * progress);

                    BookTail.transform.localPosition = Vector3.Lerp(_tailStartPos, _tailEndPos, progress);
                } else {
                    _bookTimer = 0;
                    progress = 0;
                    BookTail.transform.localPosition = Vector3.Lerp(_tailStartPos, _tailEndPos, 1);
                    _stage = Stage.COVER;
                    AudioManager.Instance.PlaySFX(SFX.Paper_Flip1, 1);
                }
            } else if (_stage == Stage.COVER) {
                if (_bookTimer < _coverTimerCap) {
                    _bookTimer += Time.deltaTime;
                    progress = _bookTimer / _coverTimerCap;

                    ////Smooth interpolation.
                    progress = progress * progress * (3 - 2 * progress);
                    // OpenCover appears once 10% of the cover time has passed (0.04 s of 0.4 s),
                    // at the cover's height.
                    if ((_bookTimer / _coverTimerCap) > 0.1f) {
                        Vector3 v = OpenCover.transform.localPosition;
                        v.y = _coverStartPos.y;
                        OpenCover.transform.localPosition = v;
                        OpenCover.gameObject.SetActive(true);
                    }


                    BookCover.transform.localPosition = Vector3.Lerp(_coverStartPos, _coverEndPos, progress);
                } else {
                    BookCover.transform.localPosition = Vector3.Lerp(_coverStartPos, _coverEndPos, 1);
                    // The timer is not reset here, so FINISH begins with _bookTimer at or above
                    // the cap and stays idle until CoverTapped resets it.
                    _stage = Stage.FINISH;
                }
            } else if (_stage == Stage.FINISH) {
                // Runs after a second tap sets _coverActive back to false: the cover slides away
                // again over 0.4 s. It moves only while the timer is still below the cap after the
                // increment.
                if (!_coverActive && _bookTimer < _coverTimerCap) {
                    _bookTimer += Time.deltaTime;
                    progress = _bookTimer / _coverTimerCap;

                    ////Smooth interpolation.
                    progress = progress * progress * (3 - 2 * progress);
                    if (_bookTimer < _coverTimerCap) {
                        if ((_bookTimer / _coverTimerCap) > 0.1f) {
                            Vector3 v = OpenCover.transform.localPosition;
                            v.y = _coverStartPos.y;
                            OpenCover.transform.localPosition = v;
                            OpenCover.gameObject.SetActive(true);
                        }


                        BookCover.transform.localPosition = Vector3.Lerp(_coverStartPos, _coverEndPos, progress);
                    }
                } else if (_coverActive) {
                    if (_bookTimer < _coverTimerCap) {
                        _bookTimer += Time.deltaTime;
                        progress = _bookTimer / _coverTimerCap;

                        ////Smooth interpolation.
                        progress = progress * progress * (3 - 2 * progress);
                        if ((_bookTimer / _coverTimerCap) > 0.1f) {
                            Vector3 v = OpenCover.transform.localPosition;
                            v.y = _coverStartPos.y;
                            OpenCover.transform.localPosition = v;
                        }


                        BookCover.transform.localPosition = Vector3.Lerp(_coverEndPos, _coverStartPos, progress);
                    } else {
                        OpenCover.gameObject.SetActive(false);
                    }
                }
            }
        } else {
            // Closing is a plain linear slide over 0.3 s from the open position to one screen
            // width left; OpenCover is hidden after the halfway point.
            if (_bookTimer < _bookEndTimerCap) {
                _bookTimer += Time.deltaTime;
                progress = _bookTimer / _bookEndTimerCap;

                if ((_bookTimer / _bookEndTimerCap) > 0.5f) {
                    OpenCover.gameObject.SetActive(false);
                }

                BookHolder.transform.localPosition = Vector3.Lerp(_bookEndPos, _bookFinishPos, progress);
            } else {
                // A letter made by TapSticker lives until the view finishes closing.
                if (_stickerLetter) {
                    Destroy(_stickerLetter.gameObject);
                }
                _coverActive = false;
                // The OnDeactivate override only starts this slide, so the base deactivation
                // happens here, at its end.
                base.OnDeactivate();
            }
        }
    }



    protected override void OnActivate() {
        base.OnActivate();
        _personList = StreetManagerView.Instance.GetPersonList();

        for (int i = 0; i < StickerList.Count; i++) {
            // Sticker i is cleared to invisible while the person's SavedArtifact exceeds their
            // visit count. The list is indexed by sticker index, so it needs at least as many
            // people as StickerList has images.
            if (_personList[i].SavedArtifact > _personList[i].GetVisitCount()) {
                StickerList[i].color = Color.clear;
            } else {
                StickerList[i].color = Color.white;
            }
        }

        // Puts book, cover and tail back at their start points so each opening replays from the
        // beginning; UpdatePageCount also returns to page 0.
        BookHolder.transform.localPosition = _bookStartPos;
        UpdatePageCount(_personList.Count);
        _open = true;
        _bookTimer = 0;
        _stage = Stage.START;
        BookCover.transform.localPosition = _coverStartPos;
        BookTail.transform.localPosition = _tailStartPos;
        SetUp();
    }

    /// <summary>
    /// Does not call base here; Update calls it after the closing slide.
    /// </summary>
    protected override void OnDeactivate() {
        _open = false;
        _bookTimer = 0;
    }

    /// <summary>
    /// Fills each slot of the current page from _personList, in one of three ways: visited people
    /// show name and picture, unvisited ones show "?", and slots past the end are hidden.
    /// </summary>
    public void SetUp() {
        PageText.text = (_pageNum + 1) + "/" + _pageCap;
        for (int i = 0; i < Elements.Count; i++) {
            // For example, _pageNum 1 and slot 2 give person 6.
            int personIndex = i + _pageNum * _picCount;
            if (personIndex < _personList.Count) {
                if (_personList[personIndex].GetVisitCount() > 0) {
                    _tempElement = (CollectionViewElement)(Elements[i]);
                    _tempElement.gameObject.SetActive(true);
                    _tempElement.PersonTape.gameObject.SetActive(true);
                    _tempElement.PersonName.text = _personList[personIndex].Name;
                    _tempElement.SetNotification(_personList[personIndex].PhotoNotification);
                    _tempElement.SetPhoto(_personList[personIndex].AssetName);

                    //set up image pic
                    _tempElement.TogglePhoto(_personList[personIndex].GetVisitCount() >= _personList[personIndex].SavedArtifact);
                    // The catalog is keyed here by list index and the person's chosen PictureID.
                    Sprite newsprite = PictureManager.Instance.LoadSpriteFromPersonCatalog(personIndex, _personList[personIndex].PictureID);
                    if (newsprite) {
                        _tempElement.PersonPicture.enabled = true;
                        _tempElement.PersonPicture.color = Color.white;

                        //remove silhouette
                        _tempElement.HeadPicture.enabled = false;
                        _tempElement.PersonPicture.enabled = true;
                        _tempElement.PersonPicture.sprite = newsprite;
                    } else {
                        // Without a saved picture, the person's head sprite is tinted black as a
                        // silhouette.
                        newsprite = StreetAssets.Instance.GetHeadSprite(_personList[personIndex].AssetName);
                        _tempElement.HeadPicture.enabled = true;
                        _tempElement.PersonPicture.enabled = false;
                        _tempElement.HeadPicture.color = Color.black;
                        _tempElement.HeadPicture.sprite = newsprite;
                    }
                } else {
                    // Someone known but never visited gets a "?" and the hidden picture, with
                    // notification and photo off.
                    _tempElement = (CollectionViewElement)(Elements[i]);
                    _tempElement.gameObject.SetActive(true);
                    _tempElement.PersonTape.gameObject.SetActive(true);

                    //remove silhouette
                    _tempElement.HeadPicture.enabled = false;
                    _tempElement.PersonPicture.enabled = true;

                    _tempElement.PersonName.text = "?";


                    _tempElement.PersonPicture.enabled = false;
                    Sprite newsprite = StreetAssets.Instance.GetPersonSprite("_Empty");
                    _tempElement.PersonPicture.sprite = newsprite;
                    _tempElement.SetNotification(false);

                    _tempElement.SetPhoto(_personList[personIndex].AssetName);

                    //set up image pic
                    _tempElement.TogglePhoto(false);
                }
            } else {
                // Slots past the end of the list are hidden entirely.
                _tempElement = (CollectionViewElement)(Elements[i]);
                _tempElement.PersonTape.gameObject.SetActive(false);
                _tempElement.gameObject.SetActive(false);

                _tempElement.SetNotification(false);

                //set up image pic
                _tempElement.TogglePhoto(false);
            }


        }
    }

    /// <summary>
    /// Ceiling division with a floor of 1: 9 people give 9/4 = 2, and since 8 &lt; 9 the result is
    /// 3; 0 people still give 1 page.
    /// </summary>
    private void UpdatePageCount(int personCount) {
        _pageNum = 0;
        _pageCap = personCount / _picCount;
        if (_pageCap * _picCount < personCount) {
            _pageCap++;
        }
        if (_pageCap < 1) {
            _pageCap = 1;
        }
    }

    /// <summary>
    /// Wraps around: with 3 pages, +1 from page 2 goes to page 0 and -1 from page 0 goes to page 2.
    /// Any overshoot snaps to the opposite end, not by modulo.
    /// </summary>
    public void ChangePage(int change) {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5f);
        _pageNum += change;
        if (_pageNum > _pageCap - 1) {
            _pageNum = 0;
        } else if (_pageNum < 0) {
            _pageNum = _pageCap - 1;
        }
        SetUp();
    }

    public void SelectPerson(int index) {
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5f);
        int personIndex = index + _pageNum * _picCount;
        // Only people with at least one visit can be opened; other slots just click.
        if (personIndex < _personList.Count && _personList[personIndex].GetVisitCount() > 0) {
            if (_personList[personIndex].PhotoNotification) {
                // Clears the flag on both the person and the slot so the badge disappears at once.
                _personList[personIndex].PhotoNotification = false;
                CollectionViewElement ele = Elements[index] as CollectionViewElement;
                ele.SetNotification(false);
            }


            dranevel.UI.UIViewController.ActivateUIView("PersonInfoView");
            // Passes this view's local position so PersonInfoView places its page there.
            dranevel.UI.UIViewController.Instance.GetUIView("PersonInfoView").GetComponent<PersonInfoView>().SetUp(_personList[index + _pageNum * _picCount], transform.localPosition);

        }
    }

    /// <summary>
    /// Resetting _bookTimer replays the FINISH cover slide in the new direction; in earlier phases
    /// it restarts the running phase.
    /// </summary>
    public void CoverTapped() {
        _coverActive = !_coverActive;
        _bookTimer = 0;
    }

    public void TapSticker(Image image) {
        // Only one letter at a time: _stickerLetter stays set after FinishLetter and is destroyed
        // only when the view closes, so later taps do nothing until then.
        if (!_stickerLetter) {
            string imageName = image.name;
            // The image name minus "Sticker" is the person's asset name, used both to look up
            // their name and as the letter's asset.
            imageName = imageName.Replace("Sticker", string.Empty);

            _stickerLetter = Instantiate(StickerLetterPrefab, Vector3.zero, Quaternion.identity) as LetterElement;
            _stickerLetter.transform.SetParent(transform);
            // Zero offsets size the letter to its anchors in this view.
            _stickerLetter.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
            _stickerLetter.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
            _stickerLetter.SetUpLetter(StreetManagerView.Instance.FindPersonByAssetName(imageName).Name, imageName, true, FinishLetter, null);
            _stickerLetter.transform.localPosition = Vector3.zero;
            _stickerLetter.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _stickerLetter.SetNoAchievement(true);
            _stickerLetterActive = true;
            OpenStickerButtonObj.SetActive(true);
            // Moved to last sibling so the button draws above the new letter.
            OpenStickerButtonObj.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Requires a letter made by TapSticker; the button that calls this is only shown after one
    /// exists.
    /// </summary>
    public void OpenLetter() {
        _stickerLetter.ActivateMail();
        _stickerLetter.ClickObject();
    }

    public void FinishLetter() {
        // Hides only the button; the letter itself stays until the view closes.
        OpenStickerButtonObj.SetActive(false);
    }
}
