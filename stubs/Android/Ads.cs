// Stand-in for the AdMob SDK (Android.Gms.Ads, not served here): loading an ad prints one line and records it; no ad is shown.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdView
    {
        public static List<string> Records { get; } = new List<string>();

        public AdView(Context context)
        {
        }

        string? _adUnitId;
        AdSize? _adSize;

        // As in the SDK, the ad unit and the ad size can each be set only once.
        public string? AdUnitId
        {
            get => _adUnitId;
            set => _adUnitId = _adUnitId is null ? value : throw new InvalidOperationException("The ad unit ID can only be set once on AdView.");
        }

        public AdSize? AdSize
        {
            get => _adSize;
            set => _adSize = _adSize is null ? value : throw new InvalidOperationException("The ad size can only be set once on AdView.");
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// The SDK throws when the ad size or unit ID is unset; this stub never checks.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            var line = $"[ad] {AdSize} {AdUnitId}";
            lock (Records) Records.Add(line);
            Console.WriteLine(line);
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("banner");

        readonly string _name;

        AdSize(string name) => _name = name;

        public override string ToString() => _name;
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }
}
