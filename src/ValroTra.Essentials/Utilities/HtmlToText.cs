/*
 * Extracts readable text from an HTML string by parsing it with HtmlAgilityPack and walking the
 * node tree depth first. Decoded text nodes are written to a writer. Convert starts the walk at
 * the document node, and ConvertTo and ConvertContentTo call each other to descend through
 * children.
 */
using HtmlAgilityPack;
using System.IO;

namespace ValroTra.Essentials.Utilities
{
    public static class HtmlToText
    {
        public static string Convert(string html)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(html);

            var sw = new StringWriter();
            ConvertTo(htmlDoc.DocumentNode, sw);
            sw.Flush();
            return sw.ToString();
        }

        /// <summary>
        /// Public, so a caller can convert a sub-tree into its own writer. Text nodes are written
        /// unchanged apart from entity decoding, with no separator between them, so
        /// "&lt;b&gt;a&lt;/b&gt;&lt;i&gt;b&lt;/i&gt;" yields "ab".
        /// </summary>
        public static void ConvertTo(HtmlNode node, TextWriter outText)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Document:
                    ConvertContentTo(node, outText);
                    break;
                case HtmlNodeType.Text:
                    // script and style must not be output
                    string parentName = node.ParentNode.Name;
                    if ((parentName == "script") || (parentName == "style"))
                        break;

                    // get text
                    string html = ((HtmlTextNode)node).Text;

                    // is it in fact a special closing node output as text?
                    if (HtmlNode.IsOverlappedClosingElement(html))
                        break;

                    // check the text is meaningful and not a bunch of whitespaces
                    if (html.Trim().Length > 0)
                    {
                        outText.Write(HtmlEntity.DeEntitize(html));
                    }
                    break;
                case HtmlNodeType.Element:
                    switch (node.Name)
                    {
                        // The line break is written before the paragraph's content, so
                        // "<p>a</p><p>b</p>" becomes CRLF, a, CRLF, b.
                        case "p":
                            // treat paragraphs as crlf
                            outText.Write("\r\n");
                            break;
                    }                 
                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);
                    }
                    break;
                // Comments, and any node type not listed here, produce no output.
                case HtmlNodeType.Comment:
                    break;
            }
        }

        private static void ConvertContentTo(HtmlNode node, TextWriter outText)
        {
            foreach (var subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }
    }
}
