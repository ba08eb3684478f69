using Microsoft.Maui.Controls;
using System;
using static System.Net.WebRequestMethods;

namespace traintracker
{
    public partial class App : Application
    {
        /// <summary>
        /// The change service is assigned before CreateWindow builds the shell, so pages created by
        /// AppShell can already read MyGlobals.ChangeApiService.
        /// </summary>
        public App()
        {
            // Point to our static service class
            MyGlobals.ChangeApiService = new DbTrainChange(
            );


            InitializeComponent();
        }

        protected override void OnStart()
        {
            // Reset on every cold start so a Reload flag saved in an earlier run does not carry
            // over.
            Preferences.Set("Reload", false);
        }
        protected override void OnSleep()
        {
            
        }

        protected override void OnResume()
        {
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
        }
    }
}
