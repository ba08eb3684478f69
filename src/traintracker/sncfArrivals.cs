/*
 * Data classes for a stop-schedule response whose JSON keys are snake_case; each property is named
 * exactly as its key, so they bind by name without attributes. Root holds paging, publishers,
 * context and the list of Arrival items. Each Arrival links a Route, a StopPoint, the stop's times
 * and display text. Routes lead on to their Line, network and modes, while stop points lead to a
 * StopArea, its administrative regions and coordinates. Times and coordinates are kept as strings,
 * and fields typed List<object> keep whatever elements the JSON holds without further typing.
 */
namespace traintracker
{
    /// <summary>
    /// The outer class only groups the nested types and has no members of its own, so each type is
    /// reached as sncfArrivals.Name.
    /// </summary>
    public class sncfArrivals
{
    [System.Serializable]
    public class AdministrativeRegion
    {
        public string id { get; set; }
        public string name { get; set; }
        public int level { get; set; }
        public string zip_code { get; set; }
        public string label { get; set; }
        public string insee { get; set; }
        public Coord coord { get; set; }
    }

    [System.Serializable]
    public class Arrival
        {
            public Route route { get; set; }
            public StopPoint stop_point { get; set; }
            public StopDateTime stop_date_time { get; set; }
            public DisplayInformations display_informations { get; set; }
            public List<Link> links { get; set; }
        }

        [System.Serializable]
        public class Co2EmissionRate
        {
            public double value { get; set; }
            public string unit { get; set; }
        }

        [System.Serializable]
    public class Code
    {
        public string type { get; set; }
        public string value { get; set; }
    }

    [System.Serializable]
    public class CommercialMode
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    [System.Serializable]
    public class CommercialMode2
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    [System.Serializable]
    public class Context
    {
        /// <summary>
        /// Kept as a string; nothing here parses it or applies the timezone.
        /// </summary>
        public string current_datetime { get; set; }
        public string timezone { get; set; }
    }

    [System.Serializable]
    public class Coord
    {
        /// <summary>
        /// Longitude and latitude arrive as strings and stay so; numeric use needs an explicit
        /// parse.
        /// </summary>
        public string lon { get; set; }
        public string lat { get; set; }
    }

    [System.Serializable]
    public class Direction
    {
        public string id { get; set; }
        public string name { get; set; }
        public int quality { get; set; }
        /// <summary>
        /// Direction nests a full StopArea, so a route's direction carries its own codes,
        /// coordinates and regions.
        /// </summary>
        public StopArea stop_area { get; set; }
        public string embedded_type { get; set; }
    }

    [System.Serializable]
    public class DisplayInformations
    {
        /// <summary>
        /// commercial_mode and physical_mode here are plain strings, unlike the object forms on
        /// Line and StopPoint.
        /// </summary>
        public string commercial_mode { get; set; }
        public string network { get; set; }
        public string direction { get; set; }
        public string label { get; set; }
        public string color { get; set; }
        public string code { get; set; }
        public string headsign { get; set; }
        public string name { get; set; }
        public List<Link> links { get; set; }
        public string text_color { get; set; }
        public string trip_short_name { get; set; }
        public string description { get; set; }
        public string physical_mode { get; set; }
        public List<object> equipments { get; set; }
    }

    [System.Serializable]
    public class FeedPublisher
    {
        public string id { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public string license { get; set; }
    }

    [System.Serializable]
    public class Geojson
    {
        public string type { get; set; }
        /// <summary>
        /// Untyped because GeoJSON coordinate arrays nest to a depth set by the geometry type;
        /// elements are left as whatever the serializer builds.
        /// </summary>
        public List<object> coordinates { get; set; }
    }

    [System.Serializable]
    public class Line
    {
        public string id { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string color { get; set; }
        public string text_color { get; set; }
        public List<object> codes { get; set; }
        public List<PhysicalMode> physical_modes { get; set; }
        public CommercialMode commercial_mode { get; set; }
        public Network network { get; set; }
        public string opening_time { get; set; }
        public string closing_time { get; set; }
        public Geojson geojson { get; set; }
        public List<object> links { get; set; }
    }

