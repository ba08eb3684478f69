using RestEase;

namespace traintracker;

/// <summary>
/// NS Reisinformatie API, implemented by RestEase through nrClient; the key goes in a header.
/// RestEase can only implement a public interface whose result types are public too.
/// </summary>
public interface IBaseNsApi
{
    [Header("Ocp-Apim-Subscription-Key")]
    string ApiKey { get; set; }

    // No leading '/', so a base URL that carries a path keeps it.
    [Get("reisinformatie-api/api/v2/departures")]
    Task<nsDeparture.nsDepartureRoot> GetDepartures([Query("uicCode")] string uicCode);

    [Get("reisinformatie-api/api/v2/arrivals")]
    Task<nsArrival.nsArrivalRoot> GetArrivals([Query("uicCode")] string uicCode);
}
