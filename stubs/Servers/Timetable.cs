// Shared by the rail stand-ins: the timetable data file (data/timetable.json), station matching and board computation.
using System.Globalization;
using System.Text;
using Newtonsoft.Json;

namespace StandIns;

public sealed class Country
{
    public string Code { get; set; }
    public string Name { get; set; }
    public string TimeZone { get; set; }
    [JsonIgnore] public TimeZoneInfo Zone { get; set; }
}

/// <summary>A station: its name as the app spells it, the name the services print, and each service's code.</summary>
public sealed class Station
{
    public string Name { get; set; }
    public string Country { get; set; }
    /// <summary>The name the real services print (falls back to Name).</summary>
    public string Display { get; set; }
    public string Uic { get; set; }
    public string Crs { get; set; }
    public string Navitia { get; set; }
    public string Ns { get; set; }
    public string Vt { get; set; }
    public string Obb { get; set; }
    public double? Lat { get; set; }
    public double? Lon { get; set; }
    public List<string> Aliases { get; set; } = new();

    [JsonIgnore] public string Shown => Display ?? Name;
    [JsonIgnore] public bool HasTrains { get; set; }
    [JsonIgnore] public List<string> Keys { get; set; }
}

public sealed class StopTime
{
    public string Station { get; set; }
    public string Arr { get; set; }
    public string Dep { get; set; }
    public string Platform { get; set; }
    [JsonIgnore] public Station At { get; set; }
    /// <summary>Minutes after midnight of the first run's day (past 1440 once the run crosses midnight).</summary>
    [JsonIgnore] public int? ArrMin { get; set; }
    [JsonIgnore] public int? DepMin { get; set; }
}

/// <summary>A train pattern: its stops for the first run, repeated every Every minutes until Last.</summary>
public sealed class Train
{
    public string Country { get; set; }
    public string Category { get; set; }
    public string Line { get; set; }
    public int Number { get; set; }
    public int Step { get; set; } = 2;
    public string Operator { get; set; }
    public string OperatorCode { get; set; }
    public string Network { get; set; }
    public int Every { get; set; } = 60;
    public string Last { get; set; }
    public int Delay { get; set; }
    public List<StopTime> Stops { get; set; }

    [JsonIgnore] public int Runs { get; set; } = 1;
}

/// <summary>One run of a train calling at one station on one day.</summary>
public sealed class Call
{
    public Train Train { get; init; }
    public int Run { get; init; }
    public DateTime Day { get; init; }
    public int Index { get; init; }
    public Timetable Timetable { get; init; }

    public StopTime Stop => Train.Stops[Index];
    public Station Station => Stop.At;
    public Station Origin => Train.Stops[0].At;
    public Station Destination => Train.Stops[^1].At;
    public string Number => (Train.Number + Run * Train.Step).ToString(CultureInfo.InvariantCulture);
    public int Delay => Train.Delay;
    public DateTimeOffset? Arr => TimeAt(Index, arrival: true);
    public DateTimeOffset? Dep => TimeAt(Index, arrival: false);
    /// <summary>The time the board is about: departure on a departure board, arrival on an arrival board.</summary>
    public DateTimeOffset When { get; init; }
    public DateTimeOffset RunStart => TimeAt(0, arrival: false).Value;

    /// <summary>Planned time of this run at stop i, in the train's country's time zone.</summary>
    public DateTimeOffset? TimeAt(int i, bool arrival)
    {
        var minutes = arrival ? Train.Stops[i].ArrMin : Train.Stops[i].DepMin;
        return minutes == null ? null : Timetable.Local(Train.Country, Day.AddMinutes(minutes.Value + Run * Train.Every));
    }
}

public sealed class Timetable
{
    public List<Country> Countries { get; set; }
    public List<Station> Stations { get; set; }
    public List<Train> Trains { get; set; }

    public static Timetable Load(string path)
    {
        var tt = JsonConvert.DeserializeObject<Timetable>(File.ReadAllText(path));
        foreach (var c in tt.Countries) c.Zone = TimeZoneInfo.FindSystemTimeZoneById(c.TimeZone);
        var byName = tt.Stations.ToDictionary(s => s.Name, StringComparer.Ordinal);
        foreach (var s in tt.Stations)
            s.Keys = new[] { s.Name, s.Display }.Concat(s.Aliases).Where(k => k != null).Select(Normalize).Distinct().ToList();
        foreach (var t in tt.Trains)
        {
            int prev = -1, day = 0;
            int Minutes(string hhmm)
            {
                var m = (int)TimeSpan.ParseExact(hhmm, @"hh\:mm", CultureInfo.InvariantCulture).TotalMinutes + day;
                if (m < prev) { day += 1440; m += 1440; }
                prev = m;
                return m;
            }
            foreach (var st in t.Stops)
            {
                st.At = byName.TryGetValue(st.Station, out var s) ? s : throw new InvalidDataException($"timetable: unknown station '{st.Station}'");
                s.HasTrains = true;
                st.ArrMin = st.Arr == null ? null : Minutes(st.Arr);
                st.DepMin = st.Dep == null ? null : Minutes(st.Dep);
            }
            if (t.Last != null)
                t.Runs = Math.Max(1, 1 + ((int)TimeSpan.ParseExact(t.Last, @"hh\:mm", CultureInfo.InvariantCulture).TotalMinutes - t.Stops[0].DepMin.Value % 1440) / t.Every);
        }
        return tt;
    }

