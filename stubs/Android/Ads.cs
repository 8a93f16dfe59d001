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

        public string? AdUnitId { get; set; }

        public AdSize? AdSize { get; set; }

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
