/*
 * Tests the achievement (quest) system through the VisitorTest base. Each test calls SkipTutorial,
 * then drives taps, drags, slides and waits through Play, or raises events directly on
 * AchievementsView.Instance. It then reads a quest's status string through Quest: a progress count
 * such as "9/10", "CLAIM" once the goal is reached, or "DONE" after claiming. Several tests call
 * Restart between steps and assert that quest state, wealth, volumes and the daily-quest date come
 * back unchanged, so they check saving as well as play.
 */
using System;
using System.Globalization;
using System.Linq;
using dranevel.UI;
using UnityEngine;
using Xunit;

public class AchievementTests : VisitorTest
{
    [Fact]
    public void FoundPhoneQuestIsClaimedForItsRewardAndStaysDone()
    {
        SkipTutorial();
        Play("tap Phone");
        Assert.Equal("CLAIM", Quest("RINGing in the Rain"));
        Play("tap QuestsTypeButton");
        UIList quests = AchievementsView.Instance.GeneralAchievementUIList;
        // The daily list must hold 3 rows and the general list 64, counted by the length of
        // RowHeights for each list.
        Assert.Equal((3, 64), (RowHeights(AchievementsView.Instance.DailyAchievementUIList).Length, RowHeights(quests).Length));
        // Walks the general list's children in order and keeps only the rows whose
        // AchievementElement has an interactable claim button, that is, quests ready to claim; the
        // null check skips children that lack the component.
        AchievementElement[] finished = Enumerable.Range(0, quests.transform.childCount).Select(i => quests.transform.GetChild(i).GetComponent<AchievementElement>())
            .Where(quest => quest != null && quest.ClaimButton.interactable).ToArray();
        Assert.NotEmpty(finished);
        // The world y of each claimable row must fall between 0 and the screen height, which the
        // stub fixes at 2560.
        Assert.All(finished, quest => Assert.InRange(quest.transform.position.y, 0, Screen.height));
        Play("tap Claim");
        // Claiming the found-phone quest must leave Regular_Wealth at 50, and after Restart both
        // that 50 and the quest's DONE state must remain.
        Assert.Equal(50, Stats.Regular_Wealth);
        Restart();
        Assert.Equal(("DONE", 50), (Quest("RINGing in the Rain"), Stats.Regular_Wealth));
    }

    [Fact]
    public void VolumeSlidersSetBothAudioSourcesAndAreSaved()
    {
        SkipTutorial();
        Play("tap SettingsButton", "tap SettingsToggle");
        // The two settings taps must leave SettingsView and VolumeControlView as the last open
        // views, in that order.
        Assert.EndsWith("SettingsView, VolumeControlView", OpenViews());
        Play("slide SFXSlider 0.25", "slide SoundSlider 0.5", "tap CancelButton");
        AudioSource[] sources = AudioManager.Instance.GetComponents<AudioSource>();
        // The first AudioSource takes the SFX slider's 0.25 and the second takes the sound
        // slider's 0.5; both values must survive Restart and also appear as SavedAudioSettings x
        // and y.
        Assert.Equal((0.25f, 0.5f), (sources[0].volume, sources[1].volume));
        Restart();
        sources = AudioManager.Instance.GetComponents<AudioSource>();
        Assert.Equal((0.25f, 0.5f), (sources[0].volume, sources[1].volume));
        Assert.Equal((0.25f, 0.5f), (Stats.SavedAudioSettings.x, Stats.SavedAudioSettings.y));
    }

    [Theory]
    [InlineData("Train", "The Express Route")]
    [InlineData("SubwayLight", "It's Lit Fam")]
    public void BackgroundTapRaisesItsSecretQuest(string thing, string quest)
    {
        SkipTutorial();
        Stats.SubwayAccess = true;
        // The first tap, followed by two drags from (700, 200) to (700, 2400), must leave the
        // secret quest showing 0/1; only the second tap on the same thing brings it to CLAIM.
        Play("tap " + thing, "drag 700 200 700 2400", "drag 700 200 700 2400");
        Assert.Equal("0/1", Quest(quest));
        Play("tap " + thing);
        Assert.Equal("CLAIM", Quest(quest));
    }

    [Theory]
    [InlineData(480, 1, "0/1", "0/1")]
    [InlineData(480, 2, "CLAIM", "0/1")]
    [InlineData(960, 2, "0/1", "CLAIM")]
    public void DoorKnockedTwiceCreaksByDayAndSpooksAtNight(int turn, int knocks, string day, string night)
    {
        SkipTutorial();
        // With real time off, the turn count alone decides the time of day: in these cases turn
        // 480 behaves as day and turn 960 as night.
        Stats.IsRealTime = false;
        Stats.TurnCount = turn;
        // One knock at turn 480 leaves both door quests at 0/1, two knocks at turn 480 complete
        // only Get the Door, and two knocks at turn 960 complete only No Soliciting.
        Play(Enumerable.Repeat("tap Door", knocks).ToArray());
        Assert.Equal((day, night), (Quest("Get the Door"), Quest("No Soliciting")));
    }

