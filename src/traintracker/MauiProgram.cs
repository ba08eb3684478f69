using CommunityToolkit.Maui;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;
using System;
using System.Reflection;
using System.Collections.Generic;
#if ANDROID
using Android.OS;
using Android.Runtime;
using Plugin.Firebase.Analytics;
using Plugin.Firebase.Core.Platforms.Android;
using Android.Content;
using Google.Android.Material.AppBar;
using AndroidX.AppCompat.Widget;
using Android.Views;
using Android.Graphics;
#endif


namespace traintracker;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
        var builder = MauiApp.CreateBuilder();

        //permet de pouvoir utiliser des fichiers embedded dans le projet
        var assembly = Assembly.GetExecutingAssembly();
        using var stream = assembly.GetManifestResourceStream("traintracker.appsettings.json");

        var config = new ConfigurationBuilder()
            .AddJsonStream(stream)
            .Build();


        builder.Configuration.AddConfiguration(config);


        builder
			.UseMauiApp<App>()
            .UseMauiCommunityToolkit()
			.ConfigureFonts(fonts =>
			{
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			})
#if ANDROID
            .ConfigureLifecycleEvents(events =>
            {
                events.AddAndroid(android => android
                     .OnCreate((activity, _) =>
                     {
                         CrossFirebase.Initialize(activity);
                         FirebaseAnalyticsImplementation.Initialize(activity);
                     })
                     .OnStart(activity =>
                     {
                         // Log app open
                         CrossFirebaseAnalytics.Current.LogEvent("app_opened", new Dictionary<string, object>
                         {
                               { "timestamp", DateTime.UtcNow.ToString("o") },
                               { "session_id", Guid.NewGuid().ToString() }
                         });
                     })
                     .OnResume(activity =>
                     {
                         // Log app resumed
                         CrossFirebaseAnalytics.Current.LogEvent("app_resumed");
                     })
                    .OnPause(activity =>
                    {
                        // Log app paused
                        CrossFirebaseAnalytics.Current.LogEvent("app_paused");

                        try
                        {
                            var firebaseAnalytics = Firebase.Analytics.FirebaseAnalytics.GetInstance(activity);
                        firebaseAnalytics?.SetSessionTimeoutDuration(1000);
                        }
                        catch (Exception)
                        {
                            // Safely handle potentially invalid calls if the native library isn't linked or configured
                        }
                    })
                    .OnDestroy(activity =>
                    {
                        // Log app terminated
                        CrossFirebaseAnalytics.Current.LogEvent("app_terminated");
                    }));
            })
#endif
            ;

#if ANDROID
        // Register a handler customizer for Toolbar
        Microsoft.Maui.Handlers.ToolbarHandler.Mapper.AppendToMapping("CustomToolbarNoMargin", (handler, view) =>
        {
            var platformView = handler.PlatformView;
            // Force padding to 0
            platformView.ContentInsetStartWithNavigation = 0;
            platformView.SetContentInsetsAbsolute(0, 0);
        });
#endif

#if DEBUG
        builder.Logging.AddDebug();
        builder.Logging.SetMinimumLevel(LogLevel.Debug);
#endif
        string townName = "Gare de Lyon, 20 Boulevard Diderot, 75012 Paris, France";
        builder.Services.AddSingleton<MainPage>(serviceProvider => new MainPage(config, townName));

        return builder.Build();
    }
}
