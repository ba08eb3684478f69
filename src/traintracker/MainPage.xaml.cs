/*
 * A station departure and arrival board page. Typing four or more characters runs a prefix search
 * for station names in SQL Server and lists the matches. Submitting a "station-country" entry
 * splits it at the last hyphen into stnname and orgCountry, and displaySchedules then calls the
 * fetch routine for that country. The lookups and getStation share one connection, Conn, which
 * setConnection opens again whenever it is null. lookupGate keeps the lookups from overlapping. A
 * one-second timer, started when the page loads, keeps the clock label current.
 */
using System.Collections.ObjectModel;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using System.Net;
using System.Net.Mail;
using CommunityToolkit.Mvvm.Input;

using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui;

using Newtonsoft.Json;

using Plugin.Firebase.Analytics;
using System.Collections.Generic;

namespace traintracker;


public partial class MainPage : ContentPage
{
    /// <summary>
    /// Supplies the "euroTrainsSQL" connection string, which the constructor, setConnection and
    /// GetPlacesPredictionsAsync each read.
    /// </summary>
    private readonly IConfiguration _configuration;
    public string connString;
    /// <summary>
    /// The one connection shared by the whole page. It is null after a failed open, and after
    /// OnExitClicked or getStation close it; GetPlacesPredictionsAsync opens it again when it finds
    /// it null.
    /// </summary>
    SqlConnection Conn = null;
    public SqlDataReader sqlReader = null;
    public SqlCommand sqlCommand = null;
    private string sQueryString;
    public string fromStn;
    public string pSelectedStation;
    public bool hasTrainData = false;
    private time startTime;
    public string orgCountryTime;
    /// <summary>
    /// The suggestion list bound to lvTownNames. GetPlacesPredictionsAsync creates it on the
    /// dispatcher the first time it is needed, and clearItems and getDAInfo empty it.
    /// </summary>
    public ObservableCollection<StationNames> stationNames { get; set; }
    public DateTime currentTime;
    public System.Threading.Timer timer;
    private const int DefaultHeight = 80;
    private const int EnlargedHeight = 120;
    private readonly string _townName;

    /// <summary>
    /// The boards bound by showBoards. When no board is found, they are replaced with new empty
    /// lists.
    /// </summary>
    public IList<departures> depinfo = new List<departures>();
    public IList<arrivals> arrinfo = new List<arrivals>();

    /// <summary>
    /// Each service gets its own container, which getText passes with every request, so cookies set
    /// by one response go out with the next request to that service.
    /// </summary>
    public CookieContainer _germancookies = new CookieContainer();
    public CookieContainer _frenchcookies = new CookieContainer();
    private Globals globals = new Globals();
    public string stnname;
    public string orgCountry;
    /// <summary>
    /// Set while ListView_OnItemTapped writes the chosen name into the box, so that tbTextChanged
    /// does not start another lookup for it.
    /// </summary>
    private bool isUpdatingText = false;
    // Lookups share Conn, which runs one reader at a time, so each lookup waits for the one before.
    private readonly SemaphoreSlim lookupGate = new SemaphoreSlim(1, 1);
    public bool bErrorFlag = false;
    public double sliderValue = 0;