    [Fact]
    public void QuestCountsToItsGoalAndCompletesOnce()
    {
        SkipTutorial();
        // Nine letter events bring You've Got Mail to 9/10; the tenth completes it and shows the
        // quest's name in capitals on the earned panel.
        for (int i = 0; i < 9; i++)
        {
            AchievementsView.Instance.AchievementEvent(AchievementType.LETTER_OPENED);
        }
        Assert.Equal("9/10", Quest("You've Got Mail"));
        AchievementsView.Instance.AchievementEvent(AchievementType.LETTER_OPENED);
        Assert.Equal("YOU'VE GOT MAIL", AchievementsView.Instance.EarnedPanel.PanelText.text);
        // After three seconds, an eleventh event must not reopen the earned panel, so a completed
        // quest is announced once, while Penpals keeps counting every event and reaches 11/100.
        Play("wait 3");
        AchievementsView.Instance.AchievementEvent(AchievementType.LETTER_OPENED);
        Assert.False(AchievementsView.Instance.EarnedPanel.PanelFrame.gameObject.activeSelf);
        Assert.Equal(("CLAIM", "11/100"), (Quest("You've Got Mail"), Quest("Penpals")));
    }

    [Theory]
    [InlineData(AchievementType.PIGEON_EARNED, 100, true, "Birds in the Hand", "200/1000")]
    [InlineData(AchievementType.PICTURE_COUNT, 5, false, "A Cozy Collection", "5/10")]
    public void ValueEventsAddUpOrSetTheCount(AchievementType type, int value, bool compounded, string quest, string count)
    {
        SkipTutorial();
        // Each case raises the same event twice: compounded PIGEON_EARNED adds 100 each time,
        // giving 200/1000, while uncompounded PICTURE_COUNT sets the count to 5 both times,
        // leaving 5/10.
        AchievementsView.Instance.AchievementEvent(type, value, compounded);
        AchievementsView.Instance.AchievementEvent(type, value, compounded);
        Assert.Equal(count, Quest(quest));
    }

    [Theory]
    [InlineData(-15, true)]
    [InlineData(15, false)]
    public void DailiesAreThreeDistinctPicksRenewedADayAfterTheirPick(int hoursLeft, bool renewed)
    {
        // Runs before SkipTutorial: the first draw must give three distinct achievement names and
        // store a renewal date one day ahead, checked to within a minute.
        Assert.Equal(3, AchievementsView.Instance.SaveDailyAchievements().Select(daily => daily.AchievementName).Distinct().Count());
        Assert.Equal(DateTime.UtcNow.AddDays(1), NextDailies(), TimeSpan.FromMinutes(1));
        // Raising every achievement type once gives progress to whichever dailies are kept, so
        // after Restart a count of zero on all of them shows they were drawn anew.
        foreach (AchievementType type in Enum.GetValues<AchievementType>())
        {
            AchievementsView.Instance.AchievementEvent(type);
        }
        SkipTutorial();
        DateTime expiry = DateTime.UtcNow.AddHours(hoursLeft);
        // Replaces the stored date: 15 hours in the past must trigger a new draw dated a day from
        // now, while 15 hours ahead must be kept unchanged.
        PlayerPrefs.SetString(AchievementsView.GenerationDateString, expiry.ToString(CultureInfo.InvariantCulture));
        Restart();
        Assert.Equal(renewed ? DateTime.UtcNow.AddDays(1) : expiry, NextDailies(), TimeSpan.FromMinutes(1));
        Assert.Equal(3, AchievementsView.Instance.SaveDailyAchievements().Select(daily => daily.AchievementName).Distinct().Count());
        Assert.Equal(renewed, AchievementsView.Instance.SaveDailyAchievements().All(daily => daily.AchievementCount == 0));
    }

    [Fact]
    public void DailiesAreDrawnWhenNoneWereSavedBeforeTheirDate()
    {
        SkipTutorial();
        // Empties the saved daily data; after Restart, three dailies must still exist.
        PlayerPrefs.SetString("DAILY_ACHIEVEMENT_DATA", "");
        Restart();
        Assert.Equal(3, AchievementsView.Instance.SaveDailyAchievements().Count);
    }

    private static DateTime NextDailies()
    {
        // Parses with the invariant culture, the same culture the test uses to write the date.
        return DateTime.Parse(PlayerPrefs.GetString(AchievementsView.GenerationDateString), CultureInfo.InvariantCulture);
    }
}
