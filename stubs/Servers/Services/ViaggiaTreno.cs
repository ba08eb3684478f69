// Stand-in for ViaggiaTreno (Trenitalia, Italy): autocompletaStazione, partenze and arrivi under /infomobilita/resteasy/viaggiatreno/.
using System.Globalization;
using System.Text.RegularExpressions;

namespace StandIns;

public sealed class ViaggiaTrenoService(Timetable tt) : IService
{
    const string Base = "/infomobilita/resteasy/viaggiatreno/";
    static readonly string[] Months = { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" };

    public string Prefix => "viaggiatreno";

    public Reply Handle(Request r)
    {
        if (!r.Path.StartsWith(Base, StringComparison.Ordinal)) return Reply.NotFound();
        var parts = r.Path[Base.Length..].Split('/').Select(HttpHost.Decode).ToArray();
        switch (parts[0])
        {
            case "autocompletaStazione" when parts.Length == 2:
                var found = tt.Search("IT", parts[1], s => s.Vt != null);
                return Reply.Text(string.Concat(found.Select(s => $"{VtName(s)}|{s.Vt}\n")));
            case "partenze" or "arrivi" when parts.Length == 3:
                bool arrivals = parts[0] == "arrivi";
                var station = tt.Stations.FirstOrDefault(s => s.Vt != null && s.Vt.Equals(parts[1], StringComparison.OrdinalIgnoreCase));
                if (station == null) return Reply.Json(Array.Empty<object>());
                var from = ParseDate(parts[2]);
                if (from == null) return Reply.Text("Data non valida: " + parts[2], 400);
                return Reply.Json(tt.Board(station, from.Value, TimeSpan.FromHours(2), arrivals).Select(c => Item(c, arrivals)));
            default:
                return Reply.NotFound();
        }
    }

    static string VtName(Station s) => s.Shown.ToUpperInvariant();

    /// <summary>Reads a JavaScript Date string ("Sun Dec 13 2026 14:05:00 GMT+0100 (...)"), or epoch milliseconds, or ISO.</summary>
    DateTimeOffset? ParseDate(string text)
    {
        var m = Regex.Match(text, @"([A-Za-z]{3})[a-z]*\s+(\d{1,2})\s+(\d{4})\s+(\d{1,2}):(\d{2})(?::(\d{2}))?(?:\s*GMT\s*([+-])(\d{2}):?(\d{2}))?");
        if (m.Success && Array.IndexOf(Months, m.Groups[1].Value.ToLowerInvariant()) is var month and >= 0)
        {
            var local = new DateTime(int.Parse(m.Groups[3].Value), month + 1, int.Parse(m.Groups[2].Value),
                int.Parse(m.Groups[4].Value), int.Parse(m.Groups[5].Value), m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0);
            if (!m.Groups[7].Success) return tt.Local("IT", local);
            var offset = new TimeSpan(int.Parse(m.Groups[8].Value), int.Parse(m.Groups[9].Value), 0);
            return new DateTimeOffset(local, m.Groups[7].Value == "-" ? -offset : offset);
        }
        if (long.TryParse(text, out var ms)) return DateTimeOffset.FromUnixTimeMilliseconds(ms);
        if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var dto)) return dto;
        return null;
    }

    static object Item(Call c, bool arrivals)
    {
        var t = c.Train;
        var hhmm = c.When.ToString("HH:mm", CultureInfo.InvariantCulture);
        long ms = c.When.ToUnixTimeMilliseconds();
        string platform = c.Stop.Platform;
        var ritardo = c.Delay == 0
            ? new[] { "in orario", "on time", "pünktlich", "à l'heure", "en horario", "la timp" }
            : new[] { $"ritardo {c.Delay} min.", $"delay {c.Delay} min.", $"Verspätung {c.Delay} Min.", $"retard de {c.Delay} min.", $"retraso de {c.Delay} min.", $"întârziere {c.Delay} min." };
        // The actual-platform fields stay null, circolante is always true, and provvedimento and
        // nonPartito never change. So unlike the real partenze/arrivi replies, this stub never
        // reports a platform change or a cancelled train.
        return new
        {
            numeroTreno = int.Parse(c.Number),
            categoria = t.Category,
            categoriaDescrizione = " " + t.Category,
            origine = arrivals ? VtName(c.Origin) : null,
            codOrigine = c.Origin.Vt,
            destinazione = arrivals ? null : VtName(c.Destination),
            codDestinazione = (string)null,
            origineEstera = (string)null,
            destinazioneEstera = (string)null,
            oraPartenzaEstera = (long?)null,
            oraArrivoEstera = (long?)null,
            tratta = 0,
            regione = 0,
            origineZero = (string)null,
            destinazioneZero = (string)null,
            orarioPartenzaZero = (long?)null,
            orarioArrivoZero = (long?)null,
            circolante = true,
            binarioEffettivoArrivoCodice = (string)null,
            binarioEffettivoArrivoDescrizione = (string)null,
            binarioEffettivoArrivoTipo = (string)null,
            binarioProgrammatoArrivoCodice = arrivals ? "0" : null,
            binarioProgrammatoArrivoDescrizione = arrivals ? platform : null,
            binarioEffettivoPartenzaCodice = (string)null,
            binarioEffettivoPartenzaDescrizione = (string)null,
            binarioEffettivoPartenzaTipo = (string)null,
            binarioProgrammatoPartenzaCodice = arrivals ? null : "0",
            binarioProgrammatoPartenzaDescrizione = arrivals ? null : platform,
            subTitle = (string)null,
            esisteCorsaZero = (string)null,
            orientamento = (string)null,
            inStazione = false,
            haCambiNumero = false,
            nonPartito = false,
            provvedimento = 0,
            riprogrammazione = "N",
            orarioPartenza = arrivals ? (long?)null : ms,
            orarioArrivo = arrivals ? ms : (long?)null,
            stazionePartenza = (string)null,
            stazioneArrivo = (string)null,
            statoTreno = (string)null,
            corrispondenze = (string)null,
            servizi = (string)null,
            ritardo = c.Delay,
            tipoProdotto = "0",
            compOrarioPartenzaZeroEffettivo = arrivals ? null : hhmm,
            compOrarioArrivoZeroEffettivo = arrivals ? hhmm : null,
            compOrarioPartenzaZero = arrivals ? null : hhmm,
            compOrarioArrivoZero = arrivals ? hhmm : null,
            compOrarioArrivo = arrivals ? hhmm : null,
            compOrarioPartenza = arrivals ? null : hhmm,
            compNumeroTreno = $"{t.Category} {c.Number}",
            compOrientamento = new[] { "--" },
            compTipologiaTreno = t.Category is "REG" or "RV" ? "regionale" : "nazionale",
            compClassRitardoTxt = c.Delay == 0 ? "" : "ritardo01_txt",
            compClassRitardoLine = c.Delay == 0 ? "regolare_line" : "ritardo01_line",
            compImgRitardo2 = c.Delay == 0 ? "/vt_static/img/legenda/icone_legenda/regolare.png" : "/vt_static/img/legenda/icone_legenda/ritardo01.png",
            compImgRitardo = c.Delay == 0 ? "/vt_static/img/legenda/icone_legenda/regolare.png" : "/vt_static/img/legenda/icone_legenda/ritardo01.png",
            compRitardo = ritardo,
            compRitardoAndamento = ritardo,
            compInStazionePartenza = new[] { "", "", "", "", "", "" },
            compInStazioneArrivo = new[] { "", "", "", "", "", "" },
            compOrarioEffettivoArrivo = (string)null,
            compDurata = "",
            compImgCambiNumerazione = "&nbsp;&nbsp;",
            dataPartenzaTreno = new DateTimeOffset(c.RunStart.Date, c.RunStart.Offset).ToUnixTimeMilliseconds(),
        };
    }
}
