using System.Globalization;
using Newtonsoft.Json.Linq;

namespace traintracker;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Reads the iRail liveboard of the station twice, departures and then arrivals, and binds
    /// both lists only once both have been read. Returns false when the station is unknown (iRail
    /// answers 404), a request fails or a body cannot be parsed.
    /// </summary>
    public async Task<bool> dispBelgiumDepArr()
    {
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        if (string.IsNullOrEmpty(fromStn) || fromStn.LastIndexOf("-") <= 0)
        {
            return false;
        }
        // "Brussels-Central-Belgium" asks for "Brussels-Central", iRail's own spelling.
        string station = fromStn.Substring(0, fromStn.LastIndexOf("-")).Trim();
        string url = (_configuration?["iRail:url"] ?? "https://api.irail.be") + "/liveboard/?station=" + Uri.EscapeDataString(station) + "&format=json&lang=en&arrdep=";
        try
        {
            // Times come as unix seconds; they are shown in Belgian time whatever the device zone.
            TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(globals.countries.First(c => c.country == "Belgium").timezone);
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

            JObject depBoard = JObject.Parse(await http.GetStringAsync(url + "departure"));
            foreach (JToken d in depBoard["departures"]?["departure"] ?? new JArray())
            {
                departures dep = new departures();
                dep.depTime = beTime((string)d["time"], zone);
                dep.depPlatform = (string)d["platform"];
                dep.trainNumber = (string)d["vehicleinfo"]?["shortname"];
                dep.desStation = (string)d["station"];
                dep.remarks = beRemarks(d);
                depinfo.Add(dep);
            }

            JObject arrBoard = JObject.Parse(await http.GetStringAsync(url + "arrival"));
            foreach (JToken a in arrBoard["arrivals"]?["arrival"] ?? new JArray())
            {
                arrivals arr = new arrivals();
                arr.arrivalTime = beTime((string)a["time"], zone);
                arr.arrivalPlatform = (string)a["platform"];
                arr.trainNumber = (string)a["vehicleinfo"]?["shortname"];
                // On the arrival board "station" is where the train comes from.
                arr.originStation = (string)a["station"];
                arr.remarks = beRemarks(a);
                arrinfo.Add(arr);
            }
        }
        catch (Exception)
        {
            return false;
        }

        return showBoards(true);
    }

    /// <summary>
    /// A unix time in seconds (sent as text) as "HH:mm" in the given zone.
    /// </summary>
    private static string beTime(string unixSeconds, TimeZoneInfo zone)
    {
        var when = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeSeconds(long.Parse(unixSeconds)), zone);
        return when.ToString("HH:mm", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// iRail sends canceled as "0"/"1" and delay in seconds, both as text.
    /// </summary>
    private static string beRemarks(JToken row)
    {
        if ((string)row["canceled"] == "1")
        {
            return "Cancelled";
        }
        int delay = int.TryParse((string)row["delay"], out int seconds) ? seconds / 60 : 0;
        return delay > 0 ? "Delayed " + delay + " min" : string.Empty;
    }
}
