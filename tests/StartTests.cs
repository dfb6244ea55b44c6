/*
 * Plays a new game from the Loading scene. It checks the splash animation, the views opened with
 * the tutorial, the three starting buildings in slots 0, 8 and 16, and that every notification
 * bubble starts disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewGameShowsTheLoadingScreenThenOpensTheStreetWithItsBuildingsAndTheTutorial()
    {
        SceneManager.LoadScene("Loading");
        Play("wait 0.5");
        // The splash pigeon must have been animated within the first half second.
        Assert.NotEmpty(GameObject.Find("SplashPigeon").GetComponent<Animator>().Triggers);
        Play("wait 1", "show");
        Assert.Contains("Open views: BackgroundView, StreetView, PigeonStreetView, UIView, Tutorial", Log.ToString());
        Item[] placed = Street.ItemManager.ActiveItemArray;
        // New games place their buildings in slots 0, 8 and 16 of the active item array.
        Assert.Equal(new[] { "Treat Truck", "The Stand", "Subway Stand" }, new[] { placed[0].ItemName, placed[8].ItemName, placed[16].ItemName });
        Assert.False(Stats.TutorialCompleted);
        UIPanelView hud = UIPanelView.Instance;
        Assert.DoesNotContain(new[] { hud.CollectionNotificationBubble, hud.SettingsNotificationBubble, hud.DailyQuestNotificationBubble,
            hud.LifetimeQuestNotificationBubble, AchievementsView.Instance.DailyQuestNotificationBubble,
            AchievementsView.Instance.LifetimeQuestNotificationBubble }, bubble => bubble.enabled);
    }
}
