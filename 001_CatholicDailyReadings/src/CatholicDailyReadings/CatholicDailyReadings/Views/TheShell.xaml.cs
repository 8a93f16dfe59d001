using CatholicDailyReadings.Helpers;
using Microsoft.AppCenter.Analytics;
using System;
using Xamarin.Forms;

namespace CatholicDailyReadings.Views
{
	public partial class TheShell : Shell
	{
		public TheShell()
		{
			InitializeComponent();

			//Register routes
			Routing.RegisterRoute("audioplayer", typeof(AudioPlayerPage));
			Routing.RegisterRoute("videoplayer", typeof(VideoPlayerPage));

			//Menu item titles
			textReadingsContent.Title = CatholicDailyReadingsLibrary.Resources.AppResources.TitleDailyReadings;
			reflectionsContent.Title = CatholicDailyReadingsLibrary.Resources.AppResources.TitleReflections;
			audioReadingsContent.Title = CatholicDailyReadingsLibrary.Resources.AppResources.TitleAudioReadings;
			onlineMassesContent.Title = CatholicDailyReadingsLibrary.Resources.AppResources.TitleOnlineMasses;
			aboutContent.Title = CatholicDailyReadingsLibrary.Resources.AppResources.TitleAbout;

			//Menu icon titles
			moreAppsMenuItem.Text = CatholicDailyReadingsLibrary.Resources.AppResources.ButtonMoreAppsText;
			shareAppMenuItem.Text = CatholicDailyReadingsLibrary.Resources.AppResources.ButtonShareAppText;
		}

		private void MoreAppsMenuItem_Clicked(object sender, EventArgs e)
		{
			Analytics.TrackEvent("ViewPublisherStoreListing");
			StoreHelper.OpenPublisherListing();

		}

		private async void ShareAppMenuItem_Clicked(object sender, EventArgs e)
		{

			Analytics.TrackEvent("ShareApp");
			await StoreHelper.ShareApp();
		}
	}
}
