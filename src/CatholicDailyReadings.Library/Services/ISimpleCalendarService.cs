/*
 * Contract for fetching calendar events between two times, with a result cap that defaults to 250.
 */
using CatholicDailyReadings.Library.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Services
{
    public interface ISimpleCalendarService
    {
        Task<List<SimpleEvent>> GetSimpleEvents(DateTime timeMin, DateTime timeMax, int maxResults = 250);
    }
}
