/*
 * One-way binding converter: a DateTimeOffset becomes its local-time value in the short time
 * pattern; any other value, null included, becomes an empty string.
 */
using System.Globalization;

namespace CatholicDailyReadings.Converters;

public class DateTimeOffsetToTimeStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is DateTimeOffset localTime)
        {
            // The format uses the current thread culture, not the culture argument.
            return localTime.ToLocalTime().ToString("t");
        }

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
