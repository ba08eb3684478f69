using Microsoft.Extensions.Configuration;
using System.Reflection;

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
        using var stream = typeof(MainPage).Assembly.GetManifestResourceStream("traintracker.appsettings.json");
        var config = new ConfigurationBuilder().AddJsonStream(stream)
            .AddInMemoryCollection(new Dictionary<string, string> { ["ukrailpid"] = string.Empty }).Build();

        Device.App.Dispatcher.Dispatch(() => Device.Window.Navigation.PushModalAsync(new MainPage(config, "London Waterloo-UK")));
        var lines = Device.Wait(4);

        Assert.Contains(lines, l => l.StartsWith("ALERT") && l.EndsWith("error 116"));
    }
}
