/*
 * Builds the speak, stop and share toolbar items for reading pages. Each item is bound to a
 * command the caller supplies and gets a localized label and a bundled icon.
 */
using CatholicDailyReadings.Library.Resources;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;

namespace CatholicDailyReadings.Helpers;

class ToolbarHelper
{
    /// <summary>
    /// Each call creates new items and a new list, in the order speak, stop, share. The icon file
    /// names must exist among the app's image resources.
    /// </summary>
    internal static IList<ToolbarItem> GetSpeakAndShareToolbar(
        IAsyncRelayCommand speakCommand,
        IRelayCommand stopSpeakingCommand,
        IAsyncRelayCommand shareCommand)
    {
        var toolbar = new List<ToolbarItem>();

        var speakAction = new ToolbarItem
        {
            Command = speakCommand,
            Text = AppResources.ButtonSpeakText,
            IconImageSource = new FileImageSource { File = "speak.png" }
        };
        toolbar.Add(speakAction);

        var stopSpeakingAction = new ToolbarItem
        {
            Command = stopSpeakingCommand,
            Text = AppResources.ButtonStopText,
            IconImageSource = new FileImageSource { File = "stop.png" }
        };
        toolbar.Add(stopSpeakingAction);

        var shareAction = new ToolbarItem
        {
            Command = shareCommand,
            Text = AppResources.ButtonShareText,
            IconImageSource = new FileImageSource { File = "share.png" }
        };
        toolbar.Add(shareAction);

        return toolbar;
    }
}
