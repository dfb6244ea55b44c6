/*
 * Checks saving and loading. It restarts on the same save folder and compares the restored state,
 * and reads PlayerPrefs keys and PicFile.json directly. It also covers a legacy picture key, a
 * change of culture between runs, and what the cheat keys do with and without cheat mode.
 * SavedStats reads the last saved copy rather than the live stats, so it shows when a save
 * happened.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    private static PlayerStatsFile SavedStats => JsonConvert.DeserializeObject<PlayerStatsFile>(PlayerPrefs.GetString("SAVED_STATS"));

    [Fact]
    public void StartingAgainOnTheSaveRestoresWalletItemsProvisionAndVisitLog()
    {
        SkipTutorial();
        // Eight V presses fill the wallets; 20 regular pigeons remain after the purchases below.
        Play(Enumerable.Repeat("key V", 8).ToArray());
        Play("tap StoreButton", "wait 1", "tap BuyItem1", "tap Slot3", "tap Sign0", "wait 1", "tap Provision0", "tap RefitBack",
            "key Alpha0", "tap Sign0", "wait 1", "tap Provision0", "tap RefitBack", "pause", "resume");
        string[] visitors = Street.VisitLogList.Select(v => v.PersonName).ToArray();
        Assert.NotEmpty(visitors);
        Restart();
        Assert.Equal(20, Stats.Regular_Wealth);
        Assert.Equal("Balloon", Street.ItemManager.ActiveItemArray[3].ItemName);
        Assert.True(Street.Elements[3].gameObject.activeSelf);
        Provision biscuits = Street.ItemManager.ActiveItemArray[0].ActiveProvision;
        // After the restart the truck's provision is Dog Biscuits at health 120, restored from the
        // save rather than freshly stocked.
        Assert.Equal(("Dog Biscuits", 120), (biscuits.Name, biscuits.GetHealth()));
        Assert.Equal(2, Street.StreetAttractionsList.Count);
        // The visit log comes back with the same names in the same order.
        Assert.Equal(visitors, Street.VisitLogList.Select(v => v.PersonName));
    }

    [Fact]
    public void SavingWritesEveryKeyAndALegacyPictureKeyIsMovedToThePictureFile()
    {
        SkipTutorial();
        foreach (string key in new[] { "TIME_KEY", "SAVED_SETTINGS", "SAVED_STATS", "SAVED_PEOPLE", "SAVED_ITEMS", "SAVED_ITEMSFILE",
            "SAVED_PIGEON", "SAVED_DATA", "SAVED_VISITLOG", "SAVED_FIRSTVISITLOG", "ACHIEVEMENT_DATA", "DAILY_ACHIEVEMENT_DATA" })
        {
            Assert.True(PlayerPrefs.HasKey(key), key);
        }
        // An empty visit log is saved as an empty string.
        Assert.Equal("", PlayerPrefs.GetString("SAVED_VISITLOG"));
        // An old-style PICTURE_FILE entry for person 2 is planted before the restart.
        PlayerPrefs.SetString("PICTURE_FILE", JsonConvert.SerializeObject(new[] { new PictureFile(2, new Texture2D(4, 4).EncodeToJPG()) }));
        Restart();
        Assert.Equal("", PlayerPrefs.GetString("PICTURE_FILE"));
        // After loading, the key is emptied and its picture appears in PicFile.json.
        Assert.Equal(2, JsonConvert.DeserializeObject<List<PictureFile>>(File.ReadAllText(Path.Combine(Data, "PicFile.json"))).Single().PersonID);
    }

    [Fact]
    public void WithoutCheatModeTheDebugKeysDoNothing()
    {
        SkipTutorial();
        // The constructor sets CheatMode to true for every test, so turning it off here affects
        // only this test.
        StreetScene.CheatMode = false;
        Restart();
        Play("key V", "key Alpha0", "key M");
        // The wallet, the turn count and the tutorial flag are unchanged, and no cheat button is
        // built.
        Assert.Equal((0, 0, true), (Stats.Regular_Wealth, Stats.TurnCount, Stats.TutorialCompleted));
        Assert.Null(GameObject.Find("CheatButton"));
    }

    [Fact]
    public void ASaveLoadsWithoutItsPictureFileAndAfterTheLocaleChanges()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The save is written under ko-KR and read back under en-US with PicFile.json missing. The
        // original culture is restored before the asserts.
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        SkipTutorial();
        File.Delete(Path.Combine(Data, "PicFile.json"));
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Restart();
        CultureInfo.CurrentCulture = culture;
        Assert.True(Stats.TutorialCompleted);
        Assert.Empty(PictureManager.Instance.PictureList);
    }

    [Fact]
    public void CheatKeysAddPigeonsPassTurnsSaveAndReset()
    {
        SkipTutorial();
        Play("key V", "key B", "key Alpha0", "key Alpha9", "key V");
        // The keys end at 20 regular, 10 gold and 720 turns.
        Assert.Equal((20, 10, 720), (Stats.Regular_Wealth, Stats.Gold_wealth, Stats.TurnCount));
        // The saved copy holds 10 regular, so a save ran after the first V press and before the
        // second.
        Assert.Equal(10, SavedStats.Regular_Wealth);
        Play("key S");
        Assert.Equal(20, SavedStats.Regular_Wealth);
        Play("key M");
        Assert.Equal((0, 0, false), (Stats.Regular_Wealth, Stats.TurnCount, Stats.TutorialCompleted));
        // M resets the live stats and the saved copy alike.
        Assert.Equal(0, SavedStats.Regular_Wealth);
    }

    [Fact]
    public void AnalyticsKeySendsTheCardAndZeroesItsCounters()
    {
        SkipTutorial();
        Street.AddPigeons(7, 3, true);
        Play("tap Pigeon(Clone)", "key D", "key D");
        // Each "Analytics: " log line carries a card as JSON after that prefix.
        AnalyticCard[] cards = Log.ToString().Split('\n').Where(l => l.StartsWith("Analytics: "))
            .Select(l => JsonConvert.DeserializeObject<AnalyticCard>(l.Substring("Analytics: ".Length))).ToArray();
        Assert.Equal(2, cards.Length);
        Assert.Equal(7, cards[0].RegularEarned);
        // The first D press sends the 7 earned from the tapped pigeon, and the second sends 0
        // because the counters were zeroed.
        Assert.Equal(0, cards[1].RegularEarned);
    }
}
