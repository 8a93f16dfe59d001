/*
 * Base reading record with title, date, URL and a long-date display string.
 */
using System;

namespace CatholicDailyReadings.Library.Models
{
    public class Reading
    {
        public string Title { get; set; }
        public DateTime Date { get; set; }
        public string FormattedDate => Date.ToLongDateString();
        public string Url { get; set; }
    }
}
