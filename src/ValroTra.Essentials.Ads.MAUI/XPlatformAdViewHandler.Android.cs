/*
 * Android handler backing the view with a Google Mobile Ads AdView; each AdUnitId mapping loads an
 * ad, and disconnecting destroys the native view.
 */
using Android.Content;
using Android.Gms.Ads;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;


namespace ValroTra.Essentials.Ads.MAUI;

public class XPlatformAdViewHandler : ViewHandler<IXPlatformAdView, AdView>
{
	public XPlatformAdViewHandler() : base(Mapper)
	{

	}

	public static PropertyMapper<IXPlatformAdView, XPlatformAdViewHandler> Mapper = new PropertyMapper<IXPlatformAdView, XPlatformAdViewHandler>(ViewMapper)
	{
		[nameof(XPlatformAdView.AdUnitId)] = MapAdUnitId
	};

	private static void MapAdUnitId(XPlatformAdViewHandler handler, IXPlatformAdView adView)
	{
		// Unit id and banner size are copied only while the native id is still null; later
		// mappings just request another ad.
		if (handler.PlatformView.AdUnitId is null)
		{
			handler.PlatformView.AdUnitId = adView.AdUnitId;
			handler.PlatformView.AdSize = AdSize.Banner;
		}
		AdRequest adRequest = new AdRequest.Builder().Build();
		handler.PlatformView.LoadAd(adRequest);
	}

	protected override AdView CreatePlatformView()
	{
		return new AdView(Context!);
	}

	protected override void DisconnectHandler(AdView platformView)
	{
		// Native ad resources are released before the base disconnect runs.
		platformView.Destroy();
		base.DisconnectHandler(platformView);
	}

}
