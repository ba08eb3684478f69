using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace traintracker;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Reads the ÖBB station board from now on, departures and then arrivals, and binds both
    /// lists once both have been read. Returns false when the station is unknown, a request fails
    /// or a body is not the expected "journeysObj = {..}".
    /// </summary>
    public async Task<bool> dispAustrianTrains()
    {
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        if (string.IsNullOrEmpty(fromStn) || fromStn.LastIndexOf("-") <= 0)
        {
            return false;
        }
        string station = fromStn.Substring(0, fromStn.LastIndexOf("-")).Trim();
        // The board starts at the current Austrian time, whatever the device's zone.
        DateTime austriaNow = DateTime.ParseExact(globals.getCountryTime("Austria"), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        string hhmm = austriaNow.ToString("HH:mm", CultureInfo.InvariantCulture);
        string url = (_configuration?["OBB:url"] ?? "https://fahrplan.oebb.at") + "/bin/stboard.exe/dn?input=" + Uri.EscapeDataString(station) + "&boardType={0}&time="
            + Uri.EscapeDataString(hhmm) + "&maxJourneys=20&outputMode=tickerDataOnly&start=yes&selectDate=today";
        try
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            // ti is already "HH:mm" in Austrian time; on the departure board st is the destination.
            obbDep.Root depRoot = JsonConvert.DeserializeObject<obbDep.Root>(atJourneys(await http.GetStringAsync(string.Format(url, "dep"))));
            // An input HAFAS cannot resolve comes back without a station name.
            if (depRoot?.journey == null || string.IsNullOrEmpty(depRoot.stationName))
            {
                return false;
            }
            foreach (var j in depRoot.journey)
            {
                departures dep = new departures();
                dep.depTime = j.ti;
                dep.depPlatform = j.tr;
                dep.trainNumber = j.pr;
                dep.desStation = j.st;
                dep.remarks = atRemarks(j.rt);
                depinfo.Add(dep);
            }

            // On the arrival board st is the train's origin.
            obbArr.Root arrRoot = JsonConvert.DeserializeObject<obbArr.Root>(atJourneys(await http.GetStringAsync(string.Format(url, "arr"))));
            if (arrRoot?.journey == null)
            {
                return false;
            }
            foreach (var j in arrRoot.journey)
            {
                arrivals arr = new arrivals();
                arr.arrivalTime = j.ti;
                arr.arrivalPlatform = j.tr;
                arr.trainNumber = j.pr;
                arr.originStation = j.st;
                arr.remarks = atRemarks(j.rt);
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
    /// The JSON after the "journeysObj = " prefix; any other body (an HTML station chooser, an
    /// error page) throws so the board reports failure.
    /// </summary>
    private static string atJourneys(string body)
    {
        const string prefix = "journeysObj = ";
        body = body.Trim();
        if (!body.StartsWith(prefix))
        {
            throw new FormatException("not a station board");
        }
        return body.Substring(prefix.Length).TrimEnd(';');
    }

    /// <summary>
    /// rt is false when there is no live data, otherwise an object: status "Ausfall" means
    /// cancelled, dlm the delay in minutes, dlt the expected time.
    /// </summary>
    private static string atRemarks(object rt)
    {
        if (rt is not JObject live)
        {
            return string.Empty;
        }
        if ((string)live["status"] == "Ausfall")
        {
            return "Cancelled";
        }
        int delay = int.TryParse((string)live["dlm"], out int minutes) ? minutes : 0;
        return delay > 0 ? "Delayed " + delay + " min" + ((string)live["dlt"] is string dlt ? " (" + dlt + ")" : string.Empty) : string.Empty;
    }
}
