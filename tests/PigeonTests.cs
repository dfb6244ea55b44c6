/*
 * Tests the pigeon wallets and the flock kept by PigeonStreetView. They cover tapping pigeons, the
 * caps on each wallet, and what happens when pigeons are added to a flock with no free place.
 */
using System.Collections.Generic;
using System.Linq;
using dranevel.UI;
using UnityEngine;
using Xunit;

public class PigeonTests : GameTest
{
    private static List<PigeonFile> Pigeons =>
        UIViewController.Instance.GetUIView("PigeonStreetView").GetComponent<PigeonStreetView>().GetPigeonSave();

    [Fact]
    public void TappingPigeonsFillsTheWalletsAndScaresTheRestOfTheFlock()
    {
        SkipTutorial();
        Street.AddPigeons(12, 3, true);
        Street.AddPigeons(12, 3, true);
        Street.AddPigeons(2, 7, false);
        Play("tap Pigeon(Clone)", "tap GoldPigeon(Clone)", "show StreetView");
        // One regular tap credits 12 and one gold tap credits 2, although two regular pigeons of
        // 12 were added.
        Assert.Equal((12, 2), (Stats.Regular_Wealth, Stats.Gold_wealth));
        Assert.Contains("PIGEON <Pigeon> [button]", Log.ToString());
    }

    [Theory]
    [InlineData(true, 9990, 10, 9999)]
    [InlineData(false, 990, 10, 999)]
    public void WalletsStopAtTheirCaps(bool regular, int start, int added, int expected)
    {
        if (regular)
        {
            Stats.Regular_Wealth = start;
            // Each case starts 10 below the cap and adds 10, so the wallet ends at 9999 for
            // regular and 999 for gold.
            Street.AddToPigeonWallet(added);
        }
        else
        {
            Stats.Gold_wealth = start;
            Street.AddToGoldPigeonWallet(added);
        }
        Assert.Equal(expected, regular ? Stats.Regular_Wealth : Stats.Gold_wealth);
    }

    [Fact]
    public void PigeonsOnAFullSlotJoinTheirKindOrPushOneOut()
    {
        for (int i = 0; i < 4; i++)
        {
            Street.AddPigeons(5, 3, true);
        }
        // Four additions of 5 leave only three pigeons, because the fourth merged into one of
        // them, giving 5, 5 and 10.
        Assert.Equal(new[] { 5, 5, 10 }, Pigeons.Select(p => p.PigeonValue).OrderBy(v => v));
        Street.AddPigeons(1, 3, false);
        Assert.Equal(3, Pigeons.Count);
        Assert.Equal(1, Pigeons.Single(p => p.PigType == Pigeon.PigeonType.GOLD).PigeonValue);
        // Adding a gold pigeon keeps three pigeons and pushes a regular one out. The total of 20
        // from four 5s is conserved only if the pushed-out value reached the wallet.
        Assert.Equal(20, Stats.Regular_Wealth + Pigeons.Where(p => p.PigType == Pigeon.PigeonType.REGULAR).Sum(p => p.PigeonValue));
    }
}
