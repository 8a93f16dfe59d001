/*
 * Holds one calendar event, either with exact start and end instants or, for all-day events, with
 * date strings only. Display text and ordering are derived from whichever of the two is set.
 * StartDate, EndDate and FormattedEventDate fall back to parsing the strings when the instants are
 * missing. Equality compares every stored field.
 */
using System;

namespace ValroTra.Essentials.Models
{
    public class CalendarEvent : IComparable<CalendarEvent>, IEquatable<CalendarEvent>
    {
        public string EventId { get; set; } = string.Empty;
        public string Summary { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Location { get; set; } = string.Empty;
        public DateTimeOffset? StartDateTime { get; set; }
        public DateTimeOffset? EndDateTime { get; set; }
        public string StartDateString { get; set; } = string.Empty;
        public string EndDateString { get; set; } = string.Empty;
        /// <summary>
        /// For an all-day event the date string is parsed, so it must hold a parseable date
        /// whenever StartDateTime is null.
        /// </summary>
        public DateTimeOffset StartDate => StartDateTime ?? DateTimeOffset.Parse(StartDateString);
        public DateTimeOffset EndDate => EndDateTime ?? DateTimeOffset.Parse(EndDateString);
        public bool? EndTimeUnspecified { get; set; }
        /// <summary>
        /// An event counts as all-day only when its start instant is missing; the end is not
        /// checked.
        /// </summary>
        public bool IsAllDay => !StartDateTime.HasValue;
        /// <summary>
        /// Produces weekday name, month name, two-digit day and four-digit year, in the instant's
        /// own offset rather than local time.
        /// </summary>
        public string FormattedEventDate => StartDateTime.HasValue ? StartDateTime.Value.ToString("dddd, MMMM dd, yyyy") : DateTimeOffset.Parse(StartDateString).ToString("dddd, MMMM dd, yyyy");

        public string FormattedEventTime
        {
            get
            {
                var formattedTime = string.Empty;
                if (StartDateTime.HasValue && EndDateTime.HasValue)
                {
                    // Both instants are converted to local time and shown in the current culture's
                    // short time pattern. All-day events give an empty string.
                    formattedTime = $"{StartDateTime.Value.ToLocalTime():t} - {EndDateTime.Value.ToLocalTime():t}";
                }

                return formattedTime;
            }
        }

        /// <summary>
        /// Orders by StartDate ascending, so an event starting earlier than other returns -1. other
        /// must not be null, since its StartDate is read directly.
        /// </summary>
        public int CompareTo(CalendarEvent other)
        {
            if (other.StartDate > this.StartDate)
                return -1;

            if (other.StartDate == this.StartDate)
                return 0;

            if (other.StartDate < this.StartDate)
                return 1;

            return 0;
        }

        public bool Equals(CalendarEvent other)
        {
            if (other == null)
                return false;

            // The derived StartDate and EndDate are not compared, only the stored fields. Two
            // events differing in Location alone are therefore unequal.
            return string.Equals(this.EventId, other.EventId) &&
                   string.Equals(this.Summary, other.Summary) &&
                   string.Equals(this.Description, other.Description) &&
                   string.Equals(this.Location, other.Location) &&
                   this.StartDateTime.Equals(other.StartDateTime) &&
                   string.Equals(this.StartDateString, other.StartDateString) &&
                   this.EndDateTime.Equals(other.EndDateTime) &&
                   string.Equals(this.EndDateString, other.EndDateString) &&
                   this.EndTimeUnspecified.Equals(other.EndTimeUnspecified);
        }
    }
}
