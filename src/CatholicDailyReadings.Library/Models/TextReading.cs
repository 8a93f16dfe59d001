/*
 * A reading that also carries the cleaned HTML body of its text.
 */
namespace CatholicDailyReadings.Library.Models
{
    public class TextReading : Reading
    {
        public string HtmlReading { get; set; }
    }
}