    public Country CountryOf(string code) => Countries.First(c => c.Code == code);

    /// <summary>A local wall-clock time of a country as a DateTimeOffset with that zone's offset.</summary>
    public DateTimeOffset Local(string country, DateTime local)
    {
        local = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
        return new DateTimeOffset(local, CountryOf(country).Zone.GetUtcOffset(local));
    }

    /// <summary>"2026-12-13T14:05:00+0100": ISO 8601 with the offset written without a colon.</summary>
    public static string IsoCompactOffset(DateTimeOffset? t)
    {
        if (t == null) return null;
        var o = t.Value.Offset;
        return t.Value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture)
            + (o < TimeSpan.Zero ? "-" : "+") + o.Duration().ToString("hhmm", CultureInfo.InvariantCulture);
    }

    /// <summary>A '+' of an offset left unencoded in a URL arrives as a space: "14:05:00 0100" means "14:05:00+0100".</summary>
    public static string PlusOffset(string time) => System.Text.RegularExpressions.Regex.Replace(time, @" (\d\d:?\d\d)$", "+$1");

    public DateTimeOffset Now(string country) => TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow, CountryOf(country).Zone);

    /// <summary>Case-, diacritics- and punctuation-insensitive form of a name: "Frankfurt (Main) Hbf" → "frankfurt main hbf".</summary>
    public static string Normalize(string s)
    {
        var sb = new StringBuilder();
        foreach (var ch in (s ?? "").Replace("ß", "ss").Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(ch) == UnicodeCategory.NonSpacingMark) continue;
            if (char.IsLetterOrDigit(ch)) sb.Append(char.ToLowerInvariant(ch));
            else if (sb.Length > 0 && sb[^1] != ' ') sb.Append(' ');
        }
        return sb.ToString().Trim();
    }

    /// <summary>Stations of a country matching a typed name, best first: exact, then prefix, then word prefixes, then contained.</summary>
    public List<Station> Search(string country, string query, Func<Station, bool> served = null)
    {
        var q = Normalize(query);
        if (q.Length == 0) return new();
        var words = q.Split(' ');
        int Score(Station s) => s.Keys.Select(k =>
            k == q ? 0
            : k.StartsWith(q, StringComparison.Ordinal) ? 1
            : words.All(w => k.Split(' ').Any(kw => kw.StartsWith(w, StringComparison.Ordinal))) ? 2
            : k.Contains(q, StringComparison.Ordinal) ? 3 : 9).Min();
        return Stations.Where(s => s.Country == country && (served == null || served(s)))
            .Select(s => (s, score: Score(s))).Where(x => x.score < 9)
            .OrderBy(x => x.score).ThenByDescending(x => x.s.HasTrains).ThenBy(x => x.s.Name.Length)
            .Select(x => x.s).ToList();
    }

    public Station Find(string country, string query, Func<Station, bool> served = null) => Search(country, query, served).FirstOrDefault();

    /// <summary>
    /// The board of a station: runs calling there from 'from' on, within 'window', sorted by time.
    /// A departure board leaves out runs ending there, an arrival board runs starting there.
    /// </summary>
    public List<Call> Board(Station station, DateTimeOffset from, TimeSpan window, bool arrivals, int limit = int.MaxValue)
    {
        var calls = new List<Call>();
        var until = from + window;
        var zone = CountryOf(station.Country).Zone;
        var today = TimeZoneInfo.ConvertTime(from, zone).Date;
        foreach (var t in Trains)
            for (int i = 0; i < t.Stops.Count; i++)
            {
                var st = t.Stops[i];
                if (st.At != station || (arrivals ? i == 0 || st.ArrMin == null : i == t.Stops.Count - 1 || st.DepMin == null)) continue;
                for (int d = -1; d <= 1; d++)
                    for (int run = 0; run < t.Runs; run++)
                    {
                        var day = today.AddDays(d);
                        var when = Local(t.Country, day.AddMinutes((arrivals ? st.ArrMin : st.DepMin).Value + run * t.Every));
                        if (when >= from && when < until) calls.Add(new Call { Train = t, Run = run, Day = day, Index = i, Timetable = this, When = when });
                    }
            }
        return calls.OrderBy(c => c.When).ThenBy(c => c.Train.Category).ThenBy(c => c.Number).Take(limit).ToList();
    }
}
