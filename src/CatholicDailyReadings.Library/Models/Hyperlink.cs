/*
 * Holds a link's display text and its target URL.
 */
namespace CatholicDailyReadings.Library.Models
{
    public class Hyperlink
    {
        public string Text { get; set; }
        public string Url { get; set; }
    }
}
