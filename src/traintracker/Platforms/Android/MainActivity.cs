/*
 * Declares the Android launcher activity that hosts the MAUI app. SingleTop reuses an instance
 * already on top, and the listed configuration changes are handled without recreating the
 * activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace traintracker
{
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true,
        LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize |
                               ConfigChanges.Orientation |
                               ConfigChanges.UiMode |
                               ConfigChanges.ScreenLayout |
                               ConfigChanges.SmallestScreenSize |
                               ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
    }
}
