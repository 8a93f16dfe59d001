/*
 * Turns reading HTML into readable plain text. The library converter strips the markup, then
 * regexes put back spaces lost after punctuation and closing quotes. Null input gives an empty
 * string.
 */
using ValroTra.Essentials.Utilities;
using System.Text.RegularExpressions;

namespace CatholicDailyReadings.Library.Helpers
{
    public class HtmlReadingToPlainTextConverter
    {
        public static string Convert(string htmlReading)
        {
            var plainTextReading = string.Empty;
            if (htmlReading != null)
            {
                plainTextReading = HtmlToText.Convert(htmlReading);
                // A period between a word character and any non-space character that isn't a
                // closing quote gets a space, so "said.Then" becomes "said. Then". The semicolon
                // and colon rules below have no quote exception.
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\.(?=[^\s”])", ". ");
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\,(?=[^\s”])", ", ");
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\;(?=[^\s])", "; ");
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\:(?=[^\s])", ": ");
                plainTextReading = Regex.Replace(plainTextReading, @"”(?=[^\s])", "” ");
                // Each run of four spaces is deleted outright, not collapsed to one.
                plainTextReading = plainTextReading.Replace("    ", "");
            }
            return plainTextReading;
        }
    }
}
