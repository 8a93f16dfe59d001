/*
 * Pairs link text with its target URL, both defaulting to empty strings.
 */
namespace ValroTra.Essentials.Models
{
    public class Hyperlink
    {
        public string Text { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
    }
}
