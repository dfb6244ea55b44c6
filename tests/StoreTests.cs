/*
 * Exercises the store with the tutorial skipped. It covers paging and sorting, buying and its
 * refusal, pigeon exchanges, gold purchases through IAPManager, and which pages are hidden by park
 * and subway access. Most tests tap through the store and read the "show" output from the log,
 * then check the wallets and the items' IsOwned flags.
 */
using System.Linq;
using dranevel.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    public StoreTests()
    {
        // Every store test starts past the tutorial.
        SkipTutorial();
    }

    private static StoreView Store => (StoreView)UIViewController.Instance.GetUIView("StoreView");

    private static Item Find(string name) => Street.ItemManager.GetItemByName(name);

    [Fact]
    public void StoreBrowsesSortsAndSellsAnItemForItsPrice()
    {
        Stats.IsFirstPurcahse = false;
        Street.AddToGoldPigeonWallet(30);
        Play("tap StoreButton", "wait 1", "tap StoreRight", "show PageText", "tap SortButton", "tap Sort1", "show PageText", "tap Sort1",
            "show PageText", "tap Sort1", "show SortButton", "show BuyItem0", "tap BuyItem0", "tap BuyOnly", "show BuyItem0");
        string log = Log.ToString();
        // StoreRight moves to page 2 of 21, and each later Sort1 tap returns to page 1. Each page
        // text is taken between the first pair of quotes.
        Assert.Equal(new[] { "2/21", "1/21", "1/21" }, log.Split('\n').Where(line => line.StartsWith("PageText")).Select(line => line.Split('"')[1]));
        Assert.Contains("SelectedSortText \"High-Low\"", log);
        // The first item costs 25 before buying and shows "Place" afterwards.
        Assert.Contains("ItemName \"Statue of Liberty\"\n  PriceText \"25\"", log);
        Assert.Contains("ItemName \"Statue of Liberty\"\n  PriceText \"Place\"", log);
        // The 30 gold minus the price of 25 leaves 5.
        Assert.Equal(5, Stats.Gold_wealth);
        Assert.True(Find("Statue of Liberty").IsOwned);
    }

    [Fact]
    public void PigeonExchangeTradesAtItsFourRates()
    {
        Street.AddToPigeonWallet(200);
        Street.AddToGoldPigeonWallet(30);
        Play("tap StoreButton", "wait 1", "tap StoreLeft");
        // From 200 regular and 30 gold, each exchange is traced in turn. Exchange0 trades 5 gold
        // for 25 regular, giving 225 and 25. Exchange1 trades 25 gold for 150 regular, giving 375
        // and 0. Exchange2 trades 50 regular for 5 gold, giving 325 and 5. Exchange3 trades 200
        // regular for 25 gold, giving 125 and 30.
        int[][] wallets = { new[] { 225, 25 }, new[] { 375, 0 }, new[] { 325, 5 }, new[] { 125, 30 } };
        for (int i = 0; i < 4; i++)
        {
            Play("tap Exchange" + i, "tap ExchangeYes");
            Assert.Equal(wallets[i], new[] { Stats.Regular_Wealth, Stats.Gold_wealth });
        }
    }

    [Theory]
    [InlineData(199, false)]
    [InlineData(200, true)]
    public void FourthExchangeIsOfferedFromTwoHundredRegularPigeons(int regular, bool offered)
    {
        Street.AddToPigeonWallet(regular);
        Play("tap StoreButton", "wait 1", "tap StoreLeft", "tap Exchange3");
        // The offer is enabled when its core image is fully opaque, and only then does the
        // confirmation panel open.
        Assert.Equal(offered, Store.PigeonStoreElements[3].StoreElementCore.color.a == 1f);
        Assert.Equal(offered, Store.PigeonConfirmationPanel.activeSelf);
    }

    [Fact]
    public void GoldStoreButtonsAnswerUnpaidAndLeaveTheWallet()
    {
        Street.AddToGoldPigeonWallet(7);
        Play("tap StoreButton", "wait 1", "tap GoldStoreButton", "tap BuyGold0", "wait 1", "tap BuyGold1", "wait 1", "tap BuyGold2",
            "wait 1", "tap BuyGold3", "tap RestorePurchases");
        for (int i = 1; i <= 4; i++)
        {
            // Each of the four gold products reports a failed purchase, and the wallet stays at 7.
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.dranevel.centralbark.anpigeons_" + i + "'", Log.ToString());
        }
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log.ToString());
        Assert.Equal(7, Stats.Gold_wealth);
    }

    [Theory]
    [InlineData(1, 50)]
    [InlineData(2, 110)]
    [InlineData(3, 275)]
    [InlineData(4, 550)]
    public void ProcessedPurchaseCreditsItsGold(int product, int gold)
    {
        IAPManager iap = GameObject.Find("Managers").GetComponent<IAPManager>();
        // A processed purchase credits product 1 with 50 gold, 2 with 110, 3 with 275 and 4 with
        // 550.
        iap.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("com.dranevel.centralbark.anpigeons_" + product))));
        Assert.Equal(gold, Stats.Gold_wealth);
    }

    [Fact]
    public void PurchaseAndRefitAreRefusedWithoutEnoughPigeons()
    {
        Street.AddToPigeonWallet(30);
        Street.AddToGoldPigeonWallet(4);
        // With 30 regular and 4 gold, the two items tapped and both paid provisions are all too
        // dear.
        Play("tap StoreButton", "wait 1", "tap BuyItem1", "tap StoreRight", "tap BuyItem0", "tap StoreBack", "wait 1",
            "tap Sign0", "wait 1", "tap Provision1", "tap Provision2");
        Assert.False(Find("Balloon").IsOwned);
        Assert.False(Find("Beanbag").IsOwned);
        Assert.False(Store.ConfirmationPanel.activeSelf);
        // The truck keeps its empty provision, and neither wallet changes.
        Assert.Equal("Empty", Street.ItemManager.ActiveItemArray[0].ActiveProvision.Name);
        Assert.Equal(new[] { 30, 4 }, new[] { Stats.Regular_Wealth, Stats.Gold_wealth });
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void StoreHidesStandsUntilTheParkAndShopsUntilTheSubway(bool park, bool subway)
    {
        Stats.ParkAccess = park;
        Stats.SubwayAccess = subway;
        Play("tap StoreButton", "wait 1");
        // Twenty pages of the store layout are shown while stepping right through them.
        for (int page = 0; page < 20; page++)
        {
            Play("show StoreLayout", "tap StoreRight");
        }
        // Music Stand appears only with park access, and Shopping Bag only with subway access.
        Assert.Equal(park, Log.ToString().Contains("\"Music Stand\""));
        Assert.Equal(subway, Log.ToString().Contains("\"Shopping Bag\""));
    }
}
