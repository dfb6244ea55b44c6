/*
 * Checks the rules that decide dog visits: time-of-day windows, how needs and wants score, a
 * special visitor's animation, full streets, and spent items and provisions. Each test reaches its
 * state through cheat keys and taps, then asserts on Person methods or the street's lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// First throws if no dog has that name.
    /// </summary>
    private static Person Dog(string name) => Street.GetPersonList().First(p => p.Name == name);

    [Theory]
    [InlineData("Winston", DayTime.MIDNIGHT, true)]
    [InlineData("Spike", DayTime.DAY, false)]
    [InlineData("Spike", DayTime.DUSK, true)]
    public void DogsComeOnlyAtTheirTimesOfDay(string name, DayTime time, bool comes)
    {
        Assert.Equal(comes, Dog(name).CheckForTime(time));
    }

    [Fact]
    public void EveryNeedMustBeMetAndEachWantAddsAQuarter()
    {
        SkipTutorial();
        // With nothing stocked, both dogs score 0.
        Assert.Equal((0f, 0f), (Dog("Winston").AreNeedsMet(), Dog("Biscuit").AreNeedsMet()));
        Play("tap Sign0", "wait 1", "tap Provision0", "tap RefitBack", "wait 1");
        // The Treat Truck's free provision meets every need of Winston and Biscuit but not of
        // Kenji.
        Assert.Equal((1f, 1f, 0f), (Dog("Winston").AreNeedsMet(), Dog("Biscuit").AreNeedsMet(), Dog("Kenji").AreNeedsMet()));
        Stats.ParkAccess = true;
        // Park access is granted, the street is dragged to the park, and building 8 is stocked.
        // That meets one of Winston's wants and raises his score from 1 to 1.25.
        Play("key B", "drag 100 1000 1540 1000", "tap Sign8", "wait 1", "tap Provision2", "tap RefitBack");
        Assert.Equal(1.25f, Dog("Winston").AreNeedsMet());
        Dog("Winston").InterestNeeds = "Street Food/10/Toy/5";
        // InitPerson is rerun after the needs string is replaced. The score and the saved
        // attraction stay as before.
        Dog("Winston").InitPerson(0);
        Assert.Equal((1.25f, "Treat Truck"), (Dog("Winston").AreNeedsMet(), Dog("Winston").SavedAttraction.ObjName));
    }

    [Fact]
    public void ASpecialVisitorHidesItsObjectAndPlaysItsSpecialOut()
    {
        SkipTutorial();
        Street.ToggleTimeMethod();
        Play("key Alpha9", "key Alpha9");
        Play(Enumerable.Repeat("key V", 4).ToArray());
        Play("tap StoreButton", "wait 1", "tap SortButton", "tap Sort3", "tap BuyItem1", "tap Slot3", "wait 1", "tap Sign0", "wait 1",
            "tap Provision0", "tap RefitBack", "key E", "key E");
        Animator spike = GameObject.Find("_PunkDog").GetComponent<Animator>();
        // A clear slot colour means the special visitor's object in slot 3 is hidden.
        Assert.Equal(Color.clear, ((StreetSlotElement)Street.Elements[3]).SlotImage.color);
        for (int k = 0; k < 20; k++)
        {
            int seen = spike.Triggers.Count;
            Play("wait 0.5");
            // Each half-second wait may add at most one trigger to the special dog's animator.
            Assert.InRange(spike.Triggers.Count - seen, 0, 1);
        }
        // Over the ten simulated seconds, "Special" must fire more than twice.
        Assert.True(spike.Triggers.Count(t => t == "Special") > 2);
    }

    [Fact]
    public void AVisitorWithNoFreeSpotLeavesNoVisit()
    {
        SkipTutorial();
        Play("tap Sign0", "wait 1", "tap Provision0", "tap RefitBack");
        for (int k = 0; k < 4; k++)
        {
            Street.TutorialUpdateScene();
        }
        // Four visit updates produce only three logged visits, since the fourth visitor finds no
        // free spot.
        Assert.Equal(3, Street.VisitLogList.Count);
    }

    [Fact]
    public void AUsedUpConsumableFreesItsSlot()
    {
        SkipTutorial();
        // The two V presses fill the wallet through cheat mode, then the first store item is
        // placed in slot 5.
        Play("key V", "key V", "tap StoreButton", "wait 1", "tap BuyItem0", "tap Slot5");
        Item bagel = Street.ItemManager.GetItemByName("Bagel");
        Assert.Same(bagel, Street.ItemManager.ActiveItemArray[5]);
        Play("key Alpha0");
        Assert.Null(Street.ItemManager.ActiveItemArray[5]);
        Assert.False(bagel.IsActive);
        // The freed slot goes back to the small plot art, and no attraction remains.
        Assert.Equal("ItemArt_PlotSmall", ((StreetSlotElement)Street.Elements[5]).SlotImage.sprite.name);
        Assert.Empty(Street.StreetAttractionsList);
    }

    [Fact]
    public void AnEmptiedProvisionTakesItsVisitorsAway()
    {
        SkipTutorial();
        Play("tap Sign0", "wait 1", "tap Provision0", "tap RefitBack", "key Alpha0");
        int visits = Street.VisitLogList.Count;
        // After the Alpha0 key passes turns, the truck's provision health has dropped to zero or
        // below.
        Assert.True(Street.ItemManager.ActiveItemArray[0].ActiveProvision.GetHealth() <= 0);
        Assert.Empty(Street.StreetAttractionsList);
        Play("key Alpha0");
        // Passing more turns with the provision spent adds no new visits.
        Assert.Equal(visits, Street.VisitLogList.Count);
    }
}
