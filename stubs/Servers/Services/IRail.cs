// Stand-in for the iRail API (Belgian railways, SNCB/NMBS): GET /liveboard/.
using System.Globalization;

namespace StandIns;

public sealed class IRailService(Timetable tt) : IService
{
    public string Prefix => "irail";

    public Reply Handle(Request r)
    {
        // Replies here are always JSON, whatever the format parameter says, while the real iRail
        // API answers in XML unless format=json is asked for.
        if (r.Path.TrimEnd('/') != "/liveboard") return Reply.Json(new { error = 404, message = "Not found" }, 404);
        var id = r.Q("id");
        var name = r.Q("station");
        if (string.IsNullOrWhiteSpace(id) && string.IsNullOrWhiteSpace(name))
            return Reply.Json(new { error = 400, message = "You need to provide a station name or station id." }, 400);
        var station = id != null
            ? tt.Stations.FirstOrDefault(s => s.Country == "BE" && s.Uic != null && Id(s) == id)
            : tt.Find("BE", name, s => s.Uic != null);
        if (station == null)
            return Reply.Json(new { error = 404, message = $"Could not match '{id ?? name}' with a station id in iRail's database." }, 404);

        bool arrivals = (r.Q("arrdep") ?? "departure").StartsWith("arr", StringComparison.OrdinalIgnoreCase);
        var from = tt.Now("BE");
        var date = r.Q("date") ?? from.ToString("ddMMyy", CultureInfo.InvariantCulture);
        var time = r.Q("time") ?? from.ToString("HHmm", CultureInfo.InvariantCulture);
        if (!DateTime.TryParseExact(date + time, "ddMMyyHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var local))
            return Reply.Json(new { error = 400, message = "The date or time you provided is not valid." }, 400);
        from = tt.Local("BE", local);

        var calls = tt.Board(station, from, TimeSpan.FromHours(2), arrivals);
        var items = calls.Select((c, i) =>
        {
            var other = arrivals ? c.Origin : c.Destination;
            var vehicle = c.Train.Category + c.Number;
            // Each entry is reported as not canceled, not yet left or arrived, and with unknown
            // occupancy, fixed values where the real API reports the live state.
            var d = new Dictionary<string, object>
            {
                ["id"] = i.ToString(CultureInfo.InvariantCulture),
                ["station"] = other.Shown,
                ["stationinfo"] = StationInfo(other),
                ["time"] = c.When.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
                ["delay"] = (c.Delay * 60).ToString(CultureInfo.InvariantCulture),
                ["canceled"] = "0",
                [arrivals ? "arrived" : "left"] = "0",
                ["isExtra"] = "0",
                ["vehicle"] = "BE.NMBS." + vehicle,
                ["vehicleinfo"] = new Dictionary<string, object>
                {
                    ["name"] = "BE.NMBS." + vehicle, ["shortname"] = $"{c.Train.Category} {c.Number}", ["number"] = c.Number,
                    ["type"] = c.Train.Category, ["locationX"] = "0", ["locationY"] = "0", ["@id"] = "http://irail.be/vehicle/" + vehicle,
                },
                ["platform"] = c.Stop.Platform ?? "?",
                ["platforminfo"] = new { name = c.Stop.Platform ?? "?", normal = "1" },
                ["occupancy"] = new Dictionary<string, object> { ["@id"] = "http://api.irail.be/terms/unknown", ["name"] = "unknown" },
            };
            if (!arrivals) d["departureConnection"] = $"http://irail.be/connections/{station.Uic}/{c.Day:yyyyMMdd}/{vehicle}";
            return d;
        }).ToList();

        var board = new Dictionary<string, object> { ["number"] = items.Count.ToString(CultureInfo.InvariantCulture), [arrivals ? "arrival" : "departure"] = items };
        return Reply.Json(new Dictionary<string, object>
        {
            ["version"] = "1.3",
            ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
            ["station"] = station.Shown,
            ["stationinfo"] = StationInfo(station),
            [arrivals ? "arrivals" : "departures"] = board,
        });
    }

    static string Id(Station s) => "BE.NMBS.00" + s.Uic;

    static Dictionary<string, object> StationInfo(Station s) => new()
    {
        ["locationX"] = (s.Lon ?? 0).ToString("0.######", CultureInfo.InvariantCulture),
        ["locationY"] = (s.Lat ?? 0).ToString("0.######", CultureInfo.InvariantCulture),
        ["id"] = Id(s),
        ["name"] = s.Shown,
        ["@id"] = "http://irail.be/stations/NMBS/00" + s.Uic,
        ["standardname"] = s.Aliases.FirstOrDefault() ?? s.Shown,
    };
}