    /// <summary>
    /// Sets up the page: item template, services, screen wake on phones, French culture and date
    /// limits. It then opens the connection. If a town name was passed in, it fills the box and
    /// submits it.
    /// </summary>
    public MainPage(IConfiguration configuration, string townname)
    {


        InitializeComponent();
        _configuration = configuration;
        _townName = !string.IsNullOrEmpty(townname) ? townname : string.Empty;
        lvTrainViewDepart.ItemTemplate = new DataTemplate(LoadDepartureTemplate);
        setUpServices(configuration, _townName);

        try
        {

            if (DeviceInfo.Platform == DevicePlatform.iOS || DeviceInfo.Platform == DevicePlatform.Android)
            {
                keepScreenOn();
            }

            isUpdatingText = false;

            // Only the thread running the constructor gets this culture, and with it French date
            // and number formatting.
            var frCulture = new System.Globalization.CultureInfo("fr-FR");
            System.Threading.Thread.CurrentThread.CurrentCulture = frCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = frCulture;
            dtFromDate.MinimumDate = DateTime.Today;

            // Hour 21 or later allows tomorrow as well (21 > 20), while 20:59 allows only today,
            // because the hour 20 is not greater than 20.
            if (DateTime.Now.Hour > 20)
            {
                dtFromDate.MaximumDate = DateTime.Today.AddDays(1.0);
            }
            else
            {
                dtFromDate.MaximumDate = DateTime.Today;
            }

            if (_configuration != null)
            {
                connString = _configuration["euroTrainsSQL"] ?? string.Empty; 
            }
            else
            {
                connString = string.Empty;
            }

            // A failed open returns at this point, before the Focused and Loaded handlers are
            // attached. The clock timer then never starts and no passed-in town is submitted. The
            // alert is not awaited.
            if (!setConnection())
            {
                DisplayAlert("trainTracker", "Technical problem. Please try after some time Sorry - error 119", "Ok");
                return;
            }
            btnSubmit.Focused += BtnSubmit_Focused;

            currentTime = DateTime.Now;

            this.Loaded += MainPage_Loaded;

            if (!string.IsNullOrEmpty(_townName))
            {
                tbFromTown.Text = _townName;

                if (stationNames != null)
                {
                    stationNames.Clear();
                }

                lvTownNames.IsVisible = false;

                // The submit goes through the dispatcher after a 100 ms delay, so it runs after
                // the constructor has returned instead of inside it.
                Dispatcher.Dispatch(async () =>
                {
                    await Task.Delay(100);

                    OnSubmitClicked(btnSubmit, new EventArgs());

                });

            }
        }
        catch
        {
        }
    }


    private void LbAlarmMedia_MediaEnded(object? sender, EventArgs e)
    {
        // Clearing the source once playback ends leaves the alarm player with no media loaded.
        lbAlarmMedia.Source = null;
    }

