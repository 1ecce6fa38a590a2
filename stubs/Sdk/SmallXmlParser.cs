// Stand-in for Mono's SmallXmlParser (global here: the level loader has no using for Mono.Xml): hands
// on to System.Xml.XmlReader and calls the content handler as Mono's parser does.
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class SmallXmlParser
{
    public interface IContentHandler
    {
        void OnStartParsing(SmallXmlParser parser);
        void OnEndParsing(SmallXmlParser parser);
        void OnStartElement(string name, IAttrList attrs);
        void OnEndElement(string name);
        void OnProcessingInstruction(string name, string text);
        void OnChars(string text);
        void OnIgnorableWhitespace(string text);
    }

    public interface IAttrList
    {
        int Length { get; }
        string GetName(int i);
        string GetValue(int i);
        string GetValue(string name);
    }

    class AttrList : IAttrList
    {
        public readonly List<string> names = new List<string>();
        public readonly List<string> values = new List<string>();

        public int Length
        {
            get { return names.Count; }
        }

        public string GetName(int i)
        {
            return names[i];
        }

        public string GetValue(int i)
        {
            return values[i];
        }

        public string GetValue(string name)
        {
            int i = names.IndexOf(name);
            return i < 0 ? null : values[i];
        }
    }

    public void Parse(TextReader input, IContentHandler handler)
    {
        handler.OnStartParsing(this);
        // Malformed input surfaces here as XmlReader's XmlException. Mono's parser throws its own
        // SmallXmlParserException.
        using (var reader = XmlReader.Create(input, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string name = reader.Name;
                        bool empty = reader.IsEmptyElement;
                        var attrs = new AttrList();
                        while (reader.MoveToNextAttribute())
                        {
                            attrs.names.Add(reader.Name);
                            attrs.values.Add(reader.Value);
                        }
                        handler.OnStartElement(name, attrs);
                        if (empty)
                        {
                            handler.OnEndElement(name);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        handler.OnEndElement(reader.Name);
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        handler.OnChars(reader.Value);
                        break;
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        handler.OnIgnorableWhitespace(reader.Value);
                        break;
                    case XmlNodeType.XmlDeclaration:
                    case XmlNodeType.ProcessingInstruction:
                        handler.OnProcessingInstruction(reader.Name, reader.Value);
                        break;
                }
            }
        }
        handler.OnEndParsing(this);
    }
}
