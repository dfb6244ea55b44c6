/*
 * VisitorTest builds on GameTest's fresh save to reach a street where a dog is visiting, and adds
 * readers that pull state back out of the log or the UI. It reads the log by running the "show"
 * command, and reads lists by walking a list's child transforms. CameraTests drives the camera and
 * collection screens through Play. It then checks PictureManager's list, the PicFile.json written
 * to the test's save folder, and the views left open. The helpers rely on GameTest's constructor
 * having already started the game on that folder.
 */
using System.IO;
using System.Linq;
using BitMiracle.LibJpeg;
using dranevel.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Helpers for tests on a street past the tutorial.</summary>
public abstract class VisitorTest : GameTest
{
    /// <summary>Past the tutorial, the Treat Truck stocked with its free provision and Winston (person 0) visiting.</summary>
    protected void WinstonVisits()
    {
        SkipTutorial();
        Play("tap Sign0", "wait 1", "tap Provision0", "tap RefitBack");
        // The scene update is driven directly here rather than by passing turns, so the visit is
        // in place before the following wait.
        Street.TutorialUpdateScene();
        Play("wait 1");
    }

    protected string OpenViews()
    {
        // "show" appends an "Open views: " line to the log. Earlier shows leave older such lines,
        // so only the last one is taken.
        Play("show");
        return Log.ToString().Split('\n').Last(line => line.StartsWith("Open views: "));
    }

    /// <summary>The screen heights of the list's rows in its order, each checked to stand below the one before.</summary>
    protected static float[] RowHeights(UIList list)
    {
        // Children without a ListElement are skipped, so spacers or headers in the list's
        // transform do not count as rows.
        float[] heights = Enumerable.Range(0, list.transform.childCount).Select(list.transform.GetChild)
            .Where(row => row.GetComponent<ListElement>() != null).Select(row => row.position.y).ToArray();
        // Skip(1).Zip pairs each height with the one before it: heights 300, 200, 100 give the
        // pairs (200, 300) and (100, 200), and every First must be smaller.
        Assert.All(heights.Skip(1).Zip(heights), pair => Assert.True(pair.First < pair.Second));
        return heights;
    }

    /// <summary>
    /// The claim text ("3/10", "CLAIM" or "DONE") of the quest of that name in the settings' lists, opened afresh.
    /// </summary>
    protected string Quest(string name)
    {
        // An already open settings view is closed first and then reopened by the tap below, so the
        // lists read reflect current state.
        if (UIViewController.Instance.GetUIView("SettingsView").gameObject.activeSelf)
        {
            Play("wait 1", "tap CancelButton", "wait 1");
        }
        Play("tap SettingsButton");
        // Daily quests are searched before general ones. First throws if no row's AchievementText
        // matches the name exactly.
        return new[] { AchievementsView.Instance.DailyAchievementUIList, AchievementsView.Instance.GeneralAchievementUIList }
            .SelectMany(list => Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i).GetComponent<AchievementElement>()))
            .First(quest => quest != null && quest.AchievementText.text == name).ClaimCountText.text;
    }
}

public class CameraTests : VisitorTest
{
    [Fact]
    public void PhotoOfAVisitingDogIsKeptAndWrittenToPicFile()
    {
        WinstonVisits();
        // Winston's animator must have received at least one trigger, showing he is animating on
        // the street before the photo.
        Assert.NotEmpty(GameObject.Find("_Winston").GetComponent<Animator>().Triggers);
        Play("tap CameraButton", "tap _Winston", "tap Shutter");
        // Exactly one picture exists after one shutter, and it belongs to person 0.
        Assert.Equal(new[] { 0 }, PictureManager.Instance.PictureList.Select(photo => photo.PersonID));
        Assert.Contains("\"PersonID\":0", File.ReadAllText(Path.Combine(Data, "PicFile.json")));
        Assert.True(Street.GetPersonList()[0].PhotoNotification);
        // After the shutter only the four base views remain, so the camera view has closed itself.
        Assert.Equal("Open views: BackgroundView, StreetView, PigeonStreetView, UIView", OpenViews());
        Street.UpdateScene(20);
        // GameObject converts to true only when Find returned an object, so this picks the first
        // later dog actually standing on the street.
        string other = Street.GetPersonList().Skip(1).First(dog => GameObject.Find(dog.AssetName)).AssetName;
        Play("tap CameraButton", "tap " + other, "tap Shutter");
        byte[][] photos = PictureManager.Instance.PictureList.Select(photo => photo.PersonPicture).ToArray();
        Rect frame = Street.CameraFrame.GetComponent<RectTransform>().rect;
        // Every stored picture must decode as a JPEG whose size equals the camera frame's rect,
        // with width and height truncated to int.
        Assert.All(photos.Select(photo => new JpegImage(new MemoryStream(photo))),
            jpeg => Assert.Equal(((int)frame.width, (int)frame.height), (jpeg.Width, jpeg.Height)));
        // The two photos of different dogs must not be byte-identical.
        Assert.NotEqual(photos[0], photos[1]);
    }

