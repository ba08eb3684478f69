using System.Globalization;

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

        Assert.Equal(converter.EvenNumberColor, converter.Convert("a", typeof(Color), list, CultureInfo.InvariantCulture));
        Assert.Equal(converter.OddNumberColor, converter.Convert("b", typeof(Color), list, CultureInfo.InvariantCulture));
        Assert.Equal(converter.EvenNumberColor, converter.Convert("c", typeof(Color), listView, CultureInfo.InvariantCulture));
        Assert.Equal(converter.OddNumberColor, converter.Convert("x", typeof(Color), list, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void CountryTimeIsThatCountrysClockReadableUnderFrench()
    {
        var ig = new Globals();
        var french = new CultureInfo("fr-FR");

        var london = Convert.ToDateTime(ig.getCountryTime("UK"), french);
        var zurich = Convert.ToDateTime(ig.getCountryTime("Switzerland"), french);
        var expected = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("Europe/London"));

        Assert.InRange((london - expected).TotalSeconds, -5, 5);
        Assert.InRange((zurich - london).TotalMinutes, 59.9, 60.1);
    }
}
