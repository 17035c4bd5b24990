/*
 * Holds every setting of the horizontal navigation in one value and converts it to and from a
 * 24-part comma-separated string. The first part is the tag "NGPluginNavigationHorizontal", and
 * the other 23 parts are the fields in the order written by ToString. The constructor reads
 * exactly that order. If the string is malformed in any way, every field falls back to a fixed set
 * of defaults, so a bad string never leaves a half-filled value. Equals compares all fields one by
 * one, and the plugin class relies on ToString to write back each change it applies.
 */
using System;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginNavigationHorizontalNS
	{
	public struct NGValueHorizontal : IEquatable<NGValueHorizontal>
		{
		public Color		ColorText;
		public Color		ColorBorder;
		public Color		ColorTextHover;
		public string		FontFamily;
		public double		FontSize;
		public bool			Bold;
		public bool			Italic;
		public bool			Uppercase;
		public int			Level;
		public NGBackground	BackgroundHover;
		public NGMargin		Margin;
		public bool			ShowSearch;
		public Color		SearchColor;
		public NGBackground	SearchBackground;
		public Color		SearchBorderColor;
		public NGMargin		SearchBorderWidth;
		public NGRoundedCorners SearchRoundedCorners;
		public string		SearchStyle;
		public int			SearchTop;
		public int			SearchRight;
		public int			SearchWidth;
		public NGBackground	BackgroundActive;
		public Color		ColorTextActive;

		/// <summary>
		/// Parses the format written by ToString. Indexes 1 to 23 here must stay in step with the
		/// array order in ToString.
		/// </summary>
		public NGValueHorizontal (string data)
			{
			// Split counts every comma, so no part, including the text of a nested NGBackground,
			// NGMargin or NGRoundedCorners, may itself contain a comma. Otherwise the count
			// differs from 24 and the defaults are used.
			string[] list = data . Split (',');
			try
				{
				// A wrong part count or a missing tag is treated the same as a parse failure.
				if ((list . Length == 24) && (list[0] == "NGPluginNavigationHorizontal"))
					{
					// An unreadable colour takes this per-field fallback instead of throwing. The
					// fallbacks match the defaults in the catch block.
					ColorText			= NGColor	. ConvertWebColorToRGB (list [1], Colors.Black);
					ColorBorder			= NGColor	. ConvertWebColorToRGB (list [2], Colors.Transparent);
					ColorTextHover		= NGColor	. ConvertWebColorToRGB (list [3], Colors.Black);
					FontFamily			= list [4];
					FontSize			= NG . StringToFloat	(list [5]);
					Bold				= NG . StringToBool		(list [6]);
					Italic				= NG . StringToBool		(list [7]);
					Uppercase			= NG . StringToBool		(list [8]);
					Level				= NG . StringToInt		(list [9]);
					BackgroundHover		= new NGBackground		(list [10]);
					Margin				= new NGMargin			(list [11]);
					ShowSearch			= NG . StringToBool		(list [12]);
					SearchColor			= NGColor	. ConvertWebColorToRGB (list [13], Colors.Black);
					SearchBackground	= new NGBackground		(list [14]);
					SearchBorderColor	= NGColor	. ConvertWebColorToRGB (list [15], Colors.LightGray);
					SearchBorderWidth	= new NGMargin			(list [16]);
					SearchRoundedCorners = new NGRoundedCorners (list [17]);
					SearchStyle			= list [18];
					SearchTop			= NG . StringToInt		(list [19]);
					SearchRight			= NG . StringToInt		(list [20]);
					SearchWidth			= NG . StringToInt		(list [21]);
					BackgroundActive	= new NGBackground		(list [22]);
					ColorTextActive		= NGColor	. ConvertWebColorToRGB (list [23], Colors.Black);
					}
				else
					{
					// Sends a shape mismatch to the catch block, so it uses the same default path
					// as an exception thrown by any helper.
					throw new Exception ();
					}
				}
			catch (Exception)
				{
				// Every field is assigned again here, which overwrites any fields already parsed
				// before the failure.
				ColorText			= Colors . Black;
				ColorBorder			= Colors . Transparent;
				ColorTextHover		= Colors . Black;
				FontFamily			= "Tahoma";
				FontSize			= 12;
				Bold				= false;
				Italic				= false;
				Uppercase			= false;
				Level				= 1;
				// A solid light-grey hover background. The active background below is a darker
				// solid grey, and the search background is solid white.
				BackgroundHover		= new NGBackground (NGBackground.BackgroundStyles.SolidColor, Color . FromRgb (240, 240, 240), Colors . Transparent, 0, "", false, false);
				Margin				= new NGMargin (10);
				ShowSearch			= false;
				SearchColor			= Colors . Black;
				SearchBackground	= new NGBackground (NGBackground.BackgroundStyles.SolidColor, Colors . White, Colors . Transparent, 0, "", false, false);
				SearchBorderColor	= Colors . LightGray;
				SearchBorderWidth	= new NGMargin (1);
				SearchRoundedCorners= new NGRoundedCorners ();
				SearchStyle			= "default";
				SearchTop			= 5;
				SearchRight			= 5;
				SearchWidth			= 160;
				BackgroundActive	= new NGBackground (NGBackground.BackgroundStyles.SolidColor, Color . FromRgb (220, 220, 220), Colors . Transparent, 0, "", false, false);
				ColorTextActive		= Colors . Black;
				}
			}


		/// <summary>
		/// Nested values are compared with their own Equals, and all other fields are compared
		/// directly.
		/// </summary>
		public bool Equals (NGValueHorizontal other)
			{
			if (ColorText != other.ColorText) return false;
			if (ColorBorder != other.ColorBorder) return false;
			if (ColorTextHover != other.ColorTextHover) return false;
			if (FontFamily != other.FontFamily) return false;
			// The font size is compared exactly, so two sizes that differ only by float rounding
			// count as different.
			if (FontSize != other.FontSize) return false;
			if (Bold != other.Bold) return false;
			if (Italic != other.Italic) return false;
			if (Uppercase != other.Uppercase) return false;
			if (Level != other.Level) return false;
			if (!BackgroundHover . Equals (other . BackgroundHover)) return false;
			if (!Margin . Equals (other . Margin)) return false;
			if (ShowSearch != other.ShowSearch) return false;
			if (SearchColor != other.SearchColor) return false;
			if (!SearchBackground . Equals (other . SearchBackground)) return false;
			if (SearchBorderColor != other.SearchBorderColor) return false;
			if (!SearchBorderWidth . Equals (other . SearchBorderWidth)) return false;
			if (!SearchRoundedCorners . Equals (other . SearchRoundedCorners)) return false;
			if (SearchStyle != other.SearchStyle) return false;
			if (SearchTop != other.SearchTop) return false;
			if (SearchRight != other.SearchRight) return false;
			if (SearchWidth != other.SearchWidth) return false;
			if (!BackgroundActive . Equals (other . BackgroundActive)) return false;
			if (ColorTextActive != other.ColorTextActive) return false;

			return true;
			}


		/// <summary>
		/// Writes the tag followed by the 23 fields. Its output is read back by the constructor, so
		/// adding, removing or reordering a part requires changing the index list and the count of
		/// 24 there.
		/// </summary>
		public override string ToString ()
			{
			return string . Join (",", new string[]
				{
				"NGPluginNavigationHorizontal",
				NGColor	. ConvertRGBToWebColor (ColorText),
				NGColor	. ConvertRGBToWebColor (ColorBorder),
				NGColor	. ConvertRGBToWebColor (ColorTextHover),
				FontFamily,
				NG		. FloatToString (FontSize),
				NG		. BoolToString (Bold),
				NG		. BoolToString (Italic),
				NG		. BoolToString (Uppercase),
				NG		. IntToString (Level),
				BackgroundHover . ToString (),
				Margin . ToString (),
				NG		. BoolToString (ShowSearch),
				NGColor	. ConvertRGBToWebColor (SearchColor),
				SearchBackground . ToString (),
				NGColor	. ConvertRGBToWebColor (SearchBorderColor),
				SearchBorderWidth . ToString (),
				SearchRoundedCorners . ToString (),
				SearchStyle,
				NG		. IntToString (SearchTop),
				NG		. IntToString (SearchRight),
				NG		. IntToString (SearchWidth),
				BackgroundActive . ToString (),
				NGColor	. ConvertRGBToWebColor (ColorTextActive)
				});
			}
		}
	}
