/*
 * A MAUI view that holds the ad unit id and the application id as bindable properties, so that
 * XAML can set or bind them. The class has no drawing or ad-loading logic of its own.
 */
using Microsoft.Maui.Controls;

namespace CatholicDailyReadings.Abstractions
{
    /// <summary>
    /// https://platform.uno/blog/using-ads-in-xamarinforms-app/
    /// </summary>
    public class XPlatformAdView : View
    {
        /// <summary>
        /// Both properties default to an empty string and bind two-way by default, so a bound
        /// target can write changes back to its source.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty =
             BindableProperty.Create(
                 nameof(AdUnitId),
                 typeof(string),
                 typeof(XPlatformAdView),
                 defaultValue: string.Empty,
                 defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ApplicationIdProperty =
             BindableProperty.Create(
                 nameof(ApplicationId),
                 typeof(string),
                 typeof(XPlatformAdView),
                 defaultValue: string.Empty,
                 defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The wrappers go through the bindable property store, so bindings and property-changed
        /// notification see every assignment.
        /// </summary>
        public string AdUnitId
        {
            get => (string)GetValue(AdUnitIdProperty);
            set => SetValue(AdUnitIdProperty, value);
        }

        public string ApplicationId
        {
            get => (string)GetValue(ApplicationIdProperty);
            set => SetValue(ApplicationIdProperty, value);
        }
    }
}
