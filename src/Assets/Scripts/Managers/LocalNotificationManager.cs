using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager Instance = null;

    void Awake()
    {
        //check for instance 
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // This removes only the duplicate component; its GameObject stays alive.
            Destroy(this);
        }
    }

    /// <summary>
    /// Creates notifications based on when the provision will run out, and it's totoal time alotted
    /// </summary>
    /// <param name="truckName">name of truck</param>
    /// <param name="itemName"> item being used</param>
    /// <param name="minutesLeft">minutes left for supply</param>
    /// <param name="totalMinutes"> total minutes suupply has</param>
    public void CreateProvisionNotification(string truckName, string itemName, float minutesLeft, float totalMinutes)
    {


        //cannels all exisitng notifications
        NotificationManager.CancelAll();

        //initialize alert srins
        string title = string.Empty;
        string message = "Open Central Bark and refill at the " + truckName + ".";

        //checks wheather alert should be set off
        if (minutesLeft > 5)
        {
            title = itemName + " is about to run out!";

            // Fires five minutes before the supply runs out: 30 minutes left schedules it 25
            // minutes from now. With 5 or fewer minutes left, no warning is sent.
            FireNotification(title, message, minutesLeft - 5);
        }

        //checks whether more than half of the total time is left
        var ratio = minutesLeft / totalMinutes;
        if (ratio > 0.5)
        {
            title = itemName + " is half gone!";

            // Fires when half the supply remains: 40 minutes left of 60 gives a delay of 40 - 30 =
            // 10 minutes. The delay is positive because more than half is left.
            FireNotification(title, message, minutesLeft - (totalMinutes / 2));

        }
    }

    /// <summary>
    /// Builds the notification
    /// </summary>
    /// <param name="title">Title</param>
    /// <param name="message">Message</param>
    /// <param name="minutesLeft">How long to alert in</param>
    private void FireNotification(string title, string message, float minutesLeft)
    {
        // The value is a delay from now, not an absolute time.
        NotificationManager.Send(TimeSpan.FromMinutes(minutesLeft), title, message, new Color(1, 0.3f, 0.15f), NotificationIcon.Bell);
    }
}
