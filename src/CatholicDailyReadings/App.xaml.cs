/*
 * Sets up the app: the shell view model arrives through the constructor, is passed to the shell of
 * each window the app creates, and App Center analytics and crash reporting start when the app
 * launches.
 */
using CatholicDailyReadings.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace CatholicDailyReadings;
public partial class App : Application
{
    private readonly ShellViewModel _viewModel;

    public App(ShellViewModel viewModel)
    {
        InitializeComponent();
        _viewModel = viewModel;
    }

    protected override Window CreateWindow(IActivationState? activationState) =>
        new Window(new AppShell(_viewModel));

    protected override void OnStart()
    {
        // The key string holds one semicolon-separated entry per platform, and App Center uses the
        // entry for the platform it runs on.
        AppCenter.Start("android=<ANDROID_APP_SECRET>;" +
                        "windowsdesktop=<WINDOWS_APP_SECRET>;" +
                        "ios=<IOS_APP_SECRET>",
            typeof(Analytics), typeof(Crashes));
    }
    protected override void OnSleep()
    {
    }
    protected override void OnResume()
    {
    }
}
