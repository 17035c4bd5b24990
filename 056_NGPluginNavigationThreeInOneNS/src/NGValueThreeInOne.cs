/*
 * Holds every setting of the three-in-one navigation and converts it to and from a comma-separated
 * string of 33 fields, the first being the plugin ID. The constructor reads fields by fixed index;
 * ToString writes them in the same order, so the two must change together. Font fields are
 * comma-escaped so their own text does not split the list. A wrong field count, a wrong ID or any
 * exception while parsing replaces every setting with built-in defaults rather than keeping a
 * partial result. Equals compares all 32 settings one by one.
 */
using System;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginNavigationThreeInOneNS
{
	/// <summary>
	/// Plain value type: copies are independent, so callers such as ApplyDependency edit a local
	/// copy and serialize it.
	/// </summary>
	public struct NGValueThreeInOne : IEquatable<NGValueThreeInOne>
	{
		public int Height;
		public string Logo;
		public string LogoPosition;
		public NGMargin LogoPadding;
		public bool DropDownEnabled;
		public int DropDownLevel;
		public string DropDownSound;
		public bool DropDownAnimate;
		public NGMargin DropDownPadding;
		public NGFont DropDownFont;
		public Color DropDownBackground;
		public Color DropDownBorder;
		public NGRoundedCorners DropDownRoundedCorners;
		public Color DropDownBackgroundHover;
		public Color DropDownFontHover;
		public bool CommonEnabled;
		public bool CommonLightBox;
		public NGFont CommonFont;
		public NGMargin CommonPadding;
		public Color CommonBackgroundHover;
		public Color CommonFontHover;
		public bool SearchEnabled;
		public Color SearchColor;
		public NGBackground SearchBackground;
		public Color SearchBorderColor;
		public NGMargin SearchBorderWidth;
		public NGRoundedCorners SearchRoundedCorners;
		public string SearchStyle;
		public int SearchWidth;
		public NGRoundedCorners CommonRoundedCorners;
		public Color CommonBorder;
		public NGMargin SearchMargin;

		/// <summary>
		/// Both branches must assign every field, as a struct constructor requires. Adding a
		/// setting therefore means touching both branches, Equals, ToString and the expected count.
		/// </summary>
		public NGValueThreeInOne(string data)
		{
			// Split runs outside the try, so a null string throws out of the constructor instead
			// of giving defaults.
			string[] p = data.Split(new char[] { ',' });
			try
			{
				// Exactly 33 parts: the ID plus 32 settings. A stray unescaped comma changes the
				// count and sends the whole value to defaults.
				if (p.Length == 33 && p[0] == NGPluginNavigationThreeInOne.ID)
				{
					Height = NG.StringToInt(p[1]);
					Logo = p[2];
					LogoPosition = p[3];
					LogoPadding = new NGMargin(p[4]);
					DropDownEnabled = NG.StringToBool(p[5]);
					DropDownLevel = NG.StringToInt(p[6]);
					DropDownSound = p[7];
					DropDownAnimate = NG.StringToBool(p[8]);
					DropDownPadding = new NGMargin(p[9]);
					// Fonts are unescaped before parsing to undo the escaping ToString applies.
					DropDownFont = new NGFont(NG.UnEscapeComma(p[10]));
					// Per-field fallbacks cover a single unreadable colour and can differ from the
					// whole-value defaults below. For example, a bad DropDownBorder gives
					// Transparent here but DDDDDD when the entire string is rejected.
					DropDownBackground = NGColor.ConvertWebColorToRGB(p[11], Color.FromRgb(0xF6, 0xF6, 0xF6));
					DropDownBorder = NGColor.ConvertWebColorToRGB(p[12], Colors.Transparent);
					DropDownRoundedCorners = new NGRoundedCorners(p[13]);
					DropDownBackgroundHover = NGColor.ConvertWebColorToRGB(p[14], Colors.Transparent);
					DropDownFontHover = NGColor.ConvertWebColorToRGB(p[15], Color.FromRgb(0x00, 0x00, 0x00));
					CommonEnabled = NG.StringToBool(p[16]);
					CommonLightBox = NG.StringToBool(p[17]);
					CommonFont = new NGFont(NG.UnEscapeComma(p[18]));
					CommonPadding = new NGMargin(p[19]);
					CommonBackgroundHover = NGColor.ConvertWebColorToRGB(p[20], Colors.Transparent);
					CommonFontHover = NGColor.ConvertWebColorToRGB(p[21], Color.FromRgb(0x00, 0x00, 0x00));
					SearchEnabled = NG.StringToBool(p[22]);
					SearchColor = NGColor.ConvertWebColorToRGB(p[23], Color.FromRgb(0x00, 0x00, 0x00));
					SearchBackground = new NGBackground(p[24]);
					SearchBorderColor = NGColor.ConvertWebColorToRGB(p[25], Color.FromRgb(0xDD, 0xDD, 0xDD));
					SearchBorderWidth = new NGMargin(p[26]);
					SearchRoundedCorners = new NGRoundedCorners(p[27]);
					SearchStyle = p[28];
					SearchWidth = NG.StringToInt(p[29]);
					CommonRoundedCorners = new NGRoundedCorners(p[30]);
					CommonBorder = NGColor.ConvertWebColorToRGB(p[31], Colors.Transparent);
					SearchMargin = new NGMargin(p[32]);
				}
				else
				{
					// Sends an unrecognized string into the same default path used for parse
					// errors.
					throw new Exception();
				}
			}
			catch (Exception)
			{
				Height = 140;
				Logo = "";
				LogoPosition = "Left";
				LogoPadding = new NGMargin(0);
				DropDownEnabled = true;
				DropDownLevel = 1;
				DropDownSound = "";
				DropDownAnimate = true;
				DropDownPadding = new NGMargin(10);
				// The default dropdown font is Tahoma 13 in black with no style flags, the same as
				// the common font below.
				DropDownFont = new NGFont("Tahoma", 13, false, false, false, Color.FromRgb(0x00, 0x00, 0x00), 0);
				DropDownBackground = Color.FromRgb(0xF6, 0xF6, 0xF6);
				DropDownBorder = Color.FromRgb(0xDD, 0xDD, 0xDD);
				DropDownRoundedCorners = new NGRoundedCorners(0);
				DropDownBackgroundHover = Color.FromRgb(0xF0, 0xF0, 0xF0);
				DropDownFontHover = Color.FromRgb(0x00, 0x00, 0x00);
				CommonEnabled = true;
				CommonLightBox = false;
				CommonFont = new NGFont("Tahoma", 13, false, false, false, Color.FromRgb(0x00, 0x00, 0x00), 0);
				CommonPadding = new NGMargin(10);
				CommonBackgroundHover = Color.FromRgb(0xF6, 0xF6, 0xF6);
				CommonFontHover = Color.FromRgb(0x00, 0x00, 0x00);
				SearchEnabled = true;
				SearchColor = Color.FromRgb(0x00, 0x00, 0x00);
				// The default search box background is solid white with a transparent second
				// colour and no image.
				SearchBackground = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Colors.White, Colors.Transparent, 0, "", false, false);
				SearchBorderColor = Colors.LightGray;
				SearchBorderWidth = new NGMargin(1);
				SearchRoundedCorners = new NGRoundedCorners(0);
				SearchStyle = "default";
				SearchWidth = 160;
				CommonRoundedCorners = new NGRoundedCorners(0);
				CommonBorder = Color.FromRgb(0xDD, 0xDD, 0xDD);
				SearchMargin = new NGMargin(57, 10, 10, 10);
			}
		}

		/// <summary>
		/// Colours and strings use ==, so strings compare by exact ordinal text. Nested setting
		/// types decide equality through their own Equals.
		/// </summary>
		public bool Equals(NGValueThreeInOne other)
		{
			if (Height != other.Height) return false;
			if (Logo != other.Logo) return false;
			if (LogoPosition != other.LogoPosition) return false;
			if (!LogoPadding.Equals(other.LogoPadding)) return false;
			if (DropDownEnabled != other.DropDownEnabled) return false;
			if (DropDownLevel != other.DropDownLevel) return false;
			if (DropDownSound != other.DropDownSound) return false;
			if (DropDownAnimate != other.DropDownAnimate) return false;
			if (!DropDownPadding.Equals(other.DropDownPadding)) return false;
			if (!DropDownFont.Equals(other.DropDownFont)) return false;
			if (DropDownBackground != other.DropDownBackground) return false;
			if (DropDownBorder != other.DropDownBorder) return false;
			if (!DropDownRoundedCorners.Equals(other.DropDownRoundedCorners)) return false;
			if (DropDownBackgroundHover != other.DropDownBackgroundHover) return false;
			if (DropDownFontHover != other.DropDownFontHover) return false;
			if (CommonEnabled != other.CommonEnabled) return false;
			if (CommonLightBox != other.CommonLightBox) return false;
			if (!CommonFont.Equals(other.CommonFont)) return false;
			if (!CommonPadding.Equals(other.CommonPadding)) return false;
			if (CommonBackgroundHover != other.CommonBackgroundHover) return false;
			if (CommonFontHover != other.CommonFontHover) return false;
			if (SearchEnabled != other.SearchEnabled) return false;
			if (SearchColor != other.SearchColor) return false;
			if (!SearchBackground.Equals(other.SearchBackground)) return false;
			if (SearchBorderColor != other.SearchBorderColor) return false;
			if (!SearchBorderWidth.Equals(other.SearchBorderWidth)) return false;
			if (!SearchRoundedCorners.Equals(other.SearchRoundedCorners)) return false;
			if (SearchStyle != other.SearchStyle) return false;
			if (SearchWidth != other.SearchWidth) return false;
			if (!CommonRoundedCorners.Equals(other.CommonRoundedCorners)) return false;
			if (CommonBorder != other.CommonBorder) return false;
			if (!SearchMargin.Equals(other.SearchMargin)) return false;
			return true;
		}

		/// <summary>
		/// The order here must match the indices read by the constructor, starting with the ID at
		/// index 0. Only the fonts are comma-escaped, so the other nested values are written as
		/// their ToString returns them.
		/// </summary>
		public override string ToString()
		{
			return String.Join(",", new string[] {
				NGPluginNavigationThreeInOne.ID,
				NG.IntToString(Height),
				Logo,
				LogoPosition,
				LogoPadding.ToString(),
				NG.BoolToString(DropDownEnabled),
				NG.IntToString(DropDownLevel),
				DropDownSound,
				NG.BoolToString(DropDownAnimate),
				DropDownPadding.ToString(),
				NG.EscapeComma(DropDownFont.ToString()),
				NGColor.ConvertRGBToWebColor(DropDownBackground),
				NGColor.ConvertRGBToWebColor(DropDownBorder),
				DropDownRoundedCorners.ToString(),
				NGColor.ConvertRGBToWebColor(DropDownBackgroundHover),
				NGColor.ConvertRGBToWebColor(DropDownFontHover),
				NG.BoolToString(CommonEnabled),
				NG.BoolToString(CommonLightBox),
				NG.EscapeComma(CommonFont.ToString()),
				CommonPadding.ToString(),
				NGColor.ConvertRGBToWebColor(CommonBackgroundHover),
				NGColor.ConvertRGBToWebColor(CommonFontHover),
				NG.BoolToString(SearchEnabled),
				NGColor.ConvertRGBToWebColor(SearchColor),
				SearchBackground.ToString(),
				NGColor.ConvertRGBToWebColor(SearchBorderColor),
				SearchBorderWidth.ToString(),
				SearchRoundedCorners.ToString(),
				SearchStyle,
				NG.IntToString(SearchWidth),
				CommonRoundedCorners.ToString(),
				NGColor.ConvertRGBToWebColor(CommonBorder),
				SearchMargin.ToString()
			});
		}
	}
}
