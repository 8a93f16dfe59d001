/*
 * Reads events from one Google Calendar through the Calendar API client, using an API key, and
 * turns them into CalendarEvent models. Both public GetEventsAsync overloads build their request
 * through CreateListRequest. That request expands recurring events into single occurrences, orders
 * them by start time and starts the window at the current moment. The ranged overload then
 * replaces that lower bound. Each request is executed once, so only the page of results returned
 * by that one call is mapped.
 */
using ValroTra.Essentials.Models;
using Google.Apis.Calendar.v3;
using Google.Apis.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GoogleEvents = Google.Apis.Calendar.v3.Data.Events;
using GoogleEvent = Google.Apis.Calendar.v3.Data.Event;

namespace ValroTra.Essentials.Clients.Calendar
{
    public class CalendarEventService : ICalendarEventService
    {
        /// <summary>
        /// The client and calendar id are set once in the constructor and shared by every request
        /// this instance makes.
        /// </summary>
        private readonly CalendarService _calendarService;
        private readonly string _calendarId;

        public CalendarEventService(string apiKey, string applicationName, string calendarId)
        {
            var initializer = new BaseClientService.Initializer()
            {
                ApiKey = apiKey,
                ApplicationName = applicationName
            };

            _calendarService = new CalendarService(initializer);
            _calendarId = calendarId;
        }

        public async Task<List<CalendarEvent>> GetEventsAsync()
        {
            try
            {
                // This path lists events from now onward, with no upper bound and no explicit page
                // size.
                var googleEvents = await GetEventsGoogleAsync(_calendarId);

                return MapEventsToCalendarEvents(googleEvents);
            }
            catch(Exception ex)
            {
                throw ex;
            }

        }

        public async Task<List<CalendarEvent>> GetEventsAsync(DateTime timeMin, DateTime timeMax, int maxResults = 250)
        {
            var googleEvents = await GetEventsGoogleAsync(timeMin, timeMax, maxResults);

            return MapEventsToCalendarEvents(googleEvents);
        }

        private async Task<GoogleEvents> GetEventsGoogleAsync(string calendarId)
        {
            try
            {
                var request = CreateListRequest(calendarId);

                return await request.ExecuteAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Public but not part of the interface, and returns the raw Google response. timeMin
        /// overwrites the current-moment default set by CreateListRequest, so a start in the past
        /// is honoured.
        /// </summary>
        public async Task<GoogleEvents> GetEventsGoogleAsync(DateTime timeMin, DateTime timeMax, int maxResults = 250)
        {
            var request = CreateListRequest(_calendarId);
            request.TimeMinDateTimeOffset = timeMin;
            request.TimeMaxDateTimeOffset = timeMax;
            request.MaxResults = maxResults;

            return await request.ExecuteAsync();
        }

        private EventsResource.ListRequest CreateListRequest(string calendarId)
        {
            var request = this._calendarService.Events.List(calendarId);
            // Recurring events are expanded into individual instances so that results can be
            // ordered by their own start times.
            request.SingleEvents = true;
            request.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;
            // The default lower bound is the moment of the call, so past events are excluded
            // unless a caller overwrites it.
            request.TimeMinDateTimeOffset = DateTimeOffset.Now;

            return request;
        }

        private List<CalendarEvent> MapEventsToCalendarEvents(GoogleEvents googleEvents)
        {
            var calendarEvents = new List<CalendarEvent>();
            var eventsList = googleEvents.Items;
            foreach (var eventItem in eventsList)
            {
                // Timed events carry DateTime values and all-day events carry Date strings. Both
                // are copied so CalendarEvent can tell the two kinds apart.
                calendarEvents.Add(new CalendarEvent()
                {
                    EventId = eventItem.Id,
                    Description = eventItem.Description,
                    Summary = eventItem.Summary,
                    Location = eventItem.Location,
                    StartDateTime = eventItem.Start.DateTimeDateTimeOffset,
                    EndDateTime = eventItem.End.DateTimeDateTimeOffset,
                    StartDateString = eventItem.Start.Date,
                    EndDateString = eventItem.End.Date,
                    EndTimeUnspecified = eventItem.EndTimeUnspecified
                });
            }

            return calendarEvents;
        }
    }
}
