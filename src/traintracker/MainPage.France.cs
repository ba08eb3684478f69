using System.Globalization;
using Newtonsoft.Json;

namespace traintracker;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Looks the station up in the SNCF API (Navitia), then reads its departure and arrival boards.
    /// Both lists are bound only after both boards have been read, so an unknown station or a failed
    /// request leaves both views empty and returns false.
    /// </summary>
    public async Task<bool> dispSNCFDepArr()
    {
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        bool found = false;
        // Navitia stamps are text in the station's local time ("20250314T101500"); the parsed
        // clock is shown as it is, with no zone conversion.
        static DateTime? stamp(string s) => DateTime.TryParseExact(s, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : null;
        static string hhmm(DateTime? t) => t?.ToString("HH:mm", CultureInfo.InvariantCulture) ?? string.Empty;
        // A realtime stamp later than the base stamp is the delay; an on-time train has no remark.
        static string delayOf(DateTime? realtime, DateTime? planned) =>
            realtime > planned ? "+" + (int)(realtime.Value - planned.Value).TotalMinutes + " min, expected " + hhmm(realtime) : string.Empty;
        async Task<T> getJson<T>(string url) => JsonConvert.DeserializeObject<T>(await getText(url, _frenchcookies));

        try
        {
            // The station is the text before the last hyphen, so "Aix-en-Provence-France" keeps
            // its own hyphens; no hyphen at all throws and ends in the catch.
            string station = fromStn.Substring(0, fromStn.LastIndexOf("-")).Trim();
            string coverage = sncf_url + "/v1/coverage/sncf/";
            var places = await getJson<sncfstructures.RootObject>(coverage + "places?q=" + Uri.EscapeDataString(station));
            // Places mixes towns, addresses and stations, and only a stop_area has boards. A search
            // that matches nothing leaves "places" out of the answer, so the list can be null.
            var place = places?.places?.FirstOrDefault(p => p.embedded_type == "stop_area");
            string stopId = place?.stop_area?.id ?? place?.id;
            if (!string.IsNullOrEmpty(stopId))
            {
                // Navitia answers 10 items unless asked; the Swiss and UK boards list 20 to 26.
                var depBoard = await getJson<sncfArrivals.Root>(coverage + "stop_areas/" + stopId + "/departures?count=25");
                foreach (var d in depBoard?.departures ?? new List<sncfArrivals.Arrival>())
                {
                    var info = d.display_informations;
                    var sdt = d.stop_date_time;
                    DateTime? planned = stamp(sdt?.base_departure_date_time ?? sdt?.departure_date_time);
                    DateTime? arrived = stamp(sdt?.base_arrival_date_time ?? sdt?.arrival_date_time);
                    // At a stop on the way the train arrives before it leaves; at its first stop both
                    // stamps are equal and there is no layover.
                    TimeSpan? wait = planned - arrived;
                    depinfo.Add(new departures
                    {
                        depTime = hhmm(planned),
                        // The SNCF coverage gives no platforms; they are posted at the station.
                        depPlatform = string.Empty,
                        trainNumber = (info?.commercial_mode + " " + info?.headsign).Trim(),
                        desStation = info?.direction,
                        layover = wait > TimeSpan.Zero ? wait.Value.Hours.ToString("00") + ":" + wait.Value.Minutes.ToString("00") : string.Empty,
                        remarks = delayOf(stamp(sdt?.departure_date_time), planned),
                        journeyDetails = info?.network,
                    });
                }

                var arrBoard = await getJson<sncfArrivals.Root>(coverage + "stop_areas/" + stopId + "/arrivals?count=25");
                foreach (var a in arrBoard?.arrivals ?? new List<sncfArrivals.Arrival>())
                {
                    var info = a.display_informations;
                    var sdt = a.stop_date_time;
                    DateTime? planned = stamp(sdt?.base_arrival_date_time ?? sdt?.arrival_date_time);
                    // An arrival item names where the train is heading, not where it came from, so
                    // originStation stays empty.
                    arrinfo.Add(new arrivals
                    {
                        arrivalTime = hhmm(planned),
                        arrivalPlatform = string.Empty,
                        trainNumber = (info?.commercial_mode + " " + info?.headsign).Trim(),
                        desStation = info?.direction,
                        remarks = delayOf(stamp(sdt?.arrival_date_time), planned),
                        journeyDetails = info?.network,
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