    [System.Serializable]
    public class Link
    {
        public string type { get; set; }
        public string rel { get; set; }
        public string category { get; set; }
        public string id { get; set; }
        /// <summary>
        /// The @ lets the keyword internal serve as the property name, so it still matches the JSON
        /// key internal.
        /// </summary>
        public bool @internal { get; set; }
        public bool templated { get; set; }
        public string href { get; set; }
    }

    [System.Serializable]
    public class Network
    {
        public string id { get; set; }
        public string name { get; set; }
        public List<object> links { get; set; }
    }

    [System.Serializable]
    public class Origin
    {
        public string id { get; set; }
        public string name { get; set; }
        public List<Code> codes { get; set; }
        public string timezone { get; set; }
        public string label { get; set; }
        public Coord coord { get; set; }
        public List<object> links { get; set; }
    }

    [System.Serializable]
    public class Pagination
    {
        /// <summary>
        /// All four counts are int; a missing key leaves zero.
        /// </summary>
        public int total_result { get; set; }
        public int start_page { get; set; }
        public int items_per_page { get; set; }
        public int items_on_page { get; set; }
    }

    [System.Serializable]
    public class PhysicalMode
    {
        public string id { get; set; }
        public string name { get; set; }
        public Co2EmissionRate co2_emission_rate { get; set; }
    }

    [System.Serializable]
    public class Root
    {
        public Pagination pagination { get; set; }
        public List<FeedPublisher> feed_publishers { get; set; }
        public List<object> disruptions { get; set; }
        public List<Origin> origins { get; set; }
        /// <summary>
        /// Items of the terminus list; same members as Origin, but as a separate type.
        /// </summary>
        public List<Terminu> terminus { get; set; }
        public Context context { get; set; }
        /// <summary>
        /// Left null when the key is absent, so a reader using this list must check it first.
        /// </summary>
        public List<Arrival> arrivals { get; set; }
        /// <summary>
        /// The departures board sends items of the same shape under this key.
        /// </summary>
        public List<Arrival> departures { get; set; }
        public List<Link> links { get; set; }
        public List<object> notes { get; set; }
        public List<object> exceptions { get; set; }
    }

    [System.Serializable]
    public class Route
    {
        public string id { get; set; }
        public string name { get; set; }
        public string is_frequence { get; set; }
        public string direction_type { get; set; }
        public List<PhysicalMode> physical_modes { get; set; }
        public Direction direction { get; set; }
        public Geojson geojson { get; set; }
        public List<object> links { get; set; }
        public Line line { get; set; }
    }

    [System.Serializable]
    public class StopArea
    {
        public string id { get; set; }
        public string name { get; set; }
        public List<Code> codes { get; set; }
        public string timezone { get; set; }
        public string label { get; set; }
        public Coord coord { get; set; }
        public List<object> links { get; set; }
        public List<AdministrativeRegion> administrative_regions { get; set; }
    }

    [System.Serializable]
    public class StopDateTime
    {
        /// <summary>
        /// Each time comes in two forms, with and without the base_ prefix, and both are kept as
        /// unparsed strings.
        /// </summary>
        public string departure_date_time { get; set; }
        public string base_departure_date_time { get; set; }
        public string arrival_date_time { get; set; }
        public string base_arrival_date_time { get; set; }
        public List<object> additional_informations { get; set; }
        public List<Link> links { get; set; }
        public string data_freshness { get; set; }
    }

    [System.Serializable]
    public class StopPoint
    {
        public string id { get; set; }
        public string name { get; set; }
        public string label { get; set; }
        public Coord coord { get; set; }
        public List<object> links { get; set; }
        public List<CommercialMode> commercial_modes { get; set; }
        public List<PhysicalMode> physical_modes { get; set; }
        public List<AdministrativeRegion> administrative_regions { get; set; }
        /// <summary>
        /// A StopPoint nests its StopArea, which again carries regions and coordinates, so the same
        /// region data can appear twice per arrival.
        /// </summary>
        public StopArea stop_area { get; set; }
        public List<object> equipments { get; set; }
    }

    [System.Serializable]
    public class Terminu
    {
        public string id { get; set; }
        public string name { get; set; }
        public List<Code> codes { get; set; }
        public string timezone { get; set; }
        public string label { get; set; }
        public Coord coord { get; set; }
        public List<object> links { get; set; }
    }
}
}
