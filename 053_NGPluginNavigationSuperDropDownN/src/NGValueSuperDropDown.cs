using ZalvaRo;
using System;
using System.Windows.Media;

namespace NGPluginNavigationSuperDropDownNS
{
	#region Structs
	/// <summary>
	/// Value of Super DropDown Navigation.
	/// </summary>
	public struct NGValueSuperDropDown : IEquatable<NGValueSuperDropDown>
	{
		/// <summary>
		/// Text color.
		/// </summary>
		public Color ColorText;

		/// <summary>
		/// Border color.
		/// </summary>
		public Color ColorBorder;

		/// <summary>
		/// Background.
		/// </summary>
		public NGBackground BackgroundHover;

		/// <summary>
		/// Color of text in hover mode.
		/// </summary>
		public Color ColorTextHover;

		/// <summary>
		/// Yes = animate.
		/// </summary>
		public bool Animate;

		/// <summary>
		/// Name of sound.
		/// </summary>
		public string Sound;

		# region Font
		/// <summary>
		/// Font family.
		/// </summary>
		public string FontFamily;

		/// <summary>
		/// Font size.
		/// </summary>
		public double FontSize;

		/// <summary>
		/// Yes = bold.
		/// </summary>
		public bool Bold;

		/// <summary>
		/// Yes = italic.
		/// </summary>
		public bool Italic;

		/// <summary>
		/// Yes = uppercase.
		/// </summary>
		public bool Uppercase;
		#endregion Font

		/// <summary>
		/// The number of levels the menu will initially drill down. Default = 1.
		/// </summary>
		public int Level;

		/// <summary>
		/// The distance between the items.
		/// </summary>
		public NGMargin Margin;

		/// <summary>
		/// Background.
		/// </summary>
		public NGBackground Background;

		# region Fontheadline
		/// <summary>
		/// Font family.
		/// </summary>
		public string FontFamilyHeadline;

		/// <summary>
		/// Font size.
		/// </summary>
		public double FontSizeHeadline;

		/// <summary>
		/// Yes = bold.
		/// </summary>
		public bool BoldHeadline;

		/// <summary>
		/// Yes = italic.
		/// </summary>
		public bool ItalicHeadline;

		/// <summary>
		/// Yes = uppercase.
		/// </summary>
		public bool UppercaseHeadline;
		#endregion Fontheadline

		#region Headline
		/// <summary>
		/// Crop ratio of headline.
		/// </summary>
		public NGPicture.CropSetting.CropRatios CropRatio;

		/// <summary>
		/// Text color of headline.
		/// </summary>
		public Color ColorHeadline;

		/// <summary>
		/// Yes = show the search input element.
		/// </summary>
		public bool ShowSearch;

		/// <summary>
		/// Color of search input element.
		/// </summary>
		public Color SearchColor;

		/// <summary>
		/// Background.
		/// </summary>
		public NGBackground SearchBackground;

		/// <summary>
		/// Border color of search input element.
		/// </summary>
		public Color SearchBorderColor;

		/// <summary>
		/// Border width of search input element.
		/// </summary>
		public NGMargin SearchBorderWidth;

		/// <summary>
		/// Rounded corners of search input element.
		/// </summary>
		public NGRoundedCorners SearchRoundedCorners;

		/// <summary>
		/// Search style: "default", "search_icon".
		/// </summary>
		public string SearchStyle;

		/// <summary>
		/// Distance from top.
		/// </summary>
		public int SearchTop;

		/// <summary>
		/// Distance from right.
		/// </summary>
		public int SearchRight;

		/// <summary>
		/// Width of input element.
		/// </summary>
		public int SearchWidth;
		#endregion Headline

		/// <summary>
		/// Background for active items.
		/// </summary>
		public NGBackground BackgroundActive;

		/// <summary>
		/// Text color in active items.
		/// </summary>
		public Color ColorTextActive;


