/*
 * Date utilities for the reading sources. It gives a window of 183 days on either side of today,
 * truncated to midnight, and the MMddyy key used in text reading links. It also parses dates out
 * of audio and reflection titles. The parsers return DateTime.MinValue instead of throwing when a
 * title holds no readable date.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CatholicDailyReadings.Library.Helpers
{
    public class ReadingDateHelper
    {
        const int READING_DATE_OFFSET_DAYS = 183;
        const string AUDIO_READINGS_DATE_FORMAT_1 = "MMMM d, yyyy";         //  January 1, 2018
        const string AUDIO_READINGS_DATE_FORMAT_2 = "MMM d, yyyy";          //  Jan 1, 2018

        const string REFLECTIONS_DATE_FORMAT = "yyyy MM dd";                //  2018 01 01

        public static DateTime GetMinReadingDate()
        {
            // The offset is taken from the current local time and the result is rebuilt at
            // midnight, which drops the time of day so both bounds are whole dates.
            var minReadingDate = DateTime.Now.Subtract(new TimeSpan(READING_DATE_OFFSET_DAYS, 0, 0, 0));
            return new DateTime(minReadingDate.Year, minReadingDate.Month, minReadingDate.Day, 0, 0, 0);
        }

        public static DateTime GetMaxReadingDate()
        {
            var maxReadingDate = DateTime.Now.Add(new TimeSpan(READING_DATE_OFFSET_DAYS, 0, 0, 0));
            return new DateTime(maxReadingDate.Year, maxReadingDate.Month, maxReadingDate.Day, 0, 0, 0);
        }

        public static string GetTextReadingDateString(DateTime date)
        {
            var month = date.Month.ToString("00");
            var day = date.Day.ToString("00");
            // Removing the first two characters of the year keeps the last two, so 5 January 2018
            // gives "010518".
            var year = date.Year.ToString().Remove(0, 2);
            var textReadingDateString = $"{month}{day}{year}";
            return textReadingDateString;
        }

        /// <summary>
        /// Invariant culture keeps month-name parsing in English whatever the device culture is.
        /// </summary>
        static readonly CultureInfo _provider = CultureInfo.InvariantCulture;

        public static DateTime GetAudioReadingDateFromTitle(string title)
        {
            // The pattern finds letters, a separator, digits, a comma, a separator and digits,
            // such as "January 5, 2018". The full month-name format is tried first, then the
            // abbreviated form such as "Jan 5, 2018".
            var regex = new Regex("(?!,\\W)[a-zA-z]*\\W\\d*,\\W\\d*");
            var dateParseMatch = regex.Match(title).Value;
            var result = DateTime.TryParseExact(
                dateParseMatch,
                AUDIO_READINGS_DATE_FORMAT_1, _provider,
                DateTimeStyles.AllowWhiteSpaces,
                out DateTime date);
            if (result)
                return date; 
            
            result = DateTime.TryParseExact(
                dateParseMatch,
                AUDIO_READINGS_DATE_FORMAT_2, _provider,
                DateTimeStyles.AllowWhiteSpaces,
                out date);
            return result ? date : DateTime.MinValue;
        }

        public static DateTime GetReflectionDateFromTitle(string title)
        {
            //  input yyyy MM dd
            var regex = new Regex("\\d*\\W\\d*\\W\\d*");
            // The first run of three digit groups split by single non-word characters, such as
            // "2018 01 05", is taken. If nothing matches, parsing fails and MinValue is returned.
            var dateParseMatch = regex.Match(title).Value;

            var result = DateTime.TryParseExact(
                    dateParseMatch,
                    REFLECTIONS_DATE_FORMAT, _provider,
                    DateTimeStyles.AllowWhiteSpaces,
                    out DateTime date);

            return result ? date : DateTime.MinValue;
        }
    }
}
