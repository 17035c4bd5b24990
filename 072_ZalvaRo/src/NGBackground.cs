using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ZalvaRo
{
	/// <summary>
	/// Value type describing the background of an element. Its text form starts with the style
	/// and is separated by single spaces:
	/// "" (none), "solid color", "gradient color secondcolor fadeheight" or
	/// "picture pictureuid fillcolor stretch fix", for example "solid ffffff".
	/// Colours are web colours, or "transparent".
	/// </summary>
	public struct NGBackground : IEquatable<NGBackground>
	{
		public enum BackgroundStyles
		{
			None,
			SolidColor,
			GradientColor,
			Picture
		}

		private const string StyleSolid = "solid";
		private const string StyleGradient = "gradient";
		private const string StylePicture = "picture";

		public BackgroundStyles Style;
		/// <summary>
		/// The solid colour, the gradient's start colour or the fill colour behind a picture.
		/// </summary>
		public Color Color;
		/// <summary>
		/// The gradient's end colour.
		/// </summary>
		public Color SecondColor;
		/// <summary>
		/// Height over which the gradient fades from Color to SecondColor.
		/// </summary>
		public int FadeHeight;
		public string PictureUID;
		/// <summary>
		/// The picture fills the element instead of being tiled.
		/// </summary>
		public bool Stretch;
		/// <summary>
		/// The picture stays fixed while the page scrolls.
		/// </summary>
		public bool Fix;

		public NGBackground(BackgroundStyles style, Color color, Color secondColor, int fadeHeight, string pictureUID, bool stretch, bool fix)
		{
			Style = style;
			Color = color;
			SecondColor = secondColor;
			FadeHeight = fadeHeight;
			PictureUID = pictureUID;
			Stretch = stretch;
			Fix = fix;
		}

		public NGBackground(BackgroundStyles style, Color color, Color secondColor)
			: this(style, color, secondColor, 0, "", false, false)
		{
		}

		/// <summary>
		/// Parses the text written by ToString. An empty text, "none", an unknown style or a wrong
		/// part count gives no background.
		/// </summary>
		public NGBackground(string data)
			: this(BackgroundStyles.None, Colors.Transparent, Colors.Transparent)
		{
			string[] parts = (data ?? "").Split(' ');
			if (parts[0] == StyleSolid && parts.Length == 2)
				this = CreateSolidColor(StringToColor(parts[1]));
			else if (parts[0] == StyleGradient && parts.Length == 4)
				this = CreateGradientColor(StringToColor(parts[1]), StringToColor(parts[2]), NG.StringToInt(parts[3]));
			else if (parts[0] == StylePicture && parts.Length == 5)
				this = CreatePicture(parts[1], NG.StringToBool(parts[3]), StringToColor(parts[2]), NG.StringToBool(parts[4]));
		}

		public static NGBackground CreateSolidColor(Color color)
		{
			return new NGBackground(BackgroundStyles.SolidColor, color, Colors.Transparent);
		}

		public static NGBackground CreateGradientColor(Color startColor, Color endColor, int fadeHeight)
		{
			return new NGBackground(BackgroundStyles.GradientColor, startColor, endColor, fadeHeight, "", false, false);
		}

		public static NGBackground CreatePicture(string pictureUID, bool stretch, Color fillColor, bool fix)
		{
			return new NGBackground(BackgroundStyles.Picture, fillColor, Colors.Transparent, 0, pictureUID, stretch, fix);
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

		/// <summary>
		/// Replaces the first colour (solid colour, gradient start or picture fill) and returns the
		/// changed background. An unreadable web colour keeps the old colour.
		/// </summary>
		public NGBackground ApplyColorDependency(string color)
		{
			Color = NGColor.ConvertWebColorToRGB(color, Color);
			return this;
		}

		/// <summary>
		/// Replaces the gradient's end colour and returns the changed background.
		/// </summary>
		public NGBackground ApplySecondColorDependency(string color)
		{
			SecondColor = NGColor.ConvertWebColorToRGB(color, SecondColor);
			return this;
		}

		public NGBackground ApplyPictureDependency(string pictureUID)
		{
			PictureUID = pictureUID;
			return this;
		}

		/// <summary>
		/// Applies a dependency listed by AppendToDependencyList; the part is chosen by the suffix
		/// of the key (".color", ".startcolor", ".endcolor" or ".picture").
		/// </summary>
		public void ApplyDependency(string dependencyProperty, string value)
		{
			if (dependencyProperty.EndsWith(".color") || dependencyProperty.EndsWith(".startcolor"))
				ApplyColorDependency(value);
			else if (dependencyProperty.EndsWith(".endcolor"))
				ApplySecondColorDependency(value);
			else if (dependencyProperty.EndsWith(".picture"))
				ApplyPictureDependency(value);
		}

		/// <summary>
		/// Lists the parts the current style uses, each under id plus a suffix: ".color" for a solid
		/// colour or picture fill, ".startcolor" and ".endcolor" for a gradient, ".picture" for a
		/// picture. Transparent colours and an empty picture are not listed.
		/// </summary>
		public void AppendToDependencyList(string module, string id, List<NGDependency> list)
		{
			switch (Style)
			{
				case BackgroundStyles.SolidColor:
					if (Color != Colors.Transparent)
						list.Add(NGDependency.NewColor(module, id + ".color", Color));
					break;
				case BackgroundStyles.GradientColor:
					if (Color != Colors.Transparent)
						list.Add(NGDependency.NewColor(module, id + ".startcolor", Color));
					if (SecondColor != Colors.Transparent)
						list.Add(NGDependency.NewColor(module, id + ".endcolor", SecondColor));
					break;
				case BackgroundStyles.Picture:
					if (!String.IsNullOrEmpty(PictureUID))
						list.Add(NGDependency.NewPicture(module, id + ".picture", PictureUID));
					if (Color != Colors.Transparent)
						list.Add(NGDependency.NewColor(module, id + ".color", Color));
					break;
			}
		}

		/// <summary>
		/// Two backgrounds are equal when they have the same style and the same text form, so
		/// parts the style does not use are ignored.
		/// </summary>
		public bool Equals(NGBackground other)
		{
			return Style == other.Style && ToString() == other.ToString();
		}

		public override string ToString()
		{
			switch (Style)
			{
				case BackgroundStyles.SolidColor:
					return String.Join(" ", StyleSolid, ColorToString(Color));
				case BackgroundStyles.GradientColor:
					return String.Join(" ", StyleGradient, ColorToString(Color), ColorToString(SecondColor), NG.IntToString(FadeHeight));
				case BackgroundStyles.Picture:
					return String.Join(" ", StylePicture, PictureUID, ColorToString(Color), NG.BoolToString(Stretch), NG.BoolToString(Fix));
			}
			return "";
		}
	}
}
