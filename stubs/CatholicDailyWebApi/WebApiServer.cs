// Stand-in for the app's web API server (not published): the routes its client calls, behind Basic authentication,
// with content from Data/ laid on days relative to the day of the request.
using System.Globalization;
using System.Text;
using System.Text.Json;
using CatholicDailyReadings.Library.Helpers;
using CatholicDailyReadings.Library.Prayers;

namespace CatholicDailyWebApi
{
    public static class WebApiServer
    {
        record MassData(string Summary, string Description, int Day, TimeSpan Start, int Minutes);
        record ReadingsData(int FirstDay, int LastDay, string ReflectionTitle, string ReflectionUrl, string AudioReadingTitle);
        record TextReadingData(int Day, string Language, string Title, string Url, string Html);

        public static Task<WebApplication> StartAsync(string url) => StartAsync(new[] { "--urls", url });

        public static async Task<WebApplication> StartAsync(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var app = builder.Build();

            var user = app.Configuration["BasicAuthentication:UserName"];
            var password = app.Configuration["BasicAuthentication:Password"];
            var expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{user}:{password}"));
            app.Use(async (context, next) =>
            {
                if (context.Request.Headers.Authorization != expected)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    context.Response.Headers.WWWAuthenticate = "Basic realm=\"CatholicDailyWebApi\"";
                    return;
                }
                await next();
            });

            var masses = Load<MassData[]>("masses.json");
            var readings = Load<ReadingsData>("readings.json");
            var textReadings = Load<TextReadingData[]>("textReadings.json");
            var bible = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "bible.html"));

            app.MapGet("api/OnlineMasses", () =>
                from m in masses
                let start = new DateTimeOffset(DateTime.Today.AddDays(m.Day) + m.Start)
                where start > DateTimeOffset.Now
                orderby start
                select new { m.Summary, m.Description, StartDateTime = start, EndDateTime = start.AddMinutes(m.Minutes) });

            app.MapGet("api/Reflections", () => Days(readings).Select(d => new
            {
                Title = Format(readings.ReflectionTitle, d),
                Date = DateOnly.FromDateTime(d),
                Url = Format(readings.ReflectionUrl, d),
            }));

            app.MapGet("api/AudioReadings", () => Days(readings).Select(d => new
            {
                Title = Format(readings.AudioReadingTitle, d),
                Date = DateOnly.FromDateTime(d),
                Url = AudioReadingHelper.GetAudioReadingUrl(d),
            }));

            app.MapGet("api/TextReadings/{year}/{month}/{day}/{language}", (int year, int month, int day, string language) =>
            {
                var date = new DateTime(year, month, day);
                var ofDay = textReadings.Where(r => r.Day == (date - DateTime.Today).Days).ToList();
                var inLanguage = ofDay.Where(r => r.Language.Equals(language, StringComparison.OrdinalIgnoreCase)).ToList();
                return (inLanguage.Count > 0 ? inLanguage : ofDay.Where(r => r.Language == "en"))
                    .Select(r => new { r.Title, Url = Format(r.Url, date), HtmlReading = r.Html });
            });

            app.MapGet("api/Prayers", () => PrayerService.GetPrayers());

            app.MapGet("api/Bible", () => Results.Content(bible, "text/html"));

            await app.StartAsync();
            return app;
        }

        static T Load<T>(string name) => JsonSerializer.Deserialize<T>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name)),
            new JsonSerializerOptions(JsonSerializerOptions.Web) { ReadCommentHandling = JsonCommentHandling.Skip });

        static IEnumerable<DateTime> Days(ReadingsData readings) =>
            Enumerable.Range(readings.FirstDay, readings.LastDay - readings.FirstDay + 1).Select(d => DateTime.Today.AddDays(d));

        static string Format(string format, DateTime date) => string.Format(CultureInfo.InvariantCulture, format, date);
    }
}
