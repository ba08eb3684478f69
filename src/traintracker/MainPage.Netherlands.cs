using System.Globalization;
using Microsoft.Data.SqlClient;

namespace traintracker;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Looks up the station's UIC code in the stations table, then reads the NS departures and
    /// arrivals through nrClient and binds both lists once both have been read. Returns false
    /// when the station has no code, the key is missing, or a request or its parsing fails.
    /// </summary>
    public async Task<bool> dispNetherlandsDepArr()
    {
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        if (string.IsNullOrEmpty(fromStn) || fromStn.LastIndexOf("-") <= 0)
        {
            return false;
        }
        string stationName = fromStn.Substring(0, fromStn.LastIndexOf("-")).Trim();

        // Same lookup as the UK board: its own connection, closed again whatever happens.
        string uicCode = string.Empty;
        sqlReader = null;
        setConnection();
        try
        {
            sqlCommand = new SqlCommand("select uic from stations where stationName=@stationName and uic is not null and uic <> ''", Conn);
            sqlCommand.Parameters.AddWithValue("@stationName", stationName);
            sqlReader = sqlCommand.ExecuteReader();
            if (sqlReader.Read() && sqlReader[0] != System.DBNull.Value)
            {
                uicCode = sqlReader[0].ToString().Trim();
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (sqlReader != null)
            {
                sqlReader.Close();
                await sqlReader.DisposeAsync();
            }
            if (Conn != null)
            {
                Conn.Close();
                Conn.Dispose();
                Conn = null;
            }
        }
        string apiKey = _configuration?["NS:key"];
        if (string.IsNullOrEmpty(uicCode) || string.IsNullOrEmpty(apiKey))
        {
            return false;
        }

        try
        {
            // Without a configured URL, nrClient's own default host is used.
            string nsUrl = _configuration?["NS:url"];
            IBaseNsApi ns = string.IsNullOrEmpty(nsUrl) ? nrClient<IBaseNsApi>.GetClient(apiKey) : nrClient<IBaseNsApi>.GetClient(apiKey, nsUrl);
            // The model times arrive in device time; the board shows them in Dutch time.
            TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(globals.countries.First(c => c.country == "Netherlands").timezone);

            var depRoot = await ns.GetDepartures(uicCode);
            foreach (var d in depRoot?.payload?.departures ?? new List<nsDeparture.Departure>())
            {
                departures dep = new departures();
                dep.depTime = TimeZoneInfo.ConvertTime(d.plannedDateTime, zone).ToString("HH:mm", CultureInfo.InvariantCulture);
                dep.depPlatform = d.actualTrack ?? d.plannedTrack;
                dep.trainNumber = d.product != null ? (d.product.shortCategoryName + " " + d.product.number).Trim() : d.name;
                dep.desStation = d.direction;
                dep.remarks = nlRemarks(d.cancelled, d.plannedDateTime, d.actualDateTime);
                depinfo.Add(dep);
            }

            var arrRoot = await ns.GetArrivals(uicCode);
            foreach (var a in arrRoot?.payload?.arrivals ?? new List<nsArrival.Arrival>())
            {
                arrivals arr = new arrivals();
                arr.arrivalTime = TimeZoneInfo.ConvertTime(a.plannedDateTime, zone).ToString("HH:mm", CultureInfo.InvariantCulture);
                arr.arrivalPlatform = a.actualTrack ?? a.plannedTrack;
                arr.trainNumber = a.product != null ? (a.product.shortCategoryName + " " + a.product.number).Trim() : a.name;
                arr.originStation = a.origin;
                arr.remarks = nlRemarks(a.cancelled, a.plannedDateTime, a.actualDateTime);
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
    /// A missing actual time stays DateTime's default, which must not count as a delay.
    /// </summary>
    private static string nlRemarks(bool cancelled, DateTime planned, DateTime actual)
    {
        if (cancelled)
        {
            return "Cancelled";
        }
        int delay = actual != default ? (int)(actual - planned).TotalMinutes : 0;
        return delay > 0 ? "Delayed " + delay + " min" : string.Empty;
    }
}
