/*
 * Shows one person's detail page: name, visits, hobby, breed, sticker, most-logged item and their
 * saved pictures. SetUp fills everything from a Person and is called by CollectionView on open and
 * again here after a delete. PictureSelect turns a single tap into choosing the main picture, and
 * a quick second tap on the same slot into opening the delete panels that DeletePicture and
 * ExitDeletePicture close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PersonInfoView : dranevel.UI.UIView {

    public GameObject PersonPage;
    public Text PersonName, VistCountText, HobbyText, BreedText;
    public Image PersonPic, FavoriteItem0, StickerImage;
    public GameObject DeletePanel, DeleteBackPanel, RegularBackPanel;
    public GridLayoutGroup PictureLayout;
    public List<Text> TextList;
    private KeyValuePair<string, int>[] _favoriteObjectArray = new KeyValuePair<string, int>[3];
    private int _savePicIndex;
    private Person _curPerson;
    private PersonMomentElement _tempElement;
    /// <summary>
    /// Seconds since the last single tap; Update advances it, and PictureSelect uses it to spot a
    /// double tap.
    /// </summary>
    private float _lastClickTimer;

    public void Start() {
        for (int i = 0; i < TextList.Count; i++) {
            TextList[i].fontSize = (int)(TextList[i].fontSize * (Screen.width / StreetManagerView.ANDROID_WIDTH));
        }

        PictureLayout.cellSize *= (Screen.width / StreetManagerView.ANDROID_WIDTH);
        PictureLayout.spacing *= (Screen.width / StreetManagerView.ANDROID_WIDTH);

        _lastClickTimer = 0f;
    }

    public void SetUp(Person newPer, Vector3 v3) {
        // Vector3.one means "keep the current page position", which DeletePicture relies on when
        // it refreshes.
        if (v3 != Vector3.one) {
            PersonPage.transform.localPosition = v3;
        }

        _curPerson = newPer;
        int personId = _curPerson.GetID();
        PersonName.text = _curPerson.Name;
        VistCountText.text = "Visits: " + _curPerson.GetVisitCount().ToString();
        HobbyText.text = "- " + _curPerson.HobbyText; ;
        BreedText.text = "- " + _curPerson.BreedText; ;

        //StickerImage
        if (_curPerson.GetVisitCount() >= _curPerson.SavedArtifact) {
            StickerImage.gameObject.SetActive(true);
            StickerImage.sprite = StreetAssets.Instance.GetStickerSprite(_curPerson.AssetName);
        } else {
            StickerImage.gameObject.SetActive(false);
        }

        if (_curPerson.GetVisitCount() > 0) {
            string favoriteItem = string.Empty;
            int highestNumber = 0;

            // Picks the key with the highest count; on a tie the first entry reached is kept,
            // since only a strictly greater value replaces it.
            foreach (var dict in _curPerson.VisitLogDictionary) {
                if (dict.Value > highestNumber) {
                    highestNumber = dict.Value;
                    favoriteItem = dict.Key;
                }
            }
            Debug.Log(favoriteItem);

            // The key may name an item or a provision, so the item sprite is tried first and the
            // provision sprite after it.
            Sprite tempsprite = StreetAssets.Instance.GetItemSprite(favoriteItem);
            if (tempsprite == null) {
                tempsprite = StreetAssets.Instance.GetProvisionSprite(favoriteItem);
            }
            FavoriteItem0.sprite = tempsprite;
            FavoriteItem0.gameObject.SetActive(true);
        } else {
            FavoriteItem0.gameObject.SetActive(false);
        }

        Sprite newsprite = PictureManager.Instance.LoadSpriteFromPersonCatalog(personId, _curPerson.PictureID);
        if (newsprite) {
            PersonPic.sprite = newsprite;
            PersonPic.color = Color.white;
        } else {
            // A clear tint hides the picture when the chosen PictureID has no saved image.
            PersonPic.color = Color.clear;
        }

        // Slot j shows catalog picture j, and slots without a picture are disabled.
        for (int j = 0; j < Elements.Count; j++) {
            _tempElement = (PersonMomentElement)(Elements[j]);
            newsprite = PictureManager.Instance.LoadSpriteFromPersonCatalog(personId, j);
            if (newsprite) {
                _tempElement.Picture.enabled = true;
                _tempElement.Picture.sprite = newsprite;
                _tempElement.Picture.color = Color.white;
            } else {
                _tempElement.Picture.enabled = false;
            }
        }
    }

    private void Update() {
        _lastClickTimer += Time.deltaTime;
    }

    public void BackButton() {
        // Refreshes the collection first, so notification and picture changes made here show
        // there.
        dranevel.UI.UIViewController.Instance.GetUIView("CollectionView").GetComponent<CollectionView>().SetUp();
        dranevel.UI.UIViewController.DeactivateUIView(name);
        AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5f);
    }

    public void PictureSelect(int i) {
        // A second tap on the same slot within 0.5 s opens deletion, but only if the person has
        // more than one picture and slot i holds one.
        if (_lastClickTimer < 0.5f && _savePicIndex == i) {
            if (PictureManager.Instance.GetPicturesCountByPersonID(_curPerson.GetID()) > 1 && PictureManager.Instance.GetPicturesCountByPersonID(_curPerson.GetID()) > i) {
                _savePicIndex = i;
                DeletePanel.SetActive(true);
                DeleteBackPanel.SetActive(true);
                RegularBackPanel.SetActive(false);
            }
        } else {
            AudioManager.Instance.PlayFX(SoundEffect.BUTTON_CLICK, 5f);
            _savePicIndex = i;
            _lastClickTimer = 0f;
            // A single tap also makes that slot the main picture, so a double tap deletes the
            // current main picture.
            _curPerson.PictureID = i;
            Sprite newsprite = PictureManager.Instance.LoadSpriteFromPersonCatalog(_curPerson.GetID(), _curPerson.PictureID);
            if (newsprite) {
                PersonPic.sprite = newsprite;
                PersonPic.color = Color.white;
            } else {
                PersonPic.color = Color.clear;
            }
        }
    }

    public void DeletePicture(bool delete) {
        if (delete) {
            PictureManager.Instance.DeletPictureFromPersonCatalog(_curPerson.GetID(), _savePicIndex);
            // Rebuilds the page with the same person so the slots and main picture reflect the
            // deletion.
            SetUp(_curPerson, Vector3.one);
        } else {

        }
        DeletePanel.SetActive(false);
        DeleteBackPanel.SetActive(false);
        RegularBackPanel.SetActive(true);
    }

    public void ExitDeletePicture() {
        DeletePanel.SetActive(false);
        DeleteBackPanel.SetActive(false);
        RegularBackPanel.SetActive(true);
        Debug.Log("waffles");
    }
}
