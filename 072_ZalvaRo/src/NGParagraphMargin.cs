using System;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing the space above and below a paragraph. Its text form is
	/// "top bottom", separated by a single space, for example "10 10".
	/// </summary>
	public struct NGParagraphMargin : IEquatable<NGParagraphMargin>
	{
		public int MarginTop;
		public int MarginBottom;

		public NGParagraphMargin(int marginTop, int marginBottom)
		{
			MarginTop = marginTop;
			MarginBottom = marginBottom;
		}

		/// <summary>
		/// Parses the text written by ToString. Any other part count falls back to 0 and 0.
		/// </summary>
		public NGParagraphMargin(string data)
			: this(0, 0)
		{
			string[] parts = (data ?? "").Split(' ');
			if (parts.Length == 2)
			{
				MarginTop = NG.StringToInt(parts[0]);
				MarginBottom = NG.StringToInt(parts[1]);
			}
		}

		public bool Equals(NGParagraphMargin other)
		{
			return MarginTop == other.MarginTop && MarginBottom == other.MarginBottom;
		}

		public override string ToString()
		{
			return String.Format("{0} {1}", NG.IntToString(MarginTop), NG.IntToString(MarginBottom));
		}
	}
}
