using System.Reflection;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;

namespace traintracker.Services;

/// <summary>
/// Reads values of the app's Firebase Realtime Database through its REST interface.
/// </summary>
public class FirebaseHelper
{
    private readonly string _baseUrl;

    public FirebaseHelper()
    {
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("traintracker.appsettings.json");
        var config = new ConfigurationBuilder().AddJsonStream(stream).Build();
        _baseUrl = config["Firebase:url"] ?? "https://firebase-db.example";
    }

    /// <summary>
    /// The number stored at path; 0 when the path holds nothing or the database can't be read.
    /// </summary>
    public int ReadScoreDB(string path)
    {
        try
        {
            using var client = new HttpClient();
            using var response = client.Send(new HttpRequestMessage(HttpMethod.Get, _baseUrl + "/" + path + ".json"));
            response.EnsureSuccessStatusCode();
            var value = JToken.Parse(new StreamReader(response.Content.ReadAsStream()).ReadToEnd());
            return value.Type == JTokenType.Integer ? value.Value<int>() : 0;
        }
        catch (Exception exc)
        {
            Console.Error.WriteLine("Firebase: " + exc.Message);
            return 0;
        }
    }
}
