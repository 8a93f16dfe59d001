/*
 * Android control for a banner ad that keeps AdUnitId in a bindable property, so bindings and the
 * handler's mapper see changes.
 */
using Android.Content;
using Android.Gms.Ads;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace ValroTra.Essentials.Ads.MAUI;
public class XPlatformAdView : View, IXPlatformAdView, IView
{
	public string AdUnitId
	{
		get { return (string)GetValue(AdUnitIdProperty); }
		set { SetValue(AdUnitIdProperty, value); }
	}

	/// <summary>
	/// Registered with IXPlatformAdView as declaring type and an empty-string default.
	/// </summary>
	public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(IXPlatformAdView), string.Empty);
}
