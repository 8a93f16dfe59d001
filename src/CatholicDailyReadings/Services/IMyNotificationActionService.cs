/*
 * Extends the library's action service, whose TriggerAction takes a string, with an event carrying
 * a PushNotificationAction.
 */
using CatholicDailyReadings.Models;
using ValroTra.Essentials.MAUI.PushNotifications;

namespace CatholicDailyReadings.Services;

public interface IMyNotificationActionService : INotificationActionService
{
    event EventHandler<PushNotificationAction> ActionTriggered;
}
