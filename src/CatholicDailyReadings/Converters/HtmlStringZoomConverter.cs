/*
 * Binding converter that puts a viewport meta tag before an HTML string. The tag sets device width
 * and fixes the scale at 1, which stops zooming in a web view. Any value that is not a string
 * gives an empty string.
 */
using System.Globalization;

namespace CatholicDailyReadings.Converters;

public class HtmlStringZoomConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string html)
        {
            return "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1' />" + html;
        }

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
