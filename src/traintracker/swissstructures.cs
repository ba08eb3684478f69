/*
 * Describes the shape of a nested JSON document so that Newtonsoft.Json can deserialize it into
 * objects. DepArrRootObject is the root: it holds one Station and a list of Stationboard entries.
 * Each entry carries a Stop and a passList of PassList items, and those reach down through
 * Prognosis, Location and Coordinate. Each JsonProperty attribute binds a property to its exact
 * JSON key, so renaming a C# property does not change the mapping.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace traintracker
{
    /// <summary>
    /// Serves only as a container for the nested types, which are referred to from outside as
    /// swissstructures.Station and so on.
    /// </summary>
    public class swissstructures
    {
        public swissstructures()
        {
        }
        [Serializable]
        public class Coordinate
        {
            [JsonProperty("type")]
            public string type { get; set; }

            /// <summary>
            /// The coordinates are nullable, so a JSON null or a missing key leaves them null
            /// instead of failing.
            /// </summary>
            [JsonProperty("x")]
            public double? x { get; set; }

            [JsonProperty("y")]
            public double? y { get; set; }
        }

        [Serializable]
        public class Location
        {
            [JsonProperty("id")]
            public string id { get; set; }

            /// <summary>
            /// For properties typed object, Newtonsoft stores whatever token arrives: a boxed
            /// primitive for numbers, strings and booleans, a JObject or JArray for structures, or
            /// null.
            /// </summary>
            [JsonProperty("name")]
            public object name { get; set; }

            [JsonProperty("score")]
            public object score { get; set; }

            [JsonProperty("coordinate")]
            public Coordinate coordinate { get; set; }

            [JsonProperty("distance")]
            public object distance { get; set; }
        }

        [Serializable]
        public class PassList
        {
            [JsonProperty("station")]
            public Station station { get; set; }

            [JsonProperty("arrival")]
            public object arrival { get; set; }

            /// <summary>
            /// This timestamp is a long here, while Stop.departureTimestamp is an int. The same
            /// kind of value therefore has a different numeric range depending on which type reads
            /// it.
            /// </summary>
            [JsonProperty("arrivalTimestamp")]
            public long? arrivalTimestamp { get; set; }

            [JsonProperty("departure")]
            public object departure { get; set; }

            [JsonProperty("departureTimestamp")]
            public object departureTimestamp { get; set; }

            [JsonProperty("delay")]
            public int? delay { get; set; }

            [JsonProperty("platform")]
            public string platform { get; set; }

            [JsonProperty("prognosis")]
            public Prognosis prognosis { get; set; }

            [JsonProperty("realtimeAvailability")]
            public object realtimeAvailability { get; set; }

            [JsonProperty("location")]
            public Location location { get; set; }
        }

        /// <summary>
        /// Only departure is typed. The other fields stay as loosely typed objects and must be cast
        /// or inspected before use.
        /// </summary>
        [Serializable]
        public class Prognosis
        {
            [JsonProperty("platform")]
            public object platform { get; set; }

            [JsonProperty("arrival")]
            public object arrival { get; set; }

            /// <summary>
            /// A JSON date string is parsed into a DateTime, and a null value leaves the property
            /// null.
            /// </summary>
            [JsonProperty("departure")]
            public DateTime? departure { get; set; }

            [JsonProperty("capacity1st")]
            public object capacity1st { get; set; }

            [JsonProperty("capacity2nd")]
            public object capacity2nd { get; set; }
        }
        
        [Serializable]
        public class DepArrRootObject
        {
            [JsonProperty("station")]
            public Station station { get; set; }

            /// <summary>
            /// The list is null if the key is absent and empty if the array is empty, so callers
            /// should check for both before iterating.
            /// </summary>
            [JsonProperty("stationboard")]
            public List<Stationboard> stationboard { get; set; }
        }

        /// <summary>
        /// Has the same keys as Location, except that name is typed as a string here.
        /// </summary>
        [Serializable]
        public class Station
        {
            [JsonProperty("id")]
            public string id { get; set; }

            [JsonProperty("name")]
            public string name { get; set; }

            [JsonProperty("score")]
            public object score { get; set; }

            [JsonProperty("coordinate")]
            public Coordinate coordinate { get; set; }

            [JsonProperty("distance")]
            public object distance { get; set; }
        }

        [Serializable]
        public class Stationboard
        {
            [JsonProperty("stop")]
            public Stop stop { get; set; }

            [JsonProperty("name")]
            public string name { get; set; }

            [JsonProperty("category")]
            public string category { get; set; }

            [JsonProperty("subcategory")]
            public object subcategory { get; set; }

            [JsonProperty("categoryCode")]
            public object categoryCode { get; set; }

            [JsonProperty("number")]
            public string number { get; set; }

            /// <summary>
            /// The @ prefix allows the C# keyword operator to be used as a property name, and
            /// JsonProperty still maps it to the key "operator".
            /// </summary>
            [JsonProperty("operator")]
            public string @operator { get; set; }

            [JsonProperty("to")]
            public string to { get; set; }

            /// <summary>
            /// Each element is a PassList. Its station, prognosis and location are deserialized as
            /// full nested objects.
            /// </summary>
            [JsonProperty("passList")]
            public List<PassList> passList { get; set; }

            [JsonProperty("capacity1st")]
            public object capacity1st { get; set; }

            [JsonProperty("capacity2nd")]
            public object capacity2nd { get; set; }
        }

        [Serializable]
        public class Stop
        {
            [JsonProperty("station")]
            public Station station { get; set; }

            [JsonProperty("arrival")]
            public DateTime? arrival { get; set; }

            [JsonProperty("arrivalTimestamp")]
            public object arrivalTimestamp { get; set; }

            [JsonProperty("departure")]
            public DateTime? departure { get; set; }

            /// <summary>
            /// The JSON number must fit a 32-bit int, or Newtonsoft throws during deserialization.
            /// </summary>
            [JsonProperty("departureTimestamp")]
            public int? departureTimestamp { get; set; }

            [JsonProperty("delay")]
            public int? delay { get; set; }

            [JsonProperty("platform")]
            public string platform { get; set; }

            [JsonProperty("prognosis")]
            public Prognosis prognosis { get; set; }

            [JsonProperty("realtimeAvailability")]
            public object realtimeAvailability { get; set; }

            [JsonProperty("location")]
            public Location location { get; set; }
        }

    }

}
