using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing a text font. Its text form is
	/// "family,size,bold,italic,uppercase,color,letterspacing", separated by commas, for example
	/// "Open Sans,16,false,false,false,000000,0"; the letter spacing may be missing.
	/// </summary>
	public struct NGFont : IEquatable<NGFont>
	{
		public string FontFamily;
		public int FontSize;
		public bool Bold;
		public bool Italic;
		public bool UpperCase;
		public Color Color;
		/// <summary>
		/// In tenths of a pixel, e.g. 12 stands for 1.2.
		/// </summary>
		public int LetterSpacing;

		public NGFont(string fontFamily, int fontSize, bool bold, bool italic, bool upperCase, Color color, int letterSpacing)
		{
			FontFamily = fontFamily;
			FontSize = fontSize;
			Bold = bold;
			Italic = italic;
			UpperCase = upperCase;
			Color = color;
			LetterSpacing = letterSpacing;
		}

		public NGFont(string fontFamily, int fontSize, bool bold, bool italic, bool upperCase, Color color)
			: this(fontFamily, fontSize, bold, italic, upperCase, color, 0)
		{
		}

		/// <summary>
		/// Parses the text written by ToString. Fewer than six parts fall back to Tahoma 12, black,
		/// no styles; a missing letter spacing counts as 0.
		/// </summary>
		public NGFont(string data)
			: this("Tahoma", 12, false, false, false, Colors.Black, 0)
		{
			string[] parts = (data ?? "").Split(',');
			if (parts.Length >= 6)
			{
				FontFamily = parts[0];
				FontSize = NG.StringToInt(parts[1]);
				Bold = NG.StringToBool(parts[2]);
				Italic = NG.StringToBool(parts[3]);
				UpperCase = NG.StringToBool(parts[4]);
				Color = NGColor.ConvertWebColorToRGB(parts[5], Colors.Black);
				if (parts.Length >= 7)
					LetterSpacing = NG.StringToInt(parts[6]);
			}
		}

		/// <summary>
		/// Replaces the family and returns the changed font.
		/// </summary>
		public NGFont ApplyFontFamily(string fontFamily)
		{
			FontFamily = fontFamily;
			return this;
		}

		/// <summary>
		/// Replaces the colour with the web colour given (an unreadable one keeps the old colour)
		/// and returns the changed font.
		/// </summary>
		public NGFont ApplyColorDependency(string color)
		{
			Color = NGColor.ConvertWebColorToRGB(color, Color);
			return this;
		}

		/// <summary>
		/// The font's colour depends on the style under the id itself; a transparent colour is
		/// not listed.
		/// </summary>
		public void AppendToDependencyList(string module, string id, List<NGDependency> list)
		{
			if (Color != Colors.Transparent)
				list.Add(NGDependency.NewColor(module, id, Color));
		}

		public bool Equals(NGFont other)
		{
			if (FontFamily != other.FontFamily) return false;
			if (FontSize != other.FontSize) return false;
			if (Bold != other.Bold) return false;
			if (Italic != other.Italic) return false;
			if (UpperCase != other.UpperCase) return false;
			if (Color != other.Color) return false;
			if (LetterSpacing != other.LetterSpacing) return false;
			return true;
		}

		public override bool Equals(object obj)
		{
			return (obj is NGFont) && Equals((NGFont)obj);
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string ToString()
		{
			return String.Join(",", new string[] {
				FontFamily,
				NG.IntToString(FontSize),
				NG.BoolToString(Bold),
				NG.BoolToString(Italic),
				NG.BoolToString(UpperCase),
				NGColor.ConvertRGBToWebColor(Color),
				NG.IntToString(LetterSpacing) });
		}
	}
}
