using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace traintracker;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Looks the station up in DB REST (v6), keeps the match in bahnBase, then reads its departure
    /// and arrival boards. Both lists are bound only after both boards have been read, so an unknown
    /// station or a failed request leaves both views empty and returns false.
    /// </summary>
    public async Task<bool> dispDbahnDepArr()
    {
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        string url = _configuration?["DB:url"] ?? "https://v6.db.transport.rest";
        bool found = false;
        // Times come as ISO text with the station's offset ("2025-03-14T10:15:00+01:00"); read as
        // DateTimeOffset they keep that clock.
        static string hhmm(string t) => DateTimeOffset.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.ToString("HH:mm", CultureInfo.InvariantCulture) : string.Empty;
        // The delay is in seconds and null when there is no forecast. Hints (bicycles, catering)
        // are left out; status and warning remarks carry cancellations and changes.
        static string remarksOf(JToken t)
        {
            var notes = new List<string>();
            if ((bool?)t["cancelled"] == true) notes.Add("Cancelled");
            else if ((int?)t["delay"] is int delay && delay >= 60) notes.Add("+" + delay / 60 + " min, expected " + hhmm((string)t["when"]));
            foreach (var r in t["remarks"] ?? new JArray())
                if ((string)r["type"] is "status" or "warning") notes.Add((string)r["summary"] ?? (string)r["text"]);
            return string.Join("; ", notes.Where(n => !string.IsNullOrEmpty(n)));
        }
        // Newtonsoft's default date parsing would move the times to the device's zone. Absent and
        // JSON-null members both read as null through the (string) casts and SelectToken, which
        // also steps over a null "destination" or "origin".
        var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        try
        {
            // The station is the text before the last hyphen, so "Baden-Baden-Germany" keeps its
            // own hyphen; no hyphen at all throws and ends in the catch.
            string station = fromStn.Substring(0, fromStn.LastIndexOf("-")).Trim();
            // Addresses and points of interest have no boards (and no id), so only stops are asked.
            bahnBase = JsonConvert.DeserializeObject<List<BahnStruct>>(await getText(url + "/locations?query=" + Uri.EscapeDataString(station) + "&results=1&addresses=false&poi=false", _germancookies)) ?? new List<BahnStruct>();
            string stopId = bahnBase.FirstOrDefault()?.id;
            if (!string.IsNullOrEmpty(stopId))
            {
                // v6 looks only 10 minutes ahead unless told; buses, trams and the underground also
                // stop at the big stations but do not belong on a railway board.
                string query = "?duration=120&results=25&bus=false&tram=false&subway=false&ferry=false&taxi=false";
                var depBoard = JsonConvert.DeserializeObject<JObject>(await getText(url + "/stops/" + stopId + "/departures" + query, _germancookies), settings);
                foreach (var d in depBoard?["departures"] ?? new JArray())
                {
                    depinfo.Add(new departures
                    {
                        depTime = hhmm((string)d["plannedWhen"] ?? (string)d["when"]),
                        depPlatform = (string)d["platform"] ?? (string)d["plannedPlatform"],
                        trainNumber = (string)d.SelectToken("line.name"),
                        desStation = (string)d["direction"] ?? (string)d.SelectToken("destination.name"),
                        origin = (string)d["provenance"],
                        remarks = remarksOf(d),
                        journeyDetails = (string)d.SelectToken("line.operator.name"),
                    });
                }

                var arrBoard = JsonConvert.DeserializeObject<JObject>(await getText(url + "/stops/" + stopId + "/arrivals" + query, _germancookies), settings);
                foreach (var a in arrBoard?["arrivals"] ?? new JArray())
                {
                    // An arrival names where the train came from (provenance) but not where it goes.
                    arrinfo.Add(new arrivals
                    {
                        arrivalTime = hhmm((string)a["plannedWhen"] ?? (string)a["when"]),
                        arrivalPlatform = (string)a["platform"] ?? (string)a["plannedPlatform"],
                        trainNumber = (string)a.SelectToken("line.name"),
                        originStation = (string)a["provenance"] ?? (string)a.SelectToken("origin.name"),
                        desStation = (string)a.SelectToken("destination.name"),
                        remarks = remarksOf(a),
                        journeyDetails = (string)a.SelectToken("line.operator.name"),
                    });
                }
                found = true;
            }
        }
        catch (Exception)
        {
            // An unknown stop id or a server fault arrives here as a WebException, a malformed
            // answer as a JsonException.
            found = false;
        }

        return showBoards(found);
    }
}
