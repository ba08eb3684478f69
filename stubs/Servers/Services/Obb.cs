// Stand-in for ÖBB HAFAS (Austrian railways): GET /bin/stboard.exe/dn with outputMode=tickerDataOnly ("journeysObj = {...}").
using System.Globalization;
using Newtonsoft.Json;

namespace StandIns;

public sealed class ObbService(Timetable tt) : IService
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public string Prefix => "obb";

    public Reply Handle(Request r)
    {
        if (!r.Path.StartsWith("/bin/stboard.exe/", StringComparison.OrdinalIgnoreCase)) return Reply.NotFound();
        bool arrivals = r.Q("boardType") == "arr";
        var evaId = r.Q("evaId");
        var input = r.Q("input")?.Split('#')[0];
        var station = !string.IsNullOrEmpty(evaId)
            ? tt.Stations.FirstOrDefault(s => s.Country == "AT" && s.Obb == evaId)
            : string.IsNullOrWhiteSpace(input) ? null : tt.Find("AT", input, s => s.Obb != null);

        var now = tt.Now("AT");
        var day = DateTime.TryParseExact(r.Q("date"), new[] { "dd.MM.yyyy", "dd.MM.yy", "d.M.yyyy" }, Inv, DateTimeStyles.None, out var d) ? d : now.Date;
        var time = TimeSpan.TryParseExact(r.Q("time"), new[] { @"hh\:mm", @"h\:mm" }, Inv, out var t) ? t : now.TimeOfDay;
        int max = r.IntQ("maxJourneys", 20);
        var calls = station == null ? new List<Call>() : tt.Board(station, tt.Local("AT", day + time), TimeSpan.FromHours(2), arrivals, max);

        // trChg is always false, so a platform change never shows, unlike the real HAFAS station
        // board, which flags one.
        var board = new
        {
            headTexts = new[] { "Zug", arrivals ? "Von" : "Nach", arrivals ? "Ankunft" : "Abfahrt", "Prognose", "Steig" },
            stationName = station?.Shown ?? "",
            stationEvaId = station?.Obb ?? "",
            boardType = arrivals ? "arr" : "dep",
            imgPath = "/img/vs_oebb/",
            iconProductsSubPath = "/img/vs_oebb/",
            rtInfo = true,
            journey = calls.Select(c => new
            {
                id = (100000000 + (c.Day.DayOfYear * 100000 + int.Parse(c.Number)) % 100000000).ToString(Inv),
                ti = c.When.ToString("HH:mm", Inv),
                da = c.When.ToString("dd.MM.yyyy", Inv),
                pr = $"{c.Train.Category} {c.Number}",
                st = (arrivals ? c.Origin : c.Destination).Shown,
                lastStop = c.Destination.Shown,
                ati = (arrivals ? c.TimeAt(0, arrival: false) : c.TimeAt(c.Train.Stops.Count - 1, arrival: true))?.ToString("HH:mm", Inv),
                tr = c.Stop.Platform ?? "",
                trChg = false,
                rt = c.Delay > 0
                    ? (object)new { status = (string)null, dlm = c.Delay.ToString(Inv), dlt = c.When.AddMinutes(c.Delay).ToString("HH:mm", Inv), dld = c.When.AddMinutes(c.Delay).ToString("dd.MM.yyyy", Inv) }
                    : false,
                rta = false,
            }),
            maxJ = max,
        };
        return Reply.Text("journeysObj = " + JsonConvert.SerializeObject(board), type: "text/javascript; charset=UTF-8");
    }
}
