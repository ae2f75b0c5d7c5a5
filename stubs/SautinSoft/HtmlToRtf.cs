// Stands in for the commercial SautinSoft.HtmlToRtf converter (not served): the two members
// PelvefenLite calls. OpenHtml parses the HTML (HtmlAgilityPack), ToRtf writes it as RTF:
// paragraphs and line breaks, headings h1-h6, bulleted and numbered lists, each run of text as
// its own group with its bold, italic and underline; links as HYPERLINK fields with their text
// as the result; scripts, styles and images are left out.
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SautinSoft
{
    public class HtmlToRtf
    {
        /// <summary>
        /// Table rows become plain paragraphs here, and cells only get a space before their text,
        /// unlike SautinSoft's converter, which writes RTF tables.
        /// </summary>
        private static readonly string[] Blocks = { "p", "div", "tr", "blockquote", "pre", "address", "section", "article", "header", "footer", "table", "ul", "ol" };
        private static readonly string[] Skipped = { "head", "script", "style", "img", "title" };
        private static readonly Dictionary<string, int> HeadingSizes = new Dictionary<string, int> { { "h1", 36 }, { "h2", 32 }, { "h3", 28 }, { "h4", 24 }, { "h5", 24 }, { "h6", 24 } };

        private HtmlDocument document;
        private StringBuilder rtf;
        private bool inParagraph, lastSpace;
        private int boldDepth, italicDepth, underlineDepth, listDepth;
        private string paragraphFormat = string.Empty, prefix = string.Empty;

        /// <summary>
        /// Parses the HTML. False when there is no text to convert.
        /// </summary>
        public bool OpenHtml(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                document = null;
                return false;
            }

            document = new HtmlDocument();
            document.LoadHtml(html);
            return true;
        }

        /// <summary>
        /// The opened HTML as an RTF document (Times New Roman 12 pt body), or null when nothing was opened.
        /// </summary>
        public string ToRtf()
        {
            if (document == null)
            {
                return null;
            }

            rtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\froman Times New Roman;}{\f1\fmodern Courier New;}}" + "\n");
            inParagraph = false;
            boldDepth = italicDepth = underlineDepth = listDepth = 0;
            paragraphFormat = prefix = string.Empty;
            WriteNodes(document.DocumentNode.ChildNodes);
            EndParagraph();
            return rtf.Append("}").ToString();
        }

        private void WriteNodes(IEnumerable<HtmlNode> nodes)
        {
            foreach (var node in nodes)
            {
                WriteNode(node);
            }
        }

        private void WriteNode(HtmlNode node)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                WriteText(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
                return;
            }
            if (node.NodeType != HtmlNodeType.Element && node.NodeType != HtmlNodeType.Document)
            {
                return;
            }

            var name = node.Name.ToLowerInvariant();
            if (Skipped.Contains(name))
            {
                return;
            }

            if (name == "br")
            {
                if (inParagraph)
                {
                    rtf.Append(@"\line ");
                    lastSpace = true;
                }
                return;
            }

            if (HeadingSizes.ContainsKey(name))
            {
                WriteBlock(node, @"\sb240\sa120\fs" + HeadingSizes[name], string.Empty, true);
            }
            else if (name == "li")
            {
                var number = node.ParentNode != null && node.ParentNode.Name.ToLowerInvariant() == "ol"
                    ? (node.ParentNode.ChildNodes.Where(x => x.Name.ToLowerInvariant() == "li").ToList().IndexOf(node) + 1) + "."
                    : @"\bullet";
                WriteBlock(node, $@"\sa60\fi-360\li{360 * listDepth}", number + @"\tab ", false);
            }
            else if (name == "ul" || name == "ol")
            {
                EndParagraph();
                listDepth++;
                WriteNodes(node.ChildNodes);
                listDepth--;
                EndParagraph();
            }
            else if (Blocks.Contains(name))
            {
                WriteBlock(node, listDepth > 0 ? $@"\li{360 * listDepth}" : @"\sa120", string.Empty, false);
            }
            else
            {
                var isBold = name == "b" || name == "strong";
                var isItalic = name == "i" || name == "em";
                var isUnderline = name == "u";
                boldDepth += isBold ? 1 : 0;
                italicDepth += isItalic ? 1 : 0;
                underlineDepth += isUnderline ? 1 : 0;
                var href = name == "a" ? node.GetAttributeValue("href", null) : null;
                if (name == "td" || name == "th")
                {
                    WriteText(" ");
                }
                if (href != null) rtf.Append(@"{\field{\*\fldinst HYPERLINK """ + href + @"""}{\fldrslt ");
                WriteNodes(node.ChildNodes);
                if (href != null) rtf.Append("}}");
                boldDepth -= isBold ? 1 : 0;
                italicDepth -= isItalic ? 1 : 0;
                underlineDepth -= isUnderline ? 1 : 0;
            }
        }

        private void WriteBlock(HtmlNode node, string format, string blockPrefix, bool isBold)
        {
            EndParagraph();
            var outerFormat = paragraphFormat;
            paragraphFormat = format;
            prefix = blockPrefix;
            boldDepth += isBold ? 1 : 0;
            WriteNodes(node.ChildNodes);
            boldDepth -= isBold ? 1 : 0;
            EndParagraph();
            paragraphFormat = outerFormat;
            prefix = string.Empty;
        }

        private void WriteText(string text)
        {
            var collapsed = new StringBuilder();
            foreach (var c in text)
            {
                if (char.IsWhiteSpace(c) && c != '\u00a0')
                {
                    if (!lastSpace && (inParagraph || collapsed.Length > 0))
                    {
                        collapsed.Append(' ');
                    }
                    lastSpace = true;
                }
                else
                {
                    collapsed.Append(c);
                    lastSpace = false;
                }
            }
            if (collapsed.Length == 0)
            {
                return;
            }

            if (!inParagraph)
            {
                // Style attributes and CSS are never read, so every paragraph gets this one font
                // and size, unlike SautinSoft's converter, which carries CSS fonts, sizes and
                // colours into the RTF.
                rtf.Append(@"\pard\plain\f0\fs24" + paragraphFormat + " " + prefix);
                prefix = string.Empty;
                inParagraph = true;
            }

            var format = (boldDepth > 0 ? @"\b" : "") + (italicDepth > 0 ? @"\i" : "") + (underlineDepth > 0 ? @"\ul" : "");
            rtf.Append("{" + format + (format.Length > 0 ? " " : ""));

            foreach (var c in collapsed.ToString())
            {
                if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                else if (c < 0x80) rtf.Append(c);
                else if (c <= 0xff) rtf.Append(@"\'").Append(((int)c).ToString("x2"));
                else rtf.Append(@"\u").Append((short)c).Append('?');
            }
            rtf.Append("}");
        }

        private void EndParagraph()
        {
            if (inParagraph)
            {
                rtf.Append(@"\par" + "\n");
                inParagraph = false;
            }
            lastSpace = true;
        }
    }
}
