/*
 * Represents one file or folder entry of a package and converts it to and from a single XML
 * element whose text is the entry's URL. Files carry an optional parse attribute and are never
 * writable; folders carry a writable attribute only when writable and never have a parse mode. The
 * local URL is not serialized, so items read back from XML always have it empty.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace SoltaTia
{
    public class DrabeTecItem
    {

        private const string NodeFolder = "folder";
        private const string NodeFile = "file";
        private const string NodeParse = "parse";
        private const string NodeWriteable = "writable";

        private const string ValueTrue = "true";
        private const string ValuePHP = "php";
        private const string ValueHtaccess = "htaccess";

        /// <summary>
        /// Numbering starts at 1, so default(ItemTypes), which is 0, matches neither case in
        /// CreateXElement and makes it throw ArgumentException.
        /// </summary>
        public enum ItemTypes
        {
            File = 1,
            Folder = 2
        }

        public enum ParseModes
        {
            None = 0,
            PHP = 1,
            Htaccess=2
        }
        public ItemTypes ItemType { get; private set; }
        public string Url { get; private set; }
        public string LocalURL { get; private set; }

        public ParseModes Parse { get; private set; }

        public bool Writable { get; private set; }

        public DrabeTecItem(ItemTypes itemType, string url, string localUrl, ParseModes parse, bool writeable)
        {
            ItemType = itemType;
            Url = url;
            LocalURL = localUrl;
            Parse = parse;
            Writable = writeable;
        }

        public static DrabeTecItem CreateFile(string url, string localUrl, ParseModes parse)
        {
            return new DrabeTecItem(ItemTypes.File, url, localUrl, parse, false);
        }

        public static DrabeTecItem CreateFolder(string url, string localUrl, bool writable)
        {
            return new DrabeTecItem(ItemTypes.Folder, url, localUrl, ParseModes.None, writable);
        }

        internal XElement CreateXElement()
        {
            switch(ItemType)
            {
                case ItemTypes.File: return CreateXElementForFile();
                case ItemTypes.Folder: return CreateXElementForFolder();
                default: throw new ArgumentException();
            }
        }

        private XElement CreateXElementForFolder()
        {

            XElement element = new XElement(NodeFolder, Url);
            if(Writable)
            {
                // Only true is written; a folder that is not writable gets no attribute and reads
                // back as false.
                element.Add(new XAttribute(NodeWriteable, ValueTrue));
            }
            return element;
        }

        private XElement CreateXElementForFile()
        {
            XElement element = new XElement(NodeFile, Url);
            // ParseModes.None matches no case, so such a file element carries no parse attribute.
            switch(Parse)
            {
                case ParseModes.PHP: element.Add(new XAttribute(NodeParse, ValuePHP)); break;
                case ParseModes.Htaccess: element.Add(new XAttribute(NodeParse, ValueHtaccess)); break;
            }
            return element;
        }

        internal static DrabeTecItem CreateFromXElement(XElement elementItem)
        {
            switch(elementItem.Name.LocalName)
            {
                // Dispatches on the element's local name; writable comes out true only when an
                // attribute named writable has exactly the value "true", so "True" reads as false.
                case NodeFolder: return CreateFolder(elementItem.Value, "", elementItem.Attributes(NodeWriteable).Any(attribute=>attribute.Value==ValueTrue));
                case NodeFile: return CreateFile (elementItem.Value, "", GetParseModeFromElement(elementItem));
                default: throw new Exception("Unknown Node for Items"); 
            }
        }

        private static ParseModes GetParseModeFromElement(XElement elementItem)
        {
            // A missing or unrecognised parse value yields None; since the comparisons are
            // case-sensitive, parse="PHP" also reads back as None.
            if (elementItem.Attribute(NodeParse) == null) return ParseModes.None;
            if (elementItem.Attribute(NodeParse).Value == ValuePHP) return ParseModes.PHP;
            if (elementItem.Attribute(NodeParse).Value == ValueHtaccess) return ParseModes.Htaccess;
            return ParseModes.None;
        }
    }
}
