/*
 * Holds shared values and helpers: a search radius in kilometres for each city, walking speed and
 * travel interval, platform-dependent credentials and timestamp formats, and a reversible
 * character-shift encoding marked by a "Trap " prefix. It also holds a nested table mapping a city
 * to operator codes, and each operator code to a base code and a list of stop letters. The
 * platform-dependent helpers compare the string form of DeviceInfo.Current.Platform.
 * EncodeSimpleEncryption and DecodeSimpleEncryption apply and remove the same position-based
 * offsets.
 */
using System;
using System.Collections.Generic;

namespace traintracker.Resources.Values;
public static class Constants
{
    /// <summary>
    /// Returns the radius by an exact, case-sensitive match on the city name. Null is treated like
    /// Toronto (4), and any unrecognised name, including other casing such as "toronto", gets 4.9.
    /// </summary>
    public static double GetDistanceToTrainRange(string city)
    {
        if (city == "Toronto" || city == null)
        {
            return 4; // 4 km
        }
        else if (city == "Vancouver")
        {
            return 2.66; // 2.66 km
        }
        else if (city == "Calgary")
        {
            return 5; // 5 km
        }
        else if (city == "Edmonton")
        {
            return 4.9; // 4.9 km
        }
        else if (city == "Montreal")
        {
            return 3.33;
        }
        else
        { // Others
            return 4.9;
        }
    }
    public static int WalkingSpeed = 1500; // 1500 meter per 10 minutes which is approximately 5.4km per hour
    public static int travelIntervalTime = 1; // minutes

    /// <summary>
    /// Only "iOS" gets its own value; every other platform, Android included, gets the Android
    /// value.
    /// </summary>
    public static string GetDevID()
    {
        string currentPlatform = DeviceInfo.Current.Platform.ToString();
        string devID;
        if (currentPlatform == "Android")
        {
            devID = "YOUR_ANDROID_DEV_ID";// Android Devid
        }
        else if (currentPlatform == "iOS")
        {
            devID = "YOUR_IOS_DEV_ID";// iOS Devid
        }
        else
        {
            devID = "YOUR_ANDROID_DEV_ID"; // Android Devid
        }
        return devID;
    }
    public static string GetAccessCode()
    {
        return "YOUR_ACCESS_CODE";
    }
    /// <summary>
    /// Android separates date and time with a space, while iOS uses a literal 'T'; HH gives a
    /// 24-hour clock. Any other platform gets null, so callers must handle that.
    /// </summary>
    public static string GetDateAndTime(DateTime dt, string prefs)
    {
        string currentPlatform = DeviceInfo.Current.Platform.ToString();
        if (currentPlatform == "Android")
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        else if (currentPlatform == "iOS")
            return dt.ToString("yyyy-MM-ddTHH:mm:ss");
        else
            return null;
    }
    /// <summary>
    /// Shifts each character up by an offset chosen from its 1-based position: multiples of 3 get
    /// +44, other multiples of 5 get +23, and the rest get +11. The %3 test runs first, so position
    /// 15 gets +44. Example: "abc" becomes 'l', 'm' and (char)143, returned with the "Trap "
    /// prefix.
    /// </summary>
    public static string EncodeSimpleEncryption(string result)
    {
        if (result == null || result == "")
            return "";
        // The prefix marks text that is already encoded, so passing such a value back in returns
        // it unchanged instead of shifting it a second time.
        if (result.StartsWith("Trap ")) // text already encrypted
        {
            return result; // we do not encrypt here
        }
        string output = "";
        for (int i = 0; i < result.Length; i++)
        {
            char c = result[i];
            if ((i + 1) % 3 == 0)
                c = (char)(result[i] + 44);
            else if ((i + 1) % 5 == 0)
                c = (char)(result[i] + 23);
            else
                c = (char)(result[i] + 11);
            output = output + c;
        }
        return "Trap " + output;
    }
    /// <summary>
    /// Input that is null, empty or lacks the "Trap " prefix gives ""; otherwise the payload is
    /// shifted back down, position by position.
    /// </summary>
    public static string DecodeSimpleEncryption(string encrypted)
    {
        if (encrypted == null || encrypted == "" || !encrypted.StartsWith("Trap "))
            return "";
        // Only parts[1] is decoded: the text between the prefix's space and the next space, if
        // there is one.
        string[] parts = encrypted.Split(' ');
        if (parts.Length < 2)
            return "";

        string payload = parts[1];
        string output = "";

        // Indices restart at 0 on the payload. This lines up with the encoder's indices because
        // the encoder adds the prefix only after shifting.
        for (int i = 0; i < payload.Length; i++)
        {
            char c = payload[i];

            // reverse the offsets in the same order they were applied when encoding
            if ((i + 1) % 3 == 0)
                c = (char)(payload[i] - 44);
            else if ((i + 1) % 5 == 0)
                c = (char)(payload[i] - 23);
            else
                c = (char)(payload[i] - 11);

            output += c;
        }
        return output;
    }

