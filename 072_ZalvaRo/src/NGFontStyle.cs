using System;
using System.Windows.Media;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing the style of a text without its family and size (e.g. a link).
	/// Its text form is "bold,italic,uppercase,color", separated by commas, for example
	/// "true,false,false,395e8a".
	/// </summary>
	public struct NGFontStyle : IEquatable<NGFontStyle>
	{
		public bool Bold;
		public bool Italic;
		public bool UpperCase;
		public Color Color;

		public NGFontStyle(bool bold, bool italic, bool upperCase, Color color)
		{
			Bold = bold;
			Italic = italic;
			UpperCase = upperCase;
			Color = color;
		}

		/// <summary>
		/// Parses the text written by ToString. Any other part count falls back to no styles,
		/// black.
		/// </summary>
		public NGFontStyle(string data)
			: this(false, false, false, Colors.Black)
		{
			string[] parts = (data ?? "").Split(',');
			if (parts.Length == 4)
			{
				Bold = NG.StringToBool(parts[0]);
				Italic = NG.StringToBool(parts[1]);
				UpperCase = NG.StringToBool(parts[2]);
				Color = NGColor.ConvertWebColorToRGB(parts[3], Colors.Black);
			}
		}

		/// <summary>
		/// Replaces the colour with the web colour given (an unreadable one keeps the old colour)
		/// and returns the changed style.
		/// </summary>
		public NGFontStyle ApplyColorDependency(string color)
		{
			Color = NGColor.ConvertWebColorToRGB(color, Color);
			return this;
		}

		public bool Equals(NGFontStyle other)
		{
			if (Bold != other.Bold) return false;
			if (Italic != other.Italic) return false;
			if (UpperCase != other.UpperCase) return false;
			if (Color != other.Color) return false;
			return true;
		}

		public override string ToString()
		{
			return String.Join(",", new string[] {
				NG.BoolToString(Bold),
				NG.BoolToString(Italic),
				NG.BoolToString(UpperCase),
				NGColor.ConvertRGBToWebColor(Color) });
		}
	}
}
