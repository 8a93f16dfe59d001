/*
 * Builds a date's MP3 podcast address; 5 March 2018 yields the file name 18_03_05.mp3.
 */
using System;

namespace CatholicDailyReadings.Library.Helpers
{
    public class AudioReadingHelper
    {
        public static string GetAudioReadingUrl(DateTime date)
        {
            var url = $"http://ccc.usccb.org/cccradio/NABPodcasts/{date.ToString("yy")}_{date.ToString("MM")}_{date.ToString("dd")}.mp3";
            return url;
        }
    }
}
