using System;
using System.Windows.Media;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing a horizontal line. Its text form is "width color", separated by a
	/// single space, for example "0 d3d3d3"; a width of 0 means no line.
	/// </summary>
	public struct NGLine : IEquatable<NGLine>
	{
		public int Width;
		public Color Color;

		public NGLine(int width, Color color)
		{
			Width = width;
			Color = color;
		}

		/// <summary>
		/// Parses the text written by ToString. Any other part count falls back to width 0, black.
		/// </summary>
		public NGLine(string data)
			: this(0, Colors.Black)
		{
			string[] parts = (data ?? "").Split(' ');
			if (parts.Length == 2)
			{
				Width = NG.StringToInt(parts[0]);
				Color = NGColor.ConvertWebColorToRGB(parts[1], Colors.Black);
			}
		}

		/// <summary>
		/// Replaces the colour with the web colour given (an unreadable one keeps the old colour)
		/// and returns the changed line.
		/// </summary>
		public NGLine ApplyColorDependency(string color)
		{
			Color = NGColor.ConvertWebColorToRGB(color, Color);
			return this;
		}

		public bool Equals(NGLine other)
		{
			if (Width != other.Width) return false;
			if (Color != other.Color) return false;
			return true;
		}

		public override string ToString()
		{
			return String.Format("{0} {1}", NG.IntToString(Width), NGColor.ConvertRGBToWebColor(Color));
		}
	}
}