		#region Constructors and Destructor
		/// <summary>
		/// Generate a value from simple string.
		/// </summary>
		/// <param name="data">The simple string.</param>
		public NGValueSuperDropDown(string data)
		{
			// The format is a plain comma-separated list with a type tag first. Any field whose
			// own text contains a comma, such as Sound or FontFamily, would shift the count, and
			// the whole value would then fall back to the defaults.
			string[] @params = data.Split(new char[] { ',' });
			try
			{
				// Exactly 34 fields are required: the tag plus 33 values in the order ToString
				// writes them. Adding a field means changing this count, the index list, ToString
				// and Equals together, or older stored values will reset to the defaults.
				if ((@params.Length == 34) && @params[0] == "NGPluginNavigationSuperDropDown")
				{
					// The fallback colour applies only to a single unreadable colour field. The
					// fallbacks here can differ from the defaults in the catch block, for example
					// black here against grey (136,136,136) there.
					this.ColorText = NGColor.ConvertWebColorToRGB(@params[1], Colors.Black);
					this.ColorBorder = NGColor.ConvertWebColorToRGB(@params[2], Colors.LightGray);
					this.BackgroundHover = new NGBackground(@params[3]);
					this.ColorTextHover = NGColor.ConvertWebColorToRGB(@params[4], Colors.Black);
					this.Animate = NG.StringToBool(@params[5]);
					this.Sound = @params[6];
					this.FontFamily = @params[7];
					this.FontSize = NG.StringToFloat(@params[8]);
					this.Bold = NG.StringToBool(@params[9]);
					this.Italic = NG.StringToBool(@params[10]);
					this.Uppercase = NG.StringToBool(@params[11]);
					this.Level = NG.StringToInt(@params[12]);
					this.Margin = new NGMargin(@params[13]);
					this.Background = new NGBackground(@params[14]);
					this.FontFamilyHeadline = @params[15];
					this.FontSizeHeadline = NG.StringToFloat(@params[16]);
					this.BoldHeadline = NG.StringToBool(@params[17]);
					this.ItalicHeadline = NG.StringToBool(@params[18]);
					this.UppercaseHeadline = NG.StringToBool(@params[19]);
					this.CropRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(@params[20], NGPicture.CropSetting.CropRatios.Ratio1by1);
					this.ColorHeadline = NGColor.ConvertWebColorToRGB(@params[21], Colors.Black);
					this.ShowSearch = NG.StringToBool(@params[22]);
					this.SearchColor = NGColor.ConvertWebColorToRGB(@params[23], Colors.Black);
					this.SearchBackground = new NGBackground(@params[24]);
					this.SearchBorderColor = NGColor.ConvertWebColorToRGB(@params[25], Colors.LightGray);
					this.SearchBorderWidth = new NGMargin(@params[26]);
					this.SearchRoundedCorners = new NGRoundedCorners(@params[27]);
					this.SearchStyle = @params[28];
					this.SearchTop = NG.StringToInt(@params[29]);
					this.SearchRight = NG.StringToInt(@params[30]);
					this.SearchWidth = NG.StringToInt(@params[31]);
					this.BackgroundActive = new NGBackground(@params[32]);
					this.ColorTextActive = NGColor.ConvertWebColorToRGB(@params[33], Colors.Black);
				}
				else throw new Exception();
			}
			catch (Exception)
			{
				// Default look: grey text, light grey border, white background with a light grey
				// hover, Tahoma 12, one menu level and a margin of 10.
				this.ColorText = Color.FromRgb(136, 136, 136);
				this.ColorBorder = Color.FromRgb(211, 211, 211);
				this.BackgroundHover = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Color.FromRgb(240, 240, 240), Colors.White, 0, "", false, false);
				this.ColorTextHover = Color.FromRgb(136, 136, 136);
				this.Animate = false;
				this.Sound = "";
				this.FontFamily = "Tahoma";
				this.FontSize = 12;
				this.Bold = false;
				this.Italic = false;
				this.Uppercase = false;
				this.Level = 1;
				this.Margin = new NGMargin(10);
				this.Background = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Colors.White, Colors.White, 0, "", false, false);
				this.FontFamilyHeadline = "Tahoma";
				this.FontSizeHeadline = 12;
				this.BoldHeadline = true;
				this.ItalicHeadline = false;
				this.UppercaseHeadline = true;
				this.CropRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
				this.ColorHeadline = Color.FromRgb(176, 176, 176);
				this.ShowSearch = false;
				this.SearchColor = Colors.Black;
				// The search box defaults to a white background with a 1-pixel light grey border,
				// 160 wide, 5 from the top and 5 from the right.
				this.SearchBackground = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Colors.White, Colors.Transparent, 0, "", false, false);
				this.SearchBorderColor = Colors.LightGray;
				this.SearchBorderWidth = new NGMargin(1);
				this.SearchRoundedCorners = new NGRoundedCorners();
				this.SearchStyle = "default";
				this.SearchTop = 5;
				this.SearchRight = 5;
				this.SearchWidth = 160;
				this.BackgroundActive = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Color.FromRgb(220, 220, 220), Colors.White, 0, "", false, false);
				this.ColorTextActive = Colors.Black;
			}
		}
		#endregion Constructors and Destructor


		#region Public Methods
		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
		public bool Equals(NGValueSuperDropDown other)
		{
			// Compares every field that ToString writes, so two values are equal exactly when they
			// save to the same set of fields.
			if (this.ColorText != other.ColorText) return false;
			if (this.ColorBorder != other.ColorBorder) return false;
			if (!this.BackgroundHover.Equals(other.BackgroundHover)) return false;
			if (this.ColorTextHover != other.ColorTextHover) return false;
			if (this.Animate != other.Animate) return false;
			if (this.Sound != other.Sound) return false;
			if (this.FontFamily != other.FontFamily) return false;
			// Font sizes are compared as doubles with exact equality.
			if (this.FontSize != other.FontSize) return false;
			if (this.Bold != other.Bold) return false;
			if (this.Italic != other.Italic) return false;
			if (this.Uppercase != other.Uppercase) return false;
			if (this.Level != other.Level) return false;
			if (!this.Margin.Equals(other.Margin)) return false;
			if (!this.Background.Equals(other.Background)) return false;
			if (this.FontFamilyHeadline != other.FontFamilyHeadline) return false;
			if (this.FontSizeHeadline != other.FontSizeHeadline) return false;
			if (this.BoldHeadline != other.BoldHeadline) return false;
			if (this.ItalicHeadline != other.ItalicHeadline) return false;
			if (this.UppercaseHeadline != other.UppercaseHeadline) return false;
			if (this.CropRatio != other.CropRatio) return false;
			if (this.ColorHeadline != other.ColorHeadline) return false;
			if (this.ShowSearch != other.ShowSearch) return false;
			if (this.SearchColor != other.SearchColor) return false;
			if (!this.SearchBackground.Equals(other.SearchBackground)) return false;
			if (this.SearchBorderColor != other.SearchBorderColor) return false;
			if (!this.SearchBorderWidth.Equals(other.SearchBorderWidth)) return false;
			if (!this.SearchRoundedCorners.Equals(other.SearchRoundedCorners)) return false;
			if (this.SearchStyle != other.SearchStyle) return false;
			if (this.SearchTop != other.SearchTop) return false;
			if (this.SearchRight != other.SearchRight) return false;
			if (this.SearchWidth != other.SearchWidth) return false;
			if (!this.BackgroundActive.Equals(other.BackgroundActive)) return false;
			if (this.ColorTextActive != other.ColorTextActive) return false;
			return true;
		}

		/// <summary>
		/// Convert NGValueSuperDropDown to string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			// The field order must match the indices read by the constructor, since reading parses
			// by position.
			return string.Join
			(
				",",
				"NGPluginNavigationSuperDropDown",
				NGColor.ConvertRGBToWebColor(this.ColorText),
				NGColor.ConvertRGBToWebColor(this.ColorBorder),
				this.BackgroundHover.ToString(),
				NGColor.ConvertRGBToWebColor(this.ColorTextHover),
				NG.BoolToString(this.Animate),
				this.Sound,
				this.FontFamily,
				NG.FloatToString(this.FontSize),
				NG.BoolToString(this.Bold),
				NG.BoolToString(this.Italic),
				NG.BoolToString(this.Uppercase),
				NG.IntToString(this.Level),
				this.Margin.ToString(),
				this.Background.ToString(),
				this.FontFamilyHeadline,
				NG.FloatToString(this.FontSizeHeadline),
				NG.BoolToString(this.BoldHeadline),
				NG.BoolToString(this.ItalicHeadline),
				NG.BoolToString(this.UppercaseHeadline),
				NG.EnumToString(this.CropRatio),
				NGColor.ConvertRGBToWebColor(this.ColorHeadline),
				NG.BoolToString(this.ShowSearch),
				NGColor.ConvertRGBToWebColor(this.SearchColor),
				this.SearchBackground.ToString(),
				NGColor.ConvertRGBToWebColor(this.SearchBorderColor),
				this.SearchBorderWidth.ToString(),
				this.SearchRoundedCorners.ToString(),
				this.SearchStyle,
				NG.IntToString(this.SearchTop),
				NG.IntToString(this.SearchRight),
				NG.IntToString(this.SearchWidth),
				this.BackgroundActive.ToString(),
				NGColor.ConvertRGBToWebColor(this.ColorTextActive)
			);
		}
		#endregion Public Methods
	}
	#endregion Structs
}
