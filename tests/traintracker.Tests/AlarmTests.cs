namespace traintracker.Tests;

public class AlarmTests : AppTest
{
    public AlarmTests(AppFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public void DepartureAlarmShowsTheAlarmRowWithTheTrainsTime()
    {
        var row = Rows(Search("Bern-Switzerland"), "lvTrainViewDepart")[0].Split(" | ");
        var page = Run("tap lvTrainViewDepart 0", "show");

        Assert.NotNull(Value(page, "hsAlarm"));
        Assert.Equal(row[Array.IndexOf(row, "Dep:") + 1], Value(page, "lbAlarmDep"));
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
        Assert.Null(Value(lines, "hsAlarm"));
    }
}
