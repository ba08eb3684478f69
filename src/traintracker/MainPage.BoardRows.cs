using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using RestEase;
using Microsoft.Data.SqlClient;
using HtmlAgilityPack;

using CommunityToolkit.Maui.Alerts;
using static traintracker.sncfstructures;
using Microsoft.Maui;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Input;
using System.Net.Http.Headers;
using System.Collections;
using System.ComponentModel;


using System.Data.Common;
using System;
using Trace = System.Diagnostics.Trace;
using Exception = System.Exception;


using Microsoft.Maui.Graphics.Text;
#if ANDROID
using Plugin.Firebase.Analytics;
#endif

namespace traintracker;

public partial class MainPage : ContentPage
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public IAsyncRelayCommand displaySchedulesCommand => _displaySchedulesCommand ??= new AsyncRelayCommand(displaySchedules);
    private IAsyncRelayCommand _displaySchedulesCommand;

    public static IList<BahnStruct> bahnBase = new List<BahnStruct>();

    [Serializable]
    public class departures
    {
        public string? origin { get; set; }
        public string? arrivalTime { get; set; }
        public string? depTime { get; set; }
        public string? layover { get; set; }

        public string? desStation { get; set; }
        public string? desTime { get; set; }
        public string? depPlatform { get; set; }
        public string? trainNumber { get; set; }
        public string? remarks { get; set; }
        public string? journeyDetails { get; set; }
    }
    [Serializable]
    public class arrivals
    {
        public string? arrivalTime { get; set; }
        public string? trainNumber { get; set; }
        public string? originStation { get; set; }
        public string? arrivalPlatform { get; set; }
        public string? layover { get; set; }

        public string? desStation { get; set; }
        public string? depTime { get; set; }
        public string? remarks { get; set; }
        public string? journeyDetails { get; set; }
    }

    [Serializable]
    public class BahnStruct
    {
        public string? id { get; set; }
        public string? name { get; set; }
    }
    [Serializable]
    public class StationNames : INotifyPropertyChanged
    {
        public string? stationName { get; set; }
        public string Names { get; set; }
        public string Names1 { get; set; }

        public string Code { get; set; }
        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
