// Stand-in for NS Reisinformatie API v2 (Dutch railways): GET /reisinformatie-api/api/v2/departures and /arrivals.
using System.Globalization;

namespace StandIns;

public sealed class NsService(Timetable tt) : IService
{
    public string Prefix => "ns";

    public Reply Handle(Request r)
    {
        var path = r.Path.TrimEnd('/');
        bool arrivals = path == "/reisinformatie-api/api/v2/arrivals";
        if (!arrivals && path != "/reisinformatie-api/api/v2/departures")
            return Reply.Json(new { statusCode = 404, message = "Resource not found" }, 404);
        // Only checks that the key header is non-blank; the real NS API also rejects a key that is
        // not a valid subscription with 401.
        if (string.IsNullOrWhiteSpace(r.Headers["Ocp-Apim-Subscription-Key"]))
            return Reply.Json(new { statusCode = 401, message = "Access denied due to missing subscription key. Make sure to include subscription key when making requests to an API." }, 401);

        var uic = r.Q("uicCode");
        var code = r.Q("station");
        if (string.IsNullOrWhiteSpace(uic) && string.IsNullOrWhiteSpace(code)) return Error("Either station or uicCode must be provided");
        var station = tt.Stations.FirstOrDefault(s => s.Country == "NL" && s.Ns != null
            && (uic != null ? s.Uic == uic : string.Equals(s.Ns, code, StringComparison.OrdinalIgnoreCase)));
        if (station == null) return Error(uic != null ? $"No station found for uicCode {uic}" : $"No station found for station code {code}");

        var from = tt.Now("NL");
        if (r.Q("dateTime") is { } dt)
        {
            var text = System.Text.RegularExpressions.Regex.Replace(Timetable.PlusOffset(dt), @"([+-]\d\d)(\d\d)$", "$1:$2");
            if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var t) && HasOffset(text)) from = t;
            else if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var local)) from = tt.Local("NL", local);
            else return Error("Invalid dateTime " + dt);
        }
        var calls = tt.Board(station, from, TimeSpan.FromHours(2), arrivals, r.IntQ("maxJourneys", 40));
        var now = tt.Now("NL");
        // numberOfDisruptions is fixed at 0, and every item has cancelled false and an actualTrack
        // equal to plannedTrack, whereas the real NS API reports disruptions, cancelled trains and
        // track changes.
        return Reply.Json(new
        {
            links = new { disruptions = new { uri = "/api/v3/disruptions?station=" + station.Ns } },
            payload = new Dictionary<string, object>
            {
                ["source"] = "PPV",
                [arrivals ? "arrivals" : "departures"] = calls.Select(c => Item(c, arrivals, now)),
            },
            meta = new { numberOfDisruptions = 0 },
        });
    }

    static object Item(Call c, bool arrivals, DateTimeOffset now)
    {
        var t = c.Train;
        var actual = c.When.AddMinutes(c.Delay);
        var route = arrivals ? t.Stops.Take(c.Index).Skip(1) : t.Stops.Skip(c.Index + 1).SkipLast(1);
        var d = new Dictionary<string, object>
        {
            [arrivals ? "origin" : "direction"] = (arrivals ? c.Origin : c.Destination).Shown,
            ["name"] = $"{t.OperatorCode ?? "NS"} {c.Number,5}",
            ["plannedDateTime"] = Timetable.IsoCompactOffset(c.When),
            ["plannedTimeZoneOffset"] = (int)c.When.Offset.TotalMinutes,
            ["actualDateTime"] = Timetable.IsoCompactOffset(actual),
            ["actualTimeZoneOffset"] = (int)actual.Offset.TotalMinutes,
            ["plannedTrack"] = c.Stop.Platform,
            ["actualTrack"] = c.Stop.Platform,
            ["product"] = new
            {
                number = c.Number,
                categoryCode = t.Category,
                shortCategoryName = t.Category,
                longCategoryName = LongName(t.Category),
                operatorCode = t.OperatorCode ?? "NS",
                operatorName = t.Operator,
                type = "TRAIN",
            },
            ["trainCategory"] = t.Category,
            ["cancelled"] = false,
            ["messages"] = c.Delay > 0 ? new object[] { new { message = $"+{c.Delay} min", style = "WARNING" } } : Array.Empty<object>(),
            [arrivals ? "arrivalStatus" : "departureStatus"] = actual - now < TimeSpan.FromMinutes(3) ? "ON_STATION" : "INCOMING",
        };
        if (!arrivals) d["routeStations"] = route.Select(s => new { uicCode = s.At.Uic, mediumName = s.At.Shown });
        return d;
    }

    static bool HasOffset(string s) => System.Text.RegularExpressions.Regex.IsMatch(s, @"(Z|[+-]\d\d:\d\d)$");

    static string LongName(string category) => category switch
    {
        "IC" => "Intercity",
        "ICD" => "Intercity direct",
        "SPR" => "Sprinter",
        "ICE" => "ICE International",
        _ => category,
    };

    static Reply Error(string message) =>
        Reply.Json(new { code = 400, message = "Bad Request", errors = new[] { new { message, code = "INVALID_REQUEST" } } }, 400);
}
