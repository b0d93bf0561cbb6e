/*
 * Declares a notification service that schedules a titled message after a delay in minutes,
 * returns an int for it, and raises NotificationReceived.
 */
using System;
namespace xpulsar.DependencyServices
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;

        void Initialize();
        int ScheduleNotification(string title, string message, int delayInMinutes);
    }
}
