using traintracker.Models;
using traintracker.Services;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
#if ANDROID
using AndroidX.AppCompat.Widget;
using Android.Net;
using Android.Media.Session;
using BuildConfig = Android.Content.Res.Resources.Theme;
using Android.Text;
#endif
using Microsoft.Maui.ApplicationModel;
using System.ComponentModel.Design;
using Microsoft.Maui.Platform;
#if ANDROID
using Google.Android.Material.AppBar;
using Android.Provider;
using static Android.Icu.Text.CaseMap;
#endif
using Microsoft.Maui;
using System.Data.Common;
using System.Text.Json;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Controls;
using Plugin.Firebase.Analytics;

namespace traintracker
{
    public partial class MainPage : ContentPage
    {
        public struct regionFrance
        {
            public string region;
            public float latitude;
            public float longitude;
        }

        const float latitudeMAX = 51.088889f, latitudeMIN = 42.346111f, longitudeMAX = 8.227512f, longitudeMIN = -4.771000f;
        /// <summary>
        /// Each region is stored as a single reference point, not as a boundary.
        /// </summary>
        regionFrance[] arrRegionsLatLong = [
            new regionFrance { region = "Auvergne-Rhône-Alpes", latitude = 45.4471f, longitude = 4.3860f },
            new regionFrance { region = "Bourgogne-Franche-Comté", latitude = 47.2805f, longitude = 4.9994f },
            new regionFrance { region = "Bretagne", latitude = 48.2020f, longitude = -2.9326f },
            new regionFrance { region = "Centre-Val de Loire", latitude = 47.7516f, longitude = 1.6751f },
            new regionFrance { region = "Corse", latitude = 42.0396f, longitude = 9.0129f },
            new regionFrance { region = "Grand Est", latitude = 48.6998f, longitude = 6.1878f },
            new regionFrance { region = "Hauts-de-France", latitude = 49.9129f, longitude = 2.3004f },
            new regionFrance { region = "Île-de-France", latitude = 48.8499f, longitude = 2.6370f },
            new regionFrance { region = "Normandie", latitude = 49.1829f, longitude = 0.3707f },
            new regionFrance { region = "Nouvelle-Aquitaine", latitude = 45.7071f, longitude = 0.1583f },
            new regionFrance { region = "Occitanie", latitude = 43.8927f, longitude = 2.2007f },
            new regionFrance { region = "Pays de la Loire", latitude = 47.7633f, longitude = -0.3300f },
            new regionFrance { region = "Provence-Alpes-Côte d'Azur", latitude = 44.1103f, longitude = 6.0867f },
        ];

        [Serializable]
        public struct time
        {
            public string? hh;
            public string? mm;
        }

        IConfiguration config;
        APIClient apiClient;
        string prop_kuzzel;
        string? kuzzel_url;
        string? sncf_url;
        Dictionary<string, (string startFolder, string endFolder, string? nextStationName)> stationFolderMap;
        string? defaultStartFolderImage;
        string? defaultEndFolderImage;
        private int _appLaunches;
        FirebaseHelper firebaseHelper = new FirebaseHelper();
        private ImageSource? endFolderImage;
        private ImageSource? startFolderImage;
        private ImageSource? nextStationImage;
        string townName;

