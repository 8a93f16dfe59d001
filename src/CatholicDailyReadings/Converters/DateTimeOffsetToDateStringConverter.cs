/*
 * Shows a DateTimeOffset binding value as a long date in local time. Any other value, null
 * included, becomes an empty string.
 */
using System.Globalization;

namespace CatholicDailyReadings.Converters;

public class DateTimeOffsetToDateStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is DateTimeOffset localEndDate)
        {
            // Day and month names follow the current culture, not the culture argument. The day is
            // zero-padded, so 4 shows as "04".
            return localEndDate.ToLocalTime().ToString("dddd, MMMM dd, yyyy");
        }

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
