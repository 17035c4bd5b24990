/*
 * Holds the settings of one vertical hierarchical menu and converts them to and from a
 * comma-separated string of twelve fields. The first field is the style ID. The constructor reads
 * the fields in the same order that ToString writes them, so a value survives the round trip. Any
 * malformed input falls back to a full set of defaults.
 */
using ZalvaRo;
using System;
using System.Windows.Media;

namespace NGPluginNavigationVerticalHierarchicalNS
{
	public struct NGValueVerticalHierarchical : IEquatable<NGValueVerticalHierarchical>
	{
		public Color ColorText, ColorTextHover;
		public string FontFamily;
		public double FontSize;
		public bool Bold;
		public bool Italic;
		public bool Uppercase;
		public string Bullet;
		public int Level;
		public NGMargin Margin;
		public Color ColorTextActive;

		public NGValueVerticalHierarchical(string data)
		{
			string[] array = data.Split(',');
			try
			{
				// A wrong field count takes the default branch. For example, a font name
				// containing a comma produces thirteen fields.
				if (array.Length == 12 && array[0] == "NGPluginNavigationVerticalHierarchical")
				{
					ColorText = NGColor.ConvertWebColorToRGB(array[1], Colors.Black);
					ColorTextHover = NGColor.ConvertWebColorToRGB(array[2], Colors.Black);
					FontFamily = array[3];
					FontSize = NG.StringToFloat(array[4]);
					Bold = NG.StringToBool(array[5]);
					Italic = NG.StringToBool(array[6]);
					Uppercase = NG.StringToBool(array[7]);
					Bullet = array[8];
					Level = NG.StringToInt(array[9]);
					Margin = new NGMargin(array[10]);
					ColorTextActive = NGColor.ConvertWebColorToRGB(array[11], Colors.Black);
				}
				else
				{
					// Throwing here lets a wrong format share the defaults with parse failures
					// raised by the helper methods.
					throw new Exception();
				}
			}
			catch (Exception)
			{
				// Every field is reassigned here, so any values parsed before a failure are
				// discarded.
				ColorText = Colors.Black;
				ColorTextHover = Colors.SteelBlue;
				FontFamily = "Tahoma";
				FontSize = 12;
				Bold = false;
				Italic = false;
				Uppercase = false;
				Bullet = "default";
				Level = 1;
				Margin = new NGMargin(5, 10, 5, 10);
				ColorTextActive = Colors.Gray;
			}
		}

		/// <summary>
		/// Compares all eleven setting fields, with Margin checked through its own Equals.
		/// </summary>
		public bool Equals(NGValueVerticalHierarchical other)
		{
			if (ColorText != other.ColorText) { return false; }
			if (ColorTextHover != other.ColorTextHover) { return false; }
			if (FontFamily != other.FontFamily) { return false; }
			if (FontSize != other.FontSize) { return false; }
			if (Bold != other.Bold) { return false; }
			if (Italic != other.Italic) { return false; }
			if (Uppercase != other.Uppercase) { return false; }
			if (Bullet != other.Bullet) { return false; }
			if (Level != other.Level) { return false; }
			if (!Margin.Equals(other.Margin)) { return false; }
			if (ColorTextActive != other.ColorTextActive) { return false; }
			return true;
		}

		public override string ToString()
		{
			// The field order must match the constructor's indexes 0 to 11, with ColorTextActive
			// last, after Margin.
			return string.Join(",", new string[]
			{
				"NGPluginNavigationVerticalHierarchical",
				NGColor.ConvertRGBToWebColor(ColorText),
				NGColor.ConvertRGBToWebColor(ColorTextHover),
				FontFamily,
				NG.FloatToString(FontSize),
				NG.BoolToString(Bold),
				NG.BoolToString(Italic),
				NG.BoolToString(Uppercase),
				Bullet,
				NG.IntToString(Level),
				Margin.ToString(),
				NGColor.ConvertRGBToWebColor(ColorTextActive)
			});
		}
	}
}
