/*
 * Sets up the app's main shell: it registers the audio and video player pages as navigation
 * routes, fills flyout and menu titles from localized resource strings, and handles two menu items
 * that each log an analytics event before handing off to StoreHelper.
 */
using CatholicDailyReadings.Helpers;
using Microsoft.AppCenter.Analytics;
using System;
using Microsoft.Maui.Controls;

namespace CatholicDailyReadings.Views
{
	public partial class TheShell : Shell
	{
		public TheShell()
		{
			// Must run first, because it creates the named XAML elements whose titles are assigned
			// below.
			InitializeComponent();

			//Register routes
			Routing.RegisterRoute("audioplayer", typeof(AudioPlayerPage));
			Routing.RegisterRoute("videoplayer", typeof(VideoPlayerPage));

			//Menu item titles
			textReadingsContent.Title = CatholicDailyReadings.Library.Resources.AppResources.TitleDailyReadings;
			reflectionsContent.Title = CatholicDailyReadings.Library.Resources.AppResources.TitleReflections;
			audioReadingsContent.Title = CatholicDailyReadings.Library.Resources.AppResources.TitleAudioReadings;
			onlineMassesContent.Title = CatholicDailyReadings.Library.Resources.AppResources.TitleOnlineMasses;
			aboutContent.Title = CatholicDailyReadings.Library.Resources.AppResources.TitleAbout;

			//Menu icon titles
			moreAppsMenuItem.Text = CatholicDailyReadings.Library.Resources.AppResources.ButtonMoreAppsText;
			shareAppMenuItem.Text = CatholicDailyReadings.Library.Resources.AppResources.ButtonShareAppText;
		}

		private void MoreAppsMenuItem_Clicked(object sender, EventArgs e)
		{
			Analytics.TrackEvent("ViewPublisherStoreListing");
			StoreHelper.OpenPublisherListing();

		}

		private async void ShareAppMenuItem_Clicked(object sender, EventArgs e)
		{

			// Logged before the await, so the event is recorded even if sharing does not complete.
			Analytics.TrackEvent("ShareApp");
			await StoreHelper.ShareApp();
		}
	}
}
