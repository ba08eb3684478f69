/*
 * Data classes for a station board whose JSON uses short keys. They match obbArr member for member
 * but are separate types, so a Root of one cannot be assigned to the other. Root carries station
 * details and the journey list, and each Journey is one board entry. Every property names its key
 * through JsonProperty, so C# renames leave binding unchanged.
 */
using Newtonsoft.Json;

namespace traintracker
{
    public class obbDep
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
            [JsonProperty("trChg")]
            public bool? trChg { get; set; }
            /// <summary>
            /// Held as object, so Json.NET supplies a primitive or a JToken matching whatever the
            /// JSON holds.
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
            /// <summary>
            /// Nullable so an absent key stays null rather than becoming false.
            /// </summary>
            [JsonProperty("rtInfo")]
            public bool? rtInfo { get; set; }
            [JsonProperty("journey")]
            public List<Journey> journey { get; set; }
            /// <summary>
            /// Null when the key is missing, instead of zero.
            /// </summary>
            [JsonProperty("maxJ")]
            public int? maxJ { get; set; }
        }

    }


}
