/*
 * A value converter that inverts a boolean in both directions, so a binding can show the opposite
 * of a flag and write the opposite back.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CatholicDailyReadings.Converters
{
    public class NegateBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or one that is not a bool, makes this unboxing cast throw.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
