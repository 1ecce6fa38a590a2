/*
 * Values are keyed by element name alone, so a repeated name keeps only the last element's text.
 * Attributes and processing instructions are ignored.
 */
using System.Collections.Generic;
using System.Text;

namespace SCore
{
    /// <summary>
    /// SmallXmlParser content handler that keeps the text of each element under the element's
    /// name, e.g. &lt;level_0_words&gt;...&lt;/level_0_words&gt;.
    /// </summary>
    public class Handler : SmallXmlParser.IContentHandler
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();
        private StringBuilder text = new StringBuilder();

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public string SelectKey(string key)
        {
            // Throws KeyNotFoundException for an unknown name, so call ContainsKey first.
            return values[key];
        }

        public void OnStartParsing(SmallXmlParser parser)
        {
        }

        public void OnEndParsing(SmallXmlParser parser)
        {
        }

        public void OnStartElement(string name, SmallXmlParser.IAttrList attrs)
        {
            // A start tag drops the text gathered so far, so a parent keeps only the text after
            // its last child: in a>x b>y /b>z /a, b gets y and a gets z.
            text.Length = 0;
        }

        public void OnEndElement(string name)
        {
            values[name] = text.ToString();
            text.Length = 0;
        }

        public void OnProcessingInstruction(string name, string text)
        {
        }

        public void OnChars(string chars)
        {
            text.Append(chars);
        }

        public void OnIgnorableWhitespace(string whitespace)
        {
        }
    }
}
