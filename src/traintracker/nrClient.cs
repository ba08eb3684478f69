/*
 * Builds typed RestEase clients for API interfaces and declares the JSON shapes of arrival and
 * departure boards. GetClient makes a fresh RestClient on every call, applies camelCase and
 * null-skipping JSON settings, creates the proxy for the interface, then stores the key on it.
 * nsArrival and nsDeparture describe the same layout: a root with payload, links and meta. The
 * payload holds the list of arrivals or departures, and each entry carries a product and messages.
 * Departures add direction and route stations where arrivals have an origin.
 */
using RestEase;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace traintracker
{
    /// <summary>
    /// Generic over the interface type so one factory serves every API interface that satisfies
    /// IBaseNsApi; the constraint is what makes the ApiKey assignment compile.
    /// </summary>
    public static class nrClient<T> where T : IBaseNsApi
    {
        /// <summary>
        /// Base address used when a caller passes none.
        /// </summary>
        private const string nsBaseUrl = "https://gateway.apiportal.ns.nl";

        public static T GetClient(string apiKey, string baseUrl = nsBaseUrl)
        {
            // RestEase applies these settings to both request bodies and responses: property names
            // go out in camelCase, and null members are omitted from serialized JSON.
            T client = new RestClient(baseUrl)
            {
                JsonSerializerSettings = new JsonSerializerSettings()
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore,
                }
            }
            .For<T>();
            // Set after For<T>() because the key lives on the generated proxy, so callers receive
            // a client that needs no further setup.
            client.ApiKey = apiKey;
            return client;
        }
    }

    public class nsArrival
    {
        [System.Serializable]
        public class Arrival
        {
            public string origin { get; set; }
            public string name { get; set; }
            /// <summary>
            /// Json.NET parses the timestamp into DateTime, and the offset beside it is stored as
            /// received without being applied here; a missing key leaves DateTime.MinValue.
            /// </summary>
            public System.DateTime plannedDateTime { get; set; }
            public int plannedTimeZoneOffset { get; set; }
            public System.DateTime actualDateTime { get; set; }
            public int actualTimeZoneOffset { get; set; }
            public string plannedTrack { get; set; }
            public string actualTrack { get; set; }
            /// <summary>
            /// Inside nsArrival the name Product resolves to the nested class, not
            /// traintracker.Product, so type stays a plain string.
            /// </summary>
            public Product product { get; set; }
            public string trainCategory { get; set; }
            /// <summary>
            /// Defaults to false when the key is missing, so absence reads as not cancelled.
            /// </summary>
            public bool cancelled { get; set; }
            /// <summary>
            /// Left null when the response has no messages key; callers must check before
            /// enumerating.
            /// </summary>
            public List<Message> messages { get; set; }
            public string arrivalStatus { get; set; }
        }

        [System.Serializable]
        public class Disruptions
        {
            public string uri { get; set; }
        }

        [System.Serializable]
        public class Links
        {
            public Disruptions disruptions { get; set; }
        }

        [System.Serializable]
        public class Message
        {
            public string message { get; set; }
            public string style { get; set; }
        }

        [System.Serializable]
        public class Meta
        {
            public int numberOfDisruptions { get; set; }
        }

        [System.Serializable]
        public class Payload
        {
            public string source { get; set; }
            public List<Arrival> arrivals { get; set; }
        }

        [System.Serializable]
        public class Product
        {
            public string number { get; set; }
            public string categoryCode { get; set; }
            public string shortCategoryName { get; set; }
            public string longCategoryName { get; set; }
            public string operatorCode { get; set; }
            public string operatorName { get; set; }
            public string type { get; set; }
        }

        [System.Serializable]
        public class nsArrivalRoot
        {
            /// <summary>
            /// Top-level object the arrivals response deserializes into; the list of arrivals sits
            /// under payload.
            /// </summary>
            public Payload payload { get; set; }
            public Links links { get; set; }
            public Meta meta { get; set; }
        }
    }

    /// <summary>
    /// Same layout as nsArrival but with its own nested types, so arrival and departure objects are
    /// not interchangeable even where members match.
    /// </summary>
    public class nsDeparture
    {
        [System.Serializable]
        public class Departure
        {
            public string direction { get; set; }
            public string name { get; set; }
            public System.DateTime plannedDateTime { get; set; }
            public int plannedTimeZoneOffset { get; set; }
            public System.DateTime actualDateTime { get; set; }
            public int actualTimeZoneOffset { get; set; }
            public string plannedTrack { get; set; }
            public string actualTrack { get; set; }
            public Product product { get; set; }
            public string trainCategory { get; set; }
            public bool cancelled { get; set; }
            /// <summary>
            /// Stations on the route, each reduced to a code and medium name; null if the key is
            /// absent.
            /// </summary>
            public List<RouteStation> routeStations { get; set; }
            public List<Message> messages { get; set; }
            public string departureStatus { get; set; }
        }
        [System.Serializable]
        public class Disruptions
        {
            public string uri { get; set; }
        }
        [System.Serializable]
        public class Links
        {
            public Disruptions disruptions { get; set; }
        }
        [System.Serializable]
        public class Message
        {
            public string message { get; set; }
            public string style { get; set; }
        }
        [System.Serializable]
        public class Meta
        {
            public int numberOfDisruptions { get; set; }
        }
        [System.Serializable]
        public class Payload
        {
            public string source { get; set; }
            public List<Departure> departures { get; set; }
        }
        [System.Serializable]
        public class Product
        {
            public string number { get; set; }
            public string categoryCode { get; set; }
            public string shortCategoryName { get; set; }
            public string longCategoryName { get; set; }
            public string operatorCode { get; set; }
            public string operatorName { get; set; }
            public string type { get; set; }
        }
        [System.Serializable]
        public class nsDepartureRoot
        {
            public Payload payload { get; set; }
            public Links links { get; set; }
            public Meta meta { get; set; }
        }
        [System.Serializable]
        public class RouteStation
        {
            public string uicCode { get; set; }
            public string mediumName { get; set; }
        }
    }
    

    class nsRailArrDep
    {

    }
}
