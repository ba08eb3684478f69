// Stand-in for National Rail Darwin LDB (OpenLDBWS, SOAP, schema 2021-11-01): POST /OpenLDBWS/ldb12.asmx, GetDepartureBoard and GetArrivalBoard.
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace StandIns;

public sealed class DarwinService(Timetable tt, string tokenFile) : IService
{
    // The access tokens issued, one a line.
    readonly HashSet<string> tokens = File.ReadAllLines(tokenFile).Select(t => t.Trim()).Where(t => t.Length > 0).ToHashSet();

    static readonly XNamespace Soap11 = "http://schemas.xmlsoap.org/soap/envelope/", Soap12 = "http://www.w3.org/2003/05/soap-envelope";
    static readonly XNamespace Ldb = "http://thalesgroup.com/RTTI/2021-11-01/ldb/";
    static readonly XNamespace Lt4 = "http://thalesgroup.com/RTTI/2015-11-27/ldb/types";
    static readonly XNamespace Lt5 = "http://thalesgroup.com/RTTI/2016-02-16/ldb/types";
    static readonly XNamespace Lt8 = "http://thalesgroup.com/RTTI/2021-11-01/ldb/types";
    static readonly (string prefix, string uri)[] TypeNamespaces =
    {
        ("lt", "http://thalesgroup.com/RTTI/2012-01-13/ldb/types"), ("lt8", Lt8.NamespaceName),
        ("lt6", "http://thalesgroup.com/RTTI/2017-02-02/ldb/types"), ("lt7", "http://thalesgroup.com/RTTI/2017-10-01/ldb/types"),
        ("lt4", Lt4.NamespaceName), ("lt5", Lt5.NamespaceName),
        ("lt2", "http://thalesgroup.com/RTTI/2014-02-20/ldb/types"), ("lt3", "http://thalesgroup.com/RTTI/2015-05-14/ldb/types"),
    };

    public string Prefix => "darwin";

    public Reply Handle(Request r)
    {
        if (!r.Path.StartsWith("/OpenLDBWS/", StringComparison.OrdinalIgnoreCase) || !r.Path.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase))
            return Reply.NotFound();
        if (r.Method != "POST") return Reply.Text("Only SOAP POST requests are served here.", 405);
        XDocument doc;
        try { doc = XDocument.Parse(r.Body); }
        catch (Exception) { return Fault(Soap12, 400, "Client", "Server was unable to read request. There is an error in the XML document."); }
        // As an .asmx service does, the content type names the SOAP version: text/xml is SOAP 1.1,
        // application/soap+xml is SOAP 1.2; an envelope of the other version is a version mismatch.
        var soap = (r.Headers["Content-Type"] ?? "").StartsWith("application/soap+xml", StringComparison.OrdinalIgnoreCase) ? Soap12 : Soap11;
        if (doc.Root?.Name.Namespace != soap)
            return Fault(soap, 500, "VersionMismatch", "Possible SOAP version mismatch: Envelope namespace " + doc.Root?.Name.NamespaceName + " was unexpected.");

        if (!tokens.Contains(Local(doc, "TokenValue")?.Value?.Trim() ?? ""))
            return Fault(soap, 401, "Client", "401 Unauthorized: the access token is missing or was not issued.");
        // The WithDetails operations are accepted but answered like the plain boards, with no
        // calling-point lists, which the real service adds to each service on those boards.
        var request = doc.Descendants().FirstOrDefault(e => e.Name.LocalName is "GetDepartureBoardRequest" or "GetArrivalBoardRequest"
            or "GetDepBoardWithDetailsRequest" or "GetArrBoardWithDetailsRequest");
        if (request == null) return Fault(soap, 500, "Client", "Unknown or unsupported operation.");
        bool arrivals = request.Name.LocalName.StartsWith("GetArr", StringComparison.Ordinal);
        string Field(string name) => request.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value?.Trim();

        var crs = Field("crs")?.ToUpperInvariant();
        var station = tt.Stations.FirstOrDefault(s => s.Crs == crs);
        if (station == null) return Fault(soap, 500, "Client", "Invalid crs code supplied");
        var filterCrs = Field("filterCrs")?.ToUpperInvariant();
        var filter = string.IsNullOrEmpty(filterCrs) ? null : tt.Stations.FirstOrDefault(s => s.Crs == filterCrs);
        if (!string.IsNullOrEmpty(filterCrs) && filter == null) return Fault(soap, 500, "Client", "Invalid filter crs code supplied");
        bool filterTo = (Field("filterType") ?? (arrivals ? "from" : "to")) == "to";

