/*
 * Sets up the app's navigation shell: it takes a view model, makes it the binding context,
 * registers route names for pages, and fills shell item titles and menu item texts from localized
 * resource strings.
 */
using CatholicDailyReadings.ViewModels;
using CatholicDailyReadings.Views;

namespace CatholicDailyReadings;

public partial class AppShell : Shell
{
    readonly ShellViewModel _viewModel;

    public AppShell(ShellViewModel viewModel)
    {
        // Must run before the title and text assignments below, because it creates the named
        // elements those lines use.
        InitializeComponent();

        _viewModel = viewModel;
        BindingContext = _viewModel;

        // Registered routes let code navigate to these pages by name through Shell navigation.
        Routing.RegisterRoute("audioplayer", typeof(AudioPlayerPage));
        Routing.RegisterRoute("videoplayer", typeof(VideoPlayerPage));
        Routing.RegisterRoute("bible", typeof(BiblePage));
        Routing.RegisterRoute("bibleChat", typeof(BibleChatPage));
        Routing.RegisterRoute("prayers", typeof(PrayersPage));
        // The slash nests this route under "prayers", so the detail page opens beneath the prayers
        // page.
        Routing.RegisterRoute("prayers/detail", typeof(PrayerDetailPage));
        Routing.RegisterRoute("reflections", typeof(ReflectionsPage));
        Routing.RegisterRoute("audioreadings", typeof(AudioReadingsPage));
        Routing.RegisterRoute("textreadings", typeof(TextReadingsLinkPage));
        Routing.RegisterRoute("onlinemasses", typeof(OnlineMassesPage));

        // Titles are set here from resources, so they show the resource strings for the current
        // culture.
        homeContent.Title = Library.Resources.AppResources.TitleHome;
        textReadingsLinkContent.Title = Library.Resources.AppResources.TitleDailyReadings;
        reflectionsContent.Title = Library.Resources.AppResources.TitleReflections;
        audioReadingsContent.Title = Library.Resources.AppResources.TitleAudioReadings;
        prayersContent.Title = Library.Resources.AppResources.TitlePrayers;
        onlineMassesContent.Title = Library.Resources.AppResources.TitleOnlineMasses;
        aboutContent.Title = Library.Resources.AppResources.TitleAbout;

        moreAppsMenuItem.Text = Library.Resources.AppResources.ButtonMoreAppsText;
        shareAppMenuItem.Text = Library.Resources.AppResources.ButtonShareAppText;
        reviewAppMenuItem.Text = Library.Resources.AppResources.ButtonReviewAppText;
    }
}