    [Fact]
    public void CollectionBookShowsTheVisitorAndItsPageShowsVisitsAndPhotos()
    {
        WinstonVisits();
        Play("tap CameraButton", "tap _Winston", "tap Shutter", "tap CollectionButton", "wait 2");
        CollectionViewElement winston = GameObject.Find("Person0").GetComponent<CollectionViewElement>();
        // After one photo Winston's card shows his name and an enabled picture, while a dog never
        // seen shows "?".
        Assert.Equal(("Winston", true), (winston.PersonName.text, winston.PersonPicture.enabled));
        Assert.Equal("?", GameObject.Find("Person1").GetComponent<CollectionViewElement>().PersonName.text);
        Assert.Equal("1/7", ((CollectionView)UIViewController.Instance.GetUIView("CollectionView")).PageText.text);
        Play("tap Person0");
        // VistCountText is the view's field name as written; one visit so far gives "Visits: 1".
        Assert.Equal("Visits: 1", ((PersonInfoView)UIViewController.Instance.GetUIView("PersonInfoView")).VistCountText.text);
        // One photo enables only the first of the person page's photo slots.
        Assert.Equal(new[] { true, false }, new[] { "Photo0", "Photo1" }.Select(photo => GameObject.Find(photo).GetComponent<Image>().enabled));
        Play("tap PersonBack");
        Assert.EndsWith("UIView, CollectionView", OpenViews());
        Play("tap OpenCover", "wait 1", "tap Sticker_Winston", "tap OpenSticker", "wait 4");
        LetterElement sticker = GameObject.Find("StickerLetter(Clone)").GetComponent<LetterElement>();
        Assert.Equal("Winston", sticker.LetterHeader.text);
        Assert.InRange(sticker.LetterObj.transform.position.y, 0, Screen.height);
        Play("tap StickerLetter(Clone)", "tap CancelButton", "wait 2");
        // Opening Winston's sticker letter leaves this quest at "0/1".
        Assert.Equal("0/1", Quest("A Sticker to Remember"));
    }

    [Theory]
    [InlineData(7, true)]
    [InlineData(8, false)]
    public void CameraOpensOnlyForADogWithFewerThanEightPhotos(int photos, bool opens)
    {
        WinstonVisits();
        for (int i = 0; i < photos; i++)
        {
            // Pictures are added straight through PictureManager for person 0. WinstonVisits takes
            // no photo, so the count equals the theory's number.
            PictureManager.Instance.AddPicture(0, new byte[1]);
        }
        Play("tap CameraButton", "tap CameraPlot(Clone)");
        Assert.Equal(opens, OpenViews().Contains("CameraView"));
        // When the camera refuses, the photo count notification is shown instead, so the two
        // asserts are opposites.
        Assert.Equal(!opens, Street.PhotoCountNotification.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(2, 0, 1)]
    [InlineData(1, 0, 1)]
    [InlineData(2, 1, 2)]
    public void DoubleTapDeletesAPhotoOnlyWhenTheDogHasAnother(int photos, int secondsBetweenTaps, int left)
    {
        WinstonVisits();
        for (int i = 0; i < photos; i++)
        {
            PictureManager.Instance.AddPicture(0, new byte[1]);
        }
        // The two taps on Photo0 are separated by secondsBetweenTaps. With 0 they count as a
        // double tap; with 1 they do not.
        Play("tap CollectionButton", "wait 2", "tap Person0", "wait 1", "tap Photo0", "wait " + secondsBetweenTaps, "tap Photo0", "tap DeleteYes");
        // The cases give 2 photos and a double tap, leaving 1; 1 photo and a double tap, leaving 1
        // because the last photo is kept; and 2 photos with taps a second apart, leaving 2.
        Assert.Equal(left, PictureManager.Instance.GetPicturesCountByPersonID(0));
    }
}
