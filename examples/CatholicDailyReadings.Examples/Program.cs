using System;
using System.Globalization;
using CatholicDailyReadings.Library.Helpers;
using CatholicDailyReadings.Library.Prayers;
using CatholicDailyReadings.Library.Resources;
using ValroTra.Essentials.Utilities;

// One example for each library, on input given on the command line:
//   audio yyyy-MM-dd     CatholicDailyReadings.Library: the day's reading addresses and dates read back from titles
//   html "<p>...</p>"    ValroTra.Essentials: the links and the plain text of an HTML fragment
switch (args.Length == 2 ? args[0] : null)
{
    case "audio":
        // ParseExact throws FormatException unless the argument is exactly yyyy-MM-dd, so
        // "2018-1-1" is rejected. The invariant culture keeps the pattern independent of the
        // machine locale.
        var date = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
        Console.WriteLine($"audio reading:    {AudioReadingHelper.GetAudioReadingUrl(date)}");
        Console.WriteLine($"text reading:     {AppResources.URLReadingsBase}{ReadingDateHelper.GetTextReadingDateString(date)}.cfm");
        // Formats a title such as "Readings for January 1, 2018" and parses it back, so the
        // printed date should equal the input.
        Console.WriteLine($"audio title date: {ReadingDateHelper.GetAudioReadingDateFromTitle(date.ToString("'Readings for' MMMM d, yyyy", CultureInfo.InvariantCulture)):yyyy-MM-dd}");
        // Same round trip for reflection titles, e.g. "2018 01 01 Reflection".
        Console.WriteLine($"reflection date:  {ReadingDateHelper.GetReflectionDateFromTitle(date.ToString("yyyy MM dd 'Reflection'", CultureInfo.InvariantCulture)):yyyy-MM-dd}");
        Console.WriteLine($"prayers:          {string.Join(", ", PrayerService.GetPrayers().ConvertAll(p => p.Title))}");
        break;
    case "html":
        foreach (var link in HtmlUtilities.GetHyperLinksFromHtml(args[1]))
            Console.WriteLine($"link: {link.Text} -> {link.Url}");
        Console.WriteLine($"text: {HtmlToText.Convert(args[1]).Trim()}");
        break;
    default:
        Console.WriteLine("usage: audio yyyy-MM-dd | html \"<p>...</p>\"");
        // Non-zero exit code when the arguments match neither form.
        return 1;
}
return 0;
