using CatholicDailyReadingsLibrary.Utilities;
using System.Text.RegularExpressions;

namespace CatholicDailyReadingsLibrary.Helpers
{
    public class HtmlReadingToPlainTextConverter
    {
        public static string Convert(string htmlReading)
        {
            var plainTextReading = string.Empty;
            if (htmlReading != null)
            {
                plainTextReading = HtmlToText.ConvertHtml(htmlReading);
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\.(?=[^\s”])", ". ");
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\,(?=[^\s”])", ", ");
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\;(?=[^\s])", "; ");
                plainTextReading = Regex.Replace(plainTextReading, @"(?<=\w)\:(?=[^\s])", ": ");
                plainTextReading = Regex.Replace(plainTextReading, @"”(?=[^\s])", "” ");
                plainTextReading = plainTextReading.Replace("    ", "");
            }
            return plainTextReading;
        }
    }
}
