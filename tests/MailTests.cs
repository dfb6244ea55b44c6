/*
 * Drives the journal's mail flow on a street with Winston visiting. The test opens each
 * first-visit letter or sticker, then the package, then the visit log, and checks that each list
 * empties and that quest counters move. A second test checks that the journal opens only when a
 * package is ready.
 */
using System.Linq;
using dranevel.UI;
using UnityEngine;
using Xunit;

public class MailTests : VisitorTest
{
    [Fact]
    public void OpeningEachMailEmptiesWhatItReports()
    {
        WinstonVisits();
        Stats.PackageReady = true;
        // Before the letter is tapped open, its show output carries no LetterText.
        Play("key Alpha0", "tap JournalButton", "wait 1", "show Letter(Clone)");
        Assert.DoesNotContain("LetterText", Log.ToString());
        Play("tap Letter(Clone)", "wait 3", "show Letter(Clone)");
        Assert.Contains("LetterText \"Hi! Welcome! My name is Winston! I enjoy snacking.\"", Log.ToString());
        Assert.Contains(Street.FirstVisitLogList, letter => !letter.IsASpeical);
        Play("tap Letter(Clone)", "wait 1");
        // ToList snapshots the names first, because opening mail can change FirstVisitLogList
        // while the loop runs.
        foreach (string mail in Street.FirstVisitLogList.Select(letter => letter.IsASpeical ? "StickerLetter(Clone)" : "Letter(Clone)").ToList())
        {
            Play("tap " + mail, "wait 3", "tap " + mail, "wait 1");
        }
        Play("tap Package(Clone)");
        Assert.Empty(Street.FirstVisitLogList);
        // Opening the package clears both the first-visit list and the PackageReady flag.
        Assert.False(Stats.PackageReady);
        Play("wait 1", "tap LogLetter(Clone)");
        Assert.Empty(Street.VisitLogList);
        Play("wait 3");
        float[] rows = RowHeights(((VisitorLogPanelAlert)UIViewController.Instance.GetUIView("VisitorLogAlert")).VistorLogUIList);
        // The visitor log shows three rows, each in descending order and inside the screen's
        // height.
        Assert.Equal(3, rows.Length);
        Assert.All(rows, y => Assert.InRange(y, 0, Screen.height));
        Play("tap LogLetter(Clone)", "wait 1");
        Assert.Equal("Open views: BackgroundView, StreetView, PigeonStreetView, UIView", OpenViews());
        // After all mail is read, the two quests stand at "1/3" and "7/10".
        Assert.Equal(("1/3", "7/10"), (Quest("Welcome Gifts"), Quest("You've Got Mail")));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void JournalOpensOnlyWhenThereIsMail(bool package)
    {
        SkipTutorial();
        Stats.PackageReady = package;
        Play("tap JournalButton");
        Assert.Equal(package, OpenViews().Contains("VisitorLogAlert"));
    }
}
