/*
 * Tests rules that need no device commands: the alternating row colour converter, UK board XML
 * with one service read through JSON into list models, and the country clock from Globals. Joining
 * the app collection keeps these tests from running in parallel with the device tests.
 */
using System.Globalization;
using Newtonsoft.Json;

namespace traintracker.Tests;

[Collection("app")]
public class RuleTests
{
    [Fact]
    public void RowColoursAlternateByTheItemsPlaceInTheList()
    {
        var converter = new AlternateRowColorConverter();
        var items = new List<string> { "a", "b", "c" };
        var list = new CollectionView { ItemsSource = items };
        var listView = new ListView { ItemsSource = items };

        // Index 0 and 2 give the even colour and index 1 the odd one; both CollectionView and
        // ListView sources are read.
        Assert.Equal(converter.EvenNumberColor, converter.Convert("a", typeof(Color), list, CultureInfo.InvariantCulture));
        Assert.Equal(converter.OddNumberColor, converter.Convert("b", typeof(Color), list, CultureInfo.InvariantCulture));
        Assert.Equal(converter.EvenNumberColor, converter.Convert("c", typeof(Color), listView, CultureInfo.InvariantCulture));
        // An item absent from the list is expected to get the odd colour.
        Assert.Equal(converter.OddNumberColor, converter.Convert("x", typeof(Color), list, CultureInfo.InvariantCulture));
    }

    [Theory]
    [InlineData("GetDepartureBoard", "std")]
    [InlineData("GetArrivalBoard", "sta")]
    public void UkBoardOfOneServiceReadsAsAListOfOne(string board, string time)
    {
        // With a single service element, XML-to-JSON conversion gives an object rather than an
        // array, and the models must still read it as a list of one.
        var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\"><soap:Body>"
            + $"<{board}Response xmlns=\"http://thalesgroup.com/RTTI/2021-11-01/ldb/\"><GetStationBoardResult xmlns:lt4=\"http://thalesgroup.com/RTTI/2015-11-27/ldb/types\" "
            + "xmlns:lt8=\"http://thalesgroup.com/RTTI/2021-11-01/ldb/types\"><lt8:trainServices><lt8:service>"
            + $"<lt4:{time}>10:15</lt4:{time}><lt4:operator>Southern</lt4:operator></lt8:service></lt8:trainServices></GetStationBoardResult></{board}Response></soap:Body></soap:Envelope>";
        var json = MainPage.XmlToJson(xml);

        var services = board == "GetDepartureBoard"
            ? JsonConvert.DeserializeObject<ukDepartures.Root>(json).soapEnvelope.soapBody.GetDepartureBoardResponse.GetStationBoardResult.lt8trainServices.lt8service.Select(s => s.lt4std)
            : JsonConvert.DeserializeObject<ukArrivals.Root>(json).soapEnvelope.soapBody.GetArrivalBoardResponse.GetStationBoardResult.lt8trainServices.lt8service.Select(s => s.lt4sta);

        Assert.Equal(new[] { "10:15" }, services);
    }

    [Fact]
    public void CountryTimeIsThatCountrysClockReadableUnderFrench()
    {
        var globals = new Globals();
        var french = new CultureInfo("fr-FR");

        // Parsing under French culture requires getCountryTime's text to be in a format that
        // culture reads.
        var london = Convert.ToDateTime(globals.getCountryTime("UK"), french);
        var zurich = Convert.ToDateTime(globals.getCountryTime("Switzerland"), french);
        var expected = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("Europe/London"));

        // Five seconds allows for the time between the two readings.
        Assert.InRange((london - expected).TotalSeconds, -5, 5);
        // Zurich is one hour ahead of London in summer and winter alike, so the gap is 60 minutes
        // give or take 0.1.
        Assert.InRange((zurich - london).TotalMinutes, 59.9, 60.1);
    }
}