    private void MainPage_Loaded(object sender, EventArgs e)
    {
        // Each Loaded event logs "app_opened" with a UTC round-trip ("o") timestamp, then starts
        // the clock.
        CrossFirebaseAnalytics.Current.LogEvent("app_opened", new Dictionary<string, object>
    {
        { "timestamp", DateTime.UtcNow.ToString("o") }
    });
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The first tick comes after one second and then every second. Threading.Timer
            // callbacks run on pool threads, so the label is updated on the main thread. The page
            // holds the timer, and a later load replaces it.
            timer?.Dispose();
            timer = new System.Threading.Timer((obj) =>
            {
                MainThread.InvokeOnMainThreadAsync(() =>
                {
                    lbCurrentTime.Text = DateTime.Now.ToString("HH:mm:ss");
                });
            }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        });
    }

    /// <summary>
    /// Shows both board headers, which disableControls leaves as they were.
    /// </summary>
    private void enableControls()
    {
        lvTrainViewArrive.IsEnabled = true;
        lvTrainViewDepart.IsEnabled = true;
        depHeader.IsVisible = true;
        arrHeader.IsVisible = true;
    }

    /// <summary>
    /// Hides the alarm strip and disables both boards; the headers stay visible.
    /// </summary>
    private void disableControls()
    {
        lvTrainViewArrive.IsEnabled = false;
        lvTrainViewDepart.IsEnabled = false;
        hsAlarm.IsVisible = false;
    }

    /// <summary>
    /// This timer writes the stored currentTime, which the constructor sets once, rather than
    /// DateTime.Now. Each tick therefore shows the same value until currentTime changes.
    /// </summary>
    public void setCurrentTime()
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            var myTimer = new System.Threading.Timer((obj) =>
            {
                MainThread.InvokeOnMainThreadAsync(() =>
                {
                    lbCurrentTime.Text = currentTime.ToString("HH:mm:ss");
                });
            }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        });
    }

    /// <summary>
    /// Focusing the button restyles it and fades it out and back in, which takes about 900 ms in
    /// all.
    /// </summary>
    private void BtnSubmit_Focused(object? sender, FocusEventArgs e)
    {
        btnSubmit.BackgroundColor = Color.FromArgb("#2400e5");
        btnSubmit.FontAttributes = FontAttributes.Bold;
        StartAnimation();
    }
    protected async void OnArrivalsClicked(object sender, EventArgs e)
    {
        await mScroll.ScrollToAsync(arrHeader, ScrollToPosition.Start, true);
    }

    protected void OnDepartureClicked(object sender, EventArgs e)
    {
        ScrollToTop();
    }

    /// <summary>
    /// Moves in 40 unanimated steps. The step delay is the duration divided by 40 and then
    /// truncated: 1000 ms gives 25 ms a step, while 30 ms gives 0.75, which becomes 0.
    /// </summary>
    private async Task SmoothScrollTo(ScrollView scrollView, VisualElement targetButton, int durationMs)
    {
        int steps = 40;
        double stepDelay = durationMs / (double)steps;

        for (int i = 1; i <= steps; i++)
        {
            await scrollView.ScrollToAsync(targetButton, ScrollToPosition.Center, false);
            await Task.Delay((int)stepDelay);
        }
    }

    protected void OnResetClicked(object sender, EventArgs e)
    {
        clearItems();
        lbOrg.Text = string.Empty;
        tbFromTown.Text = string.Empty;
        imgOrg.Source = null;
    }

    /// <summary>
    /// Empties the suggestion and board lists and unbinds all three views. Any exception is
    /// swallowed, so a partial clear fails silently.
    /// </summary>
    private void clearItems()
    {
        try
        {
            if (stationNames != null && stationNames.Count > 0)
            {
                stationNames.Clear();
            }
            if (depinfo != null && depinfo.Count > 0)
            {
                depinfo.Clear();
            }
            if (arrinfo != null && arrinfo.Count > 0)
            {
                arrinfo.Clear();
            }

            lvTrainViewDepart.ItemsSource = null;
            lvTrainViewArrive.ItemsSource = null;
            lvTownNames.ItemsSource = null;
            lbAlarmArr.Text = string.Empty;
            lbAlarmDep.Text = string.Empty;
            lvTownNames.IsVisible = false;
        }
        catch { }
    }
    /// <summary>
    /// async void, so BtnSubmit_Focused returns without waiting for the fade to finish.
    /// </summary>
    private async void StartAnimation()
    {
        await Task.Delay(200);
        await btnSubmit.FadeTo(0, 250);
        await Task.Delay(200);
        await btnSubmit.FadeTo(1, 250);
    }

    /// <summary>
    /// Replaces Conn with a newly opened connection. An empty or missing string makes Open throw,
    /// which ends in Conn = null and false.
    /// </summary>
    public bool setConnection()
    {
        string strConnection = string.Empty;
        try
        {
            strConnection = (_configuration == null) ? string.Empty : _configuration["euroTrainsSQL"];

            Conn = new SqlConnection(strConnection);
            
            Conn.Open();
        }
        catch
        {
            Conn = null;
            return false;
        }
        return true;

    }

    /// <summary>
    /// Text that is blank or shorter than 4 characters hides the list without a query: "Par" hides
    /// it, while "Pari" starts a lookup.
    /// </summary>
    protected async void tbTextChanged(object sender, TextChangedEventArgs e)
    {
        if (isUpdatingText) return; // skip recursion

        if (string.IsNullOrWhiteSpace(e.NewTextValue) || e.NewTextValue.Length < 4)
        {
            lvTownNames.IsVisible = false;
            return;
        }

        try
        {
            await GetPlacesPredictionsAsync(e.NewTextValue);
        }
        catch
        {
            lvTownNames.IsVisible = false;
        }
    }
    /// <summary>
    /// The selection is cleared so the same station can be tapped again. The flag is held around
    /// the text write so that TextChanged ignores it.
    /// </summary>
    private void ListView_OnItemTapped(object? sender, ItemTappedEventArgs e)
    {
        if (e.Item is StationNames selectedStation)
        {
            isUpdatingText = true; // block TextChanged

            ((ListView)sender).SelectedItem = null;
            tbFromTown.Text = selectedStation.stationName;

            isUpdatingText = false; // unblock TextChanged

            lvTownNames.ItemsSource = null;
            lvTownNames.IsVisible = false;

            lvTownNames.EndRefresh();
        }
    }

    /// <summary>
    /// Splits at the last hyphen. "Paris-FR" searches for the prefix "Paris" within country code
    /// "FR". "Paris" searches every country. "Paris-" leaves an empty code, so no country filter is
    /// applied.
    /// </summary>
    public async Task GetPlacesPredictionsAsync(string searchText)
    {
        List<StationNames> sortedStations;

        string str = _configuration != null ? _configuration["euroTrainsSQL"] : string.Empty;
        connString = str ?? string.Empty;
        string stationPrefix = searchText.Contains("-") ? searchText.Substring(0, searchText.LastIndexOf("-")) : searchText;
        string countryCode = searchText.Contains("-") ? searchText.Substring(searchText.LastIndexOf("-") + 1) : string.Empty;

        string query = string.Empty;

        if (!string.IsNullOrEmpty(countryCode))
        {
            // Both queries bind parameters, and LIKE @station + '%' matches names that start with
            // the typed prefix.
            query = "select (b.stationName + '-' + a.countryName) as countryStationName, b.stationName from countries a, stations b where a.countryCode = b.countryCode and b.stationName like @station + '%' and a.countryCode=@country";
        }
        else
        {
            query = "select (b.stationName + '-' + a.countryName) as countryStationName, b.stationName from countries a, stations b where a.countryCode = b.countryCode and b.stationName like @station + '%'";
        }

        // Waits for any earlier lookup to finish with Conn before this one uses it.
        await lookupGate.WaitAsync();
        try
        {
            // Conn can be null here after getStation, OnExitClicked or a failed open.
            if (Conn == null)
            {
                if (!setConnection())
                {
                    await DisplayAlert("Traintracker", "Techinical problem try after some time - Sorry error 120", "oK");
                    return;
                }
            }

            using (var command = new SqlCommand(query, Conn))
            {
                command.Parameters.AddWithValue("@station", stationPrefix);
                if (!string.IsNullOrEmpty(countryCode))
                {
                    command.Parameters.AddWithValue("@country", countryCode);
                }

                using (var reader = await command.ExecuteReaderAsync())
                {
                    var newStations = new List<StationNames>();

                    while (await reader.ReadAsync())
                    {
                        var name = new StationNames
                        {
                            stationName = reader["countryStationName"].ToString()
                        };

                        // Capitalises only the first character, so "lyon-France" becomes
                        // "Lyon-France"; empty names are skipped.
                        if (!string.IsNullOrEmpty(name.stationName) && name.stationName.Length > 0)
                        {
                            char[] letter = name.stationName.ToCharArray();
                            letter[0] = char.ToUpper(letter[0]);
                            name.stationName = new string(letter);
                            newStations.Add(name);
                        }
                    }
                    sortedStations = newStations.OrderBy(x => x.stationName).ToList();


                    // The collection and view change on the UI thread. With no matches, the list's
                    // visibility is left as it was.
                    Dispatcher.Dispatch(() =>
                    {
                        if (stationNames == null)
                        {
                            stationNames = new ObservableCollection<StationNames>();
                        }

                        stationNames.Clear();

                        foreach (var name in sortedStations)
                        {
                            stationNames.Add(name);
                        }

                        if (stationNames.Any())
                        {
                            lvTownNames.ItemsSource = stationNames;
                            lvTownNames.IsVisible = true;
                        }
                    });
                }
            }
        }
        catch
        {
            lvTownNames.IsVisible = false;
            tbFromTown.Text = string.Empty;
            tbFromTown.Focus();
        }
        finally
        {
            // Released in finally, so a failed lookup, or the early return after error 120, does
            // not block the lookups that follow.
            lookupGate.Release();
        }
    }

    /// <summary>
    /// Works like OnSubmitClicked, but clears the previous board and suggestions first.
    /// </summary>
    protected async void OnRefreshClicked(object sender, EventArgs e)
    {
        clearItems();
        try
        {
            int iPos = 0;
            if (string.IsNullOrEmpty(tbFromTown.Text))
            {
                return; //nothing to to
            }
            fromStn = tbFromTown.Text;

            // The result must be greater than 0. A missing hyphen (-1) and a leading hyphen (0)
            // are both rejected. "Bern-Switzerland" gives 4, so stnname is "Bern" and orgCountry
            // is "Switzerland".
            iPos = fromStn.LastIndexOf("-");
            if (iPos <= 0)
            {
                await DisplayAlert("eurovoyages:", "Error in Station Name - Sorry error 121", "OK");
                tbFromTown.Focus();
                disableControls();
                return;
            }

            stnname = fromStn.Substring(0, iPos).TrimStart().TrimEnd();
            orgCountry = fromStn.Substring(iPos + 1, fromStn.Length - (iPos + 1));
            orgCountry = orgCountry.TrimStart().TrimEnd();

            setOrgCountryTime(orgCountry);
            enableControls();
            getDAInfo();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Unlike OnRefreshClicked, this does not clear the previous board before fetching. Any
    /// exception is swallowed.
    /// </summary>
    protected async void OnSubmitClicked(object sender, EventArgs e)
    {


        try { 
        int iPos = 0;
        if (string.IsNullOrEmpty(tbFromTown.Text))
        {
            return; //nothing to to
        }
        fromStn = tbFromTown.Text;

        iPos = fromStn.LastIndexOf("-");
        if (iPos <= 0)
        {
            await DisplayAlert("eurovoyages:", "Error in Station Name Sorry - error 122", "OK");
            tbFromTown.Focus();
            disableControls();
            return;
        }

        stnname = fromStn.Substring(0, iPos).TrimStart().TrimEnd();
        orgCountry = fromStn.Substring(iPos + 1, fromStn.Length - (iPos + 1));
        orgCountry = orgCountry.TrimStart().TrimEnd();

        setOrgCountryTime(orgCountry);
        enableControls();
            getDAInfo();

        }
        catch
        {
        }
    }
    /// <summary>
    /// Closes and releases the shared connection before the application quits.
    /// </summary>
    protected void OnExitClicked(object sender, EventArgs e)
    {
       if(Conn!=null)
        {
            Conn.Close();
            Conn.Dispose();
            Conn = null;
        }

        Application.Current?.Quit();
    }

    /// <summary>
    /// async void, so callers continue at once. It shows a large overlay on top and disables Reset,
    /// Submit and Exit while the schedules load. The finally block shrinks the overlay to 1 by 1
    /// and enables the buttons again, even when the fetch throws.
    /// </summary>
    public async void getDAInfo()
    {
        indicatorFrame.HeightRequest = 200;
        indicatorFrame.WidthRequest = 500;
        indicatorFrame.ZIndex = 99999;
        indicatorFrame.AnchorY = 100f;
        indicatorFrame.IsVisible = true;
        activityIndicator.IsRunning = true;
        lbPw.HorizontalOptions = LayoutOptions.Center;
        btnReset.IsEnabled = false;
        btnSubmit.IsEnabled = false;
        btnExit.IsEnabled = false;
        try
        {
            await displaySchedules();  //get departures and arrivals
        }
        catch
        {
        }
        finally
        {
            activityIndicator.IsRunning = false;
            indicatorFrame.IsVisible = false;
            indicatorFrame.ZIndex = 10;
            indicatorFrame.AnchorY = 1f;
            indicatorFrame.HeightRequest = 1f;
            indicatorFrame.WidthRequest = 1f;
            btnReset.IsEnabled = true;
            btnSubmit.IsEnabled = true;
            btnExit.IsEnabled = true;
            if (stationNames != null && stationNames.Count > 0)
            {
                stationNames.Clear();
            }
            lvTownNames.IsVisible = false;
            // After the controls are restored, the calling thread is held for 200 ms.
            System.Threading.Thread.Sleep(200);
        }
    }

    /// <summary>
    /// Matches orgCountry exactly, including case. The operator label and logo are set only after
    /// the country's fetch returns, so a fetch that throws leaves the earlier ones in place.
    /// Luxembourg and any other country only show an alert.
    /// </summary>
    public async Task displaySchedules()
    {
        switch (orgCountry)
        {
            case "Germany":
                await dispDbahnDepArr();
                lbOrg.Text = "BAHN";
                imgOrg.Source = "dbfavicon.png";
                break;
            case "France":
                await dispSNCFDepArr();
                lbOrg.Text = "SNCF";
                imgOrg.Source = "sncfLogo.jpg";
                break;
            case "UK":
                await dispUKDepArr();
                lbOrg.Text = "NR";
                imgOrg.Source = "ukrailwaylogo.jpg";
                break;
            case "Belgium":
                await dispBelgiumDepArr();
                lbOrg.Text = "SNCB";
                imgOrg.Source = "sncb.png";
                break;
            case "Switzerland":
                await dispSwissDepArr();
                lbOrg.Text = "SBB";
                imgOrg.Source = "sbb.jpg";
                break;
            case "Netherlands":
                await dispNetherlandsDepArr();
                lbOrg.Text = "NS";
                imgOrg.Source = "nslogo.gif";
                break;
            case "Italy":
                await displayItalianTrains();
                lbOrg.Text = "trenitalia";
                imgOrg.Source = "tranitalialogo.png";
                break;
            case "Austria":
                await dispAustrianTrains();
                lbOrg.Text = "OBB";
                imgOrg.Source = "logoobbneu.jpg";
                break;
            case "Luxembourg":
                await DisplayAlert("trainTracker", "Some techinial problem - Shall be enabled shorty Sorry - error 123", "Ok");
                break;
            default:
                await DisplayAlert("trainTracker", "Feature is yet to be implemented for this country Sorry - error 124", "Ok");
                break;
        }
    }
    /// <summary>
    /// Returns 1 when the query runs and -1 when it throws. The finally block closes, disposes and
    /// nulls Conn, so the next lookup opens a new connection.
    /// </summary>
    public int getStation(string station)
    {
        int iResult = 1;
        try
        {
            if (Conn == null)
            {
                setConnection();
            }
            string strSQL;
            strSQL = "Select etSaveId from etTravelHeader where etUserName='privedex'";
            sqlCommand = new SqlCommand(strSQL, Conn);
            sqlReader = sqlCommand.ExecuteReader();
            if (sqlReader.Read())
            {

                iResult = 1;
            }
        }
        catch
        {
            iResult = -1;
        }
        finally
        {
            if (sqlReader != null)
            {
                sqlReader.Close();
                sqlReader.Dispose();
            }
            sqlCommand?.Dispose();
            if (Conn != null)
            {
                Conn.Close();
                Conn.Dispose();
                Conn = null;
            }
        }
        return iResult;

    }

    /// <summary>
    /// Seven entries; displayDayThought chooses one by day of year.
    /// </summary>
    private static readonly string[] dayThoughts =
    {
        "The journey of a thousand miles begins with one step.",
        "It is not the destination, it is the journey.",
        "Slow and steady wins the race.",
        "Better late than never, but never late is better.",
        "Travel light, travel far.",
        "Every station is the start of a new journey.",
        "A smile is the shortest distance between two people.",
    };

    /// <summary>
    /// Shows the thought of the day under the operator.
    /// </summary>
    public void displayDayThought()
    {
        // Day 10 gives 10 % 7 = 3, which is "Better late than never, but never late is better.";
        // the same text is shown all day.
        lbDayThought.Text = dayThoughts[DateTime.Today.DayOfYear % dayThoughts.Length];
    }

    /// <summary>
    /// Binds the boards read, null first so the views rebind to lists of the same type; a board not
    /// found is bound empty. The day's thought is shown with a board found.
    /// </summary>
    private bool showBoards(bool found)
    {
        if (!found)
        {
            // New empty lists are assigned instead of clearing the old ones, so any earlier list a
            // caller still holds is not emptied.
            depinfo = new List<departures>();
            arrinfo = new List<arrivals>();
        }
        lvTrainViewDepart.ItemsSource = null;
        lvTrainViewDepart.ItemsSource = depinfo;
        lvTrainViewArrive.ItemsSource = null;
        lvTrainViewArrive.ItemsSource = arrinfo;
        if (found)
        {
            displayDayThought();
        }
        return found;
    }

    /// <summary>
    /// The body of a GET request sent with the given service's cookies.
    /// </summary>
    private static async Task<string> getText(string address, CookieContainer cookies)
    {
        // GetResponseAsync throws WebException for a non-success status, so the caller gets an
        // exception rather than an error body. Cookies from the response are stored in the given
        // container.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
        request.Method = "GET";
        request.CookieContainer = cookies;
        using HttpWebResponse resp = (HttpWebResponse)await request.GetResponseAsync();
        using var reader = new StreamReader(resp.GetResponseStream());
        return await reader.ReadToEndAsync();
    }

    /// <summary>
    /// A page reached while the Reload flag is set fetches its station's board again.
    /// </summary>
    private void ContentPage_NavigatedTo(object sender, NavigatedToEventArgs e)
    {
        // The flag defaults to false and is not cleared here, so every navigation to the page
        // refreshes it while the flag stays set.
        if (Preferences.Get("Reload", false))
        {
            OnRefreshClicked(btnSubmit, EventArgs.Empty);
        }
    }
}
