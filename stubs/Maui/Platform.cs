// Stand-in for MAUI's Android platform layer (Microsoft.Maui, not served here): MauiApplication and MauiAppCompatActivity do what
// Android's lifecycle does with them. The host (the stand-in phone, a test) makes the application with (IntPtr.Zero,
// JniHandleOwnership.DoNotTransfer) and calls OnCreate, then makes the main activity and calls its OnCreate.
using Android.Content;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui;

public abstract class MauiApplication : Context
{
    protected MauiApplication(IntPtr handle, JniHandleOwnership ownership)
    {
    }

    public static MauiApplication Current { get; private set; } = null!;

    public IServiceProvider Services { get; private set; } = null!;

    protected abstract MauiApp CreateMauiApp();

    // Installs the stand-in device into Essentials, then makes the app's MauiApp.
    public void OnCreate()
    {
        Current = this;
        StandInDevice.Install(GetType().Assembly);
        Services = CreateMauiApp().Services;
    }
}

public class MauiAppCompatActivity : Context
{
    internal static MauiAppCompatActivity? Current;

    // Makes the app's Application from the services and its window, starts it and shows the window's page.
    public void OnCreate()
    {
        Current = this;
        Application.Services = MauiApplication.Current.Services;
        var application = Application.Services.GetRequiredService<Application>();
        var window = application.CreateWindow(null);
        application.OnStart();
        window.Page.Show();
    }
}
