using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using System.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Text.Json;
using System.Net.Http;
using Microsoft.Maui.Storage;
using traintracker.Models;
using System.Data;
using traintracker.Helpers;
using traintracker.Services;
using traintracker.Resources.Values;
using System.Text;

namespace traintracker.ViewModels;
static class CacheClass
    {
    public static Dictionary<string, string> _cachedDevicePrefs = null;
    public static SemaphoreSlim _sem = new SemaphoreSlim(1, 1);
    }
partial class MainPageViewModel : ObservableObject, INotifyPropertyChanged
{
    
    IConnectivity connectivity;
    IGeolocation geolocation;
    Helpers.AlertDialog alertDialog;
    public ObservableCollection<Train> trains { get; set; } = new();

    public Command rememberSearchCommand { get; }

    #region DEBUG INFO
    private string _debugLogRequestsAndResponses;
    private HttpResponseMessage _response;
    private string _responseContent;
    private string _currentDateTime;

    private string _generateDevSignatureMsg;
    private string _travelCacheDiagnostic;
    private string _capturedSignature;
    private string _capturedTimestamp;
    
    private Color _statusColor;

    private string _lastAPIUrl;
    #endregion

    public async Task<string> GetAPIUrl(string serverName)
    {
        string appServiceUrl = await Helpers.UserPreferences.LookUpDevicePrefs("app_service_url");
        if (appServiceUrl.Length > 0)
        {
            return appServiceUrl;
        }
        if (serverName.Length == 0)
        {
            return "https://192.168.219.100:44396";
        }
        else if (serverName == "MONS")
        {
            return "https://192.168.219.106:44396";
        }
        else if (serverName == "UBUNTU")
        {
            return "https://192.168.219.89:44396";
        }
        else
        {
            return "https://prod-api.example";
        }
    }
    public DataView SpListOfTrains(List<Train> tempTrains, bool gpsEnabled)
    {
        DataTable dtTrains = new DataTable();
        //Add Columns
        dtTrains.Columns.Add("DesStation", typeof(string));
        dtTrains.Columns.Add("OriginStation", typeof(string));
        dtTrains.Columns.Add("TrainNumber", typeof(string));
        dtTrains.Columns.Add("ArrivalTime", typeof(string));
        dtTrains.Columns.Add("DepTime", typeof(string));
        dtTrains.Columns.Add("StopOverNumber", typeof(string));
        dtTrains.Columns.Add("ArrivalPlatform", typeof(string));
        dtTrains.Columns.Add("Layover", typeof(string));
        dtTrains.Columns.Add("TotalTimeToTravel", typeof(string));
        dtTrains.Columns.Add("Remarks", typeof(string));
        dtTrains.Columns.Add("IsNext", typeof(bool));
        
        if (gpsEnabled)
        {
            dtTrains.Rows.Add("<<", null,null,null,null,null, null, null, null, null,null); // first row

            for (var i = 1; i < tempTrains.Count - 1; i++)
            {
                dtTrains.Rows.Add(tempTrains[i].desStation, tempTrains[i].originStation, tempTrains[i].trainNumber,
                    tempTrains[i].arrivalTime, tempTrains[i].depTime, tempTrains[i].stopOverNumber,
                    tempTrains[i].arrivalPlatform, tempTrains[i].layover, tempTrains[i].totalTimeToTravel, tempTrains[i].remarks,tempTrains[i].isNext);
            }

            dtTrains.Rows.Add("yo", null, null, null, null, null, null, null, null, null, null); // last row dont matter just fill with null values
        }
        else // no gps
        {
            for (var i = 0; i < tempTrains.Count; i++)
            {
                dtTrains.Rows.Add(tempTrains[i].desStation, tempTrains[i].originStation, tempTrains[i].trainNumber,
                    tempTrains[i].arrivalTime, tempTrains[i].depTime, tempTrains[i].stopOverNumber,
                    tempTrains[i].arrivalPlatform, tempTrains[i].layover, tempTrains[i].totalTimeToTravel, tempTrains[i].remarks, tempTrains[i].isNext);
            }
        }

        return dtTrains.AsDataView();
    }

