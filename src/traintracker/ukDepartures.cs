/*
 * Mirrors the arrival tree for a GetDepartureBoard SOAP reply converted to JSON, with nested
 * copies of each type so ukDepartures.Root and ukArrivals.Root stay distinct. Deserializing into
 * Root follows soap:Envelope, soap:Body and GetDepartureBoardResponse to GetStationBoardResult,
 * then through lt8:trainServices to each service with its origin, destination and coach formation.
 * It differs from the arrival tree in the service's time keys (lt4:std and lt4:etd), an added
 * lt8:futureCancellation field, an lt4:via field on locations and station messages on the board
 * result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace traintracker
{
    // <---------This is for GetDepartureBoard------------>

    public class ukDepartures
    {
        /// <summary>
        /// Must sit under the "GetDepartureBoardResponse" key of SoapBody. An arrival reply has a
        /// different key there, so deserializing one into this tree leaves the body's response null
        /// instead of failing.
        /// </summary>
        [Serializable]
        public class GetDepartureBoardResponse
        {
            [JsonProperty("@xmlns")]
            public string? xmlns { get; set; }

            [JsonProperty("GetStationBoardResult")]
            public GetStationBoardResult? GetStationBoardResult { get; set; }
        }



        [Serializable]
        public class GetStationBoardResult
        {
            [JsonProperty("@xmlns:lt")]
            public string? xmlnslt { get; set; }

            [JsonProperty("@xmlns:lt8")]
            public string? xmlnslt8 { get; set; }

            [JsonProperty("@xmlns:lt6")]
            public string? xmlnslt6 { get; set; }

            [JsonProperty("@xmlns:lt7")]
            public string? xmlnslt7 { get; set; }

            [JsonProperty("@xmlns:lt4")]
            public string? xmlnslt4 { get; set; }

            [JsonProperty("@xmlns:lt5")]
            public string? xmlnslt5 { get; set; }

            [JsonProperty("@xmlns:lt2")]
            public string? xmlnslt2 { get; set; }

            [JsonProperty("@xmlns:lt3")]
            public string? xmlnslt3 { get; set; }

            /// <summary>
            /// Json.NET parses this text into a DateTime, and text it cannot read as a date makes
            /// deserialization throw.
            /// </summary>
            [JsonProperty("lt4:generatedAt")]
            public DateTime? lt4generatedAt { get; set; }

            [JsonProperty("lt4:locationName")]
            public string? lt4locationName { get; set; }

            [JsonProperty("lt4:crs")]
            public string? lt4crs { get; set; }

            /// <summary>
            /// Declared without the nullable marker, yet still null whenever the key is absent,
            /// because Json.NET only assigns properties whose keys appear.
            /// </summary>
            [JsonProperty("lt4:nrccMessages")]
            public Lt4NrccMessages lt4nrccMessages { get; set; }

            [JsonProperty("lt4:platformAvailable")]
            public string? lt4platformAvailable { get; set; }

            [JsonProperty("lt8:trainServices")]
            public Lt8TrainServices? lt8trainServices { get; set; }
        }


        [Serializable]
        public class Lt4Location
        {
            [JsonProperty("lt4:locationName")]
            public string? lt4locationName { get; set; }

            [JsonProperty("lt4:crs")]
            public string? lt4crs { get; set; }

            /// <summary>
            /// Present only on departure locations. ukArrivals.Lt4Location has no such key, so the
            /// two location types are not interchangeable.
            /// </summary>
            [JsonProperty("lt4:via")]
            public string? lt4via { get; set; }
        }


        [Serializable]
        public class Lt4NrccMessages
        {
            [JsonProperty("lt:message")]
            public string? ltmessage { get; set; }
        }




        [Serializable]
        public class Lt5Destination
        {
            [JsonProperty("lt4:location")]
            public Lt4Location? lt4location { get; set; }
        }


        /// <summary>
        /// Origin and destination both use Lt4Location here, so a via value is read for either end.
        /// </summary>
        [Serializable]
        public class Lt5Origin
        {
            [JsonProperty("lt4:location")]
            public Lt4Location? lt4location { get; set; }
        }


        [Serializable]
        public class Lt7Coach
        {
            [JsonProperty("@number")]
            public string? number { get; set; }

            [JsonProperty("lt7:coachClass")]
            public string? lt7coachClass { get; set; }

            [JsonProperty("lt7:toilet")]
            public string? lt7toilet { get; set; }
        }



        [Serializable]

        public class Lt8Coaches
        {
            /// <summary>
            /// Like the service list, a lone coach object and an array of coaches both end up as a
            /// list.
            /// </summary>
            [JsonProperty("lt7:coach"), JsonConverter(typeof(SingleOrArrayConverter<Lt7Coach>))]
            public List<Lt7Coach>? lt7coach { get; set; }
        }


        [Serializable]
        public class Lt8Formation
        {
            [JsonProperty("lt8:coaches")]
            public Lt8Coaches? lt8coaches { get; set; }
        }


        [Serializable]
        public class Lt8Service
        {
            /// <summary>
            /// Departure times stay raw strings; nothing here parses them into times.
            /// </summary>
            [JsonProperty("lt4:std")]
            public string? lt4std { get; set; }

            [JsonProperty("lt4:etd")]
            public string? lt4etd { get; set; }

            [JsonProperty("lt4:operator")]
            public string? lt4operator { get; set; }

            [JsonProperty("lt4:operatorCode")]
            public string? lt4operatorCode { get; set; }

            [JsonProperty("lt4:serviceType")]
            public string? lt4serviceType { get; set; }

            [JsonProperty("lt4:serviceID")]
            public string? lt4serviceID { get; set; }

            [JsonProperty("lt5:rsid")]
            public string? lt5rsid { get; set; }

            [JsonProperty("lt5:origin")]
            public Lt5Origin? lt5origin { get; set; }

            [JsonProperty("lt5:destination")]
            public Lt5Destination? lt5destination { get; set; }

            [JsonProperty("lt8:formation")]
            public Lt8Formation? lt8formation { get; set; }

            [JsonProperty("lt4:platform")]
            public string? lt4platform { get; set; }

            /// <summary>
            /// Holds whatever text the element carries, and is null when the service has no such
            /// key.
            /// </summary>
            [JsonProperty("lt8:futureCancellation")]
            public string? lt8futureCancellation { get; set; }

            [JsonProperty("lt4:delayReason")]
            public string? lt4delayReason { get; set; }
        }


        [Serializable]
        public class Lt8TrainServices
        {
            /// <summary>
            /// A board with a single service still yields a one-item list, so callers can always
            /// iterate it once it is non-null.
            /// </summary>
            [JsonProperty("lt8:service"), JsonConverter(typeof(SingleOrArrayConverter<Lt8Service>))]
            public List<Lt8Service>? lt8service { get; set; }
        }


        /// <summary>
        /// Top of the departure tree, keyed exactly like the arrival Root: the declaration and the
        /// SOAP envelope.
        /// </summary>
        [Serializable]
        public class Root
        {
            [JsonProperty("?xml")]
            public Xml? xml { get; set; }

            [JsonProperty("soap:Envelope")]
            public SoapEnvelope? soapEnvelope { get; set; }
        }



        [Serializable]
        public class SoapBody
        {
            [JsonProperty("GetDepartureBoardResponse")]
            public GetDepartureBoardResponse? GetDepartureBoardResponse { get; set; }
        }


        [Serializable]
        public class SoapEnvelope
        {
            [JsonProperty("@xmlns:soap")]
            public string? xmlnssoap { get; set; }

            [JsonProperty("@xmlns:xsi")]
            public string? xmlnsxsi { get; set; }

            [JsonProperty("@xmlns:xsd")]
            public string? xmlnsxsd { get; set; }

            [JsonProperty("soap:Body")]
            public SoapBody? soapBody { get; set; }
        }



        /// <summary>
        /// Version and encoding are declaration attributes, hence the "@" keys.
        /// </summary>
        [Serializable]
        public class Xml
        {
            [JsonProperty("@version")]
            public string? version { get; set; }

            [JsonProperty("@encoding")]
            public string? encoding { get; set; }
        }


    }
}
