/*
 * Holds a caption and a summary; both are set once in the constructor and can only be read
 * afterwards.
 */
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.IO.Compression;

namespace ZalvaRo
{
	public class NGCookie
	{
		public string Caption { get; }
        public string Summary { get; }

		public NGCookie(string caption, string summary)
        {
            Caption = caption;
            Summary = summary;
        }
    }
}