    public async Task<string> TrainTimeLookUp(TrainTimeTableRequest request, string serverName)
    {
        var apiUrl = await GetAPIUrl(serverName);
        DateTime now = DateTime.Now;
        string toSign;

        bool strictSSL = true;

        if (serverName == "MONS" || serverName == "UBUNTU")
        {
            strictSSL = false;
        }

        if (string.IsNullOrEmpty(request.timestamp))
        {
            // Format DateTime to 'MMddyyyyHH:mm:ss' with leading zeros preserved
            string time = now.ToString("MMddyyyyHH:mm:ss");
            toSign = Helpers.HmacService.ToSign(Helpers.Constants.GetDevID(), Helpers.Constants.GetAccessCode(), time);
            _capturedTimestamp = time;
            request.timestamp = time;
            _capturedSignature = Helpers.HmacService.ToBase64String(Helpers.HmacService.CreateSignature(toSign, Helpers.Constants.GetAccessCode()));
            request.signature = _capturedSignature;
            if (request.desStation == "Union Sta")
                request.desStation = "Union";
            else if (request.desStation == "MARYAL")
                request.desStation = "Maryal";
            else if (request.desStation == "BELOYL")
                request.desStation = "Beloyland";

        }

        string query = $"/TrainTimeTable/bus/GetListOfTrainsV3";

        _lastAPIUrl = $"{apiUrl}{query}";

        var requestObj = new
        {
            thisLocation = request.thisLocation,
            devID = request.devID,
            timestamp = request.timestamp,
            signature = _capturedSignature,
            accessCode = 55555,
            gpsLatitude = request.gpsLatitude,
            gpsLongitude = request.gpsLongitude,
            isgoTransit = request.isgoTransit,
            originStation = request.originStation,
            desStation = request.desStation,
            listOfTrains = new List<Train>(),
            gpsEnabled = request.gpsEnabled,
            walkingTimeToStation = new List<int>(),
            distanceToStation = new List<double>(),
            gotransitToken = request.gotransitToken,
            gpsTime = request.gpsTime,
            lastCallToApi = request.lastCallToApi,
            gpsCityLabel = request.gpsCityLabel
        };

        try
        {
            Helpers.StatusLogger.getInstance().LogAppend($"\n▶️ REQUEST: {_lastAPIUrl}", ref _debugLogRequestsAndResponses);
            var requestLog = $"Request to {_lastAPIUrl} | Request Object: {JsonSerializer.Serialize(requestObj)}";
            Helpers.StatusLogger.getInstance().LogAppend($"    BODY: {JsonSerializer.Serialize(requestObj)}", ref _debugLogRequestsAndResponses);
            Helpers.Logger.Log(requestLog);

            var json = JsonSerializer.Serialize(requestObj);
            var client = Helpers.RestEaseApiClient.CreateClient(!strictSSL);
#if DEBUG
    client = Helpers.RestEaseApiClient.CreateClient(true);
#endif

            var content = new StringContent(json, Encoding.UTF8, "application/json");

            if (!strictSSL)
            {
                // Create a client that allows SSL bypass
                client = Helpers.RestEaseApiClient.CreateClient();
            }

            var responseStr = await client.PostAsync(apiUrl + query, content);


            client.Dispose();

            _responseContent = responseStr;
            Helpers.StatusLogger.getInstance().LogAppend($"\n◀️ RESPONSE: {_responseContent};", ref _debugLogRequestsAndResponses);
            Helpers.StatusLogger.getInstance().LogAppend($"    BODY: {_responseContent}", ref _debugLogRequestsAndResponses);
            Helpers.Logger.Log($"Response to {_lastAPIUrl} | Response Object: " + _responseContent);
            var response = JsonSerializer.Deserialize<TrainTimeResponse>(_responseContent);

            if (response.message == "")
            {
                response.message = "Successfully Fetched!";
            }
            _statusColor = Colors.DarkGreen;

#if DEBUG
            Console.WriteLine($"DEBUG: listOfTrains.Count: {response.listOfTrains.Count}");
#endif
            trains.Clear();
            foreach (Train t in response.listOfTrains)
            {
#if DEBUG
                Console.WriteLine($"DEBUG: Train {t.trainNumber} from {t.originStation} to {t.desStation}, isNext: {t.isNext}");
#endif
                trains.Add(new Train
                {
                    originStation = t.originStation,
                    desStation = t.desStation,
                    trainNumber = t.trainNumber,
                    arrivalTime = t.arrivalTime,
                    depTime = t.depTime,
                    stopOverNumber = t.stopOverNumber,
                    arrivalPlatform = t.arrivalPlatform,
                    layover = Convert.ToInt32(t.layover),
                    totalTimeToTravel = t.totalTimeToTravel,
                    remarks = t.remarks,
                    isNext = t.isNext
                });
            }
            return "";
        }
        catch (Exception ex)
        {
            _statusColor = Colors.DarkRed;
            return "Error:" + ex.ToString().Substring(0, Math.Min(70, ex.ToString().Length)) + "....., Net?" + connectivity.NetworkAccess.ToString();
        }
    }
}
