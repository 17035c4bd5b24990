using System;
using System.Windows.Media;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing a background that spans the whole page width behind a paragraph or a
	/// column container, with optional lines above and below and extra padding. Its text form is
	/// empty for None, otherwise twelve parts separated by single spaces:
	/// "style color secondcolor pictureuid pictureposition splitposition bordertopwidth
	/// bordertopcolor borderbottomwidth borderbottomcolor paddingtop paddingbottom".
	/// Colours are web colours, or "transparent".
	/// </summary>
	public struct NGPanoramicBackground
	{
		public enum Styles
		{
			None,
			Solid,
			Gradient,
			Split,
			Picture
		}

		public enum PicturePositions
		{
			Tiled,
			Filled
		}

		private const int PartCount = 12;

		/// <summary>
		/// No panoramic background; also the result for any text that cannot be read.
		/// </summary>
		public static readonly NGPanoramicBackground None = new NGPanoramicBackground(Styles.None, Colors.White, Colors.LightGray, "", PicturePositions.Filled, 50, 0, 0, Colors.LightGray, Colors.LightGray, 0, 0);

		public Styles Style;
		/// <summary>
		/// The solid colour, the gradient's start colour or the split's first colour.
		/// </summary>
		public Color Color;
		/// <summary>
		/// The gradient's end colour or the split's second colour.
		/// </summary>
		public Color SecondColor;
		public string PictureUID;
		public PicturePositions PicturePosition;
		/// <summary>
		/// Where a split background changes from Color to SecondColor, in percent (0 to 100).
		/// </summary>
		public int SplitPosition;
		public int BorderTopWidth;
		public int BorderBottomWidth;
		public Color BorderTopColor;
		public Color BorderBottomColor;
		public int PaddingTop;
		public int PaddingBottom;

		private NGPanoramicBackground(Styles style, Color color, Color secondColor, string pictureUID, PicturePositions picturePosition, int splitPosition, int borderTopWidth, int borderBottomWidth, Color borderTopColor, Color borderBottomColor, int paddingTop, int paddingBottom)
		{
			Style = style;
			Color = color;
			SecondColor = secondColor;
			PictureUID = pictureUID;
			PicturePosition = picturePosition;
			SplitPosition = splitPosition;
			BorderTopWidth = borderTopWidth;
			BorderBottomWidth = borderBottomWidth;
			BorderTopColor = borderTopColor;
			BorderBottomColor = borderBottomColor;
			PaddingTop = paddingTop;
			PaddingBottom = paddingBottom;
		}

		public static NGPanoramicBackground CreateSolidColor(Color color, int borderTopWidth, int borderBottomWidth, Color borderTopColor, Color borderBottomColor, int paddingTop, int paddingBottom)
		{
			return new NGPanoramicBackground(Styles.Solid, color, None.SecondColor, "", None.PicturePosition, None.SplitPosition, borderTopWidth, borderBottomWidth, borderTopColor, borderBottomColor, paddingTop, paddingBottom);
		}

		public static NGPanoramicBackground CreateGradientColor(Color startColor, Color endColor, int borderTopWidth, int borderBottomWidth, Color borderTopColor, Color borderBottomColor, int paddingTop, int paddingBottom)
		{
			return new NGPanoramicBackground(Styles.Gradient, startColor, endColor, "", None.PicturePosition, None.SplitPosition, borderTopWidth, borderBottomWidth, borderTopColor, borderBottomColor, paddingTop, paddingBottom);
		}

		public static NGPanoramicBackground CreateSplitColor(Color firstColor, Color secondColor, int borderTopWidth, int borderBottomWidth, Color borderTopColor, Color borderBottomColor, int splitPosition, int paddingTop, int paddingBottom)
		{
			return new NGPanoramicBackground(Styles.Split, firstColor, secondColor, "", None.PicturePosition, splitPosition, borderTopWidth, borderBottomWidth, borderTopColor, borderBottomColor, paddingTop, paddingBottom);
		}

		public static NGPanoramicBackground CreatePicture(string pictureUID, PicturePositions picturePosition, int borderTopWidth, int borderBottomWidth, Color borderTopColor, Color borderBottomColor, int paddingTop, int paddingBottom)
		{
			return new NGPanoramicBackground(Styles.Picture, None.Color, None.SecondColor, pictureUID, picturePosition, None.SplitPosition, borderTopWidth, borderBottomWidth, borderTopColor, borderBottomColor, paddingTop, paddingBottom);
		}

		/// <summary>
		/// Parses the text written by ToString. An empty text, a wrong part count or an unknown
		/// style gives None.
		/// </summary>
		public static NGPanoramicBackground CreateFromString(string data)
		{
			string[] parts = (data ?? "").Split(' ');
			if (parts.Length != PartCount)
				return None;
			Styles style = StringToEnumLower(parts[0], Styles.None);
			if (style == Styles.None)
				return None;
			return new NGPanoramicBackground(
				style,
				StringToColor(parts[1]),
				StringToColor(parts[2]),
				parts[3],
				StringToEnumLower(parts[4], None.PicturePosition),
				NG.StringToInt(parts[5]),
				NG.StringToInt(parts[6]),
				NG.StringToInt(parts[8]),
				StringToColor(parts[7]),
				StringToColor(parts[9]),
				NG.StringToInt(parts[10]),
				NG.StringToInt(parts[11]));
		}

		/// <summary>
		/// Enum names are stored in lower case; only exact names (not numbers) are accepted.
		/// </summary>
		private static T StringToEnumLower<T>(string value, T defaultValue) where T : struct
		{
			foreach (T item in Enum.GetValues(typeof(T)))
			{
				if (NG.EnumToString((Enum)(object)item).ToLowerInvariant() == value)
					return item;
			}
			return defaultValue;
		}

		private static Color StringToColor(string value)
		{
			if (value == NGColor.Transparent) return Colors.Transparent;
			return NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
		}

		private static string ColorToString(Color value)
		{
			return NGColor.ConvertRGBToWebColor(value, NGColor.Transparent);
		}

		public override string ToString()
		{
			if (Style == Styles.None)
				return "";
			return String.Join(" ", new string[] {
				NG.EnumToString(Style).ToLowerInvariant(),
				ColorToString(Color),
				ColorToString(SecondColor),
				PictureUID,
				NG.EnumToString(PicturePosition).ToLowerInvariant(),
				NG.IntToString(SplitPosition),
				NG.IntToString(BorderTopWidth),
				ColorToString(BorderTopColor),
				NG.IntToString(BorderBottomWidth),
				ColorToString(BorderBottomColor),
				NG.IntToString(PaddingTop),
				NG.IntToString(PaddingBottom) });
		}
	}
}
