/*
 * Checks the boards a station search fills. Each country's station gives an operator label,
 * departure and arrival rows with hh:mm times, and a day-thought text. Unknown stations leave
 * empty lists and no CRASH line, and bad station text or a missing setting raises a numbered
 * alert. Setting cases go through OpenMainPage, which pushes a fresh MainPage with one
 * configuration key overridden.
 */
using System.Text.RegularExpressions;

namespace traintracker.Tests;

public class BoardTests : AppTest
{
    public BoardTests(AppFixture fixture) : base(fixture)
    {
    }

    [Theory]
    [InlineData("Bern-Switzerland", "SBB")]
    [InlineData("London Waterloo-UK", "NR")]
    [InlineData("Lyon Part Dieu-France", "SNCF")]
    [InlineData("Frankfurt Main Hbf-Germany", "BAHN")]
    [InlineData("Brussels-Central-Belgium", "SNCB")]
    [InlineData("Amsterdam Centraal-Netherlands", "NS")]
    [InlineData("Milano Centrale-Italy", "trenitalia")]
    [InlineData("Wien-Hbf-Austria", "OBB")]
    public void SearchFillsTheStationsBoard(string station, string operatorName)
    {
        var page = Search(station);
        var departures = Rows(page, "lvTrainViewDepart");
        var arrivals = Rows(page, "lvTrainViewArrive");

        Assert.Equal(operatorName, Value(page, "lbOrg"));
        Assert.NotEmpty(departures);
        Assert.NotEmpty(arrivals);
        // The pattern needs an hh:mm cell between two " | " separators, so a row with a missing or
        // unpadded time fails.
        Assert.All(departures.Concat(arrivals), r => Assert.Matches(@"\| \d\d:\d\d \|", r));
        Assert.False(string.IsNullOrEmpty(Value(page, "lbDayThought")));
    }

    [Theory]
    [InlineData("Nowhere-Switzerland")]
    [InlineData("Nowhere-UK")]
    [InlineData("Nowhere-France")]
    [InlineData("Nowhere-Germany")]
    [InlineData("Nowhere-Belgium")]
    [InlineData("Nowhere-Netherlands")]
    [InlineData("Nowhere-Italy")]
    [InlineData("Nowhere-Austria")]
    public void UnknownStationLeavesEmptyListsAndNoCrash(string station)
    {
        var page = Search(station);

        Assert.DoesNotContain(page, l => l.StartsWith("CRASH"));
        Assert.Empty(Rows(page, "lvTrainViewDepart"));
        Assert.Empty(Rows(page, "lvTrainViewArrive"));
    }

    /// <summary>
    /// Each case pairs the typed text and the button clicked with the number the alert must end
    /// with; "Bern" without a country gives one number on submit and another on refresh.
    /// </summary>
    [Theory]
    [InlineData("Luxembourg-Luxembourg", "click btnSubmit", "error 123")]
    [InlineData("Madrid-Spain", "click btnSubmit", "error 124")]
    [InlineData("Bern", "click btnSubmit", "error 122")]
    [InlineData("Bern", "click Refresh", "error 121")]
    public void BadStationTextAlerts(string text, string click, string error)
    {
        var lines = Run("type tbFromTown " + text, click, "wait 1");

        Assert.Contains(lines, l => l.StartsWith("ALERT") && l.EndsWith(error));
    }

    [Fact]
    public void UkBoardWithoutRailKeyAlerts116()
    {
        // An empty ukrailpid value must make the UK board alert 116 within the wait.
        var lines = OpenMainPage("London Waterloo-UK", "ukrailpid", string.Empty);

        Assert.Contains(lines, l => l.StartsWith("ALERT") && l.EndsWith("error 116"));
    }

    [Fact]
    public void SwissBoardStartsAtTheSlidersHour()
    {
        // Two hours past Zurich's current hour, capped at 23 to stay a valid hour: at 14:05 this
        // is 16, at 22:40 it is 23.
        int hour = Math.Min(TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("Europe/Zurich")).Hour + 2, 23);
        OnPage(page => page.FindByName<Slider>("radSlider").Value = hour);

        var first = Rows(Search("Bern-Switzerland"), "lvTrainViewDepart")[0];

        // Both sides are zero-padded hh:mm, so ordinal order is time order, e.g. "16:04" >=
        // "16:00"; the row text becomes the failure message.
        Assert.True(string.CompareOrdinal(Regex.Match(first, @"\d\d:\d\d").Value, $"{hour:00}:00") >= 0, first);
    }

    [Fact]
    public void SwissArrivalsShowArrivalTimesAndTrainsEndingHere()
    {
        var page = Search("Bern-Switzerland");
        // Maps each row's train number to the time after the label; ToDictionary throws if one
        // list holds a train twice.
        Dictionary<string, string> Times(string list, string label) => Rows(page, list).Select(r => r.Split(" | "))
            .ToDictionary(f => f[Array.IndexOf(f, "Train:") + 1], f => f[Array.IndexOf(f, label) + 1]);
        var departures = Times("lvTrainViewDepart", "Dep:");
        var arrivals = Times("lvTrainViewArrive", "Arr:");
        // Trains in both lists stop here, so their arrival and departure times must differ.
        var callingHere = departures.Keys.Intersect(arrivals.Keys).ToList();

        Assert.Contains(Rows(page, "lvTrainViewArrive"), r => r.Contains("| To: | Bern |"));
        Assert.NotEmpty(callingHere);
        Assert.All(callingHere, train => Assert.NotEqual(departures[train], arrivals[train]));
    }

    [Fact]
    public void SwissServiceOutOfReachIsNoBoardFound()
    {
        // Nothing answers on port 1 of loopback, so the Swiss request fails; the page shows an
        // empty day-thought label rather than an alert.
        var page = OpenMainPage("Bern-Switzerland", "Swiss:url", "http://127.0.0.1:1");

        Assert.Equal(string.Empty, Value(page, "lbDayThought"));
    }
}
