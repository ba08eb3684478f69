/*
 * Checks the main screen. It covers the start alert and the ticking clock, and town suggestions
 * that appear from four letters, sorted and filtered by a country suffix. It also covers tapping a
 * suggestion, reset, exit, the quick link, and an unreachable database. Each test reads the lines
 * the device prints after its commands.
 */
using System.Globalization;

namespace traintracker.Tests;

public class MainScreenTests : AppTest
{
    public MainScreenTests(AppFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public void Start_ShowsMainScreenWithRunningClockAndTheStartAddressAlert()
    {
        // One second of waiting is kept with the restart output, because the start address alert
        // arrives after the page is up.
        var start = Device.Restart().Concat(Device.Wait(1)).ToList();
        var first = Device.Show();
        // Forcing a collection between the two readings makes the test fail if the clock stops
        // once unreferenced objects are collected.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        var later = Run("wait 2", "show");

        Assert.Contains("ALERT eurovoyages:: Error in Station Name Sorry - error 122", start);
        Assert.Equal("MainPage", PageName(first));
        Assert.False(string.IsNullOrEmpty(Value(first, "RegionLabel")));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Value(later, "lbCurrentTime"));
        // The readings are two seconds apart, so the hh:mm:ss texts must differ.
        Assert.NotEqual(Value(first, "lbCurrentTime"), Value(later, "lbCurrentTime"));
    }

    [Fact]
    public void FourLettersListSortedSuggestions_FewerHideThem()
    {
        var rows = Rows(Run("type tbFromTown Genev", "wait 1", "show"), "lvTownNames");

        Assert.Contains("Geneve-Switzerland", rows);
        Assert.All(rows, r => Assert.StartsWith("Genev", r));
        // The order must equal a French-culture comparison, so accented names sort where that
        // culture places them.
        Assert.Equal(rows.OrderBy(r => r, StringComparer.Create(new CultureInfo("fr-FR"), false)), rows);
        // Three letters must hide the list, which Value reports as null.
        Assert.Null(Value(Run("type tbFromTown Gen", "wait 1", "show"), "lvTownNames"));
    }

    [Fact]
    public void DatabaseOutOfReachAlerts119()
    {
        // Port 1 with a two-second connect timeout leaves the database unreachable; five seconds
        // lets the timeout expire and alert 119 print.
        var lines = OpenMainPage("Bern-Switzerland", "euroTrainsSQL", "Server=127.0.0.1,1;Database=euroTrains;Connect Timeout=2", 5);

        Assert.Contains(lines, l => l.StartsWith("ALERT") && l.EndsWith("error 119"));
    }

    [Fact]
    public void QuickTypingKeepsTheTextAndSuggests()
    {
        // Each letter lands before the lookup of the one before has read its rows.
        Device.Settle = TimeSpan.Zero;
        Run("type tbFromTown Gene", "type tbFromTown Genev");
        Device.Settle = TimeSpan.FromMilliseconds(300);
        var page = Run("wait 1", "show");

        Assert.Equal("Genev", Value(page, "tbFromTown"));
        Assert.Contains("Geneve-Switzerland", Rows(page, "lvTownNames"));
    }

    [Fact]
    public void CountrySuffixFiltersSuggestionsByCountryCode()
    {
        // The "-BE" suffix must narrow suggestions to stations listed with the full name
        // "-Belgium".
        var rows = Rows(Run("type tbFromTown Brussels-BE", "wait 1", "show"), "lvTownNames");

        Assert.NotEmpty(rows);
        Assert.All(rows, r => Assert.EndsWith("-Belgium", r));
    }

    [Fact]
    public void TappedSuggestionGoesIntoTheBox()
    {
        var rows = Rows(Run("type tbFromTown Genev", "wait 1", "show"), "lvTownNames");
        // Tapping row 1 rather than 0 shows that the chosen row, not just the first, goes into the
        // box and closes the list.
        var page = Run("tap lvTownNames 1", "show");

        Assert.Equal(rows[1], Value(page, "tbFromTown"));
        Assert.Null(Value(page, "lvTownNames"));
    }

    [Fact]
    public void ResetEmptiesTheBoxTheListsAndTheOperator()
    {
        Search("Bern-Switzerland");
        var page = Run("click btnReset", "show");

        Assert.Equal(string.Empty, Value(page, "tbFromTown"));
        Assert.Equal(string.Empty, Value(page, "lbOrg"));
        Assert.Empty(Rows(page, "lvTrainViewDepart"));
        Assert.Empty(Rows(page, "lvTrainViewArrive"));
    }

    [Fact]
    public void ExitQuitsTheApp()
    {
        Assert.Contains("QUIT", Run("click btnExit"));
        // HasQuit confirms the device stopped, not just that QUIT was printed.
        Assert.True(Device.HasQuit);
    }

    [Fact]
    public void QuickLinkFillsTheBoxAndSearches()
    {
        // The link text "Bern, Switzerland" must be written to the box in station-country form and
        // searched.
        var page = Run("click Bern, Switzerland", "wait 4", "show");

        Assert.Equal("Bern-Switzerland", Value(page, "tbFromTown"));
        Assert.Equal("SBB", Value(page, "lbOrg"));
        Assert.NotEmpty(Rows(page, "lvTrainViewDepart"));
    }
}
