/*
 * Android launcher activity hosting the MAUI app; the listed configuration changes are handled in
 * place rather than by restarting the activity.
 */
using Android.App;
using Android.Content.PM;

namespace CatholicDailyReadings;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity {
}
