// Stand-in for the SNCF API (Navitia, coverage "sncf"): GET /v1/coverage/sncf/places and /stop_areas/{id}/departures|arrivals.
using System.Globalization;
using System.Text.RegularExpressions;

namespace StandIns;

public sealed class SncfService(Timetable tt) : IService
{
    const string Coverage = "/v1/coverage/sncf/";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public string Prefix => "sncf";

    /// <summary>
    /// No access token is checked here, while the real SNCF Navitia API answers 401 to a request
    /// without a valid token.
    /// </summary>
    public Reply Handle(Request r)
    {
        var path = HttpHost.Decode(r.Path).TrimEnd('/');
        if (path == Coverage + "places") return Places(r);
        var m = Regex.Match(path, "^" + Coverage + "stop_areas/([^/]+)/(departures|arrivals)$");
        if (!m.Success)
            return Reply.Json(new { message = "The requested URL was not found on the server. If you entered the URL manually please check your spelling and try again." }, 404);
        var station = tt.Stations.FirstOrDefault(s => s.Navitia == m.Groups[1].Value);
        if (station == null)
            return Reply.Json(new { error = new { id = "unknown_object", message = "Invalid id : " + m.Groups[1].Value } }, 404);
        return Board(r, station, m.Groups[2].Value == "arrivals");
    }

    Reply Places(Request r)
    {
        var q = r.Q("q");
        if (string.IsNullOrWhiteSpace(q)) return Reply.Json(new { message = "Search word absent" }, 400);
        var found = tt.Search("FR", q, s => s.Navitia != null).Take(r.IntQ("count", 10)).ToList();
        var reply = new Dictionary<string, object>
        {
            ["feed_publishers"] = FeedPublishers,
            ["disruptions"] = Array.Empty<object>(),
            ["context"] = Context(),
            ["links"] = Array.Empty<object>(),
        };
        // Navitia leaves "places" out when nothing matches.
        if (found.Count > 0)
            reply["places"] = found.Select((s, i) => new
            {
                id = s.Navitia,
                name = s.Shown,
                quality = Math.Max(50, 90 - 10 * i),
                embedded_type = "stop_area",
                stop_area = StopArea(s),
            });
        return Reply.Json(reply);
    }

