using Device;
using Microsoft.Extensions.Configuration;
using StandIns;

namespace traintracker.Tests;

/// <summary>
/// One run of the app for all tests: the server stand-ins on 127.0.0.1 and the headless device.
/// </summary>
public sealed class AppFixture : IDisposable
{
    private readonly IDisposable _servers;

    public HeadlessDevice Device { get; } = new HeadlessDevice();

    public AppFixture()
    {
        _servers = StandInServers.Start(StandInServers.FindRepoRoot(AppContext.BaseDirectory));
        Device.Start();
    }

    public void Dispose()
    {
        Device.Dispose();
        _servers.Dispose();
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}

/// <summary>
/// Each test starts from a freshly launched app and reads what the device prints.
/// </summary>
[Collection("app")]
public abstract class AppTest
{
    protected readonly HeadlessDevice Device;

    protected AppTest(AppFixture fixture)
    {
        Device = fixture.Device;
        Device.Restart();
        // The start address is searched once the page is up; its alert is not part of a test.
        Device.Wait(1);
    }

    protected List<string> Run(params string[] commands) => commands.SelectMany(Device.Execute).ToList();

    /// <summary>Searches station-country text and returns the page as shown afterwards.</summary>
    protected List<string> Search(string stationCountry, int seconds = 4) =>
        Run("type tbFromTown " + stationCountry, "click btnSubmit", "wait " + seconds, "show");

    /// <summary>The text a named view shows, or null when it is hidden or not on the page.</summary>
    protected static string Value(IEnumerable<string> page, string name)
    {
        var line = page.LastOrDefault(l => l.StartsWith("  " + name + " ("));
        if (line == null || line.EndsWith(" hidden"))
        {
            return null;
        }
        int at = line.IndexOf("): ");
        return at < 0 ? string.Empty : line[(at + 3)..];
    }

    /// <summary>The rows of a list as shown, each row's texts joined by " | ".</summary>
    protected static List<string> Rows(IEnumerable<string> page, string list)
    {
        var lines = page.ToList();
        int header = lines.FindLastIndex(l => l.StartsWith("  " + list + " ("));
        return lines.Skip(header + 1).TakeWhile(l => l.StartsWith("    [")).Select(l => l[(l.IndexOf(']') + 2)..]).ToList();
    }

    protected static string PageName(IEnumerable<string> page) => page.Last(l => l.StartsWith("PAGE ")).Split(' ')[1];

    /// <summary>Opens a MainPage on a station, as the country pages do, with settings changed, and returns what the next seconds print.</summary>
    protected List<string> OpenMainPage(string station, string setting, string value, double seconds = 4)
    {
        using var stream = typeof(MainPage).Assembly.GetManifestResourceStream("traintracker.appsettings.json");
        var config = new ConfigurationBuilder().AddJsonStream(stream)
            .AddInMemoryCollection(new Dictionary<string, string> { [setting] = value }).Build();
        Device.App.Dispatcher.Dispatch(() => Device.Window.Navigation.PushModalAsync(new MainPage(config, station)));
        return Device.Wait(seconds).Concat(Device.Show()).ToList();
    }

    /// <summary>Runs an action on the main thread of the page shown.</summary>
    protected void OnPage(Action<MainPage> action)
    {
        Device.App.Dispatcher.Dispatch(() => action((MainPage)Device.TopPage));
        Device.Wait(0);
    }

}
