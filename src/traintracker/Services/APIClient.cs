using Microsoft.Extensions.Configuration;

namespace traintracker.Services;

/// <summary>
/// Client of the app's web services, holding the settings that give their base URLs.
/// </summary>
public class APIClient
{
    private readonly IConfiguration _config;

    public APIClient(IConfiguration config)
    {
        _config = config;
    }
}
