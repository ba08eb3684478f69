// Stand-in for the Google Geocoding API: GET /maps/api/geocode/json?address=..&key=.., answered from data/gazetteer.json.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace StandIns;

public sealed class GoogleService : IService
{
    sealed class Place
    {
        public string Address { get; set; }
        public List<string> Names { get; set; } = new();
        public double Lat { get; set; }
        public double Lng { get; set; }
        public string LocationType { get; set; } = "APPROXIMATE";
        public List<string> Types { get; set; } = new();
        public string PlaceId { get; set; }
    }

    readonly List<Place> places;

    public GoogleService(string gazetteerPath) => places = JsonConvert.DeserializeObject<List<Place>>(File.ReadAllText(gazetteerPath));

    public string Prefix => "google";

    public Reply Handle(Request r)
    {
        if (r.Path.TrimEnd('/') != "/maps/api/geocode/json") return Reply.NotFound();
        // Any non-blank key is accepted here, whereas the real API rejects keys it did not issue.
        if (string.IsNullOrWhiteSpace(r.Q("key")))
            return Reply.Json(new { error_message = "You must use an API key to authenticate each request to Google Maps Platform APIs. For additional information, please refer to http://g.co/dev/maps-no-account", results = Array.Empty<object>(), status = "REQUEST_DENIED" });
        var q = Timetable.Normalize(r.Q("address"));
        if (q.Length == 0) return Reply.Json(new { results = Array.Empty<object>(), status = "INVALID_REQUEST" });

        // Exact address or name first, then an address holding the query, then the longest place name the query holds.
        var place = places.FirstOrDefault(p => Timetable.Normalize(p.Address) == q || p.Names.Any(n => Timetable.Normalize(n) == q))
            ?? (q.Length >= 4 ? places.FirstOrDefault(p => (" " + Timetable.Normalize(p.Address) + " ").Contains(" " + q + " ")) : null)
            ?? places.SelectMany(p => p.Names.Select(n => (p, n: Timetable.Normalize(n))))
                .Where(x => (" " + q + " ").Contains(" " + x.n + " ")).OrderByDescending(x => x.n.Length).Select(x => x.p).FirstOrDefault();
        if (place == null) return Reply.Json(new { results = Array.Empty<object>(), status = "ZERO_RESULTS" });

        double span = place.LocationType == "ROOFTOP" ? 0.0014 : 0.05;
        return Reply.Json(new
        {
            results = new[]
            {
                new
                {
                    // address_components is always empty here, unlike the real API, which splits
                    // the address into its parts, and this stub never returns more than one
                    // result.
                    address_components = Array.Empty<object>(),
                    formatted_address = place.Address,
                    geometry = new
                    {
                        location = new { lat = place.Lat, lng = place.Lng },
                        location_type = place.LocationType,
                        viewport = new
                        {
                            northeast = new { lat = Math.Round(place.Lat + span, 7), lng = Math.Round(place.Lng + span, 7) },
                            southwest = new { lat = Math.Round(place.Lat - span, 7), lng = Math.Round(place.Lng - span, 7) },
                        },
                    },
                    place_id = place.PlaceId ?? "ChIJ" + Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(place.Address)))
                        .Replace('+', '-').Replace('/', '_')[..23],
                    types = place.Types,
                },
            },
            status = "OK",
        });
    }
}
