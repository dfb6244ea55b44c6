/*
 * Keeps captured pictures in memory as encoded image bytes tagged with a person ID, and turns them
 * into sprites on request. PictureManager is a scene singleton created from the PictureManager
 * resource by Load; InitPictureManager must set the camera size before sprites are built or frames
 * are captured, since every texture and sprite rectangle uses it. Per-person lookups filter the
 * list by PersonID and then index within that subset, while LoadBytePictureByID and LoadSpriteByID
 * index the whole list. The test-list methods capture one frame and re-encode copies of it.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a person ID with one picture's encoded image bytes; several files may share one ID.
/// </summary>
public class PictureFile
{
    public int PersonID;
    public byte[] PersonPicture;

    public PictureFile(int _personID, byte[] pic)
    {
        PersonID = _personID;
        PersonPicture = pic;
    }
}

public class PictureManager : MonoBehaviour
{
    public static PictureManager Instance;

    public GameObject CameraFrame;

    private List<PictureFile> _pictureList;
    private int _pictureFilesNum;

    private Vector2 _cameraSize;
    private void Awake()
    {
        Instance = this;
        _pictureList = new List<PictureFile>();
    }


    public static void Load()
    {
        if (!Instance)
        {
            // Awake runs during Instantiate and already sets Instance; this assignment stores the
            // same object.
            Instance = Instantiate(Resources.Load<PictureManager>("PictureManager"), Vector3.zero, Quaternion.identity);

        }
    }

    public static void UnLoad()
    {
        if (Instance)
        {
            // Destroy is deferred to the end of the frame, so Instance still tests true until then
            // and a Load in the same frame creates nothing.
            Destroy(Instance.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitPictureManager(Vector2 size)
    {
        _cameraSize = size;
    }
    public void AddPicture(PictureFile newPic)
    {
        _pictureList.Add(newPic);
    }

    public void AddPicture(int pID, byte[] pic)
    {
        PictureFile temp = new PictureFile(pID, pic);
        _pictureList.Add(temp);
    }

    private void DeletePicture(PictureFile pic)
    {
        // PictureFile has no Equals override, so this removes the first entry that is the same
        // object.
        _pictureList.Remove(pic);
    }

    public byte[] LoadBytePictureByID(int pID)
    {
        // pID is a position in the whole list, not a PersonID.
        return _pictureList[pID].PersonPicture;
    }

    public Sprite LoadSpriteByID(int pID)
    {
        return CreateSpriteFromByteArray(_pictureList[pID].PersonPicture);
    }

    public Sprite LoadSpriteFromPersonCatalog(int personID, int picID)
    {
        //grab the picture
        if (picID == -1)
        {
            return null;
        }
        // picID indexes the person's own pictures in list order: with entries p1-A, p2-B, p1-C,
        // person 1 with picID 1 gives C, and picID 2 gives null.
        if (LoadPicturesByPersonID(personID).Count > 0 && LoadPicturesByPersonID(personID).Count > picID)
        {
            return CreateSpriteFromByteArray(LoadPicturesByPersonID(personID)[picID].PersonPicture);
        }
        else
        {
            return null;
        }

    }

    public void DeletPictureFromPersonCatalog(int personID, int picID)
    {
        if (LoadPicturesByPersonID(personID).Count > 0 && LoadPicturesByPersonID(personID).Count > picID)
        {
            DeletePicture(LoadPicturesByPersonID(personID)[picID]);
        }
    }

    public Sprite CreateSpriteFromByteArray(byte[] pic)
    {
        Texture2D tempText = new Texture2D((int)_cameraSize.x, (int)(_cameraSize.y));
        // LoadImage decodes PNG or JPG bytes and resizes the texture to the image's own size; the
        // sprite rectangle still uses the camera size, anchored at the bottom-left.
        tempText.LoadImage(pic);
        Sprite tempSprite = Sprite.Create(tempText, new Rect(0, 0, (int)_cameraSize.x,
            (int)(_cameraSize.y)), new Vector2(0, 0));
        return tempSprite;
    }

    public List<PictureFile> LoadPicturesByPersonID(int perID)
    {
        List<PictureFile> nPics = new List<PictureFile>();
        for (int i = 0; i < _pictureList.Count; i++)
        {
            if (_pictureList[i].PersonID == perID)
            {
                nPics.Add(_pictureList[i]);
            }
        }
        return nPics;
    }

    public int GetPicturesCountByPersonID(int perID)
    {
        int total = 0;

        for (int i = 0; i < _pictureList.Count; i++)
        {
            if (_pictureList[i].PersonID == perID)
            {
                total++;
            }
        }
        return total;
    }

    public bool CheckForPicturesByPersonID(int perID)
    {
        bool found = false;

        for (int i = 0; i < _pictureList.Count; i++)
        {
            if (_pictureList[i].PersonID == perID)
            {
                found = true;
                break;
            }
        }

        return found;
    }
    //debug functions to make sure the cameara takes pictures
    public void DebugPictureCount()
    {
        Debug.Log("CAMERA COUNT : " + _pictureList.Count);
    }

    public List<PictureFile> PictureList { get { return _pictureList; } set { _pictureList = value; } }

    public void UpdatePictureListTypes()
    {
        Texture2D tempText = new Texture2D((int)(_cameraSize.x), (int)(_cameraSize.y), TextureFormat.ARGB32, false);
        for (int i = 0; i < _pictureList.Count; i++)
        {
            tempText.LoadImage(_pictureList[i].PersonPicture);
            // One texture is reused for every entry; each stored picture is replaced by its JPG
            // re-encoding.
            _pictureList[i].PersonPicture = tempText.EncodeToJPG();
        }
        Destroy(tempText);
    }

    private List<PictureFile> _testPictureList;

    public void CreatePictureFiles()
    {

        _testPictureList = new List<PictureFile>();
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Camera.main.targetTexture = rt;
        Texture2D tempText = new Texture2D((int)(_cameraSize.x), (int)(_cameraSize.y), TextureFormat.ARGB32, false);
        Camera.main.Render();
        RenderTexture.active = rt;
        // Reads the bottom-left, camera-sized area of the screen-sized render into the texture.
        tempText.ReadPixels(new Rect(0, 0, _cameraSize.x, _cameraSize.y), 0, 0);
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        tempText.Apply();
        byte[] bytes = tempText.EncodeToPNG();

        // All 224 entries share the same PNG byte array until ConvertPictures replaces them.
        for (int i = 0; i < 224; i++)
        {
            _testPictureList.Add(new PictureFile(0, bytes));
        }

        Destroy(tempText);
    }
    public void DebugTestPictureCount()
    {
        Debug.Log(_testPictureList.Count);
    }

    public void ConvertPictures()
    {
        Texture2D tempText = new Texture2D((int)(_cameraSize.x), (int)(_cameraSize.y), TextureFormat.ARGB32, false);

        for (int i = 0; i < _testPictureList.Count; i++)
        {
            tempText.LoadImage(_testPictureList[i].PersonPicture);
            Debug.Log(_testPictureList[i].PersonPicture.Length);
            _testPictureList[i].PersonPicture = tempText.EncodeToJPG();
            Debug.Log(_testPictureList[i].PersonPicture.Length);
        }

    }
}
