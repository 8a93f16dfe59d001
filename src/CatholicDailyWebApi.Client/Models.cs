// The models of the maker's web API client (not published), with the members the app uses.
namespace CatholicDailyWebApi.Client;

public class CalendarEvent
{
    public string Summary { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Null when the JSON gives no start.
    /// </summary>
    public DateTimeOffset? StartDateTime { get; set; }
    public DateTimeOffset? EndDateTime { get; set; }
}

public class Reading
{
    public string Title { get; set; }
    public DateTime? Date { get; set; }
    /// <summary>
    /// Null when Date is null; otherwise the long date pattern of the current culture.
    /// </summary>
    public string FormattedDate => Date?.ToLongDateString();
    public string Url { get; set; }
}

public class TextReading
{
    public string Title { get; set; }
    public string Url { get; set; }
    public string HtmlReading { get; set; }
}

public class Prayer
{
    public string Title { get; set; }
    public string Text { get; set; }
}
