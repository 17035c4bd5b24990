/*
 * Stores a button cell as a caption and a link, parsed from and written to a "caption|link"
 * string. Any other number of parts parses to an empty caption and link.
 */
using System;
using ZalvaRo;

namespace NGPluginParagraphTableNS
{
    public struct NGButtonCell
    {
        public string Caption;
        public string Link;

        public NGButtonCell(string data)
        {
            String[] dataParts = data.Split('|');

            switch (dataParts.Length)
            {
                case 2:

                    Caption = dataParts[0];
                    Link = dataParts[1];
                    break;

                default:

                    Caption = "";
                    Link = "";
                    break;
            }

        }

        public NGButtonCell(string caption, string link)
        {
            Caption = caption;
            Link = link;
        }

        public override string ToString()
        {
            // Pipes are removed from the caption so the string splits back into two parts. For
            // example, caption "A|B" with link "x" becomes "AB|x".
            return Caption.Replace("|", "") + "|" + Link;
        }
    }
}
