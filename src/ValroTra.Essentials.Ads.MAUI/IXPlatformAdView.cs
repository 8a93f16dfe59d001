/*
 * MAUI view contract adding one read-only ad unit identifier.
 */
using Microsoft.Maui;

namespace ValroTra.Essentials.Ads.MAUI;

public interface IXPlatformAdView : IView
{
	string AdUnitId { get; }
}
