/*
 * Declares plain data classes, all nested inside sncfstructures, whose property names and nesting
 * follow several JSON payloads. The root types are RootObject (a places list), RootObjectJourney
 * (journeys and disruptions), PassengerRootObject (a route and its passengers) and FareRootObject
 * (priced results). None of these classes has behaviour: values go in through the property setters
 * and come back out through the getters, so the shape of each root fixes the whole object graph
 * beneath it. Many shapes repeat under numbered names, such as Coord through Coord9, StopPoint2
 * and PassengerDetail3. Each twin is a separate type, so an instance of one cannot be assigned
 * where another is expected. Missing values keep C# defaults: null for strings, lists and nested
 * objects, and 0 or false for numbers and booleans.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace traintracker
{
    /// <summary>
    /// Serves only as a container with no fields, properties or methods of its own, so outside code
    /// names the nested types as sncfstructures.Coord, sncfstructures.Journey and so on.
    /// </summary>
    public class sncfstructures
    {
        /// <summary>
        /// Latitude and longitude are held as strings, not numbers, so any distance or map
        /// arithmetic must parse them first. That parse fails on a null or non-numeric value. This
        /// type is used by AdministrativeRegion; the numbered Coord twins have the same two
        /// properties but are distinct types.
        /// </summary>
        [Serializable]
        public class Coord
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Link entry shared by RootObject and RootObjectJourney. templated is a bool, so a missing
        /// key reads as false and cannot be told apart from an explicit false.
        /// </summary>
        [Serializable]
        public class Link
        {
            public string href { get; set; }
            public string type { get; set; }
            public string rel { get; set; }
            public bool templated { get; set; }
        }

        /// <summary>
        /// Stop point reached through From.stop_point. Its coord is a Coord2 and its regions are
        /// AdministrativeRegion2, the same types its stop_area uses, so those values can move
        /// between the two without conversion. links and equipments are List&lt;object&gt;, so
        /// their entries carry no type here and need a cast or inspection before use.
        /// </summary>
        [Serializable]
        public class StopPoint
        {
            public string name { get; set; }
            public List<object> links { get; set; }
            public Coord2 coord { get; set; }
            public string label { get; set; }
            public List<object> equipments { get; set; }
            public List<AdministrativeRegion2> administrative_regions { get; set; }
            public string id { get; set; }
            public StopArea stop_area { get; set; }
        }

        /// <summary>
        /// Region shape shared by From and Place. level is an int, so a missing level reads as 0.
        /// insee and zip_code stay strings, which keeps any leading zeros that an integer would
        /// drop.
        /// </summary>
        [Serializable]
        public class AdministrativeRegion
        {
            public string insee { get; set; }
            public string name { get; set; }
            public int level { get; set; }
            public Coord coord { get; set; }
            public string label { get; set; }
            public string id { get; set; }
            public string zip_code { get; set; }
        }

        /// <summary>
        /// Origin end of a Section. It has both an administrative_region slot and a stop_point slot
        /// next to embedded_type. Nothing here requires exactly one of them to be set, so
        /// null-check whichever one is read. quality reads 0 when absent.
        /// </summary>
        [Serializable]
        public class From
        {
            public string embedded_type { get; set; }
            public int quality { get; set; }
            public AdministrativeRegion administrative_region { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public StopPoint stop_point { get; set; }
        }

        /// <summary>
        /// Used only by StopPoint2.coord. It has the same two string properties as Coord but is a
        /// separate type, so copying between them means assigning lat and lon one by one.
        /// </summary>
        [Serializable]
        public class Coord5
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Used only by AdministrativeRegion3.coord; same shape as Coord but not interchangeable
        /// with it.
        /// </summary>
        [Serializable]
        public class Coord6
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Type and value string pair collected in StopArea.codes. Finding a code of a given type
        /// means scanning that list, and nothing here stops two entries from sharing a type.
        /// </summary>
        [Serializable]
        public class Code
        {
            public string type { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// Coordinate type shared by StopPoint.coord and StopArea.coord, which is what lets those
        /// two be compared or copied directly.
        /// </summary>
        [Serializable]
        public class Coord2
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Used only by AdministrativeRegion2.coord.
        /// </summary>
        [Serializable]
        public class Coord3
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Same fields as AdministrativeRegion, except that coord is a Coord3. This is the region
        /// type listed by StopPoint and StopArea, so it cannot be mixed with the region held by
        /// From or Place.
        /// </summary>
        [Serializable]
        public class AdministrativeRegion2
        {
            public string insee { get; set; }
            public string name { get; set; }
            public int level { get; set; }
            public Coord3 coord { get; set; }
            public string label { get; set; }
            public string id { get; set; }
            public string zip_code { get; set; }
        }

        /// <summary>
        /// Stop area reached from Place.stop_area and StopPoint.stop_area. timezone is a raw
        /// string, so turning any of the date-time strings into zoned values is left to the caller.
        /// codes may be null when absent rather than empty.
        /// </summary>
        [Serializable]
        public class StopArea
        {
            public List<Code> codes { get; set; }
            public string name { get; set; }
            public List<object> links { get; set; }
            public Coord2 coord { get; set; }
            public string label { get; set; }
            public List<AdministrativeRegion2> administrative_regions { get; set; }
            public string timezone { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// One entry of RootObject.places. It has the same keys as From, except that its last slot
        /// is a StopArea rather than a StopPoint.
        /// </summary>
        [Serializable]
        public class Place
        {
            public string embedded_type { get; set; }
            public int quality { get; set; }
            public AdministrativeRegion administrative_region { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public StopArea stop_area { get; set; }
        }

        /// <summary>
        /// Publisher entry shared by RootObject and RootObjectJourney. All four values are plain
        /// strings.
        /// </summary>
        [Serializable]
        public class FeedPublisher
        {
            public string url { get; set; }
            public string id { get; set; }
            public string license { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Root whose main payload is places. That list is null rather than empty when the key is
        /// missing, so guard it before enumerating. disruptions here is List&lt;object&gt;, unlike
        /// RootObjectJourney.disruptions, which is typed as List&lt;Disruption&gt;.
        /// </summary>
        [Serializable]
        public class RootObject
        {
            public List<object> disruptions { get; set; }
            public List<Link> links { get; set; }
            public List<Place> places { get; set; }
            public List<FeedPublisher> feed_publishers { get; set; }
        }

        /// <summary>
        /// Twin of Code used only by StopArea2.codes.
        /// </summary>
        [Serializable]
        public class Code2
        {
            public string type { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// Used only by StopArea2.coord.
        /// </summary>
        [Serializable]
        public class Coord7
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Variant of StopArea reached through To.stop_point.stop_area. It has no
        /// administrative_regions list, and its codes and coord use Code2 and Coord7.
        /// </summary>
        [Serializable]
        public class StopArea2
        {
            public List<Code2> codes { get; set; }
            public string name { get; set; }
            public List<object> links { get; set; }
            public Coord7 coord { get; set; }
            public string label { get; set; }
            public string timezone { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// Destination-side counterpart of StopPoint, reached through To. Field for field it
        /// matches StopPoint, but each nested type is a numbered twin (Coord5,
        /// AdministrativeRegion3, StopArea2). Code written for StopPoint therefore cannot take it
        /// without being duplicated or working on individual properties.
        /// </summary>
        [Serializable]
        public class StopPoint2
        {
            public string name { get; set; }
            public List<object> links { get; set; }
            public Coord5 coord { get; set; }
            public string label { get; set; }
            public List<object> equipments { get; set; }
            public List<AdministrativeRegion3> administrative_regions { get; set; }
            public string id { get; set; }
            public StopArea2 stop_area { get; set; }
        }

        /// <summary>
        /// Region twin used only by StopPoint2.administrative_regions.
        /// </summary>
        [Serializable]
        public class AdministrativeRegion3
        {
            public string insee { get; set; }
            public string name { get; set; }
            public int level { get; set; }
            public Coord6 coord { get; set; }
            public string label { get; set; }
            public string id { get; set; }
            public string zip_code { get; set; }
        }

        /// <summary>
        /// Used only by AdministrativeRegion4.coord.
        /// </summary>
        [Serializable]
        public class Coord8
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Region twin used only by To.administrative_region.
        /// </summary>
        [Serializable]
        public class AdministrativeRegion4
        {
            public string insee { get; set; }
            public string name { get; set; }
            public int level { get; set; }
            public Coord8 coord { get; set; }
            public string label { get; set; }
            public string id { get; set; }
            public string zip_code { get; set; }
        }

        /// <summary>
        /// Destination end of a Section. It has the same keys as From but is built from numbered
        /// types, so a method written against From cannot take a To. Shared logic has to read the
        /// individual properties. quality reads 0 when absent.
        /// </summary>
        [Serializable]
        public class To
        {
            public string embedded_type { get; set; }
            public StopPoint2 stop_point { get; set; }
            public int quality { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public AdministrativeRegion4 administrative_region { get; set; }
        }

        /// <summary>
        /// Emission value used by Section. Journey uses Co2Emission instead, although both hold a
        /// unit string and a double that reads 0 when the key is missing.
        /// </summary>
        [Serializable]
        public class Co2Emission2
        {
            public string unit { get; set; }
            public double value { get; set; }
        }

        [Serializable]
        public class Link2
        {
            public bool @internal { get; set; }
            public string type { get; set; }
            public string id { get; set; }
            public string rel { get; set; }
            public bool templated { get; set; }
        }

        /// <summary>
        /// Label fields for a Section, all held as strings. color is text rather than a parsed
        /// colour value, links uses Link2 rather than Link, and equipments is untyped.
        /// </summary>
        [Serializable]
        public class DisplayInformations
        {
            public string direction { get; set; }
            public string code { get; set; }
            public string description { get; set; }
            public List<Link2> links { get; set; }
            public string color { get; set; }
            public string physical_mode { get; set; }
            public string headsign { get; set; }
            public string commercial_mode { get; set; }
            public List<object> equipments { get; set; }
            public string label { get; set; }
            public string network { get; set; }
        }

        /// <summary>
        /// Carries only an int length, which reads 0 when absent.
        /// </summary>
        [Serializable]
        public class Property
        {
            public int length { get; set; }
        }

        /// <summary>
        /// Unlike the Coord types, coordinates here are numbers: each inner List&lt;double&gt; is
        /// one point, and the outer list is the sequence of points. Nothing fixes how many values a
        /// point holds, so check Count before indexing. For example, a path of three points gives
        /// coordinates.Count of 3, and coordinates[2][0] is the first number of the last point.
        /// </summary>
        [Serializable]
        public class Geojson
        {
            public string type { get; set; }
            public List<Property> properties { get; set; }
            public List<List<double>> coordinates { get; set; }
        }

        /// <summary>
        /// Used only by StopPoint3.coord.
        /// </summary>
        [Serializable]
        public class Coord9
        {
            public string lat { get; set; }
            public string lon { get; set; }
        }

        /// <summary>
        /// Lighter stop point used inside StopDateTime. Unlike StopPoint and StopPoint2, it has no
        /// stop_area and no administrative regions.
        /// </summary>
        [Serializable]
        public class StopPoint3
        {
            public string name { get; set; }
            public List<object> links { get; set; }
            public Coord9 coord { get; set; }
            public string label { get; set; }
            public List<object> equipments { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// One stop along a section. The base_ times sit beside the plain arrival and departure
        /// times as separate strings, so comparing a pair needs both parsed in the payload's
        /// format. additional_informations here is untyped, unlike the string list on Section.
        /// </summary>
        [Serializable]
        public class StopDateTime
        {
            public StopPoint3 stop_point { get; set; }
            public List<object> links { get; set; }
            public string arrival_date_time { get; set; }
            public List<object> additional_informations { get; set; }
            public string departure_date_time { get; set; }
            public string base_arrival_date_time { get; set; }
            public string base_departure_date_time { get; set; }
        }

        /// <summary>
        /// One leg of a Journey. from and to have different types (From and To). duration is an int
        /// that reads 0 when missing. geojson, display_informations and stop_date_times can be
        /// null, so check each before use.
        /// </summary>
        [Serializable]
        public class Section
        {
            public From from { get; set; }
            public List<object> links { get; set; }
            public string arrival_date_time { get; set; }
            public string departure_date_time { get; set; }
            public To to { get; set; }
            public string mode { get; set; }
            public int duration { get; set; }
            public string type { get; set; }
            public string id { get; set; }
            public List<string> additional_informations { get; set; }
            public Co2Emission2 co2_emission { get; set; }
            public DisplayInformations display_informations { get; set; }
            public string base_arrival_date_time { get; set; }
            public string base_departure_date_time { get; set; }
            public Geojson geojson { get; set; }
            public List<StopDateTime> stop_date_times { get; set; }
        }

        /// <summary>
        /// value is a string, not a number, so adding fares together means parsing it first.
        /// currency is kept next to it as text.
        /// </summary>
        [Serializable]
        public class Total
        {
            public string currency { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// found is a bool, so a missing key and an explicit false look the same. total can be
        /// null, so check it before reading total.value.
        /// </summary>
        [Serializable]
        public class Fare
        {
            public bool found { get; set; }
            public Total total { get; set; }
            public List<object> links { get; set; }
        }

        /// <summary>
        /// Because this nested class is named Exception, the bare name Exception inside
        /// sncfstructures means this data type, not System.Exception. Code in that scope that needs
        /// the framework type must write System.Exception. The class does not derive from it and
        /// cannot be thrown.
        /// </summary>
        [Serializable]
        public class Exception
        {
            public string type { get; set; }
            public string datetime { get; set; }
        }

        /// <summary>
        /// Period with begin and end as strings. Nothing here parses them or checks that begin
        /// comes before end.
        /// </summary>
        [Serializable]
        public class ActivePeriod
        {
            public string begin { get; set; }
            public string end { get; set; }
        }

        /// <summary>
        /// One bool per weekday, each reading false when absent. The declaration order is not
        /// calendar order, so read each day by its name rather than relying on property order.
        /// </summary>
        [Serializable]
        public class WeekPattern
        {
            public bool monday { get; set; }
            public bool tuesday { get; set; }
            public bool friday { get; set; }
            public bool wednesday { get; set; }
            public bool thursday { get; set; }
            public bool sunday { get; set; }
            public bool saturday { get; set; }
        }

        /// <summary>
        /// Groups a week pattern, active periods and date exceptions. This code does not combine
        /// them, so deciding whether a given date applies is left to whoever reads these values.
        /// Any of the three can be null.
        /// </summary>
        [Serializable]
        public class Calendar
        {
            public List<Exception> exceptions { get; set; }
            public List<ActivePeriod> active_periods { get; set; }
            public WeekPattern week_pattern { get; set; }
        }

        /// <summary>
        /// Journey-level emission. It has the same shape as Co2Emission2 but is a distinct type.
        /// </summary>
        [Serializable]
        public class Co2Emission
        {
            public string unit { get; set; }
            public double value { get; set; }
        }

        /// <summary>
        /// One entry of RootObjectJourney.journeys. nb_transfers and duration are ints that read 0
        /// when absent, so a zero alone cannot be told apart from a missing key. sections keeps the
        /// legs in list order, and the date-time fields are unparsed strings.
        /// </summary>
        [Serializable]
        public class Journey
        {
            public Fare fare { get; set; }
            public string status { get; set; }
            public List<string> tags { get; set; }
            public int nb_transfers { get; set; }
            public string arrival_date_time { get; set; }
            public List<Calendar> calendars { get; set; }
            public string departure_date_time { get; set; }
            public string requested_date_time { get; set; }
            public Co2Emission co2_emission { get; set; }
            public string type { get; set; }
            public int duration { get; set; }
            public List<Section> sections { get; set; }
        }

        /// <summary>
        /// priority is an int that reads 0 when absent. color, name and effect are free strings.
        /// </summary>
        [Serializable]
        public class Severity
        {
            public string color { get; set; }
            public int priority { get; set; }
            public string name { get; set; }
            public string effect { get; set; }
        }

        /// <summary>
        /// Same shape as ActivePeriod but a distinct type, used by Disruption.application_periods.
        /// </summary>
        [Serializable]
        public class ApplicationPeriod
        {
            public string begin { get; set; }
            public string end { get; set; }
        }

        /// <summary>
        /// Id and name pair reached through PtObject.trip.
        /// </summary>
        [Serializable]
        public class Trip
        {
            public string id { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Object referenced by an ImpactedObject. trip is its only typed slot, and embedded_type
        /// is a plain string beside it.
        /// </summary>
        [Serializable]
        public class PtObject
        {
            public string embedded_type { get; set; }
            public Trip trip { get; set; }
            public int quality { get; set; }
            public string id { get; set; }
            public string name { get; set; }
        }

        /// <summary>
        /// Wraps a single PtObject. Reaching a trip name takes
        /// impacted_objects[i].pt_object.trip.name, and any step on that path can be null.
        /// </summary>
        [Serializable]
        public class ImpactedObject
        {
            public PtObject pt_object { get; set; }
        }

        /// <summary>
        /// Typed disruption entry of RootObjectJourney. Its ids and uri are separate strings, and
        /// nothing here links a disruption to a Journey or Section, so any matching is done by the
        /// caller.
        /// </summary>
        [Serializable]
        public class Disruption
        {
            public string status { get; set; }
            public string disruption_id { get; set; }
            public Severity severity { get; set; }
            public string impact_id { get; set; }
            public List<ApplicationPeriod> application_periods { get; set; }
            public string updated_at { get; set; }
            public string uri { get; set; }
            public List<ImpactedObject> impacted_objects { get; set; }
            public string disruption_uri { get; set; }
            public string contributor { get; set; }
            public string cause { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// Root of the journey graph. journeys, disruptions, links and feed_publishers are typed,
        /// while tickets, notes and exceptions stay List&lt;object&gt;. This exceptions list is
        /// untyped and separate from the nested Exception class, which only Calendar uses.
        /// </summary>
        [Serializable]
        public class RootObjectJourney
        {
            public List<object> tickets { get; set; }
            public List<Link> links { get; set; }
            public List<Journey> journeys { get; set; }
            public List<Disruption> disruptions { get; set; }
            public List<object> notes { get; set; }
            public List<FeedPublisher> feed_publishers { get; set; }
            public List<object> exceptions { get; set; }
        }


        /// <summary>
        /// age is an int here, but PassengerDetail.age is a string, so moving an age between the
        /// two needs a conversion. travelerId and promoCode are object, so their values carry no
        /// fixed type.
        /// </summary>
        [Serializable]
        public class Passenger
        {
            public object travelerId { get; set; }
            public string profile { get; set; }
            public int age { get; set; }
            public string fidelityCardType { get; set; }
            public string fidelityCardNumber { get; set; }
            public string commercialCardType { get; set; }
            public object promoCode { get; set; }
        }

        /// <summary>
        /// Holds a route and its travellers: origin, destination, a departureDate string and a
        /// passengers list. returnDate, physicalSpace and highlightedTravel are object, so a set
        /// value may have any type. The bool flags read false when absent.
        /// </summary>
        [Serializable]
        public class PassengerRootObject
        {
            public string origin { get; set; }
            public string destination { get; set; }
            public bool directTravel { get; set; }
            public bool asymmetrical { get; set; }
            public bool professional { get; set; }
            public bool customerAccount { get; set; }
            public bool oneWayTravel { get; set; }
            public string departureDate { get; set; }
            public object returnDate { get; set; }
            public string travelClass { get; set; }
            public List<Passenger> passengers { get; set; }
            public bool withRecliningSeat { get; set; }
            public object physicalSpace { get; set; }
            public object highlightedTravel { get; set; }
        }

        /// <summary>
        /// Same six properties as Origin but a separate type, used by Segment.originDetail.
        /// outsideFrance reads false when missing.
        /// </summary>
        [Serializable]
        public class OriginDetail
        {
            public string cityCode { get; set; }
            public string cityLabel { get; set; }
            public string stationCode { get; set; }
            public string stationLabel { get; set; }
            public string zipCode { get; set; }
            public bool outsideFrance { get; set; }
        }

        /// <summary>
        /// Same six properties as OriginDetail but a separate type, used by
        /// Segment.destinationDetail. stationCode and stationLabel are strings here, while
        /// Destination types them as object.
        /// </summary>
        [Serializable]
        public class DestinationDetail
        {
            public string cityCode { get; set; }
            public string cityLabel { get; set; }
            public string stationCode { get; set; }
            public string stationLabel { get; set; }
            public string zipCode { get; set; }
            public bool outsideFrance { get; set; }
        }

        /// <summary>
        /// One leg of a Result. duration and id are ints that read 0 when absent. id has the same
        /// type as the segmentId fields in FareInformation and PlacementOptions, so those can be
        /// compared directly. realTimeInformations is untyped, and onboardServices may be null
        /// rather than empty.
        /// </summary>
        [Serializable]
        public class Segment
        {
            public string originCode { get; set; }
            public string origin { get; set; }
            public string departureDate { get; set; }
            public OriginDetail originDetail { get; set; }
            public string destinationCode { get; set; }
            public string destination { get; set; }
            public string arrivalDate { get; set; }
            public DestinationDetail destinationDetail { get; set; }
            public int duration { get; set; }
            public string trainType { get; set; }
            public string trainPeriod { get; set; }
            public string trainNumber { get; set; }
            public string transporter { get; set; }
            public string inventory { get; set; }
            public string bookingType { get; set; }
            public string carrierCode { get; set; }
            public string ticketProvider { get; set; }
            public int id { get; set; }
            public List<string> onboardServices { get; set; }
            public string vehicleType { get; set; }
            public bool hasPerturbations { get; set; }
            public object realTimeInformations { get; set; }
            public bool seatmapAvailable { get; set; }
        }

        /// <summary>
        /// Shared by UPSELL and NOFLEX. pushType is object, and pushPrice is a double that reads 0
        /// when missing.
        /// </summary>
        [Serializable]
        public class PushInformation
        {
            public object pushType { get; set; }
            public double pushPrice { get; set; }
        }

        /// <summary>
        /// Fare detail listed under PassengerDetail. segmentId is an int, and every other value is
        /// a string, object or bool.
        /// </summary>
        [Serializable]
        public class FareInformation
        {
            public string fareName { get; set; }
            public string fareCondition { get; set; }
            public string fareCode { get; set; }
            public object fareSpecificRule { get; set; }
            public object fareSequence { get; set; }
            public string cosLevel { get; set; }
            public bool returnMandatory { get; set; }
            public string passengerType { get; set; }
            public string classOfService { get; set; }
            public int segmentId { get; set; }
            public string passengerClientId { get; set; }
            public bool promoCodeApplied { get; set; }
        }

        /// <summary>
        /// Passenger price line shared by UPSELL and NOFLEX. price is a double and age is a string.
        /// fareInformations may be null, so guard it before enumerating.
        /// </summary>
        [Serializable]
        public class PassengerDetail
        {
            public object travelerId { get; set; }
            public double price { get; set; }
            public string age { get; set; }
            public string fidelityCard { get; set; }
            public object fidelityPoints { get; set; }
            public List<FareInformation> fareInformations { get; set; }
            public bool encartedPrems { get; set; }
            public bool promoCodeApplied { get; set; }
        }

        /// <summary>
        /// Seat placement options. The four lists are untyped, and each bool flag reads false when
        /// the key is missing, so an absent options object and one with all flags off look the same
        /// once defaults apply.
        /// </summary>
        [Serializable]
        public class PlacementOptions
        {
            public int segmentId { get; set; }
            public List<object> seats { get; set; }
            public List<object> decks { get; set; }
            public List<object> comfortSpaces { get; set; }
            public List<object> berthLevels { get; set; }
            public bool facingForwardAllowed { get; set; }
            public bool closeToAvailable { get; set; }
            public bool openPlacementAvailable { get; set; }
            public bool womenOnlyBerthAvailable { get; set; }
            public bool hasChoices { get; set; }
            public bool hasOnlyCloseToAvailable { get; set; }
            public bool hasOnlyOpenPlacementAndCloseToAvailable { get; set; }
        }

        /// <summary>
        /// flexibility is an int that reads 0 when absent. placementOptions may be null and should
        /// be checked before its flags are read.
        /// </summary>
        [Serializable]
        public class SegmentDetail
        {
            public string inventory { get; set; }
            public string travelClass { get; set; }
            public string fareSegmentation { get; set; }
            public string physicalSpace { get; set; }
            public bool overbooked { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public int flexibility { get; set; }
            public PlacementOptions placementOptions { get; set; }
        }

        /// <summary>
        /// One of the four proposals held by PriceProposals. amount is a double, so money
        /// arithmetic on it carries binary rounding: 0.1 + 0.2 gives 0.30000000000000004, so round
        /// before display or equality checks. remainingSeat is an int that reads 0 when missing.
        /// </summary>
        [Serializable]
        public class UPSELL
        {
            public string id { get; set; }
            public double amount { get; set; }
            public bool lowestPrice { get; set; }
            public string currency { get; set; }
            public string type { get; set; }
            public PushInformation pushInformation { get; set; }
            public List<PassengerDetail> passengerDetails { get; set; }
            public List<SegmentDetail> segmentDetails { get; set; }
            public int remainingSeat { get; set; }
            public object bookingFee { get; set; }
            public bool containsMandatorySpaceComfort { get; set; }
            public double amountWithMandatorySpaceComfort { get; set; }
            public bool eligibleForCancellationInsurance { get; set; }
            public bool returnMandatory { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public bool flexibleProServices { get; set; }
            public bool hasPlacementOptions { get; set; }
            public int promoCodeAppliedCount { get; set; }
        }

        /// <summary>
        /// Twin of PushInformation used only by FLEX.
        /// </summary>
        [Serializable]
        public class PushInformation2
        {
            public object pushType { get; set; }
            public double pushPrice { get; set; }
        }

        /// <summary>
        /// Twin of FareInformation used only by PassengerDetail2.
        /// </summary>
        [Serializable]
        public class FareInformation2
        {
            public string fareName { get; set; }
            public string fareCondition { get; set; }
            public string fareCode { get; set; }
            public object fareSpecificRule { get; set; }
            public object fareSequence { get; set; }
            public string cosLevel { get; set; }
            public bool returnMandatory { get; set; }
            public string passengerType { get; set; }
            public string classOfService { get; set; }
            public int segmentId { get; set; }
            public string passengerClientId { get; set; }
            public bool promoCodeApplied { get; set; }
        }

        /// <summary>
        /// Twin of PassengerDetail used only by FLEX, holding FareInformation2 entries.
        /// </summary>
        [Serializable]
        public class PassengerDetail2
        {
            public object travelerId { get; set; }
            public double price { get; set; }
            public string age { get; set; }
            public string fidelityCard { get; set; }
            public object fidelityPoints { get; set; }
            public List<FareInformation2> fareInformations { get; set; }
            public bool encartedPrems { get; set; }
            public bool promoCodeApplied { get; set; }
        }

        /// <summary>
        /// Twin of PlacementOptions used only by SegmentDetail2.
        /// </summary>
        [Serializable]
        public class PlacementOptions2
        {
            public int segmentId { get; set; }
            public List<object> seats { get; set; }
            public List<object> decks { get; set; }
            public List<object> comfortSpaces { get; set; }
            public List<object> berthLevels { get; set; }
            public bool facingForwardAllowed { get; set; }
            public bool closeToAvailable { get; set; }
            public bool openPlacementAvailable { get; set; }
            public bool womenOnlyBerthAvailable { get; set; }
            public bool hasChoices { get; set; }
            public bool hasOnlyCloseToAvailable { get; set; }
            public bool hasOnlyOpenPlacementAndCloseToAvailable { get; set; }
        }

        /// <summary>
        /// Twin of SegmentDetail used only by FLEX.
        /// </summary>
        [Serializable]
        public class SegmentDetail2
        {
            public string inventory { get; set; }
            public string travelClass { get; set; }
            public string fareSegmentation { get; set; }
            public string physicalSpace { get; set; }
            public bool overbooked { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public int flexibility { get; set; }
            public PlacementOptions2 placementOptions { get; set; }
        }

        /// <summary>
        /// Same members as UPSELL but built on the numbered twins PushInformation2,
        /// PassengerDetail2 and SegmentDetail2. Code that handles both must be written once per
        /// type or work on the individual properties.
        /// </summary>
        [Serializable]
        public class FLEX
        {
            public string id { get; set; }
            public double amount { get; set; }
            public bool lowestPrice { get; set; }
            public string currency { get; set; }
            public string type { get; set; }
            public PushInformation2 pushInformation { get; set; }
            public List<PassengerDetail2> passengerDetails { get; set; }
            public List<SegmentDetail2> segmentDetails { get; set; }
            public int remainingSeat { get; set; }
            public object bookingFee { get; set; }
            public bool containsMandatorySpaceComfort { get; set; }
            public double amountWithMandatorySpaceComfort { get; set; }
            public bool eligibleForCancellationInsurance { get; set; }
            public bool returnMandatory { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public bool flexibleProServices { get; set; }
            public bool hasPlacementOptions { get; set; }
            public int promoCodeAppliedCount { get; set; }
        }

        /// <summary>
        /// Twin of PushInformation used only by SEMIFLEX.
        /// </summary>
        [Serializable]
        public class PushInformation3
        {
            public object pushType { get; set; }
            public double pushPrice { get; set; }
        }

        /// <summary>
        /// Twin of FareInformation used only by PassengerDetail3.
        /// </summary>
        public class FareInformation3
        {
            public string fareName { get; set; }
            public string fareCondition { get; set; }
            public string fareCode { get; set; }
            public object fareSpecificRule { get; set; }
            public object fareSequence { get; set; }
            public string cosLevel { get; set; }
            public bool returnMandatory { get; set; }
            public string passengerType { get; set; }
            public string classOfService { get; set; }
            public int segmentId { get; set; }
            public string passengerClientId { get; set; }
            public bool promoCodeApplied { get; set; }
        }

        /// <summary>
        /// Twin of PassengerDetail used only by SEMIFLEX, holding FareInformation3 entries.
        /// </summary>
        [Serializable]
        public class PassengerDetail3
        {
            public object travelerId { get; set; }
            public double price { get; set; }
            public string age { get; set; }
            public string fidelityCard { get; set; }
            public object fidelityPoints { get; set; }
            public List<FareInformation3> fareInformations { get; set; }
            public bool encartedPrems { get; set; }
            public bool promoCodeApplied { get; set; }
        }

        /// <summary>
        /// Twin of PlacementOptions used only by SegmentDetail3.
        /// </summary>
        [Serializable]
        public class PlacementOptions3
        {
            public int segmentId { get; set; }
            public List<object> seats { get; set; }
            public List<object> decks { get; set; }
            public List<object> comfortSpaces { get; set; }
            public List<object> berthLevels { get; set; }
            public bool facingForwardAllowed { get; set; }
            public bool closeToAvailable { get; set; }
            public bool openPlacementAvailable { get; set; }
            public bool womenOnlyBerthAvailable { get; set; }
            public bool hasChoices { get; set; }
            public bool hasOnlyCloseToAvailable { get; set; }
            public bool hasOnlyOpenPlacementAndCloseToAvailable { get; set; }
        }

        /// <summary>
        /// Twin of SegmentDetail used only by SEMIFLEX.
        /// </summary>
        [Serializable]
        public class SegmentDetail3
        {
            public string inventory { get; set; }
            public string travelClass { get; set; }
            public string fareSegmentation { get; set; }
            public string physicalSpace { get; set; }
            public bool overbooked { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public int flexibility { get; set; }
            public PlacementOptions3 placementOptions { get; set; }
        }

        /// <summary>
        /// Same members as UPSELL and FLEX, built on the third set of numbered twins, so it shares
        /// no type with either.
        /// </summary>
        [Serializable]
        public class SEMIFLEX
        {
            public string id { get; set; }
            public double amount { get; set; }
            public bool lowestPrice { get; set; }
            public string currency { get; set; }
            public string type { get; set; }
            public PushInformation3 pushInformation { get; set; }
            public List<PassengerDetail3> passengerDetails { get; set; }
            public List<SegmentDetail3> segmentDetails { get; set; }
            public int remainingSeat { get; set; }
            public object bookingFee { get; set; }
            public bool containsMandatorySpaceComfort { get; set; }
            public double amountWithMandatorySpaceComfort { get; set; }
            public bool eligibleForCancellationInsurance { get; set; }
            public bool returnMandatory { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public bool flexibleProServices { get; set; }
            public bool hasPlacementOptions { get; set; }
            public int promoCodeAppliedCount { get; set; }
        }

        /// <summary>
        /// Differs from the other three proposals. It has appliedDiscount and referenceAmount but
        /// no lowestPrice. remainingSeat is object rather than int, so a count needs a type check
        /// before use. It also adds animalDetails, flags and several extra bools and counts. It
        /// reuses the unnumbered PushInformation, PassengerDetail and SegmentDetail, the same types
        /// UPSELL uses.
        /// </summary>
        [Serializable]
        public class NOFLEX
        {
            public string id { get; set; }
            public double amount { get; set; }
            public double appliedDiscount { get; set; }
            public string currency { get; set; }
            public string type { get; set; }
            public PushInformation pushInformation { get; set; }
            public List<PassengerDetail> passengerDetails { get; set; }
            public List<object> animalDetails { get; set; }
            public List<SegmentDetail> segmentDetails { get; set; }
            public object remainingSeat { get; set; }
            public object bookingFee { get; set; }
            public bool containsMandatorySpaceComfort { get; set; }
            public double amountWithMandatorySpaceComfort { get; set; }
            public bool eligibleForCancellationInsurance { get; set; }
            public bool returnMandatory { get; set; }
            public bool spaceComfortMandatory { get; set; }
            public bool flexibleProServices { get; set; }
            public double referenceAmount { get; set; }
            public bool promo { get; set; }
            public bool containsTgvPopFare { get; set; }
            public List<object> flags { get; set; }
            public bool hasPlacementOptions { get; set; }
            public int promoCodeAppliedCount { get; set; }
            public int bvdAppliedCount { get; set; }
        }

        /// <summary>
        /// Four named slots, one per proposal class, and any of them can be null. The four classes
        /// share no base type, so choosing the cheapest means reading each amount separately and
        /// skipping nulls. For example, with NOFLEX.amount 29.0, FLEX.amount 45.5 and the other two
        /// null, the lowest is NOFLEX.
        /// </summary>
        [Serializable]
        public class PriceProposals
        {
            public NOFLEX NOFLEX { get; set; }
            public UPSELL UPSELL { get; set; }
            public FLEX FLEX { get; set; }
            public SEMIFLEX SEMIFLEX { get; set; }
        }

        /// <summary>
        /// One offer in FareRootObject.results. It holds origin, destination and dates for the
        /// whole offer next to a segments list for the legs. duration is an int that reads 0 when
        /// absent, and priceProposals can be null.
        /// </summary>
        [Serializable]
        public class Result
        {
            public string id { get; set; }
            public string originCode { get; set; }
            public string origin { get; set; }
            public string departureDate { get; set; }
            public string destinationCode { get; set; }
            public string destination { get; set; }
            public string arrivalDate { get; set; }
            public int duration { get; set; }
            public List<Segment> segments { get; set; }
            public PriceProposals priceProposals { get; set; }
            public string unsellableReason { get; set; }
            public bool pushProposal { get; set; }
            public object pushProposalType { get; set; }
            public bool hasPerturbations { get; set; }
            public object realTimeInformations { get; set; }
            public List<string> transporters { get; set; }
        }

        /// <summary>
        /// Has no members, so nothing inside a parameters object has anywhere to be stored. Only
        /// whether the slot is null or set is kept.
        /// </summary>
        [Serializable]
        public class Parameters
        {
        }

        /// <summary>
        /// enabled reads false when absent. parameters holds the empty Parameters type.
        /// </summary>
        [Serializable]
        public class CalendarAccess
        {
            public bool enabled { get; set; }
            public string url { get; set; }
            public Parameters parameters { get; set; }
        }

        /// <summary>
        /// Origin of ItineraryDetails. All station and city values are strings.
        /// </summary>
        [Serializable]
        public class Origin
        {
            public string cityCode { get; set; }
            public string cityLabel { get; set; }
            public string stationCode { get; set; }
            public string stationLabel { get; set; }
            public string zipCode { get; set; }
            public bool outsideFrance { get; set; }
        }

        /// <summary>
        /// stationCode and stationLabel are object here, while Origin types them as string. Reading
        /// them as text therefore needs a type check or ToString, after a null check.
        /// </summary>
        [Serializable]
        public class Destination
        {
            public string cityCode { get; set; }
            public string cityLabel { get; set; }
            public object stationCode { get; set; }
            public object stationLabel { get; set; }
            public string zipCode { get; set; }
            public bool outsideFrance { get; set; }
        }

        /// <summary>
        /// Pairs the Origin and Destination types with an international flag that reads false when
        /// missing.
        /// </summary>
        [Serializable]
        public class ItineraryDetails
        {
            public Origin origin { get; set; }
            public Destination destination { get; set; }
            public bool international { get; set; }
        }

        /// <summary>
        /// Two string identifiers, both null when absent.
        /// </summary>
        [Serializable]
        public class ClientInformations
        {
            public string correlationId { get; set; }
            public string requestId { get; set; }
        }

        /// <summary>
        /// Root of the fare graph. success and status are separate fields, with success reading
        /// false when missing. results may be null or empty. validationErrors, technicalErrors and
        /// warnings are untyped lists, so reading their entries needs a cast.
        /// </summary>
        [Serializable]
        public class FareRootObject
        {
            public string status { get; set; }
            public List<Result> results { get; set; }
            public List<object> validationErrors { get; set; }
            public List<object> technicalErrors { get; set; }
            public List<object> warnings { get; set; }
            public CalendarAccess calendarAccess { get; set; }
            public ItineraryDetails itineraryDetails { get; set; }
            public ClientInformations clientInformations { get; set; }
            public bool containsFirstTrainOfDay { get; set; }
            public bool containsLastTrainOfDay { get; set; }
            public bool individualAdvantageCodeWarningsEnabled { get; set; }
            public bool queryValidForSeatmap { get; set; }
            public object busInfo { get; set; }
            public bool international { get; set; }
            public bool success { get; set; }
        }
    }
}
