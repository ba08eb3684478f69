/*
 * Loads the UK departure and arrival boards for the chosen station and lets the user set sound
 * alarms for listed trains. The station name is resolved to a UK station code through a SQL
 * lookup. That code and an API key from configuration go into two SOAP envelopes, which are posted
 * to the board service, and the XML replies are mapped into departures and arrivals lists bound to
 * the two list views. Alarm handlers parse a row's time and wait on a background thread until
 * three minutes before it, then play a sound through lbAlarmMedia on the main thread. The rest
 * handles the country clock, button colours, station and country links, certificate checks and
 * exit analytics.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Color = Microsoft.Maui.Graphics.Color;
using Newtonsoft.Json;
using Plugin.Firebase.Analytics;
using String = System.String;


namespace traintracker;



public partial class MainPage : ContentPage
{
    /// <summary>
    /// Returns false when the station lookup fails, configuration is missing, the UK row is absent
    /// or either board request or parse throws; it returns true only after both boards are bound
    /// and displayDayThought has run. The departure board is fetched and bound before the arrival
    /// board is requested, so a failed arrival request leaves the new departures on screen.
    /// </summary>
    public async Task<bool> dispUKDepArr()
    {
        var hyphenPos = 0;
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        // The start time is read once, before the lookup and network calls, and later converted
        // into the UK zone.
        DateTime currenttime = DateTime.Now;

            // fromStationName comes from the typed town text when fromStn is empty; otherwise it
            // is the part before the last hyphen, e.g. "Leeds-UK" gives "Leeds". A non-empty
            // fromStn must contain a hyphen for Substring to succeed.
            string fromStationName = string.Empty;
            if (String.IsNullOrEmpty(fromStn))
            {
                fromStationName = tbFromTown.Text;
            }
            else
            {
                hyphenPos = fromStn.LastIndexOf("-");
                fromStationName = fromStn.Substring(0, hyphenPos);
            }
            // A newly built SqlConnection starts in the Closed state, so the Closed branch calls
            // setConnection before the query is run.
            Conn = new SqlConnection();
            String query = String.Empty;
            if (Conn == null)
            {
                setConnection();
            }
            else
            {
                if (Conn.State == ConnectionState.Closed)
                {
                    setConnection();
                }
            }

            String uic = String.Empty;

                String fromStationCode = String.Empty;
                // This repeats the name extraction above with the same result; fromStationName ends
                // up as the station name used in the query.
                if (String.IsNullOrEmpty(fromStn))
                {
                    fromStationName = !String.IsNullOrEmpty(fromStationName) ? fromStationName : string.Empty;
                }
                else
                {
                    hyphenPos = fromStn.LastIndexOf("-");
                    fromStationName = fromStn.Substring(0, hyphenPos);
                }

        // Only stations with a non-empty UK code qualify, and only the first matching row is read;
        // its first column is the board code and the second is kept in uic.
        query = "select ukStationCode, uic from stations where StationName=@stationName and ukstationCode is not null and ukstationCode <> ''";
   
        // bError marks any of three failures: no reader, no matching row, or an exception while
        // running the query.
        Boolean bError = false;
            try
            {
                sqlCommand = new SqlCommand(query, Conn);
                // The station name is passed as a parameter, and a null name is sent as an empty
                // string.
                sqlCommand.Parameters.AddWithValue("@stationName", fromStationName ?? string.Empty);
                sqlReader = sqlCommand.ExecuteReader();
                if (sqlReader != null)
                {
                    if (sqlReader.HasRows)
                    {
                        // Only the first matching row is read, even if several stations share the
                        // name.
                        sqlReader.Read();
                        fromStationCode = sqlReader[0] != System.DBNull.Value ? sqlReader[0].ToString() : string.Empty;
                        if (sqlReader[1] != System.DBNull.Value)
                        {
                            uic = sqlReader[1] != System.DBNull.Value ? sqlReader[1].ToString() : string.Empty;
                        }
                        else
                        {
                            uic = string.Empty;
                        }
                    }
                    else
                    {
                        bError = true;
                    }
                }
                else
                {
                    bError = true;
                }
            }
            catch
            {
                bError = true;
            }
            finally
            {
                // Cleanup runs on success and failure alike: the reader is closed before the
                // connection, and Conn is set to null so each call works with a fresh connection.
                if (sqlReader != null)
                {
                    sqlReader.Close();
                    await sqlReader.DisposeAsync();
                }
                if (sqlCommand != null)
                {
                    sqlCommand.Cancel();
                }
                if (Conn != null)
                {
                    Conn.Close();
                    Conn.Dispose();
                    Conn = null;
                }
            }
            // A failed query returns false without an alert, while a row with an empty code shows
            // error 115.
            if (bError)
            {
                return false;
            }
            if (String.IsNullOrEmpty(fromStationCode))
            {
                await DisplayAlert("TrainTracker", "UK0 - Techinical Problem - Please try after sometime Sorry - error 115", "Ok");
                return false;
            }

            // The key is read from the "ukrailpid" setting; a null configuration and a missing key
            // both end in alert 116 and false.
            var apiKey = string.Empty;
            if (_configuration != null)
            {
                apiKey = _configuration["ukrailpid"];
            }

        if (string.IsNullOrEmpty(apiKey))
        {
            await DisplayAlert("TrainTracker", "Techinical Problem - Please send a message to admin(@)railboard.example - Sorry error 116", "Ok");
            return false;
        }

        // Linear search for the UK row, comparing each country upper-cased; when nothing matches,
        // the loop leaves myIndex equal to the array length, and that is the not-found test below.
        int myIndex = 0;
        for (myIndex = 0; myIndex < globals.countries.GetLength(0); myIndex++)
        {
            if ("UK" == globals.countries[myIndex].country.ToUpper())
            {
                break;
            }
        }
        if (myIndex == globals.countries.GetLength(0))
        {
            return false;
        }
        // FindSystemTimeZoneById throws for an unknown zone id, and this call is outside any try
        // block.
        TimeZoneInfo targetZone = TimeZoneInfo.FindSystemTimeZoneById(globals.countries[myIndex].timezone);
        DateTime selectedTime = TimeZoneInfo.ConvertTime(currenttime, TimeZoneInfo.Local, targetZone);

        // Service elements are found in the 2021 namespace, while their child fields are read in
        // the 2015 and 2016 namespaces. An Element call whose namespace does not match returns
        // null, and the ?. chains then store null rather than throwing.
        XNamespace types = @"http://thalesgroup.com/RTTI/2015-11-27/ldb/types";
        XNamespace types2021 = @"http://thalesgroup.com/RTTI/2021-11-01/ldb/types";
        XNamespace location = @"http://thalesgroup.com/RTTI/2015-11-27/ldb/types";
        XNamespace rsid = @"http://thalesgroup.com/RTTI/2016-02-16/ldb/types";
        // Departure board
        try
        {
            // The departure board is requested with filterType "from". A missing "Darwin:url"
            // setting passes null, which makes the sender fall back to its built-in host.
            string res = await SendDarwinSoapRequestAsync(createDepEnvelope(fromStationCode, "from", apiKey), _configuration?["Darwin:url"]);

            var xml = XDocument.Parse(res);

            var services = xml.Descendants(types2021 + "service");

            foreach (var service in services)
            {

                departures dep = new departures();

                // If the origin element is absent, dep.origin keeps its default; if it is present
                // without a location child, the text "Starting Point" is used.
                var origins = service.Element(rsid + "origin");
                if (origins != null)
                {
                    var originlocation = location != (XNamespace)null ? origins.Element(location + "location") : null;
                    if (originlocation != null)
                    {
                        dep.origin = location != (XNamespace)null && origins?.Element(location + "location") != null ? originlocation?.Element(location + "locationName")?.Value : string.Empty;
                    }
                    else
                    {
                        dep.origin = "Starting Point";
                    }
                }
                // std is stored in depTime and etd in desTime.
                dep.depTime  = service.Element(types +"std")?.Value ;
                dep.desTime  = service.Element(types +"etd")?.Value ;
                // This value is replaced further down by the operator text, so the trainNumber
                // shown is the operator.
                dep.trainNumber   = service.Element(rsid +"risd")?.Value ;
                dep.layover = string.Empty;
                try
                {
                    // Concatenating null strings yields empty text, so a service with neither
                    // element gets the remarks ":".
                    dep.remarks = service.Element(types2021 + "futureDelay")?.Value + ":" + service.Element(types2021 + "futureCancellation")?.Value;
                }
                catch
                {
                    dep.remarks = String.Empty;
                }
                try
                {
                    dep.depPlatform = location != (XNamespace)null ? service.Element(location + "platform")?.Value : string.Empty;
                }
                catch
                {
                    dep.depPlatform = String.Empty;
                }
                // The via text is appended with no separator, e.g. "Leeds" and "via York" give
                // "Leedsvia York"; when both are missing, desStation becomes an empty string
                // instead of null.
                dep.desStation = service.Element(rsid + "destination")?.Element(types +"location")?.Element(types +"locationName")?.Value ;
                try 
                {
                    {
                        dep.desStation = dep.desStation + service.Element(rsid + "destination")?.Element(types + "location")?.Element(types + "via")?.Value;
                    }
                }
                catch
                {
                }
                dep.journeyDetails = service.Element(types + "operator")?.Value;
                dep.trainNumber = dep.journeyDetails;
                depinfo.Add(dep);

            }
            // Setting ItemsSource to null first makes the list view drop its old rows before
            // binding the new list.
            lvTrainViewDepart.ItemsSource = null;
            lvTrainViewDepart.ItemsSource = depinfo;

        }
        catch
        {
            return false;
        }

        try
        {
            // The arrival board is requested with filterType "to", using the same code, key and
            // URL setting as the departures.
            string res = await SendDarwinSoapRequestAsync(createArrEnvelope(fromStationCode, "to", apiKey), _configuration?["Darwin:url"]);

            var xml = XDocument.Parse(res);

            var arrivalServices = xml.Descendants(types2021 + "service");

            foreach (var service in arrivalServices)
            {
                arrivals arr = new arrivals();

                // Arrival fields: platform and sta go to arrivalPlatform and arrivalTime, eta is
                // stored in depTime, and origin and destination names come from the nested
                // location elements.
                arr.arrivalPlatform = service.Element(types + "platform")?.Value;
                arr.trainNumber = service.Element(rsid + "rsid")?.Value;
                arr.arrivalTime = service.Element(types + "sta")?.Value;
                arr.depTime = service.Element(types + "eta")?.Value;
                arr.originStation = service.Element(rsid + "origin")?.Element(types + "location")?.Element(types + "locationName")?.Value;
                arr.desStation = service.Element(rsid + "destination")?.Element(types + "location")?.Element(types + "locationName")?.Value;
                arr.journeyDetails = service.Element(types + "operator")?.Value;
                // As on the departure board, the operator text replaces the rsid value read into
                // trainNumber.
                arr.trainNumber = arr.journeyDetails;

                try
                {
                    arr.remarks = service.Element(types + "delayReason")?.Value;
                }
                catch
                {
                }
                arrinfo.Add(arr);
            }
            lvTrainViewArrive.ItemsSource = null;
            lvTrainViewArrive.ItemsSource = arrinfo;
        }
        catch
        {
            return false;
        }

        // The day's thought is shown only after both boards have loaded.
        displayDayThought();
        return true;
    }

    /// <summary>
    /// Builds the departure board request: up to 20 services in the next 120 minutes from now, with
    /// direction used as filterType and apiKey as the access token.
    /// </summary>
    public static string createDepEnvelope(string stationCode, string direction, string apiKey)
    {
        // The SOAP 1.2 envelope carries the token in the header and asks for 20 rows, offset 0,
        // window 120 minutes; the values are inserted into the XML as given.
        return "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" " +

      "xmlns:typ=\"http://thalesgroup.com/RTTI/2013-11-28/Token/types\" " +

      "xmlns:ldb=\"http://thalesgroup.com/RTTI/2021-11-01/ldb/\">" +

      "<soap:Header>" +

      "<typ:AccessToken>" +

      "<typ:TokenValue>" + apiKey + "</typ:TokenValue>" +

      "</typ:AccessToken>" +

      "</soap:Header>" +

      "<soap:Body>" +

      "<ldb:GetDepartureBoardRequest>" +

      "<ldb:numRows>20</ldb:numRows>" +

      "<ldb:crs>" + stationCode + "</ldb:crs>" +

      "<ldb:filterCrs/>" +

      "<ldb:filterType>" + direction + "</ldb:filterType>" +

      "<ldb:timeOffset>0</ldb:timeOffset>" +

      "<ldb:timeWindow>120</ldb:timeWindow>" +

      "</ldb:GetDepartureBoardRequest>" +

      "</soap:Body>" +

      "</soap:Envelope>";
    }

    /// <summary>
    /// Same envelope as createDepEnvelope, but with a GetArrivalBoardRequest body, so only the
    /// request element differs.
    /// </summary>
    public static string createArrEnvelope(string stationCode, string direction, string apiKey)
    {
        return "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" " +

"xmlns:typ=\"http://thalesgroup.com/RTTI/2013-11-28/Token/types\" " +

"xmlns:ldb=\"http://thalesgroup.com/RTTI/2021-11-01/ldb/\">" +

"<soap:Header>" +

"<typ:AccessToken>" +

"<typ:TokenValue>" + apiKey + "</typ:TokenValue>" +

"</typ:AccessToken>" +

"</soap:Header>" +

"<soap:Body>" +

"<ldb:GetArrivalBoardRequest>" +

"<ldb:numRows>20</ldb:numRows>" +

"<ldb:crs>" + stationCode + "</ldb:crs>" +

"<ldb:filterCrs/>" +

 "<ldb:filterType>" + direction + "</ldb:filterType>" +

 "<ldb:timeOffset>0</ldb:timeOffset>" +

"<ldb:timeWindow>120</ldb:timeWindow>" +

"</ldb:GetArrivalBoardRequest>" +

"</soap:Body>" +

"</soap:Envelope>";
    }

    /// <summary>
    /// Posts a SOAP 1.2 request envelope to the service at baseUrl and returns the raw response
    /// text; line breaks are removed from the envelope before sending.
    /// </summary>
    public static async Task<string> SendDarwinSoapRequestAsync(string soapEnvelope, string baseUrl = null)
    {
        // Each call creates and disposes its own HttpClient.
        using var httpClient = new HttpClient();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        var content = new StringContent(soapEnvelope.Replace(Environment.NewLine, ""), System.Text.Encoding.UTF8, "application/soap+xml");

        // Without baseUrl a built-in host is used, and the service path is appended in both cases.
        var response = await httpClient.PostAsync((baseUrl ?? "https://lite.realtime.nationalrail.co.uk") + "/OpenLDBWS/ldb12.asmx", content).ConfigureAwait(false);

        // Five statuses become exceptions, which the board loader catches as failures; any other
        // status, including other error codes, returns the body text to be parsed as XML.
        switch (response.StatusCode)
        {
            case HttpStatusCode.BadRequest:
                throw new ArgumentException("The request was invalid. Please contact the developer of Darwin.Net");
            case HttpStatusCode.Unauthorized:
                throw new UnauthorizedAccessException("The request requires authentication. Have you provided a valid API token?");
            case HttpStatusCode.Forbidden:
                throw new UnauthorizedAccessException("The user is not authorized to access the requested resource. Have you provided a valid API token?");
            case HttpStatusCode.NotFound:
                throw new InvalidOperationException("The requested resource was not found. Please contact the developer of Darwin.Net");
            case HttpStatusCode.InternalServerError:
                throw new HttpRequestException("An unexpected error occurred on the server. Please try again later. If this issue persists, please contact the developer of Darwin.Net");
            default:
                return await response.Content.ReadAsStringAsync();
        }
    }
    /// <summary>
    /// Parses the XML and converts it to indented JSON with Json.NET; malformed XML throws from
    /// XDocument.Parse.
    /// </summary>
    public static String XmlToJson(String xml)
    {
        var doc = XDocument.Parse(xml);

        string jsonText = JsonConvert.SerializeXNode(doc, Newtonsoft.Json.Formatting.Indented);
        return jsonText;
    }
    /// <summary>
    /// Sends a SOAP 1.1 envelope (text/xml, 5 rows) to a separate endpoint. EnsureSuccessStatusCode
    /// throws on any non-success status, so the caller receives either the body or an exception.
    /// </summary>
    private static async Task<string> GetDepartureBoardAsync(string stationCode, string apiKey)
    {
        using (var httpClient = new HttpClient())
        {
            var content = new StringContent(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' 
                                                xmlns:ldb='http://thalesgroup.com/RTTI/2017-10-01/ldb/'>
                                    <soapenv:Header>
                                        <ldb:AccessToken>
                                            <ldb:TokenValue>" + apiKey + @"</ldb:TokenValue>
                                        </ldb:AccessToken>
                                    </soapenv:Header>
                                    <soapenv:Body>
                                        <ldb:GetDepartureBoard>
                                            <ldb:crs>" + stationCode + @"</ldb:crs>
                                            <ldb:numRows>5</ldb:numRows>
                                        </ldb:GetDepartureBoard>
                                    </soapenv:Body>
                                </soapenv:Envelope>", System.Text.Encoding.UTF8, "text/xml");

            var response = await httpClient.PostAsync("https://lite.realtime.nationalrail.co.uk/OpenLDBWS/ldb.asmx", content);
            response.EnsureSuccessStatusCode();

            return await response.Content.ReadAsStringAsync();
        }
    }

    /// <summary>
    /// Sets an alarm for the tapped departure row, using its BindingContext as the departures item
    /// and its depTime as the train time.
    /// </summary>
    protected void depAlarmClicked(object sender, EventArgs e)
    {
        ImageButton ib = (ImageButton)sender;
        int binPos = 0;
        int minutes = 0;
        int hours = 0;
        CommunityToolkit.Maui.Views.MediaElement alarmSound = new CommunityToolkit.Maui.Views.MediaElement();
        string mediaPath = string.Empty;
        departures item = ib.BindingContext as departures;
        // On Windows the sound file is found by cutting the base directory at the first "bin",
        // e.g. "C:\app\bin\Debug\." becomes "C:/app/Resources/Raw/marugelara.wav". If "bin" is not
        // found past position 0, the path stays as the base directory. Other platforms use the
        // embedded resource instead.
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            mediaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".");
            binPos = mediaPath.IndexOf("bin");
            if (binPos > 0)
            {
                mediaPath = mediaPath.Substring(0, binPos);
                mediaPath = mediaPath.Replace("\\", "/");
                mediaPath = mediaPath + "Resources/Raw/marugelara.wav";
            }
        }
        else
        {
            alarmSound.Source = CommunityToolkit.Maui.Views.MediaSource.FromResource("marugelara.wav");
        }

        String selected_depTime = item != null ? item.depTime : string.Empty;
        if (String.IsNullOrEmpty(selected_depTime))
        {
            return;
        }
        // Strings longer than five characters are parsed by Convert.ToDateTime; shorter ones must
        // be "HH:mm", e.g. "14:07" gives hours 14 and minutes 7.
        if (selected_depTime.Length > 5)
        {
            DateTime dt = Convert.ToDateTime(selected_depTime);
            hours = dt.Hour;
            minutes = dt.Minute;
        }
        else
        {
            string[] times = selected_depTime.Split(':');
            if (times == null)
            {
                return;
            }
            hours = Convert.ToInt32(times[0]);
            minutes = Convert.ToInt32(times[1]);
        }
        // The train time is placed on today's date; only its time of day is used below.
        DateTime scheduledTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hours, minutes, 0);
        // An empty orgCountry shows error 117 and returns before the alarm strip appears; the
        // alert is not awaited.
        if (String.IsNullOrEmpty(orgCountry))
        {
            DisplayAlert("trainTracker", "Techinical Problem - Please try after some time. Please do refresh the screen - Sorry error 117", "Ok");
            return;
        }
        hsAlarm.IsVisible = true;
        lbAlarmDep.Text = item != null ? item.depTime : string.Empty;
        // Looks up the timezone row by matching orgCountry against each country, ignoring case.
        int myIndex = 0;
        for (myIndex = 0; myIndex < globals.countries.GetLength(0); myIndex++)
        {
            if (orgCountry.ToUpper() == globals.countries[myIndex].country.ToUpper())
            {
                break;
            }
        }
        TimeZoneInfo targetZone = TimeZoneInfo.FindSystemTimeZoneById(globals.countries[myIndex].timezone);
        // Example: a train at 14:07 gives an alarm at 14:04, so at a country time of 13:50:30
        // waitSeconds is 810.
        DateTime alarmTime = scheduledTime.AddMinutes(-3);
        DateTime countryNow = TimeZoneInfo.ConvertTime(DateTime.Now, targetZone);
        // waitSeconds runs from the country's current time to three minutes before the scheduled
        // time; a train due within three minutes rings at once.
        double waitSeconds = alarmTime.TimeOfDay.Subtract(countryNow.TimeOfDay).TotalSeconds;

        waitSeconds = Math.Max(waitSeconds, 0);
        hlAlarm.Focus();
        // The sleep runs on a pool thread so the UI stays responsive, and playback is marshalled
        // back to the main thread. Each click schedules its own alarm, and none is cancelled here.
        Task.Factory.StartNew(() =>
        {
            Thread.Sleep(TimeSpan.FromSeconds(waitSeconds));
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    playAudio(mediaPath);
                }
                else
                {
                    playAudioAndIOS(alarmSound);
                }

            });
        });
    }

    /// <summary>
    /// Mirrors depAlarmClicked for an arrivals row: it uses arrivalTime, the subramanyam.wav sound,
    /// lbAlarmArr and error 118, with the same parsing and three-minute timing.
    /// </summary>
    protected void arrAlarmClicked(object sender, EventArgs e)
    {

        ImageButton ib = (ImageButton)sender;
        int binPos = 0;
        int minutes = 0;
        int hours = 0;
        CommunityToolkit.Maui.Views.MediaElement alarmSound = new CommunityToolkit.Maui.Views.MediaElement();
        arrivals item = ib.BindingContext as arrivals;
        string mediaPath = string.Empty;
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            mediaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".");
            binPos = mediaPath.IndexOf("bin");
            if (binPos > 0)
            {
                mediaPath = mediaPath.Substring(0, binPos);
                mediaPath = mediaPath.Replace("\\", "/");
                // Same bin-folder trimming as the departure alarm, ending in
                // Resources/Raw/subramanyam.wav.
                mediaPath = mediaPath + "Resources/Raw/subramanyam.wav";
            }
        }
        else
        {
            alarmSound.Source = CommunityToolkit.Maui.Views.MediaSource.FromResource("subramanyam.wav");
        }

        String selected_arrTime = item != null ? item.arrivalTime : string.Empty;
        if (String.IsNullOrEmpty(selected_arrTime))
        {
            return;
        }
        if (selected_arrTime.Length > 5)
        {
            DateTime dt = Convert.ToDateTime(selected_arrTime);
            hours = dt.Hour;
            minutes = dt.Minute;
        }
        else
        {
            // The short form must be "HH:mm"; for example "09:45" gives hours 9 and minutes 45.
            string[] times = selected_arrTime.Split(':');
            if (times == null)
            {
                return;
            }
            hours = Convert.ToInt32(times[0]);
            minutes = Convert.ToInt32(times[1]);
        }
        DateTime scheduledTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, hours, minutes, 0);
        if (String.IsNullOrEmpty(orgCountry))
        {
            DisplayAlert("trainTracker", "Techinical Problem - Please try after some time. Please do refresh the screen - Sorry error 118", "Ok");
            return;
        }
        hsAlarm.IsVisible = true;
        lbAlarmArr.Text = item != null ? item.arrivalTime : string.Empty;
        int myIndex = 0;
        for (myIndex = 0; myIndex < globals.countries.GetLength(0); myIndex++)
        {
            if (orgCountry.ToUpper() == globals.countries[myIndex].country.ToUpper())
            {
                break;
            }
        }
        TimeZoneInfo targetZone = TimeZoneInfo.FindSystemTimeZoneById(globals.countries[myIndex].timezone);
        DateTime alarmTime = scheduledTime.AddMinutes(-3);
        DateTime countryNow = TimeZoneInfo.ConvertTime(DateTime.Now, targetZone);
        // As for departures, the wait ends three minutes before the scheduled arrival.
        double waitSeconds = alarmTime.TimeOfDay.Subtract(countryNow.TimeOfDay).TotalSeconds;

        waitSeconds = Math.Max(waitSeconds, 0);

        hlAlarm.Focus();
        Task.Factory.StartNew(() =>
        {
            Thread.Sleep(TimeSpan.FromSeconds(waitSeconds));
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    playAudio(mediaPath);
                }
                else
                {
                    playAudioAndIOS(alarmSound);
                }
            });
        });
    }

    /// <summary>
    /// Plays the given element's source through the page's lbAlarmMedia; it is used on non-Windows
    /// platforms, and any exception is swallowed so a failed alarm stays silent.
    /// </summary>
    public void playAudioAndIOS(CommunityToolkit.Maui.Views.MediaElement me)
    {

        try
        {
           
                lbAlarmMedia.Source = me.Source;
                lbAlarmMedia.Play();
            
        }
        catch
        {
        }
    }

    /// <summary>
    /// Converts the path back to backslashes and plays the file; a null media element or an empty
    /// path plays nothing, and errors are ignored.
    /// </summary>
    public void playAudio(string mediaPath)
    {

        try
        {
            if (lbAlarmMedia != null)
            {
                if (!string.IsNullOrEmpty(mediaPath))
                {
                    mediaPath = mediaPath.Replace("/", "\\");
                    lbAlarmMedia.Source = CommunityToolkit.Maui.Views.MediaSource.FromFile(mediaPath);
                    lbAlarmMedia.Play();
                }
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Shows a running clock for the given country, started from globals.getCountryTime and advanced by
    /// the timer, not read from the device clock.
    /// </summary>
    public void setOrgCountryTime(string country)
    {
        try
        {
            if (string.IsNullOrEmpty(country))
            {
                return;
            }
            orgCountryTime = globals.getCountryTime(country);
            // The country time string is parsed with Convert.ToDateTime; a parse failure lands in
            // the empty catch and no clock is started.
            currentTime = System.Convert.ToDateTime(orgCountryTime);
            IDispatcherTimer timer;
            timer = Application.Current?.Dispatcher.CreateTimer();
            if (timer != null)
            {
                // Each tick shows currentTime and then adds five seconds, so a start of 10:00:00
                // is shown at the first tick and 10:00:05 at the second.
                timer.Interval = TimeSpan.FromSeconds(5);
                timer.Tick += (s, e) =>
                {
                    lbCurrentTime.Text = currentTime.Hour.ToString("00") + ":" + currentTime.Minute.ToString("00") + ":" + currentTime.Second.ToString("00");
                    currentTime = currentTime.AddSeconds(5);
                };
                timer.Start();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Applies the pressed colours to the button's background and text; onButtonReleased sets the
    /// released colours.
    /// </summary>
    protected void onButtonPressed(object sender, EventArgs e)
    {
        Color mycolor;
        Button oButton = (Button)sender;
        mycolor = Microsoft.Maui.Graphics.Color.FromArgb("#ffe4df");
        oButton.BackgroundColor = mycolor;
        mycolor = Microsoft.Maui.Graphics.Color.FromArgb("#ff2800");
        oButton.TextColor = mycolor;
    }

    protected void onButtonReleased(object sender, EventArgs e)
    {
        Color mycolor;
        Button oButton = (Button)sender;
        mycolor = Microsoft.Maui.Graphics.Color.FromArgb("2800ff");
        oButton.BackgroundColor = mycolor;
        mycolor = Microsoft.Maui.Graphics.Color.FromArgb("#ffffff");
        oButton.TextColor = mycolor;
    }
    /// <summary>
    /// Keeps the device display awake and always returns true.
    /// </summary>
    public bool keepScreenOn()
    {
        DeviceDisplay.Current.KeepScreenOn = true;
        return true;
    }

    /// <summary>
    /// Fills the station box from a link, replacing ", " with "-" (e.g. "Leeds, UK" becomes
    /// "Leeds-UK"), hides the suggestions and submits at once with btnSubmit as sender.
    /// isUpdatingText is true only while the text is set and the suggestions are cleared.
    /// </summary>
    protected void OnLinksClicked(object sender, EventArgs e)
    {        
        Button oneBtn = (Button)sender;
        this.isUpdatingText = true;

        this.tbFromTown.Text = oneBtn.Text.Replace(", ", "-");
        if (stationNames != null)
        {
            stationNames.Clear();
        }
        this.lvTownNames.IsVisible = false;
        this.isUpdatingText = false;

        Button? searchButton = (Button?)this.FindByName("btnSubmit");
        // A one-shot timer (period -1) fires after 100 ms and scrolls the station box into view on
        // the main thread, while the submit below runs immediately.
        var timer = new Timer(obj =>
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                mScroll.ScrollToAsync(tbFromTown, ScrollToPosition.MakeVisible, false);
            });
        }, null, 100, -1);
        this.OnSubmitClicked(searchButton, EventArgs.Empty);
    }

    /// <summary>
    /// Scrolls to the top with animation and then waits 100 ms; because it is async void, callers
    /// do not wait for either step.
    /// </summary>
    private async void ScrollToTop()
    {
        await mScroll.ScrollToAsync(0, 0, true);
        // Introduce a delay to allow the scrolling animation to complete
        await Task.Delay(100);
    }


    /// <summary>
    /// Opens the country page whose name exactly matches the button text (case-sensitive) as a
    /// modal page and passes it the configuration; a null configuration throws before any page is
    /// built.
    /// </summary>
    protected async void OnCountryLinksClicked(object sender, EventArgs e)
    {
        Button oneBtn = (Button)sender;
        String name = oneBtn.Text;
        ContentPage page = null;
        if (_configuration == null)
        {
            throw new ArgumentNullException(nameof(_configuration));
        }
        if (name == "Austria")
        {
            page = new austria(_configuration);
        }
        else if (name == "Belgium")
        {
            page = new belgium(_configuration);
        }
        else if (name == "France")
        {
            page = new france(_configuration);
        }
        else if (name == "Germany")
        {
            page = new germany(_configuration);
        }
        else if (name == "Italy")
        {
            page = new italy(_configuration);
        }
        else if (name == "Luxembourg")
        {
            page = new luxembourg(_configuration);
        }
        else if (name == "Netherlands")
        {
            page = new netherlands(_configuration);
        }
        else if (name == "Switzerland")
        {
            page = new switzerland(_configuration);
        }
        else if (name == "UK")
        {
            page = new unitedkingdom(_configuration);
        }
        await Navigation.PushModalAsync(page);
    }

    /// <summary>
    /// The exit events are logged every time this page disappears, not only when the app closes.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        LogAppExitEvent();
    }
    /// <summary>
    /// Fits the certificate validation callback signature: a certificate is accepted only when the
    /// certificate and chain are present and there are no policy errors.
    /// </summary>
    public static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        if (certificate == null)
        {
            return false;
        }
        if (chain == null)
        {
            return false;
        }
        return sslPolicyErrors == SslPolicyErrors.None;

    }
    /// <summary>
    /// Logs a plain exit event and then a detailed one with an exit_method parameter; analytics
    /// failures are swallowed so leaving the page is never blocked.
    /// </summary>
    private void LogAppExitEvent()
    {
        try
        {
            CrossFirebaseAnalytics.Current.LogEvent("app_exit");

            // Log the app_exit_with_details event with exit method as a parameter
            CrossFirebaseAnalytics.Current.LogEvent("app_exit_with_details", new Dictionary<string, object>
        {
            { "exit_method", "user_killed_app" }
        });
        }
        catch
        {
        }
    }
}
