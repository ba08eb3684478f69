/*
 * Android application object that builds the app through MauiProgram.CreateMauiApp; its
 * handle-and-ownership constructor is the one the Android runtime invokes.
 */
using Android.App;
using Android.Runtime;

namespace traintracker
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
