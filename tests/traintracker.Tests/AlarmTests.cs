/*
 * Tests the train alarm through AppTest's device commands. Tapping a board row shows the alarm row
 * with that train's time. A train three minutes away prints a MEDIA line for the list's sound,
 * while one five minutes away prints none. A board left without a country alerts instead of
 * showing the alarm.
 */
namespace traintracker.Tests;

public class AlarmTests : AppTest
{
    public AlarmTests(AppFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public void DepartureAlarmShowsTheAlarmRowWithTheTrainsTime()
    {
        // Row texts are joined by " | ", so the split gives labels and values in turn; the cell
        // after "Dep:" is the time the alarm row must repeat.
        var row = Rows(Search("Bern-Switzerland"), "lvTrainViewDepart")[0].Split(" | ");
        var page = Run("tap lvTrainViewDepart 0", "show");

        Assert.NotNull(Value(page, "hsAlarm"));
        Assert.Equal(row[Array.IndexOf(row, "Dep:") + 1], Value(page, "lbAlarmDep"));
    }

    [Theory]
    [InlineData("lvTrainViewDepart", "marugelara.wav")]
    [InlineData("lvTrainViewArrive", "subramanyam.wav")]
    public void AlarmRingsThreeMinutesBeforeTheTrain(string list, string sound)
    {
        Search("Bern-Switzerland");
        // Times are built on Zurich time to match the Swiss board searched above; "HH:mm" keeps
        // whole minutes only.
        var now = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("Europe/Zurich"));
        string In(int minutes) => now.AddMinutes(minutes).ToString("HH:mm");
        // Two trains on the board: one due in five minutes, one in three.
        OnPage(page =>
        {
            // Replacing the items on the page's thread puts the five-minute train at row 0 and the
            // three-minute one at row 1, whichever list is tested.
            page.FindByName<ItemsView>(list).ItemsSource = list == "lvTrainViewDepart"
                ? new List<MainPage.departures> { new() { depTime = In(5) }, new() { depTime = In(3) } }
                : new List<MainPage.arrivals> { new() { arrivalTime = In(5) }, new() { arrivalTime = In(3) } };
        });

        var inFive = Run("tap " + list + " 0", "wait 1");
        var inThree = Run("tap " + list + " 1", "wait 1");

        // Checking for any MEDIA line covers both sounds at once.
        Assert.DoesNotContain(inFive, l => l.StartsWith("MEDIA"));
        Assert.Contains("MEDIA plays " + sound, inThree);
    }

    [Theory]
    [InlineData("lvTrainViewDepart", "error 117")]
    [InlineData("lvTrainViewArrive", "error 118")]
    public void AlarmWithoutCountryAlerts(string list, string error)
    {
        Search("Bern-Switzerland");
        // "Bern-" leaves the country empty while the board stays on the page.
        Run("type tbFromTown Bern-", "click btnSubmit", "wait 1");
        var lines = Run("tap " + list + " 0", "show");

        Assert.Contains(lines, l => l.StartsWith("ALERT") && l.EndsWith(error));
        // Null from Value means hsAlarm is hidden or absent.
        Assert.Null(Value(lines, "hsAlarm"));
    }
}
