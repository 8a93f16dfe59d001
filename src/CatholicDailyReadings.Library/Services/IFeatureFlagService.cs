/*
 * Contract for six boolean feature switches, an asynchronous method to reload them, and an event
 * telling listeners the switches were updated.
 */
using System;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Services
{
    public interface IFeatureFlagService
    {
        bool TextReadingsFlag { get; }
        bool ReflectionsFlag { get; }
        bool AudioReadingsFlag { get; }
        bool PrayersFlag { get; }
        bool OnlineMassFlag { get; }
        bool BibleFlag { get; }

        Task RefreshFeaturesAsync();

        event EventHandler FeatureFlagsUpdated;
    }
}
