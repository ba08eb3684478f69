/*
 * Builds the Swiss departure and arrival boards for the selected station and shows them in the
 * page's two train lists. The start moment comes from the chosen date, the hour slider and the
 * current Swiss time. The code then calls the configured stationboard service twice with the same
 * station and datetime, first for departures and then for arrivals. Each JSON reply is turned into
 * up to 26 rows, which are bound to lvTrainViewDepart and lvTrainViewArrive. The method reads
 * fromStn, _configuration and _germancookies, replaces the depinfo, arrinfo and startTime fields,
 * and returns false on any exception or true after calling displayDayThought.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;

using static traintracker.swissstructures;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Timers;
using System.Xml.XPath;
using Newtonsoft.Json;
using RestEase;
using System.Web;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace traintracker;

public partial class MainPage : ContentPage
{
private async Task<bool> dispSwissDepArr()
    {
        await Task.Delay(100);
        depinfo = new List<departures>();
        arrinfo = new List<arrivals>();
        // Only the date part of dtFromDate is used here, formatted as "yyyy-MM-dd"; the time is
        // appended further down.
        string schdate = dtFromDate.Date.Value.Year.ToString("0000") + "-" + dtFromDate.Date.Value.Month.ToString("00") + "-" + dtFromDate.Date.Value.Day.ToString("00");
        string stationQuery = string.Empty;
        startTime = new time();

        // A slider at zero or below means midnight, so the later-of comparison below leaves the
        // board starting at the current Swiss time.
        if (radSlider.Value <= 0)
        {
            startTime.hh = "00";
            startTime.mm = "00";
        }
        else
        {
            startTime.hh = radSlider.Value.ToString("00");
            startTime.mm = "00";
        }

        int displayHour = Convert.ToInt32(startTime.hh);
        int displayMin = Convert.ToInt32(startTime.mm);
        DateTime boardStart = Convert.ToDateTime(globals.getCountryTime("Switzerland"));
        // sliderTime takes the device's current date, not dtFromDate, so only its hour competes
        // with the current Swiss time; for example, slider 14 against Swiss 09:30 gives 14:00,
        // while slider 8 gives 09:30.
        DateTime sliderTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, displayHour, displayMin, 0);
        boardStart = boardStart.CompareTo(sliderTime) > 0 ? boardStart : sliderTime;
        // The start time put into schdate is the later of the current Swiss time and the slider's
        // hour, as "HH" and "mm".
        startTime.hh = boardStart.Hour.ToString("00");
        startTime.mm = boardStart.Minute.ToString("00");
        // schdate ends up as "yyyy-MM-dd HH:mm", the board's start sent as datetime.
        schdate += " " + startTime.hh + ":" + startTime.mm;
        int idx;
        // Both branches need fromStn: when it is null or empty the station query stays empty.
        if (String.IsNullOrEmpty(fromStn))
        {
            stationQuery = (string.IsNullOrEmpty(fromStn)) ? string.Empty : fromStn;
        }
        else
        {
            // fromStn must contain a hyphen, because only the text before the last hyphen is sent
            // as the station; for example, "A-B-C" becomes "A-B".
            idx = fromStn.LastIndexOf("-");
            stationQuery = fromStn.Substring(0, idx);
        }
        swissstructures.DepArrRootObject tInformationResult = new swissstructures.DepArrRootObject();
        // The base address comes from the "Swiss:url" setting, with the built-in default used when
        // the setting or the configuration object is absent.
        string url = (_configuration?["Swiss:url"] ?? "http://transport.opendata.ch") + "/v1/stationboard?station=";
        try
        {
            // Uri.EscapeDataString encodes the space and colon in "yyyy-MM-dd HH:mm", so the
            // datetime survives as a single query value.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + stationQuery + "&limit=60&lang=en&arrdep=dep&datetime=" + Uri.EscapeDataString(schdate));
            request.Method = "GET";
            request.CookieContainer = _germancookies;
            // GetResponse blocks until the reply arrives, and an error status throws a
            // WebException that the catch below turns into false.
            HttpWebResponse resp = (HttpWebResponse)request.GetResponse();
            using (var reader = new StreamReader(resp.GetResponseStream()))
            {
                var json = reader.ReadToEnd();
                var settings = new JsonSerializerSettings
                {
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    DateTimeZoneHandling = DateTimeZoneHandling.Local,
                    DateParseHandling = DateParseHandling.DateTimeOffset
                };
                tInformationResult = JsonConvert.DeserializeObject<swissstructures.DepArrRootObject>(json, settings);

            }

            depinfo = new List<departures>();
            // A null reply or a missing stationboard leaves entries null, so the departure list is
            // bound empty.
            var entries = (tInformationResult != null && tInformationResult.stationboard != null) ? new List<swissstructures.Stationboard>(tInformationResult.stationboard) : null;
            int cntr = 0;
            if (entries != null)
            {
                for (int i = 0; i < entries.Count; i++)
                {
                    departures deps = new departures();
                    // Entries without a departure time or a platform are skipped and do not count
                    // toward the 26-row limit.
                    if (entries[i] != null && entries[i].stop?.departure != null)
                    {
                        if (!string.IsNullOrEmpty(entries[i]?.stop?.platform))
                        {
                            deps.desStation = entries[i].to;
                            deps.depPlatform = entries[i]?.stop?.platform;
                            deps.trainNumber = entries[i].name;

                            // The as DateTime? cast yields null unless the prognosis value is a
                            // boxed DateTime, so the layover is set only when both prognosis times
                            // are present.
                            var arrivalTime = entries[i].stop?.prognosis?.arrival as DateTime?;
                            var departureTime = entries[i].stop?.prognosis?.departure;
                            if (arrivalTime != null && departureTime != null)
                            {
                                // The layover is the prognosis departure minus the prognosis
                                // arrival, as hours and minutes; for example, 10:02 to 10:05 gives
                                // "00:03". Whole days in the span are not shown.
                                TimeSpan difference = departureTime.Value.Subtract((DateTime)arrivalTime);
                                deps.layover = difference.Hours.ToString("00") + ":" + difference.Minutes.ToString("00");
                            }
                            var deptime = entries[i]?.stop?.departure ?? currentTime;
                            // The time is converted to Central Europe Standard Time, so the hour
                            // shown is Swiss local time whatever the device's zone is. If that
                            // zone ID is not found, the exception goes to the general catch and
                            // the method returns false.
                            deptime = TimeZoneInfo.ConvertTime(deptime, TimeZoneInfo.FindSystemTimeZoneById("Central Europe Standard Time"));
                            deps.depTime = deptime.Hour.ToString("00") + ":" + deptime.Minute.ToString("00");

                            depinfo.Add(deps);
                            cntr++;
                            // Because the counter is tested after the increment, the departure
                            // loop stops once 26 rows have been added.
                            if (cntr > 25)
                                break;

                        }
                    }
                }
            }
            // Clearing ItemsSource first makes the list reload, even when the new list is assigned
            // in its place.
            lvTrainViewDepart.ItemsSource = null;
            lvTrainViewDepart.ItemsSource = depinfo;


            url = (_configuration?["Swiss:url"] ?? "http://transport.opendata.ch") + "/v1/stationboard?station=";
            // The arrival query repeats the station and datetime of the departure query, so both
            // boards cover the same window.
            request = (HttpWebRequest)WebRequest.Create(url + stationQuery + "&limit=60&lang=en&type=arrival&datetime=" + Uri.EscapeDataString(schdate));
            request.Method = "GET";
            request.CookieContainer = _germancookies;
            resp = (HttpWebResponse)request.GetResponse();
            tInformationResult = new swissstructures.DepArrRootObject();
            using (var reader = new StreamReader(resp.GetResponseStream()))
            {
                var json = reader.ReadToEnd();
                var settings = new JsonSerializerSettings
                {
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    DateTimeZoneHandling = DateTimeZoneHandling.Local,
                    DateParseHandling = DateParseHandling.DateTimeOffset
                };
                tInformationResult = JsonConvert.DeserializeObject<swissstructures.DepArrRootObject>(json, settings);
            };

            entries = (tInformationResult != null && tInformationResult.stationboard != null) ? new List<swissstructures.Stationboard>(tInformationResult.stationboard) : null;
            cntr = 0;
            if (entries != null)
            {
                for (int i = 0; i < entries.Count; i++)
                {

                    // The arrival board is filtered on stop.arrival, and its value is shown as the
                    // arrival time.
                    if (entries[i]?.stop?.arrival == null)
                        continue;
                    if (!string.IsNullOrEmpty(entries[i]?.stop?.platform))
                    {
                        arrivals arrs = new arrivals();

                        arrs.desStation = entries[i].to;
                        // The origin column takes the stop location's name and falls back to an
                        // empty string when that name is missing.
                        arrs.originStation = (entries[i]?.stop?.location?.name == null) ? String.Empty : (string)entries[i]?.stop?.location?.name;
                        arrs.arrivalPlatform = entries[i]?.stop?.platform;
                        if (entries[i]?.stop?.arrival != null)
                        {
                            var arrtime = entries[i]?.stop?.arrival ?? currentTime;
                            arrtime = TimeZoneInfo.ConvertTime(arrtime, TimeZoneInfo.FindSystemTimeZoneById("Central Europe Standard Time"));
                            arrs.arrivalTime = arrtime.Hour.ToString("00") + ":" + arrtime.Minute.ToString("00");
                        }
                        else
                        {
                            var arrtime = (DateTime?)(entries[i]?.stop?.arrival != null ? Convert.ToDateTime(entries[i]?.stop?.arrival) : null);
                            arrs.arrivalTime = (arrtime != null) ? arrtime.Value.Hour.ToString("00") + ":" + arrtime.Value.Minute.ToString("00") : string.Empty;
                        }
                        // The layover is computed in the same way as for departures, from the
                        // prognosis arrival and departure, and is set only when both times are
                        // present.
                        var arrivalTime = entries[i].stop?.prognosis?.arrival as DateTime?;
                        var departureTime = entries[i].stop?.prognosis?.departure as DateTime?;
                        if (arrivalTime != null && departureTime != null)
                        {
                            TimeSpan difference = departureTime.Value.Subtract((DateTime)arrivalTime);
                            arrs.layover = difference.Hours.ToString("00") + ":" + difference.Minutes.ToString("00");
                        }
                        arrs.trainNumber = entries[i]?.name;
                        arrinfo.Add(arrs);
                        // As for departures, the loop stops after the 26th arrival has been added.
                        cntr++;
                        if (cntr > 25)
                            break;

                    }
                }
            }

            lvTrainViewArrive.ItemsSource = null;
            lvTrainViewArrive.ItemsSource = arrinfo;
            // Only the second response is closed here, once both boards are bound.
            resp.Close();
            resp.Dispose();
        }
        catch (WebException e)
        {
            // Protocol errors and other web errors, such as a timeout or a failed name lookup,
            // return false.
            if (e.Status == WebExceptionStatus.ProtocolError)
            {
                return false;

            }
            return false;
        }
        catch
        {
            return false;
        }
        // displayDayThought runs only after both boards are bound; every failure path returns
        // before it.
        displayDayThought();
        return true;

    }
}
