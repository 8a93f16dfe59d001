/*
 * Abstracts reading calendar events as CalendarEvent models, either from now onward or within a
 * given time window and result limit.
 */
using ValroTra.Essentials.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValroTra.Essentials.Clients.Calendar
{
    public interface ICalendarEventService
    {
        Task<List<CalendarEvent>> GetEventsAsync();

        Task<List<CalendarEvent>> GetEventsAsync(DateTime timeMin, DateTime timeMax, int maxResults = 250);
    }
}
