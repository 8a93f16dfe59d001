// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes (not served here): each event prints one line and is recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static List<string> Records { get; } = new List<string>();

        /// <summary>
        /// The app secret is ignored here, while the real Start configures the SDK with it.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) =>
            Record("[appcenter] start " + string.Join(", ", services.Select(s => s.Name)));

        internal static void Record(string line)
        {
            lock (Records) Records.Add(line);
            Console.WriteLine(line);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string? name) => AppCenter.Record("[analytics] " + name);
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
