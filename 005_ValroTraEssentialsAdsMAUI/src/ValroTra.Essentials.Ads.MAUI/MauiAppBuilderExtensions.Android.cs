using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;

namespace ValroTra.Essentials.Ads.MAUI;
public static class MauiAppBuilderExtensions
{
	public static MauiAppBuilder AddXPlatformAdViewHandler(this MauiAppBuilder builder)
	{
		builder.ConfigureMauiHandlers(handlers =>
		{
			handlers.AddHandler(typeof(XPlatformAdView), typeof(XPlatformAdViewHandler));
		});

		return builder;
	}
}
