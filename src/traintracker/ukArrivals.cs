/*
 * Declares the object tree that a GetArrivalBoard SOAP reply is deserialized into with Json.NET
 * once its XML has been converted to JSON. In that JSON, keys starting with "@" are XML
 * attributes, "?xml" is the XML declaration, and the namespace prefix (lt4:, lt5:, lt7:, lt8:) is
 * part of every element key. Deserializing into Root walks soap:Envelope, soap:Body,
 * GetArrivalBoardResponse and GetStationBoardResult to the list of services. Each service carries
 * an origin, a destination and a coach formation. Every class is nested in ukArrivals, so these
 * names never clash with the same-named types in ukDepartures.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace traintracker
{
    //<---------This is for GetArrivalBoard----------->

    public class ukArrivals
    {
     
        /// <summary>
        /// Reached through Root.soapEnvelope.soapBody. Each link in that chain is left null when
        /// its key is missing from the JSON, so readers must check every level before using the
        /// board result.
        /// </summary>
        [Serializable]
        public class GetArrivalBoardResponse
        {
            /// <summary>
            /// Keeps only the attribute text. Nothing here resolves prefixes from it, so the
            /// prefixed keys below must match the reply's prefixes exactly, or their properties
            /// stay null.
            /// </summary>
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
            /// Json.NET turns the timestamp text into a DateTime. Text that cannot be read as a
            /// date makes deserialization throw rather than leaving this property null.
            /// </summary>
            [JsonProperty("lt4:generatedAt")]
            public DateTime? lt4generatedAt { get; set; }

            [JsonProperty("lt4:locationName")]
            public string? lt4locationName { get; set; }

            [JsonProperty("lt4:crs")]
            public string? lt4crs { get; set; }

            [JsonProperty("lt4:platformAvailable")]
            public string? lt4platformAvailable { get; set; }

            /// <summary>
            /// Null when the reply has no such key, so callers must check it before reading
            /// lt8service.
            /// </summary>
            [JsonProperty("lt8:trainServices")] // Ensure the property name matches the JSON
            public Lt8TrainServices? lt8trainServices { get; set; }

        }



        /// <summary>
        /// Location record used under a destination. LT4Location maps the same two keys for the
        /// origin, so both read the same JSON shape.
        /// </summary>
        [Serializable]
        public class Lt4Location
        {
            [JsonProperty("lt4:locationName")]
            public string? lt4locationName { get; set; }

            [JsonProperty("lt4:crs")]
            public string? lt4crs { get; set; }


        }




        [Serializable]
        public class Lt5Destination
        {
            [JsonProperty("lt4:location")]
            public Lt4Location? lt4location { get; set; }
        }

        /// <summary>
        /// Same key mapping as Lt4Location, but a separate type. Changing one of them affects only
        /// origin or only destination.
        /// </summary>
        public class LT4Location
        {
            [JsonProperty("lt4:locationName")]
            public string? lt4locationName { get; set; }

            [JsonProperty("lt4:crs")]
            public string? lt4crs { get; set; }
        }


        [Serializable]
        public class Lt5Origin
        {
            [JsonProperty("lt4:location")]
            public LT4Location? lt4location { get; set; }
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
            /// This is a list. When a formation has a single coach, the converted JSON holds one
            /// object instead of an array, which the converter reads as a one-coach list.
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
            /// Arrival times are kept as raw strings, so no time parsing happens during
            /// deserialization. Any comparison or arithmetic on them must parse the text first.
            /// </summary>
            [JsonProperty("lt4:sta")]
            public string? lt4sta { get; set; }

            [JsonProperty("lt4:eta")]
            public string? lt4eta { get; set; }

            [JsonProperty("lt4:platform")]
            public string? lt4platform { get; set; }

            [JsonProperty("lt4:operator")]
            public string? lt4operator { get; set; }

            [JsonProperty("lt4:operatorCode")]
            public string? lt4operatorCode { get; set; }

            [JsonProperty("lt4:serviceType")]
            public string? lt4serviceType { get; set; }

            /// <summary>
            /// Null whenever the service's JSON lacks this key.
            /// </summary>
            [JsonProperty("lt4:delayReason")]
            public string? lt4delayReason { get; set; }

            [JsonProperty("lt4:serviceID")]
            public string? lt4serviceID { get; set; }

            [JsonProperty("lt5:rsid")]
            public string? lt5rsid { get; set; }

            [JsonProperty("lt5:origin")]
            public Lt5Origin? lt5origin { get; set; }

            [JsonProperty("lt5:destination")]
            public Lt5Destination? lt5destination { get; set; }

            /// <summary>
            /// Coach data sits three optional levels deep: formation, then coaches, then the coach
            /// list. Any of these can be null.
            /// </summary>
            [JsonProperty("lt8:formation")]
            public Lt8Formation? lt8formation { get; set; }
        }


        [Serializable]
        public class Lt8TrainServices
        {
            /// <summary>
            /// As with coaches, a single service appears as one object instead of an array, and is
            /// read as a one-service list.
            /// </summary>
            [JsonProperty("lt8:service"), JsonConverter(typeof(SingleOrArrayConverter<Lt8Service>))]
            public List<Lt8Service>? lt8service { get; set; }
        }



        /// <summary>
        /// Top of the tree. The JSON's two top-level keys map to the XML declaration and the SOAP
        /// envelope.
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
            [JsonProperty("GetArrivalBoardResponse")]
            public GetArrivalBoardResponse? GetArrivalBoardResponse { get; set; }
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
        /// Version and encoding come from the declaration's attributes, hence the "@" keys.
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
