// Stand-in for DB REST (v6.db.transport.rest, hafas-rest-api): GET /locations and /stops/{id}/departures|arrivals.
using System.Globalization;
using System.Text.RegularExpressions;

namespace StandIns;

public sealed class DbService(Timetable tt) : IService
{
    static readonly string[] Products = { "nationalExpress", "national", "regionalExpress", "regional", "suburban", "bus", "ferry", "subway", "tram", "taxi" };

    public string Prefix => "db";

    public Reply Handle(Request r)
    {
        var path = HttpHost.Decode(r.Path).TrimEnd('/');
        if (path == "/locations") return Locations(r);
        var m = Regex.Match(path, "^/stops/([^/]+)/(departures|arrivals)$");
        if (!m.Success) return Reply.Json(new { message = "Not Found" }, 404);
        var station = tt.Stations.FirstOrDefault(s => s.Country == "DE" && s.Uic == m.Groups[1].Value);
        if (station == null)
            return Reply.Json(new { message = "HAFAS error: location/stop not found", isHafasError = true, code = "NOT_FOUND", hafasCode = "LOCATION" }, 404);
        return Board(r, station, m.Groups[2].Value == "arrivals");
    }

    Reply Locations(Request r)
    {
        var q = r.Q("query");
        if (string.IsNullOrWhiteSpace(q)) return Reply.Json(new { message = "missing query parameter", isHafasError = false }, 400);
        return Reply.Json(tt.Search("DE", q, s => s.Uic != null).Take(r.IntQ("results", 10)).Select(Stop));
    }

    Reply Board(Request r, Station station, bool arrivals)
    {
        var from = tt.Now("DE");
        if (r.Q("when") is { } when && when != "now")
        {
            when = Timetable.PlusOffset(when);
            if (long.TryParse(when, out var unix)) from = DateTimeOffset.FromUnixTimeSeconds(unix);
            else if (Regex.IsMatch(when, @"(Z|[+-]\d\d:?\d\d)$") && DateTimeOffset.TryParse(when, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dto)) from = dto;
            else if (DateTime.TryParse(when, CultureInfo.InvariantCulture, DateTimeStyles.None, out var local)) from = tt.Local("DE", local);
            else return Reply.Json(new { message = "when: invalid date", isHafasError = false }, 400);
        }
        // Without a duration parameter this stub covers 120 minutes, whereas the real API defaults
        // to 10 minutes.
        var calls = tt.Board(station, from, TimeSpan.FromMinutes(r.IntQ("duration", 120)), arrivals, r.IntQ("results", int.MaxValue));
        return Reply.Json(new Dictionary<string, object>
        {
            [arrivals ? "arrivals" : "departures"] = calls.Select(c => Item(c, arrivals)),
            ["realtimeDataUpdatedAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 30,
        });
    }

    object Item(Call c, bool arrivals) => new
    {
        tripId = $"1|{200000 + int.Parse(c.Number) % 100000}|0|80|{c.Day:ddMMyyyy}",
        stop = Stop(c.Station),
        when = Iso(c.When.AddMinutes(c.Delay)),
        plannedWhen = Iso(c.When),
        delay = c.Delay * 60,
        platform = c.Stop.Platform,
        plannedPlatform = c.Stop.Platform,
        prognosisType = "prognosed",
        direction = arrivals ? null : c.Destination.Shown,
        provenance = arrivals ? c.Origin.Shown : null,
        line = new
        {
            type = "line",
            id = Timetable.Normalize($"{c.Train.Category} {c.Number}").Replace(' ', '-'),
            fahrtNr = c.Number,
            name = c.Train.Category == "S" ? $"S {c.Train.Line}" : $"{c.Train.Category} {c.Number}",
            @public = true,
            adminCode = "80____",
            productName = c.Train.Category,
            mode = "train",
            product = Product(c.Train.Category),
            @operator = new { type = "operator", id = Timetable.Normalize(c.Train.Operator).Replace(' ', '-'), name = c.Train.Operator },
        },
        remarks = c.Delay > 0
            ? new object[] { new { type = "status", code = (string)null, text = $"Delay of {c.Delay} minutes" } }
            : Array.Empty<object>(),
        origin = arrivals ? Stop(c.Origin) : null,
        destination = arrivals ? null : Stop(c.Destination),
    };

    object Stop(Station s)
    {
        var served = tt.Trains.Where(t => t.Stops.Any(st => st.At == s)).Select(t => Product(t.Category)).ToHashSet();
        return new
        {
            type = "stop",
            id = s.Uic,
            name = s.Shown,
            location = new { type = "location", id = s.Uic, latitude = s.Lat, longitude = s.Lon },
            products = Products.ToDictionary(p => p, p => served.Contains(p) || p == "bus"),
        };
    }

    static string Product(string category) => category switch
    {
        "ICE" or "ECE" => "nationalExpress",
        "IC" or "EC" => "national",
        "RE" or "IRE" => "regionalExpress",
        "S" => "suburban",
        _ => "regional",
    };

    static string Iso(DateTimeOffset t) => t.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
}
