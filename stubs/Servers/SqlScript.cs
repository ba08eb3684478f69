// Writes src/traintracker/Database/euroTrains.sql (the SQL Server stand-in's data) from the stations of data/timetable.json.
using System.Text;

namespace StandIns;

public static class SqlScript
{
    static readonly (int id, string user)[] SavedTrips = { (1, "privedex"), (2, "guest"), (3, "eurovoyages") };

    public static void Write(Timetable tt, string path)
    {
        var sb = new StringBuilder();
        sb.AppendLine("-- euroTrains: the trainTracker app's database (countries, stations, saved trips).");
        sb.AppendLine("-- Plain CREATE TABLE and INSERT statements that both SQL Server and SQLite read.");
        sb.AppendLine("-- Generated from stubs/Servers/data/timetable.json by: dotnet run --project stubs/Servers -- --write-sql");
        sb.AppendLine();
        sb.AppendLine("CREATE TABLE countries (countryCode nvarchar(2) NOT NULL PRIMARY KEY, countryName nvarchar(50) NOT NULL);");
        foreach (var c in tt.Countries.OrderBy(c => c.Name, StringComparer.Ordinal))
            sb.AppendLine($"INSERT INTO countries (countryCode, countryName) VALUES ({Q(c.Code)}, {Q(c.Name)});");
        sb.AppendLine();
        sb.AppendLine("CREATE TABLE stations (stationName nvarchar(100) NOT NULL, countryCode nvarchar(2) NOT NULL, ukStationCode nvarchar(3) NULL, uic nvarchar(10) NULL);");
        foreach (var s in tt.Stations.OrderBy(s => s.Country, StringComparer.Ordinal).ThenBy(s => s.Name, StringComparer.Ordinal))
            sb.AppendLine($"INSERT INTO stations (stationName, countryCode, ukStationCode, uic) VALUES ({Q(s.Name.Trim())}, {Q(s.Country)}, {Q(s.Crs)}, {Q(s.Uic)});");
        sb.AppendLine();
        sb.AppendLine("CREATE TABLE etTravelHeader (etSaveId int NOT NULL PRIMARY KEY, etUserName nvarchar(50) NOT NULL);");
        foreach (var (id, user) in SavedTrips)
            sb.AppendLine($"INSERT INTO etTravelHeader (etSaveId, etUserName) VALUES ({id}, {Q(user)});");
        File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
    }

    static string Q(string s) => s == null ? "NULL" : "'" + s.Replace("'", "''") + "'";
}