    // Combination of base + sub-stops (first letter of each station name per operator)
    public static readonly Dictionary<string, Dictionary<string, Tuple<string, List<string>>>> MultiStopCodes = new Dictionary<string, Dictionary<string, Tuple<string, List<string>>>>
        {
            {
                "Toronto", new Dictionary<string, Tuple<string, List<string>>>
                {
                    { "EX", new Tuple<string, List<string>>("01", new List<string> { "B", "A", "C", "A", "B", "B", "M", "P" }) },
                    { "GO", new Tuple<string, List<string>>("01", new List<string> { "K", "O", "L", "C", "O", "B", "B", "E", "M", "O", "O", "D", "M", "O", "R", "O", "P", "R", "O", "R", "O", "OC", "OH", "OU", "OU", "OA", "O" }) },
                    { "UP", new Tuple<string, List<string>>("01", new List<string> { "B", "B", "BP", "B", "B", "C", "C", "D", "J", "J", "L", "LK", "L", "L", "M", "M", "M", "M", "ML", "M", "M", "ML", "MM", "NA", "O", "O", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "P", "R", "S", "SSP", "S", "S", "T", "T", "V", "V", "V", "W", "Y" }) }
                }
            },
            {
                "Montreal", new Dictionary<string, Tuple<string, List<string>>>
                {
                    { "EX", new Tuple<string, List<string>>("03", new List<string> { "D", "MD", "C", "G", "H", "M", "N", "N" }) },
                    { "RM", new Tuple<string, List<string>>("03", new List<string> { "A", "B", "L", "Ma", "R", "S", "T", "V" }) }
                }
            },
            {
                "Vancouver", new Dictionary<string, Tuple<string, List<string>>>
                {
                    { "WC", new Tuple<string, List<string>>("06", new List<string> { "V" }) },
                    { "WE", new Tuple<string, List<string>>("06", new List<string> { "V", "W" }) }
                }
            },
            {
                "Calgary", new Dictionary<string, Tuple<string, List<string>>>
                {
                    { "BE", new Tuple<string, List<string>>("02", new List<string> { "B" }) },
                    { "ON", new Tuple<string, List<string>>("02", new List<string> { "C", "D", "H" }) },
                    { "QU", new Tuple<string, List<string>>("02", new List<string> { "E" }) }
                }
            },
            {
                "Edmonton", new Dictionary<string, Tuple<string, List<string>>>
                {
                    { "EC", new Tuple<string, List<string>>("02", new List<string> { "B", "N" }) },
                    { "WC", new Tuple<string, List<string>>("02", new List<string> { "A", "D", "T", "T", "S" }) },
                    { "WE", new Tuple<string, List<string>>("02", new List<string> { "A", "T", "T", "S" }) }
                }
            }
        };
}
