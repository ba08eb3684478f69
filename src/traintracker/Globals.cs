using System.Globalization;

namespace traintracker;

/// <summary>
/// The countries the boards serve, each named as the code compares it, with its time-zone id.
/// </summary>
public class Globals
{
    public struct countryZone
    {
        public string country;
        public string timezone;
    }

    public countryZone[] countries =
    [
        new countryZone { country = "Austria", timezone = "Europe/Vienna" },
        new countryZone { country = "Belgium", timezone = "Europe/Brussels" },
        new countryZone { country = "France", timezone = "Europe/Paris" },
        new countryZone { country = "Germany", timezone = "Europe/Berlin" },
        new countryZone { country = "Italy", timezone = "Europe/Rome" },
        new countryZone { country = "Luxembourg", timezone = "Europe/Luxembourg" },
        new countryZone { country = "Netherlands", timezone = "Europe/Amsterdam" },
        new countryZone { country = "Switzerland", timezone = "Europe/Zurich" },
        new countryZone { country = "UK", timezone = "Europe/London" },
    ];

    /// <summary>
    /// The country's current time as "dd/MM/yyyy HH:mm:ss", which Convert.ToDateTime reads back
    /// under the page's fr-FR culture. A country not in the list gets the device's own time.
    /// </summary>
    public string getCountryTime(string country)
    {
        DateTime now = DateTime.Now;
        foreach (var zone in countries)
        {
            if (string.Equals(zone.country, country, StringComparison.OrdinalIgnoreCase))
            {
                now = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById(zone.timezone));
            }
        }
        return now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
