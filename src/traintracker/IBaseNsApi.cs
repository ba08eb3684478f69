using RestEase;

namespace traintracker;

/// <summary>
/// NS Reisinformatie API, implemented by RestEase through nrClient; the key goes in a header.
/// </summary>
public interface IBaseNsApi
{
    [Header("Ocp-Apim-Subscription-Key")]
    string ApiKey { get; set; }
}
