// Stand-in for the Plugin.Firebase analytics package (not served here): an event is printed, not sent.
namespace Plugin.Firebase.Analytics
{
    public interface IFirebaseAnalytics
    {
        void LogEvent(string eventName, IDictionary<string, object>? parameters = null);
    }

    public static class CrossFirebaseAnalytics
    {
        public static IFirebaseAnalytics Current { get; } = new ConsoleAnalytics();

        private sealed class ConsoleAnalytics : IFirebaseAnalytics
        {
            public void LogEvent(string eventName, IDictionary<string, object>? parameters = null)
            {
                var values = parameters == null ? string.Empty : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
                Console.WriteLine("ANALYTICS " + eventName + values);
            }
        }
    }
}
