/*
 * Tests run scripted Play commands and check tutorial progress, HUD button positions and open
 * views. The tutorial test records Stats.TutorialSteps after each command, and the HUD test
 * compares OpenViews output and PlayerPrefs. A shared helper snapshots button positions twice to
 * confirm the HUD has stopped moving.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : VisitorTest
{
    [Fact]
    public void PlayerTakesTheTutorialFromStepZeroToCompleted()
    {
        string[] commands = { "wait 2", "tap StoreButton", "tap CentrePanel", "tap Sign0", "wait 1", "tap Provision0", "tap RefitBack",
            "wait 1", "tap CentrePanel", "wait 1", "tap StoreButton", "wait 1", "tap BuyItem0", "tap Slot2", "tap CentrePanel",
            "tap Pigeon(Clone)", "tap PIGEON", "tap PIGEON", "pause", "resume", "tap CameraButton", "tap _Winston", "tap Shutter", "wait 1",
            "tap CollectionButton", "wait 1", "tap CancelButton", "wait 1", "tap CentrePanel", "wait 1", "tap JournalButton", "tap MailBack",
            "tap CentrePanel" };
        // Select is lazy, so ToArray forces each command to run in order and pairs it with the
        // step read right after it.
        int[] steps = commands.Select(command =>
        {
            Play(command);
            return Stats.TutorialSteps;
        }).ToArray();
        // At least one StoreButton tap is refused and logged while its tutorial step has not been
        // reached.
        Assert.Contains("Can't tap StoreButton", Log.ToString());
        // There is one value per command, 33 in all; for example, the third command (tap
        // CentrePanel) raises 0 to 1, and tap Slot2 then tap CentrePanel raise 2 to 3 to 4.
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 3, 4, 4, 4, 5, 6, 6, 7, 7, 7, 7, 7, 7, 7, 8, 8, 8, 9, 10, 11 }, steps);
        Assert.True(Stats.TutorialCompleted);
        Assert.Equal((100, 10), (Stats.Regular_Wealth, Stats.Gold_wealth));
        // The first person must have been visited exactly once over the whole tutorial.
        Assert.Equal(1, Street.GetPersonList()[0].GetVisitCount());
    }

    [Fact]
    public void HudButtonsOpenTheirViewsAndCancelClosesThem()
    {
        Play("wait 2");
        Assert.All(UIPanelView.Instance.UIList, button => Assert.True(button.InStart));
        // Tapping the tab must move every button out of its start position; this is checked before
        // the tutorial is skipped.
        Play("tap UITab");
        Assert.DoesNotContain(UIPanelView.Instance.UIList, button => button.InStart);
        SkipTutorial();
        Play("tap StoreButton", "wait 1", "tap StoreButton");
        // EndsWith checks only the most recently opened views, so earlier entries in the string do
        // not matter.
        Assert.EndsWith("UIView, StoreView", OpenViews());
        Assert.True(UIPanelView.Instance.UIList[2].InStart);
        Play("tap CancelButton", "wait 1");
        Assert.EndsWith("UIView", OpenViews());
        Assert.DoesNotContain(UIPanelView.Instance.UIList, button => button.InStart);
        Play("tap CollectionButton", "wait 2");
        Assert.EndsWith("UIView, CollectionView", OpenViews());
        Play("tap CancelButton", "wait 2", "tap SettingsButton");
        Assert.EndsWith("UIView, SettingsView, AchievementsView", OpenViews());
        // Opening settings must not write this preference key.
        Assert.False(PlayerPrefs.HasKey("SettingsButtonState"));
        Play("wait 1", "tap UITab", "wait 1", "tap UITab", "wait 1");
        AssertHudAtRest();
        Play("tap CancelButton", "wait 1");
        Assert.EndsWith("UIView", OpenViews());
        AssertHudAtRest();
    }

    [Fact]
    public void ClickedButtonShrinksThenGrowsBack()
    {
        SkipTutorial();
        // The short wait lets the added component run before the tap.
        UIClick click = GameObject.Find("StoreButton").AddComponent<UIClick>();
        Play("wait 0.1");
        float pressed = 0;
        // The listener records the x scale at the moment of the click, which should equal the
        // pressed target.
        click.GetComponent<Button>().onClick.AddListener(() => pressed = click.transform.localScale.x);
        Play("tap StoreButton", "wait 0.5");
        Assert.Equal((click.to.x, click.from.x), (pressed, click.transform.localScale.x));
    }

    private static void AssertHudAtRest()
    {
        string Positions() => string.Join(" ", UIPanelView.Instance.UIList.Select(button => (button.transform.position.x, button.transform.position.y)));
        string positions = Positions();
        // Snapshots are taken half a second apart, so any button still moving changes the string
        // and fails the equality.
        Program.Play("wait 0.5");
        Assert.Equal(positions, Positions());
    }
}
