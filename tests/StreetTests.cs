/*
 * Tests the street itself after the tutorial: placing, replacing and returning items in slots,
 * refitting a building's provision, and buying the park and the subway. The street is moved with
 * simulated drags, and each step is checked through slot art, the active item array, segment
 * positions and the wallets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StreetTests : GameTest
{
    public StreetTests()
    {
        SkipTutorial();
    }

    /// <summary>
    /// The slot's sprite name is its art.
    /// </summary>
    private static string SlotArt(int slot) => Street.Elements[slot].GetComponent<Image>().sprite.name;

    [Fact]
    public void ItemsArePlacedReplacedAndReturnedInStreetSlots()
    {
        Street.AddToPigeonWallet(80);
        Item[] placed = Street.ItemManager.ActiveItemArray;
        // Five StoreLeft steps reach the page holding the Tennis Ball and the Park Bench.
        string[] back5 = Enumerable.Repeat("tap StoreLeft", 5).ToArray();
        Play("tap StoreButton", "wait 1");
        Play(back5);
        Play("tap BuyItem2", "tap Slot10", "tap Slot2", "wait 1");
        // Slot 10 cannot be tapped, so the Tennis Ball goes to slot 2.
        Assert.Contains("Can't tap Slot10", Log.ToString());
        Assert.Equal("Tennis Ball", placed[2].ItemName);
        Assert.Equal(("Tennis Ball", "ItemArt_TennisBall"), (Street.Elements[2].name, SlotArt(2)));
        Play("tap StoreButton", "wait 1");
        Play(back5);
        Play("tap BuyItem2", "tap BuyAndPlace", "tap Slot1", "tap ReplaceYes", "wait 1");
        Assert.Equal("Park Bench", placed[1].ItemName);
        Assert.Equal("ItemArt_Bench", SlotArt(1));
        // Placing the bench in slot 1 with a replace also leaves slot 2 empty.
        Assert.Null(placed[2]);
        // Both purchases used up all 80 regular pigeons.
        Assert.Equal(0, Stats.Regular_Wealth);
        Play("tap StoreButton", "wait 1", "show BuyItem2", "tap BuyItem2");
        Assert.Contains("ItemName \"Park Bench\"\n  PriceText \"Return\"", Log.ToString());
        Assert.Null(placed[1]);
        // Tapping the bench's "Return" clears slot 1 back to large-plot art, and the bench stays
        // owned.
        Assert.Equal("ItemArt_PlotLarge", SlotArt(1));
        Assert.True(Street.ItemManager.GetItemByName("Park Bench").IsOwned);
    }

    [Fact]
    public void RefitFillsTheBuildingsProvisionForItsPrice()
    {
        Street.AddToPigeonWallet(50);
        Street.AddToGoldPigeonWallet(5);
        Item truck = Street.ItemManager.ActiveItemArray[0];
        Play("tap Sign0", "wait 1", "tap Provision1");
        // Provision1 gives Epic Burger at health 180 and takes 40 of the 50 regular pigeons.
        Assert.Equal(("Epic Burger", 180, 10), (truck.ActiveProvision.Name, truck.ActiveProvision.GetHealth(), Stats.Regular_Wealth));
        Assert.Equal(4, Street.ItemManager.IsProvActive());
        Play("tap Provision2", "tap RefitYes");
        // Golden Bone gives health 240 and spends all 5 gold.
        Assert.Equal(("Golden Bone", 240, 0), (truck.ActiveProvision.Name, truck.ActiveProvision.GetHealth(), Stats.Gold_wealth));
        Assert.Equal(6, Street.ItemManager.IsProvActive());
    }

    [Fact]
    public void ParkAndSubwayCostFiftyGoldAndAreReachedByDragging()
    {
        Street.AddToGoldPigeonWallet(100);
        Transform main = Street.StreetSegments[0].transform;
        Transform subway = Street.UnderStreet.transform;
        Play("drag 100 1000 1540 1000");
        // A rightward drag of 1440 pixels leaves the main segment at 720.
        Assert.Equal(720f, main.localPosition.x);
        Play("tap StoreButton", "wait 1", "tap StoreLeft", "tap StoreLeft", "tap BuyPark", "tap StreetYes", "wait 1");
        // The park costs 50 of the 100 gold and moves the main segment to 2160.
        Assert.Equal((50, true, 2160f), (Stats.Gold_wealth, Stats.ParkAccess, main.localPosition.x));
        BG_PondFX pond = GameObject.Find("Pond").GetComponent<BG_PondFX>();
        Play("tap Pond", "wait 1");
        Assert.Equal("Duck4", pond.DuckImage.sprite.name);
        Play("drag 1200 1000 400 1000");
        // An 800-pixel leftward drag moves the main segment to about 1368.
        Assert.Equal(1368f, main.localPosition.x, 0.01f);
        Play("tap StoreButton", "wait 1", "tap BuySubway", "tap StreetYes", "wait 1");
        Assert.Equal((0, true, 0f), (Stats.Gold_wealth, Stats.SubwayAccess, subway.localPosition.y));
        Play("drag 700 2000 700 600");
        // Once the subway is bought, an upward drag moves the under-street below 0.
        Assert.True(subway.localPosition.y < 0f);
        Street.AddToPigeonWallet(155);
        Street.AddToGoldPigeonWallet(15);
        Item[] placed = Street.ItemManager.ActiveItemArray;
        Play("tap StoreButton", "wait 1", "tap SortButton", "tap Sort3", "tap StoreRight", "tap BuyItem3", "wait 1", "tap StoreButton", "wait 1",
            "tap SortButton", "tap Sort1", "tap BuyItem2", "tap BuyAndPlace", "wait 1", "drag 700 600 700 2000", "tap Sign16", "wait 1",
            "tap Provision0", "tap RefitBack", "wait 1", "drag 700 2400 700 100", "drag 700 2400 700 100", "drag 400 1000 1200 1000",
            "tap Sign8", "wait 1", "tap Provision0", "tap RefitBack");
        // The two buildings bought, Hot Dog Stand and Record Shop, replace those in slots 8 and 16
        // and are stocked, and The Stand is no longer active.
        Assert.Equal(("Hot Dog Stand", "Hot Dogs", "Record Shop", "Vinyl Records"),
            (placed[8].ItemName, placed[8].ActiveProvision.Name, placed[16].ItemName, placed[16].ActiveProvision.Name));
        Assert.False(Street.ItemManager.GetItemByName("The Stand").IsActive);
        // The purchases and refits spend the added 155 regular and 15 gold exactly.
        Assert.Equal((0, 0), (Stats.Regular_Wealth, Stats.Gold_wealth));
    }
}
