/*
 * Data classes for a station board whose JSON uses short keys. Root carries station details and
 * the journey list, and each Journey is one entry on that board. Every property has a JsonProperty
 * attribute naming its key, so renaming a C# property does not change what it binds to.
 */
using Newtonsoft.Json;

namespace traintracker
{
    public class obbArr
    {
        [System.Serializable]
        public class Journey
        {
            [JsonProperty("id")]
            public string id { get; set; }
            [JsonProperty("ti")]
            public string ti { get; set; }
            [JsonProperty("da")]
            public string da { get; set; }
            [JsonProperty("pr")]
            public string pr { get; set; }
            [JsonProperty("st")]
            public string st { get; set; }
            [JsonProperty("lastStop")]
            public string lastStop { get; set; }
            [JsonProperty("ati")]
            public string ati { get; set; }
            [JsonProperty("tr")]
            public string tr { get; set; }
            /// <summary>
            /// Nullable so a missing key stays null instead of reading as false.
            /// </summary>
            [JsonProperty("trChg")]
            public bool? trChg { get; set; }
            /// <summary>
            /// Typed object because its JSON shape is not fixed here; Json.NET hands back a
            /// primitive or a JToken depending on what arrives.
            /// </summary>
            [JsonProperty("rt")]
            public object rt { get; set; }
            [JsonProperty("rta")]
            public object rta { get; set; }
        }

        [System.Serializable]
        public class Root
        {
            [JsonProperty("headTexts")]
            public List<string> headTexts { get; set; }
            [JsonProperty("stationName")]
            public string stationName { get; set; }
            [JsonProperty("stationEvaId")]
            public string stationEvaId { get; set; }
            [JsonProperty("boardType")]
            public string boardType { get; set; }
            [JsonProperty("imgPath")]
            public string imgPath { get; set; }
            [JsonProperty("iconProductsSubPath")]
            public string iconProductsSubPath { get; set; }
            [JsonProperty("rtInfo")]
            public bool? rtInfo { get; set; }
            [JsonProperty("journey")]
            public List<Journey> journey { get; set; }
            [JsonProperty("maxJ")]
            public int? maxJ { get; set; }
        }
    }


}
