/*
 * Caches the on/off state of six app features read through Microsoft.FeatureManagement. Callers
 * run RefreshFeaturesAsync, which sets the six properties and then raises FeatureFlagsUpdated so
 * listeners can reread them. Until the first refresh, every flag is false.
 */
using CatholicDailyReadings.Library.Services;
using Microsoft.FeatureManagement;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Services;

public class FeatureFlagService : IFeatureFlagService
{
    private readonly IFeatureManager _featureManager;

    /// <summary>
    /// These keys must match the feature names defined in the feature management configuration.
    /// </summary>
    private const string TextReadingsKey = "CDR_TextReadings";
    private const string ReflectionsKey = "CDR_Reflections";
    private const string AudioReadingsKey = "CDR_AudioReadings";
    private const string PrayersKey = "CDR_Prayers";
    private const string OnlineMassKey = "CDR_OnlineMass";
    private const string BibleKey = "CDR_Bible";

    public bool TextReadingsFlag { get; private set; }
    public bool ReflectionsFlag { get; private set; }
    public bool AudioReadingsFlag { get; private set; }
    public bool PrayersFlag { get; private set; }
    public bool OnlineMassFlag { get; private set; }
    public bool BibleFlag { get; private set; }

    public FeatureFlagService(IFeatureManager featureManager)
    {
        _featureManager = featureManager;
    }

    public async Task RefreshFeaturesAsync()
    {
        // Flags are read one after another. If a read throws, the flags already read keep their
        // new values, the rest keep their old ones, and the event is not raised.
        TextReadingsFlag = await _featureManager.IsEnabledAsync(TextReadingsKey);
        ReflectionsFlag = await _featureManager.IsEnabledAsync(ReflectionsKey);
        AudioReadingsFlag = await _featureManager.IsEnabledAsync(AudioReadingsKey);
        PrayersFlag = await _featureManager.IsEnabledAsync(PrayersKey);
        OnlineMassFlag = await _featureManager.IsEnabledAsync(OnlineMassKey);
        BibleFlag = await _featureManager.IsEnabledAsync(BibleKey);

        FeatureFlagsUpdated?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler FeatureFlagsUpdated;
}
