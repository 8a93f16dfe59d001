/*
 * The two push notification actions, ActionA and ActionB.
 */
namespace CatholicDailyReadings.Models;

public enum PushNotificationAction
{
    ActionA,
    ActionB
}