        // Every operation here allows up to 150 rows, whereas the real service limits the
        // WithDetails boards to 10.
        int numRows = Math.Clamp(int.TryParse(Field("numRows"), out var n) ? n : 10, 0, 150);
        int offset = Math.Clamp(int.TryParse(Field("timeOffset"), out var o) ? o : 0, -120, 119);
        int window = Math.Clamp(int.TryParse(Field("timeWindow"), out var w) && w > 0 ? w : 120, 1, 120);
        // Only trainServices are ever returned here, never the busServices, ferryServices or
        // nrccMessages that the real service can add.
        var calls = tt.Board(station, tt.Now("UK").AddMinutes(offset), TimeSpan.FromMinutes(window), arrivals)
            .Where(c => filter == null || c.Train.Stops.Select((s, i) => (s, i)).Any(x => x.s.At == filter && (filterTo ? x.i > c.Index : x.i < c.Index)))
            .Take(numRows).ToList();

        var result = new XElement(Ldb + "GetStationBoardResult",
            TypeNamespaces.Select(ns => new XAttribute(XNamespace.Xmlns + ns.prefix, ns.uri)),
            new XElement(Lt4 + "generatedAt", tt.Now("UK").ToString("yyyy-MM-dd'T'HH:mm:ss.fffffffzzz")),
            new XElement(Lt4 + "locationName", station.Shown),
            new XElement(Lt4 + "crs", station.Crs),
            filter == null ? null : new XElement(Lt4 + "filterLocationName", filter.Shown),
            filter == null ? null : new XElement(Lt4 + "filtercrs", filter.Crs),
            new XElement(Lt4 + "platformAvailable", "true"),
            calls.Count == 0 ? null : new XElement(Lt8 + "trainServices", calls.Select(c => Service(c, arrivals))));
        var body = new XElement(Ldb + (request.Name.LocalName.Replace("Request", "Response")), result);
        return Envelope(soap, 200, body);
    }

    static XElement Service(Call c, bool arrivals)
    {
        var planned = c.When;
        // etd or eta is only ever "On time" or a later clock time here, never "Delayed" or
        // "Cancelled" as the real service can report.
        var expected = c.Delay > 0 ? planned.AddMinutes(c.Delay).ToString("HH:mm") : "On time";
        return new XElement(Lt8 + "service",
            new XElement(Lt4 + (arrivals ? "sta" : "std"), planned.ToString("HH:mm")),
            new XElement(Lt4 + (arrivals ? "eta" : "etd"), expected),
            c.Stop.Platform == null ? null : new XElement(Lt4 + "platform", c.Stop.Platform),
            new XElement(Lt4 + "operator", c.Train.Operator),
            new XElement(Lt4 + "operatorCode", c.Train.OperatorCode),
            new XElement(Lt4 + "serviceType", "train"),
            new XElement(Lt4 + "serviceID", ServiceId(c)),
            new XElement(Lt5 + "rsid", $"{c.Train.OperatorCode}{int.Parse(c.Number) % 10000:D4}00"),
            new XElement(Lt5 + "origin", Location(c.Origin)),
            new XElement(Lt5 + "destination", Location(c.Destination)));
    }

    static XElement Location(Station s) =>
        new(Lt4 + "location", new XElement(Lt4 + "locationName", s.Shown), new XElement(Lt4 + "crs", s.Crs));

    static string ServiceId(Call c) =>
        Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes($"{c.Train.OperatorCode}/{c.Number}/{c.Day:yyyyMMdd}")).AsSpan(0, 16));

    static XElement Local(XDocument doc, string name) => doc.Descendants().FirstOrDefault(e => e.Name.LocalName == name);

    static Reply Envelope(XNamespace soap, int status, XElement content)
    {
        var doc = new XDocument(new XDeclaration("1.0", "utf-8", null),
            new XElement(soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"),
                new XElement(soap + "Body", content)));
        var type = soap == Soap11 ? "text/xml; charset=utf-8" : "application/soap+xml; charset=utf-8";
        return Reply.Text(doc.Declaration + doc.ToString(SaveOptions.DisableFormatting), status, type);
    }

    static Reply Fault(XNamespace soap, int status, string code, string message)
    {
        var fault = soap == Soap11
            ? new XElement(soap + "Fault", new XElement("faultcode", "soap:" + code), new XElement("faultstring", message))
            : new XElement(soap + "Fault",
                new XElement(soap + "Code", new XElement(soap + "Value", "soap:" + (code switch { "Client" => "Sender", "VersionMismatch" => code, _ => "Receiver" }))),
                new XElement(soap + "Reason", new XElement(soap + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), message)));
        return Envelope(soap, status, fault);
    }
}
