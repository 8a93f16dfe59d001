/*
 * Routes Microsoft.Extensions.Logging calls to App Center Analytics by turning each logged state
 * into an analytics event.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Helpers;

public class AppCenterLogger : ILogger
{
    public IDisposable BeginScope<TState>(TState state)
    {
        throw new NotImplementedException();
    }

    public bool IsEnabled(LogLevel logLevel)
    {
        throw new NotImplementedException();
    }

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        // The state's ToString text becomes the event name; level, event id, exception and
        // formatter are not used here.
        Analytics.TrackEvent(state?.ToString());
    }
}
