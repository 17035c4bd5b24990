/*
 * Splits a markup script into a flat sequence of plain-text, start-tag and end-tag tokens, parses
 * start tags into a base name and attributes, and finds matching end tags. CCMLScript is a pull
 * tokenizer: its cursor and current state live in two fields, so GetNextTag calls must run in
 * order on one script, and setting Script or calling GetAllTags rewinds to the start. Each token
 * becomes a CCMLTag, whose constructor decodes entities in plain text, parses start tags and
 * lower-cases end tags. CCMLTags holds the token list and pairs each start tag with its end tag by
 * counting nesting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
namespace LegacyImporter
{
    /// <summary>
    /// Tokenizer whose tags are recognised only when '&lt;' or '&lt;/' is directly followed by
    /// Prefix; anything else, including other angle brackets, stays in plain text.
    /// </summary>
    public class CCMLScript
    {
        /// <summary>
        /// Default prefix used by the one-argument constructor, so only tags written as
        /// "&lt;pg.…&gt;" and "&lt;/pg.…&gt;" are split out.
        /// </summary>
        private const string PrefixParagraph = "pg.";

        private string script;
        public string Script
        {
            get { return script; }
            // Assigning a new script rewinds the tokenizer, so the next GetNextTag starts at its
            // first character.
            set
            {
                script = value;
                Reset();
            }
        }

        /// <summary>
        /// Text that must follow '&lt;' or '&lt;/' for a tag to start; matched ignoring case. An
        /// empty prefix makes every '&lt;' start a tag.
        /// </summary>
        public string Prefix
        {
            get;
            set;
        }

        public CCMLScript()
        {
            Prefix = "";
        }

        public CCMLScript(string script, string prefix)
            : this()
        {
            Script = script;
            Prefix = prefix;
        }

        public CCMLScript(string script)
            : this(script, PrefixParagraph)
        {
        }

        /// <summary>
        /// Puts the tokenizer back in plain-text mode at position 0; it does not clear Prefix.
        /// </summary>
        private void Reset()
        {
            seekEndOfWichTag = CCMLTag.TagTypes.Plain;
            currentPosition = 0;
        }

        /// <summary>
        /// Rewinds first, so earlier GetNextTag calls do not affect the result, then drains every
        /// token until GetNextTag returns null.
        /// </summary>
        public CCMLTags GetAllTags()
        {
            Reset();
            var res = new CCMLTags();
            CCMLTag tag;
            while ((tag = GetNextTag()) != null)
            {
                res.Add(tag);
            }
            return res;
        }

        /// <summary>
        /// Which token the scanner is inside: Plain while collecting text, Start or End after an
        /// opening marker until the next '&gt;'. It persists between GetNextTag calls together with
        /// currentPosition.
        /// </summary>
        private CCMLTag.TagTypes seekEndOfWichTag;
        private int currentPosition;

        /// <summary>
        /// Returns one token per call and advances the shared cursor past it, or null once the
        /// script is used up. Trace with Prefix "pg." on "Hi &lt;pg.b
        /// x=\"1\"&gt;there&lt;/pg.b&gt;": the calls return Plain "Hi ", Start "b x=\"1\"", Plain
        /// "there", End "b", then null. The marker characters themselves ("&lt;pg." or "&lt;/pg.")
        /// are consumed by the call that saw them and belong to no token.
        /// </summary>
        public CCMLTag GetNextTag()
        {
            char curChar;
            var curTagText = new StringBuilder();
            // Stays true only until the first character other than CR or LF, so line breaks at the
            // start of each token are dropped while later ones are kept.
            bool isSpecialCharParsing = true;

            while (currentPosition < this.Script.Length)
            {
                curChar = this.script[currentPosition];
                currentPosition++;

                switch (curChar)
                {
                    case '\n':
                    case '\r':
                        break;

                    default:
                        isSpecialCharParsing = false;
                        break;
                }

                if (isSpecialCharParsing == false)
                    curTagText.Append(curChar);

                switch (seekEndOfWichTag)
                {
                    case CCMLTag.TagTypes.Plain:
                        // The "</" test comes first because the "<" test alone would never match
                        // an end marker: "</pg." does not end with "<pg.".
                        if (curTagText.EndsWith("</" + Prefix, StringComparison.InvariantCultureIgnoreCase))
                        {
                            seekEndOfWichTag = CCMLTag.TagTypes.End;
                            // The marker is Prefix.Length + 2 characters long (5 for "pg.");
                            // longer text means there is plain text before it to return, cut off
                            // just before the marker.
                            if (curTagText.Length > Prefix.Length + 2)
                            {
                                return new CCMLTag(CCMLTag.TagTypes.Plain, curTagText.ToString(0, curTagText.Length - Prefix.Length - 2));
                            }
                            else
                            {
                                // The marker opened the token with no text before it, so it is
                                // discarded and scanning continues in the new state within this
                                // same call.
                                curTagText.Clear();
                            }
                        }
                        else if (curTagText.EndsWith("<" + Prefix, StringComparison.CurrentCultureIgnoreCase))
                        {
                            seekEndOfWichTag = CCMLTag.TagTypes.Start;
                            if (curTagText.Length > Prefix.Length + 1)
                            {
                                return new CCMLTag(CCMLTag.TagTypes.Plain, curTagText.ToString(0, curTagText.Length - Prefix.Length - 1));
                            }
                            else
                            {
                                curTagText.Clear();
                            }
                        }
                        break;
                    case CCMLTag.TagTypes.Start:
                    case CCMLTag.TagTypes.End:
                        // The first '>' ends the tag; a '>' inside a quoted attribute value also
                        // ends it.
                        if (curChar == '>')
                        {
                            var curTagType = seekEndOfWichTag;
                            seekEndOfWichTag = CCMLTag.TagTypes.Plain;

                            // With an empty prefix the '<' test has already switched to Start
                            // before the '/' arrives, so the slash is still in the text; here it
                            // and the closing '>' are cut off and the token is turned into an End
                            // tag.
                            if (Prefix == "" && curTagText.StartsWith("/"))
                            {
                                return new CCMLTag(CCMLTag.TagTypes.End, curTagText.ToString(1, curTagText.Length - 2));
                            }
                            else
                            {
                                // Drops the trailing '>'; the tag name and attributes remain.
                                return new CCMLTag(curTagType, curTagText.ToString(0, curTagText.Length - 1));
                            }
                        }
                        break;
                }
            }
            // Leftover plain text at the end of the script is returned as a final token; text of a
            // tag that never reached '>' is dropped and null is returned.
            if (curTagText.Length > 0 && seekEndOfWichTag == CCMLTag.TagTypes.Plain)
                return new CCMLTag(CCMLTag.TagTypes.Plain, curTagText.ToString());
            else
                return null;
        }
    }

    /// <summary>
    /// One token of a script: its kind, its raw or decoded text and, for start tags, the parsed
    /// base name and attributes.
    /// </summary>
    public class CCMLTag
    {
        public enum TagTypes
        {
            None,
            Plain,
            Start,
            End
        }

        /// <summary>
        /// Wraps the text in a paragraph element with XML escaping and no added whitespace, e.g.
        /// "a&lt;b" gives "&lt;p&gt;a&amp;lt;b&lt;/p&gt;".
        /// </summary>
        public static string PlainTextToHtml(string plain)
        {
            return new XElement("p", plain).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Same as the one-argument form but with the text placed inside a link whose href
        /// attribute is escaped as well.
        /// </summary>
        public static string PlainTextToHtml(string plain, string href)
        {
            return new XElement("p", new XElement("a", new XAttribute("href", href), plain)).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// States of ParseTag's character scanner; FindAttributeValueEndAlternative collects an
        /// unquoted value up to the next whitespace.
        /// </summary>
        enum ScanModes
        {
            FindBaseTag = 1,
            FindAttributeName,
            FindAttributeValueStart,
            FindAttributeValueEnd,
            FindAttributeValueEndAlternative
        }

        public TagTypes TagType { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Gets the BaseTag.  The BaseTag is the first word of the tag, before the attributes.
        /// </summary>
        public string BaseTag { get; private set; }

        /// <summary>
        /// Gets the attributes.  The Attributes are the name/value pairs of the tag.
        ///     abc=&quot;1&quot; = attribute
        ///     abc = key
        ///     1 = value
        /// </summary>
        public Dictionary<string, string> Attributes { get; private set; }


        /// <summary>
        /// Text is set before the switch because ParseTag and RemoveEntities both read it; only
        /// plain tokens have their Text rewritten.
        /// </summary>
        public CCMLTag(TagTypes tagType, string text)
        {
            TagType = tagType;
            Text = text;
            BaseTag = "";
            Attributes = new Dictionary<string, string>();

            switch (TagType)
            {
                case TagTypes.Start:
                    ParseTag();
                    break;
                case TagTypes.End:
                    // End tags are lower-cased here, but BaseTag of a start tag keeps its case.
                    // FindClosingIndex compares the two ignoring case.
                    BaseTag = Text.ToLowerInvariant().Trim();
                    break;
                case TagTypes.Plain:
                    // Start tags keep their entities in Text; there ParseTag decodes entities only
                    // in attribute values.
                    Text = RemoveEntities(Text);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Maps an entity name without '&amp;' and ';' to its character, matching case exactly, so
        /// "Auml" and "auml" differ. Any name not listed, including a numeric form starting with
        /// '#', falls through to a single space.
        /// </summary>
        private static string DecodeEntity(string entity)
        {
            if (entity == "auml")
                return "ä";
            else if (entity == "aacute")
                return "á";
            else if (entity == "agrave")
                return "à";
            else if (entity == "acirc")
                return "â";
            else if (entity == "atilde")
                return "ã";
            else if (entity == "Auml")
                return "Ä";
            else if (entity == "Aacute")
                return "Á";
            else if (entity == "Agrave")
                return "À";
            else if (entity == "Acirc")
                return "Â";
            else if (entity == "Atilde")
                return "Ã";
            else if (entity == "aring")
                return "å";
            else if (entity == "Aring")
                return "Å";
            else if (entity == "eacute")
                return "é";
            else if (entity == "egrave")
                return "è";
            else if (entity == "ecirc")
                return "ê";
            else if (entity == "Eacute")
                return "É";
            else if (entity == "Egrave")
                return "È";
            else if (entity == "Ecirc")
                return "Ê";
            else if (entity == "uuml")
                return "ü";
            else if (entity == "Uuml")
                return "Ü";
            else if (entity == "uacute")
                return "ú";
            else if (entity == "Uacute")
                return "Ú";
            else if (entity == "ouml")
                return "ö";
            else if (entity == "Ouml")
                return "Ö";
            else if (entity == "oacute")
                return "ó";
            else if (entity == "ocirc")
                return "ô";
            else if (entity == "otilde")
                return "õ";
            else if (entity == "Oacute")
                return "Ó";
            else if (entity == "oslash")
                return "ø";
            else if (entity == "Oslash")
                return "Ø";
            else if (entity == "Ocirc")
                return "Ô";
            else if (entity == "Otilde")
                return "Õ";
            else if (entity == "iacute")
                return "í";
            else if (entity == "Iacute")
                return "Í";
            else if (entity == "ntilde")
                return "ñ";
            else if (entity == "Ntilde")
                return "Ñ";
            else if (entity == "ccedil")
                return "ç";
            else if (entity == "Ccedil")
                return "Ç";
            else if (entity == "szlig")
                return "ß";
            else if (entity == "aelig")
                return "æ";
            else if (entity == "AElig")
                return "Æ";
            else if (entity == "quot")
                return "\"";
            else if (entity == "amp")
                return "&";
            else if (entity == "nbsp")
                return " ";
            else if (entity == "lt")
                return "<";
            else if (entity == "gt")
                return ">";
            else if (entity == "iexcl")
                return "¡";
            else if (entity == "iquest")
                return "¿";
            else if (entity == "euro")
                return "€";
            else if (entity == "lsquo")
                return "'";
            else if (entity == "rsquo")
                return "'";
            else if (entity == "bdquo")
                return "„";
            else if (entity == "ldquo")
                return "“";
            else if (entity == "laquo")
                return "«";
            else if (entity == "raquo")
                return "»";
            else if (entity == "ndash")
                return "–";
            else if (entity == "hellip")
                return "…";
            else if (entity == "frac14")
                return "¼";
            else if (entity == "frac12")
                return "½";
            else if (entity == "frac34")
                return "¾";
            else if (entity == "copy")
                return "©";
            else if (entity == "times")
                return "×";
            else if (entity == "divide")
                return "÷";
            else if (entity == "sect")
                return "§";
            else if (entity == "deg")
                return "°";

            return " ";
        }

        /// <summary>
        /// Dictionary keys are the lower-cased names stored by ParseTag and lookup is
        /// case-sensitive, so callers must pass the id in lower case.
        /// </summary>
        public string GetAttributeValue(string id, string defaultValue = "")
        {
            if (Attributes.ContainsKey(id))
                return Attributes[id];
            else
                return defaultValue;
        }

        /// <summary>
        /// A missing attribute becomes "", which fails to parse, so absent and non-numeric values
        /// both give defaultValue. The parse uses the current culture.
        /// </summary>
        public int GetAttributeValueInt(string id, int defaultValue = 0)
        {
            int res = 0;
            if (int.TryParse(GetAttributeValue(id, ""), out res))
                return res;
            else
                return defaultValue;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" gives 1.5 regardless of machine settings.
        /// </summary>
        public double GetAttributeValueDouble(string id, double defaultValue = 0)
        {
            double res = 0;
            if (double.TryParse(GetAttributeValue(id, ""), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
                return res;
            else
                return defaultValue;
        }

        /// <summary>
        /// Only the exact value "1" is true; "true" or "yes" read as false, and defaultValue
        /// applies only when the attribute is absent.
        /// </summary>
        public bool GetAttributeValueBool(string id, bool defaultValue = false)
        {
            if (Attributes.ContainsKey(id))
                return Attributes[id] == "1";
            else
                return defaultValue;
        }

        /// <summary>
        /// Replaces each "&amp;name;" sequence with its decoded character. A '&amp;' that is not
        /// followed by a name and a closing ';' is kept as it is, together with the text after it.
        /// </summary>
        static public string RemoveEntities(string text)
        {
            var res = new StringBuilder();
            bool isEntity = false;
            string curEntity = "";

            // Trace "a &amp; b": the '&' starts an entity, "amp" is collected, ';' appends "&",
            // giving "a & b". For "AT&T rocks" the space ends the entity early, so "&T" is written
            // back and the result is unchanged.
            for (int i = 0; i < text.Length; i++)
            {
                char curChar = text[i];

                if (isEntity)
                {
                    if (curChar == ';')
                    {
                        res.Append(DecodeEntity(curEntity));
                        isEntity = false;
                    }
                    else if (char.IsLetterOrDigit(curChar) || curChar == '#')
                    {
                        curEntity += curChar;
                    }
                    else
                    {
                        res.Append('&').Append(curEntity);
                        isEntity = false;
                        // Steps back so the character that ended the entity is processed again as
                        // ordinary text, or as the start of a new entity if it is '&'.
                        i--;
                    }
                }
                else
                {
                    if (curChar == '&')
                    {
                        curEntity = "";
                        isEntity = true;
                    }
                    else
                    {
                        res.Append(curChar);
                    }
                }
            }
            // An '&' sequence still open at the end of the text is written back as it was.
            if (isEntity)
                res.Append('&').Append(curEntity);
            return res.ToString();
        }

        // Syntax: BaseTag Modifier="Value"
        private void ParseTag()
        {
            // The trailing space makes sure the base name or an unquoted last value is flushed;
            // without it "b" alone would leave BaseTag empty.
            string tagText = Text + " ";

            ScanModes curScanMode = ScanModes.FindBaseTag;
            char curChar;
            StringBuilder curText = new StringBuilder();
            string curAttribute = "";

            for (int i = 0; i < tagText.Length; i++)
            {
                curChar = tagText[i];

                switch (curScanMode)
                {
                    case ScanModes.FindBaseTag:
                        {
                            // The first whitespace ends the base name, which keeps its original
                            // case.
                            if (curChar == ' ' || curChar == '\r' || curChar == '\n' || curChar == '\t')
                            {
                                BaseTag = curText.ToString();
                                curText.Clear();
                                curScanMode = ScanModes.FindAttributeName;
                                continue;
                            }
                            curText.Append(curChar);
                            break;
                        }
                    case ScanModes.FindAttributeName:
                        {
                            if (curChar == '=')
                            {
                                // Spaces collected before the name are removed here, and the name
                                // is lower-cased; a name with no '=' after it is never stored.
                                curAttribute = curText.ToString().ToLowerInvariant().Trim();
                                curText.Clear();
                                curScanMode = ScanModes.FindAttributeValueStart;
                            }
                            else
                            {
                                // Quotes and line breaks between attributes are skipped; spaces
                                // are kept until the Trim above.
                                if (curChar == '\"' || curChar == '\r' || curChar == '\n' || curChar == '\t')
                                    continue;
                                curText.Append(curChar);
                            }
                            break;
                        }
                    case ScanModes.FindAttributeValueStart:
                        {
                            if (curChar == '\"')
                            {
                                curScanMode = ScanModes.FindAttributeValueEnd;
                                continue;
                            }
                            // Spaces between '=' and the value are skipped.
                            if (curChar == ' ')
                                continue;

                            // Any other character starts an unquoted value. The continue keeps the
                            // check after the switch from appending this first character a second
                            // time.
                            curScanMode = ScanModes.FindAttributeValueEndAlternative;
                            curText.Clear();
                            curText.Append(curChar);
                            continue;
                        }
                    case ScanModes.FindAttributeValueEnd:
                        {
                            if (curChar == '\"')
                            {
                                curScanMode = ScanModes.FindAttributeName;
                                // A repeated attribute name overwrites the earlier value; quoted
                                // values may contain spaces and '>'.
                                Attributes[curAttribute] = RemoveEntities(curText.ToString());
                                curAttribute = "";
                                curText.Clear();
                                continue;
                            }
                            curText.Append(curChar);
                            break;
                        }
                }

                // Reached after the switch because it has no case for this mode: whitespace ends
                // the unquoted value and stores it, e.g. "y=2 " stores y = "2".
                if (curScanMode == ScanModes.FindAttributeValueEndAlternative)
                {
                    if (curChar == ' ' || curChar == '\r' || curChar == '\n' || curChar == '\t')
                    {
                        curScanMode = ScanModes.FindAttributeName;
                        Attributes[curAttribute] = RemoveEntities(curText.ToString());
                        curAttribute = "";
                        curText.Clear();
                    }
                    else
                        curText.Append(curChar);
                }
            }
        }
    }

    /// <summary>
    /// Token list with the lookup that pairs a start tag with its end tag.
    /// </summary>
    public class CCMLTags : List<CCMLTag>
    {
        /// <summary>
        /// Finds the closing Index for a StartTag.
        /// </summary>
        /// <param name="index">The index of the StartTag.</param>
        /// <returns>-1 if no closing Tag was found, otherwise th index of the closing tag</returns>
        public int FindClosingIndex(int index)
        {
            // Counts nested start tags of the same name so that an inner end tag is not taken for
            // the outer one. For start b, start B, end b, end b at indexes 0 to 3,
            // FindClosingIndex(0) counts up to 1 at index 1, back to 0 at index 2, and returns 3.
            int closingCount = 0;
            for (int i = index + 1; i < Count; i++)
            {
                if (this[i].TagType == CCMLTag.TagTypes.Start && this[i].BaseTag.ToLowerInvariant() == this[index].BaseTag.ToLowerInvariant())
                    closingCount++;

                // End tags already hold a lower-cased name from the constructor, so only the start
                // tag's name needs lowering here.
                if (this[i].TagType == CCMLTag.TagTypes.End && this[i].BaseTag == this[index].BaseTag.ToLowerInvariant())
                {
                    if (closingCount == 0)
                        return i;
                    else
                        closingCount--;
                }
            }
            return -1;
        }
    }
}
