/*
 * Calendar event that can be timed or all-day. Timed events set the nullable start and end
 * DateTimes; all-day events leave them null and carry date strings instead. The derived StartDate
 * and EndDate fall back to parsing those strings. Sorting orders events by StartDate, while
 * equality compares every stored field but none of the derived ones.
 */
using System;

namespace CatholicDailyReadings.Library.Models
{
    public class SimpleEvent : IComparable<SimpleEvent>, IEquatable<SimpleEvent>
    {
        public int CompareTo(SimpleEvent other)
        {
            // An earlier StartDate sorts first, so a sorted list runs chronologically.
            if (other.StartDate > StartDate)
                return -1;
            if (other.StartDate == StartDate)
                return 0;
            if (other.StartDate < StartDate)
                return 1;
            return 0;
        }

        public bool Equals(SimpleEvent other)
        {
            if (other == null) return false;
            return (
                string.Equals(EventId, other.EventId)
                && string.Equals(Summary, other.Summary)
                && string.Equals(Description, other.Description)
                && string.Equals(Location, other.Location)
                && StartDateTime.Equals(other.StartDateTime)
                && string.Equals(StartDateString, other.StartDateString)
                && EndDateTime.Equals(other.EndDateTime)
                && string.Equals(EndDateString, other.EndDateString)
                && EndTimeUnspecified.Equals(other.EndTimeUnspecified));
        }

        public string EventId { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public string StartDateString { get; set; }
        public string EndDateString { get; set; }
        public DateTime StartDate => StartDateTime ?? DateTime.Parse(StartDateString);
        public DateTime EndDate => EndDateTime ?? DateTime.Parse(EndDateString);
        public bool? EndTimeUnspecified { get; set; }
        /// <summary>
        /// An event counts as all-day solely because StartDateTime is null.
        /// </summary>
        public bool IsAllDay => StartDateTime == null;
        /// <summary>
        /// Produces text like "Friday, January 05, 2018" from whichever start source is set.
        /// </summary>
        public string FormattedEventDate => StartDateTime == null ? DateTime.Parse(StartDateString).ToString("dddd, MMMM dd, yyyy") : StartDateTime.Value.ToString("dddd, MMMM dd, yyyy");
        public string FormattedEventTime
        { get
            {
                var retVal = string.Empty;
                // All-day events get an empty time string. Timed ones show short start and end
                // times, such as "9:00 AM - 10:00 AM" under en-US.
                if (StartDateTime.HasValue)
                {
                    retVal = StartDateTime.Value.ToString("t") + " - " + EndDateTime.Value.ToString("t");
                }
                return retVal;
            }
        }
    }
}
