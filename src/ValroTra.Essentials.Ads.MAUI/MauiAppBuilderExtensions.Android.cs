/*
 * Registers XPlatformAdViewHandler as the handler for XPlatformAdView and returns the same builder
 * for chaining.
 */
using Microsoft.Maui.Hosting;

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
