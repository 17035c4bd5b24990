/*
 * Reads and writes an icon cell as a pipe-separated string: "uid|size", or "uid|size|link|title"
 * when there is a link. The link and title pass through NG.EscapePipe and NG.UnEscapePipe. Any
 * other part count gives an empty uid and size 24.
 */
using System;
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphTableNS
{
    public struct NGIconCell
    {
		public string IconUID;
		public int Size;
		public string Link;
		public string LinkTitle;

        public NGIconCell(string data) {
			String[] dataParts = data.Split('|');

			switch (dataParts.Length)
			{
				case 2:

                    IconUID = dataParts[0];
                    // int.Parse throws FormatException if the size part is not a number.
                    Size = int.Parse(dataParts[1]);
					Link = "";
					LinkTitle = "";
					break;
				
                case 4:
                 	
				    IconUID = dataParts[0];
                    Size = int.Parse(dataParts[1]);
					Link = NG.UnEscapePipe(dataParts[2]);
					LinkTitle = NG.UnEscapePipe(dataParts[3]);
					break;

				default:

					IconUID = "";
                    Size = 24;
					Link = "";
					LinkTitle = "";
					break;
			}
        }
        public NGIconCell(string iconUID, int size, string link, string title)
        {
        
            IconUID = iconUID;
            Size = size;
			Link = link;
			LinkTitle = title;
        }

        public override string ToString()
        {
			// An empty Link selects the two-part form and drops LinkTitle. For example, ("a", 32,
			// "", "t") writes "a|32", which parses back with an empty title.
			if (Link == "") 
			{
                return IconUID + "|" + Size.ToString();
            }
			else
			{
				return IconUID + "|" + Size.ToString() + "|" + NG.EscapePipe(Link) + "|" + NG.EscapePipe(LinkTitle);
			}
        }
    }
}
