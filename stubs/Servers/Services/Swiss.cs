// Stand-in for transport.opendata.ch (Swiss public transport API): GET /v1/stationboard.
using System.Globalization;

namespace StandIns;

public sealed class SwissService(Timetable tt) : IService
{
    public string Prefix => "swiss";

    public Reply Handle(Request r)
    {
        if (r.Path.TrimEnd('/') != "/v1/stationboard") return Reply.Json(new { errors = new[] { new { message = "Not Found" } } }, 404);
        var query = r.Q("id") ?? r.Q("station");
        if (string.IsNullOrWhiteSpace(query))
            return Reply.Json(new { errors = new[] { new { message = "Please provide a station or id parameter" } } }, 400);
        var station = tt.Stations.FirstOrDefault(s => s.Country == "CH" && s.Uic == query) ?? tt.Find("CH", query, s => s.Uic != null);
        if (station == null) return Reply.Json(new { station = (object)null, stationboard = Array.Empty<object>() });

        bool arrivals = r.Q("type") == "arrival";
        var from = tt.Now("CH");
        if (DateTime.TryParseExact(r.Q("datetime"), new[] { "yyyy-MM-dd HH:mm", "yyyy-MM-dd'T'HH:mm", "yyyy-MM-dd HH:mm:ss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt))
            from = tt.Local("CH", dt);
        var calls = tt.Board(station, from, TimeSpan.FromHours(2), arrivals, r.IntQ("limit", 40));
        return Reply.Json(new
        {
            station = Location(station),
            stationboard = calls.Select(c => new
            {
                stop = Stop(c, c.Index),
                name = $"{c.Train.Category} {(c.Train.Line != null ? c.Train.Line + " " : "")}{c.Number}",
                category = c.Train.Category,
                subcategory = (string)null,
                categoryCode = (string)null,
                number = c.Number,
                @operator = c.Train.Operator,
                to = c.Destination.Shown,
                passList = (arrivals ? Enumerable.Range(0, c.Index + 1) : Enumerable.Range(c.Index, c.Train.Stops.Count - c.Index)).Select(i => Stop(c, i)),
                capacity1st = (string)null,
                capacity2nd = (string)null,
            }),
        });
    }

    static object Location(Station s) => new
    {
        id = s.Uic,
        name = s.Shown,
        score = (string)null,
        coordinate = new { type = "WGS84", x = s.Lat, y = s.Lon },
        distance = (string)null,
    };

    static object Stop(Call c, int i)
    {
        var arr = c.TimeAt(i, arrival: true);
        var dep = c.TimeAt(i, arrival: false);
        var late = TimeSpan.FromMinutes(c.Delay);
        // prognosis.platform and both capacity fields are always null, whereas the real
        // transport.opendata.ch board fills them when a forecast platform or occupancy is known.
        return new
        {
            station = Location(c.Train.Stops[i].At),
            arrival = Iso(arr),
            arrivalTimestamp = arr?.ToUnixTimeSeconds(),
            departure = Iso(dep),
            departureTimestamp = dep?.ToUnixTimeSeconds(),
            delay = c.Delay,
            platform = c.Train.Stops[i].Platform,
            prognosis = new
            {
                platform = (string)null,
                arrival = c.Delay > 0 ? Iso(arr + late) : null,
                departure = c.Delay > 0 ? Iso(dep + late) : null,
                capacity1st = (string)null,
                capacity2nd = (string)null,
            },
            realtimeAvailability = (string)null,
            location = Location(c.Train.Stops[i].At),
        };
    }

    static string Iso(DateTimeOffset? t) => Timetable.IsoCompactOffset(t);
}
