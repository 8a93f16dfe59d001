/*
 * Maps push-notification action strings to PushNotificationAction values and raises
 * ActionTriggered for subscribers.
 */
using CatholicDailyReadings.Models;
using ValroTra.Essentials.MAUI.PushNotifications;

namespace CatholicDailyReadings.Services;

public class MyNotificationActionService : IMyNotificationActionService
{
    /// <summary>
    /// Starts with an empty handler, so the event always has at least one subscriber.
    /// </summary>
    public event EventHandler<PushNotificationAction> ActionTriggered = (_, _) => { };

    private readonly Dictionary<string, PushNotificationAction> _actionMappings = new()
    {
        { "action_a", PushNotificationAction.ActionA },
        { "action_b", PushNotificationAction.ActionB }
    };

    /// <summary>
    /// Unknown strings are ignored. Every handler runs even if an earlier one throws. Their
    /// exceptions, wrapped in TargetInvocationException by DynamicInvoke, are thrown together as
    /// one AggregateException after the last handler.
    /// </summary>
    public void TriggerAction(string action)
    {
        if (!_actionMappings.TryGetValue(action, out PushNotificationAction actionToTrigger))
        {
            return;
        }

        var exceptions = new List<Exception>();

        foreach (var handler in ActionTriggered?.GetInvocationList() ?? Array.Empty<Delegate>())
        {
            try
            {
                handler.DynamicInvoke(this, actionToTrigger);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
        }

        if (exceptions.Any())
        {
            throw new AggregateException(exceptions);
        }
    }
}