        /// <summary>
        /// The constructor's part for the settings, the API client, the geocoded region and the
        /// launch count.
        /// </summary>
        private void setUpServices(IConfiguration config, string townName)
        {
            this.config = config;

            apiClient = new APIClient(config);

            // Each setting falls back to a fixed URL when its key is absent from the bundled
            // configuration.
            prop_kuzzel = config["prop_kuzzel"] ?? "https://kuzzle-host.example:7512";
            kuzzel_url = config["Kuzzel:url"] ?? "https://kuzzle-host.example:7512";
            sncf_url = config["SNCF:url"] ?? "https://transit-api.example";
            // Maps a terminus to (start image folder, end image folder, next station). One end of
            // a line has the line folder first and "endFolder" second; the opposite end has
            // "startFolder" first and the line folder second.
            stationFolderMap = new()
            {
                ["Auber"] = ("rer_a", "endFolder", "Saint-Germain-en-Laye"),
                ["Nation"] = ("rer_a", "endFolder", "Châtelet Les Halles"),
                ["Saint-Germain-en-Laye"] = ("startFolder", "rer_a", "Auber"),
                ["Châtelet Les Halles"] = ("startFolder", "rer_a", "Nation"),

                ["Saint-Lazare"] = ("rer_j", "endFolder", "Mantes-la-Jolie"),
                ["Mantes-la-Jolie"] = ("startFolder", "rer_j", "Saint-Lazare"),

                ["Gare de Lyon"] = ("rer_l", "endFolder", "Villeneuve-Saint-Georges"),
                ["Villeneuve-Saint-Georges"] = ("startFolder", "rer_l", "Gare de Lyon"),

                ["La Défense"] = ("rer_e", "endFolder", "Chelles – Gournay"),
                ["Chelles – Gournay"] = ("startFolder", "rer_e", "La Défense"),

                ["Gare du Nord"] = ("Grande Ligne", "endFolder", "Creil"),
                ["Paris Gare de Lyon"] = ("Grande Ligne", "endFolder", "Fontainebleau – Avon"),
                ["Paris Austerlitz"] = ("Grande Ligne", "endFolder", "Étampes"),
                ["Paris Montparnasse"] = ("Grande Ligne", "endFolder", "Rambouillet"),
                ["Paris Saint-Lazare"] = ("Grande Ligne", "endFolder", "Mantes-la-Jolie"),

                ["Creil"] = ("startFolder", "Grande Ligne", "Gare du Nord"),
                ["Fontainebleau – Avon"] = ("startFolder", "Grande Ligne", "Paris Gare de Lyon"),
                ["Étampes"] = ("startFolder", "Grande Ligne", "Paris Austerlitz"),
                ["Rambouillet"] = ("startFolder", "Grande Ligne", "Paris Montparnasse"),
                ["Mantes-la-Jolie"] = ("startFolder", "Grande Ligne", "Paris Saint-Lazare")
            };

            defaultStartFolderImage = null;
            defaultEndFolderImage = null;

            // The geocode request runs synchronously, so the constructor waits for the network
            // reply before the page can be shown.
            PositionPoint(townName);

            // The launch count is read once, when the page is built, and is not refreshed
            // afterwards.
            _appLaunches = firebaseHelper.ReadScoreDB("se-connecter/_touch");

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        public void PositionPoint(string townName)
        {
            try
            {
                // A null town name is sent as an empty address; escaping keeps commas and spaces
                // in the address from breaking the query string.
                string url = (config["Google:url"] ?? "https://maps.googleapis.com") + "/maps/api/geocode/json?address=" + Uri.EscapeDataString(townName ?? string.Empty) + "&key=YOUR_GOOGLE_MAPS_API_KEY";

                var webRequest = System.Net.WebRequest.Create(url);

                using (var response = webRequest.GetResponse())
                using (var content = response.GetResponseStream())
                using (var reader = new StreamReader(content))
                {
                    var strContent = reader.ReadToEnd();
                    dynamic geocode = Newtonsoft.Json.JsonConvert.DeserializeObject(strContent);

                    string status_code = geocode.status;//retrieve status code
                    // Any status other than OK is only logged and RegionLabel keeps its previous
                    // text.
                    if (status_code != "OK")
                    {
                        Console.WriteLine("ERREUR" + status_code);
                    } else
                    {
                        // With status OK the first result is read; the JSON double is narrowed to
                        // float here.
                        float latitude = geocode.results[0].geometry.location.lat;
                        float longitude = geocode.results[0].geometry.location.lng;

                        foreach (var arrRegion in arrRegionsLatLong)
                        {
                            if (latitude <= arrRegion.latitude && longitude <= arrRegion.longitude)
                            {
                                // The loop does not stop on a match, so when several regions
                                // match, the last one in array order sets the label.
                                RegionLabel.Text = arrRegion.region;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Network, JSON and missing-field errors all end here, so a failed lookup never
                // stops page construction.
                Console.Error.WriteLine("Normalement une exception ne doit pas arriver: " + ex);
            }

        }
    }
}
