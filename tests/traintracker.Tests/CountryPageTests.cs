/*
 * Checks navigation around the country pages. Each country button opens a page whose town list has
 * rows. Tapping a station there toasts, then opens MainPage with the station-country text and that
 * station's board. The return and exit buttons go back to MainPage or quit.
 */
namespace traintracker.Tests;

public class CountryPageTests : AppTest
{
    public CountryPageTests(AppFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public void EveryCountryButtonOpensItsPage()
    {
        // Maps button text to the page name printed after "PAGE ".
        var pages = new Dictionary<string, string>
        {
            ["Austria"] = "austria", ["Belgium"] = "belgium", ["France"] = "france", ["Germany"] = "germany",
            ["Italy"] = "italy", ["Luxembourg"] = "luxembourg", ["Netherlands"] = "netherlands",
            ["Switzerland"] = "switzerland", ["UK"] = "unitedkingdom",
        };
        foreach (var (button, page) in pages)
        {
            // Restarting before each click makes every button press start from the freshly
            // launched main screen.
            Device.Restart();
            var shown = Run("click " + button, "show");

            Assert.Equal(page, PageName(shown));
            Assert.NotEmpty(Rows(shown, "lvTownNames"));
        }
    }

    [Fact]
    public void StationTapOpensMainPageOnItsBoard()
    {
        var lines = Run("click Germany", "click Frankfurt Main Hbf", "wait 4", "show");

        Assert.Contains("TOAST Please wait - Do not press any other Button - Extracting schedules for Frankfurt Main Hbf", lines);
        Assert.Equal("MainPage", PageName(lines));
        Assert.Equal("Frankfurt Main Hbf-Germany", Value(lines, "tbFromTown"));
        Assert.Equal("BAHN", Value(lines, "lbOrg"));
        Assert.NotEmpty(Rows(lines, "lvTrainViewDepart"));
    }

    [Fact]
    public void ReturnOpensMainPageAndExitQuits()
    {
        // Each assertion clicks Austria anew, since the first ends on MainPage.
        Assert.Equal("MainPage", PageName(Run("click Austria", "click Return main Page", "show")));
        Assert.Contains("QUIT", Run("click Austria", "click Exit from App"));
    }
}
