// Stand-in for Google.Apis.Calendar.v3 (not served here): the members ValroTra.Essentials' CalendarEventService calls,
// on the real Google.Apis core. Google's servers can't be had: a list request reads "{calendarId}.json" (Google's
// events list JSON) from the folder that the environment variable GOOGLE_APIS_DATA_FOLDER names, and applies its
// own time window, single events ordered by start time, and max results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public CalendarService(Initializer initializer) : base(initializer)
        {
            Events = new EventsResource(this);
        }

        public EventsResource Events { get; }
        public override string Name => "calendar";
        public override string BaseUri => "https://www.googleapis.com/calendar/v3/";
        public override string BasePath => "calendar/v3/";
        public override IList<string> Features => new string[0];
    }

    public class EventsResource
    {
        private readonly CalendarService _service;

        public EventsResource(CalendarService service)
        {
            _service = service;
        }

        public ListRequest List(string calendarId) => new ListRequest(_service, calendarId);

        public class ListRequest
        {
            public enum OrderByEnum { StartTime }

            private readonly CalendarService _service;
            private readonly string _calendarId;

            public ListRequest(CalendarService service, string calendarId)
            {
                _service = service;
                _calendarId = calendarId;
            }

            public bool? SingleEvents { get; set; }
            public OrderByEnum? OrderBy { get; set; }
            public DateTimeOffset? TimeMinDateTimeOffset { get; set; }
            public DateTimeOffset? TimeMaxDateTimeOffset { get; set; }
            public int? MaxResults { get; set; }

            public Task<Events> ExecuteAsync()
            {
                var json = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GOOGLE_APIS_DATA_FOLDER"), _calendarId + ".json"));
                var events = _service.Serializer.Deserialize<Events>(json);
                var items = events.Items.Where(e => (TimeMinDateTimeOffset == null || When(e.End) > TimeMinDateTimeOffset)
                                                 && (TimeMaxDateTimeOffset == null || When(e.Start) < TimeMaxDateTimeOffset));
                // Without SingleEvents the items keep the file's order, while the real service
                // rejects ordering by start time with an error. Recurring events are never
                // expanded into their instances here.
                if (SingleEvents == true && OrderBy == OrderByEnum.StartTime)
                    items = items.OrderBy(e => When(e.Start));
                // No next page token is set: items past MaxResults are simply dropped.
                events.Items = items.Take(MaxResults ?? 250).ToList();
                return Task.FromResult(events);
            }

            private static DateTimeOffset When(EventDateTime d) => d.DateTimeDateTimeOffset ?? DateTimeOffset.Parse(d.Date);
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    public class Events
    {
        public IList<Event> Items { get; set; }
    }

    public class Event
    {
        public string Id { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public EventDateTime Start { get; set; }
        public EventDateTime End { get; set; }
        public bool? EndTimeUnspecified { get; set; }
    }

    public class EventDateTime
    {
        [JsonProperty("dateTime")]
        public DateTimeOffset? DateTimeDateTimeOffset { get; set; }
        public string Date { get; set; }
    }
}