    Reply Board(Request r, Station station, bool arrivals)
    {
        var from = DateTime.TryParseExact(r.Q("from_datetime"), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm" }, Inv, DateTimeStyles.None, out var dt)
            ? tt.Local("FR", dt) : tt.Now("FR");
        var window = TimeSpan.FromSeconds(r.IntQ("duration", 7200));
        int count = r.IntQ("count", 10);
        var all = tt.Board(station, from, window, arrivals);
        var calls = all.Take(count).ToList();
        // disruptions, notes and exceptions are always empty, and a delay only shifts the times,
        // while real Navitia lists disruptions for affected departures.
        return Reply.Json(new Dictionary<string, object>
        {
            ["pagination"] = new { total_result = all.Count, start_page = 0, items_per_page = count, items_on_page = calls.Count },
            ["links"] = Array.Empty<object>(),
            ["disruptions"] = Array.Empty<object>(),
            ["notes"] = Array.Empty<object>(),
            ["feed_publishers"] = FeedPublishers,
            ["exceptions"] = Array.Empty<object>(),
            [arrivals ? "arrivals" : "departures"] = calls.Select(Item),
            ["context"] = Context(),
        });
    }

    object Item(Call c)
    {
        var t = c.Train;
        bool highSpeed = t.Category is "TGV" or "OUIGO";
        string commercial = t.Network ?? t.Category;
        var physical = new { id = highSpeed ? "physical_mode:LongDistanceTrain" : "physical_mode:LocalTrain", name = highSpeed ? "Train grande vitesse" : "TER / Intercités" };
        var late = TimeSpan.FromMinutes(c.Delay);
        var arr = c.Arr ?? c.Dep.Value;
        var dep = c.Dep ?? c.Arr.Value;
        var lineId = $"line:SNCF:{Slug(commercial)}-{Slug(c.Origin.Name)}-{Slug(c.Destination.Name)}";
        return new
        {
            display_informations = new
            {
                direction = c.Destination.Shown,
                code = "",
                network = commercial,
                links = Array.Empty<object>(),
                color = "000000",
                name = $"{c.Origin.Shown} - {c.Destination.Shown}",
                physical_mode = physical.name,
                headsign = c.Number,
                label = commercial,
                equipments = Array.Empty<object>(),
                text_color = "FFFFFF",
                trip_short_name = c.Number,
                commercial_mode = commercial,
                description = "",
            },
            stop_point = new
            {
                id = $"stop_point:SNCF:{c.Station.Navitia?.Split(':')[^1]}:{(highSpeed ? "LongDistanceTrain" : "Train")}",
                name = c.Station.Shown,
                label = c.Station.Shown,
                coord = Coord(c.Station),
                links = Array.Empty<object>(),
                commercial_modes = new[] { new { id = "commercial_mode:" + Slug(commercial), name = commercial } },
                physical_modes = new[] { physical },
                administrative_regions = Array.Empty<object>(),
                stop_area = StopArea(c.Station),
                equipments = Array.Empty<object>(),
            },
            route = new
            {
                id = $"route:SNCF:{Slug(commercial)}-{Slug(c.Origin.Name)}-{Slug(c.Destination.Name)}",
                name = $"{c.Origin.Shown} - {c.Destination.Shown}",
                is_frequence = "False",
                direction_type = "forward",
                physical_modes = new[] { physical },
                direction = new { id = c.Destination.Navitia, name = c.Destination.Shown, quality = 0, stop_area = StopArea(c.Destination), embedded_type = "stop_area" },
                links = Array.Empty<object>(),
                line = new
                {
                    id = lineId,
                    name = $"{c.Origin.Shown} - {c.Destination.Shown}",
                    code = "",
                    color = "000000",
                    text_color = "FFFFFF",
                    codes = Array.Empty<object>(),
                    physical_modes = new[] { physical },
                    commercial_mode = new { id = "commercial_mode:" + Slug(commercial), name = commercial },
                    network = new { id = "network:SNCF:" + Slug(commercial), name = commercial, links = Array.Empty<object>() },
                    opening_time = t.Stops[0].Dep.Replace(":", "") + "00",
                    closing_time = t.Stops[^1].Arr.Replace(":", "") + "00",
                    links = Array.Empty<object>(),
                },
            },
            stop_date_time = new
            {
                departure_date_time = Stamp(dep + late),
                base_departure_date_time = Stamp(dep),
                arrival_date_time = Stamp(arr + late),
                base_arrival_date_time = Stamp(arr),
                additional_informations = Array.Empty<object>(),
                links = Array.Empty<object>(),
                data_freshness = c.Delay > 0 ? "realtime" : "base_schedule",
            },
            links = new[] { new { type = "vehicle_journey", id = $"vehicle_journey:SNCF:{c.Day:yyyy-MM-dd}:{c.Number}:Train", rel = "vehicle_journeys", templated = false, @internal = true } },
        };
    }

    object StopArea(Station s) => new
    {
        id = s.Navitia,
        name = s.Shown,
        codes = new[] { new { type = "source", value = s.Navitia?.Split(':')[^1] }, new { type = "uic", value = s.Uic } },
        timezone = "Europe/Paris",
        label = s.Shown,
        coord = Coord(s),
        links = Array.Empty<object>(),
        administrative_regions = Array.Empty<object>(),
    };

    static object Coord(Station s) => new { lon = (s.Lon ?? 0).ToString("0.######", Inv), lat = (s.Lat ?? 0).ToString("0.######", Inv) };

    object Context() => new { current_datetime = Stamp(tt.Now("FR")), timezone = "Europe/Paris" };

    static readonly object[] FeedPublishers = { new { id = "sncf", name = "SNCF PIV Production", url = "", license = "Private (unspecified)" } };

    static string Stamp(DateTimeOffset t) => t.ToString("yyyyMMdd'T'HHmmss", Inv);

    static string Slug(string s) => Timetable.Normalize(s).Replace(' ', '-');
}
