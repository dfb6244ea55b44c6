/*
 * Each test skips the tutorial, drives the game through scripted Play commands (taps, waits, key
 * presses, pause), then asserts on the game state read through Stats, Street and
 * NotificationManager. Two tests first fill the truck with the same sign, provision and back taps.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine.UI;
using Xunit;

public class TimeTests : GameTest
{
    [Fact]
    public void PassingTurnsBringsStreetFoodLoversToTheFilledTruckAndTheyLeavePigeons()
    {
        SkipTutorial();
        // The Alpha0 key press after filling the truck is expected to leave the turn count at
        // exactly 240.
        Play("tap Sign0", "wait 1", "tap Provision0", "tap RefitBack", "key Alpha0");
        Assert.Equal(240, Stats.TurnCount);
        Assert.NotEmpty(Street.VisitLogList);
        Assert.All(Street.VisitLogList, v => Assert.Equal(("Treat Truck", "_Cookie"), (v.ObjName, v.ObjAssetName)));
        // Subset requires all five names to appear among visitors, while other visitors are
        // allowed too.
        Assert.Subset(new[] { "Winston", "Biscuit", "Postie", "Cabbie", "Rex" }.ToHashSet(), Street.VisitLogList.Select(v => v.PersonName).ToHashSet());
        // First throws when a logged name has no matching person, so every logged visitor must
        // also exist on the street.
        Assert.All(Street.VisitLogList, v => Assert.True(Street.GetPersonList().First(p => p.Name == v.PersonName).GetVisitCount() > 0));
        Assert.True(Street.PigeonsActive());
    }

    [Fact]
    public void OnTheCheatClockNightTurnsTheStreetAndTruckToTheirNightSprites()
    {
        SkipTutorial();
        Street.ToggleTimeMethod();
        // The images are captured once, and the later checks read their current sprites, so each
        // time step must swap sprites on these same components.
        Image truck = ((StreetSlotElement)Street.Elements[0]).SlotImage;
        Image street = Street.StreetSegments[0].GetComponent<Image>();
        Play("key Alpha9");
        Assert.Equal((DayTime.DAY, "BuildingArt_TreatTruck", "StreetSeg0Day"), (Stats.Time, truck.sprite.name, street.sprite.name));
        Play("key Alpha9");
        Assert.Equal((DayTime.NIGHT, "BuildingArt_TreatTruckN", "StreetSeg0Night"), (Stats.Time, truck.sprite.name, street.sprite.name));
        Play("key Alpha9");
        Assert.Equal((DayTime.DAWN, "BuildingArt_TreatTruck", "StreetSeg0Transition"), (Stats.Time, truck.sprite.name, street.sprite.name));
    }

    [Fact]
    public void PausingWithAFilledTruckSchedulesItsRunOutNotifications()
    {
        SkipTutorial();
        Play("tap Sign0", "wait 1", "tap Provision0", "tap RefitBack");
        // Clearing first means only notifications scheduled by the pause are compared.
        NotificationManager.CancelAll();
        Play("pause");
        // The sequence is compared in order, so the 115-minute notice must come before the
        // 60-minute one.
        Assert.Equal(new[] { ("Dog Biscuits is about to run out!", 115.0), ("Dog Biscuits is half gone!", 60.0) },
            NotificationManager.Scheduled.Select(n => (n.Title, n.Delay.TotalMinutes)));
        Assert.All(NotificationManager.Scheduled, n => Assert.Equal("Open Central Bark and refill at the Treat Truck.", n.Message));
    }
}
