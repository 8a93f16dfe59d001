/*
 * Helpers that send the user to a store and share the app. OpenPublisherListing chooses a store
 * URI from the runtime platform and passes it to the system launcher. ShareApp asks
 * GetStoreAppListingText for the localized share message followed by links for each store, then
 * opens the platform share sheet with that text.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;

namespace CatholicDailyReadings.Helpers
{
    public class StoreHelper
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it, and it returns to them before
        /// the launch finishes.
        /// </summary>
        public static async void OpenPublisherListing()
        {
            // Any platform other than these three matches no case, so nothing is opened.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/developer?id=Sample+Publisher+Co."));
                    break;
                case Device.iOS:
                    await Launcher.OpenAsync(new Uri("itms-apps://itunes.apple.com/developer/id1068006839"));
                    break;
                case Device.UWP:
                    await Launcher.OpenAsync(new Uri("ms-windows-store://publisher/?name=Sample Publisher"));
                    break;
            }
        }

        public static string GetStoreAppListingText()
        {
            // The message comes first. Each store then gets a label line and its link, with blank
            // lines between them made from pairs of Environment.NewLine.
            return CatholicDailyReadings.Library.Resources.AppResources.ShareAppMessage + " " +
                Environment.NewLine + Environment.NewLine +
                "Apple iOS: " + Environment.NewLine +
                "https://apps.apple.com/ca/app/catholic-daily-readings/id1096958803 " + Environment.NewLine + Environment.NewLine +

                "Android: " + Environment.NewLine +
                "https://play.google.com/store/apps/details?id=co.valdetix.catholicdailyreadings " + Environment.NewLine + Environment.NewLine +

                "Windows: " + Environment.NewLine +
                "https://www.microsoft.com/p/catholic-daily-readings/9wzdncrfj72r";
        }

        public static async Task ShareApp()
        {
            // The same localized message serves as the share sheet title and as the first line of
            // the shared text.
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = StoreHelper.GetStoreAppListingText(),
                Title = CatholicDailyReadings.Library.Resources.AppResources.ShareAppMessage
            });
        }
    }
}
