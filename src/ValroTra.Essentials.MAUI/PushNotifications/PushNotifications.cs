/*
 * Declares the push notification types; only INotificationActionService has a member,
 * TriggerAction, which takes an action as a string.
 */
namespace ValroTra.Essentials.MAUI.PushNotifications;

public class NotificationHubOptions
{
}

public interface IDeviceInstallationService
{
}

public class DeviceInstallationService : IDeviceInstallationService
{
}

public interface INotificationService
{
}

public class NotificationHubService : INotificationService
{
}

public interface INotificationRegistrationService
{
}

public class NotificationRegistrationService : INotificationRegistrationService
{
}

public interface INotificationActionService
{
    void TriggerAction(string action);
}
