/*
 * Stores style settings for FAQ output: border and text colors for normal, active and hover
 * states, plus vertical and horizontal padding and a bottom margin, all in the "faq" domain. Code
 * uses each color as a WPF Color, while a mapped string twin converts it to and from web-color
 * text through NGColor. The constructor sets the defaults and the Id "FAQ". Clone creates a
 * default instance and lets the base CloneTo copy values over it.
 */
using System.Windows.Media;

namespace ZalvaRo
{
	[NGObjectMappedAttribute("NGSettingsFAQ")]
	public class NGSettingsFAQ : NGSetting
	{
		#region Public constants .................................................

		public const string DomainFAQ = "faq";

		#endregion

        #region Public constructor ..................................................

		public NGSettingsFAQ() :
			base()
		{
			// Hover colors default to transparent, while the other four colors start as explicit
			// opaque RGB values.
			ColorBorder = Color.FromRgb(215, 215, 215);
			ColorBorderActive = Color.FromRgb(70, 70, 70);
			ColorBorderHover = Colors.Transparent;
			ColorText = Color.FromRgb(155, 155, 155);
			ColorTextActive = Color.FromRgb(70, 70, 70);
			ColorTextHover = Colors.Transparent;
			PaddingVertical = 10;
			PaddingHorizontal = 20;
			MarginBottom = 20;
			Id = "FAQ";
		}

		#endregion

		#region Mapped Properties ..................................................

		/// <summary>
		/// The getter formats ColorBorder as web-color text. The setter parses text back and passes
		/// SteelBlue as the fallback color to ConvertWebColorToRGB, which differs from the
		/// constructor default.
		/// </summary>
		[NGObjectMappedProperty("colorvalueborder", NGProperty.PropertyTypes.TypeString, Domain = DomainFAQ, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
		public string ColorValueBorder
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorBorder);
			}
			set
			{
				ColorBorder = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
			}
		}

		public Color ColorBorder { get; set; }

		/// <summary>
		/// Same conversion as ColorValueBorder, but with Transparent as the fallback; the hover
		/// twins and ColorValueTextActive also use Transparent.
		/// </summary>
		[NGObjectMappedProperty("colorvalueborderactive", NGProperty.PropertyTypes.TypeString, Domain = DomainFAQ, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
		public string ColorValueBorderActive
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorBorderActive);
			}
			set
			{
				ColorBorderActive = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
			}
		}

		public Color ColorBorderActive { get; set; }

		[NGObjectMappedProperty("colorvalueborderhover", NGProperty.PropertyTypes.TypeString, Domain = DomainFAQ, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
		public string ColorValueBorderHover
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorBorderHover);
			}
			set
			{
				ColorBorderHover = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
			}
		}

		public Color ColorBorderHover { get; set; }

		/// <summary>
		/// Text color passes White as its parse fallback, while the constructor default is an
		/// explicit RGB value.
		/// </summary>
		[NGObjectMappedProperty("colorvaluetext", NGProperty.PropertyTypes.TypeString, Domain = DomainFAQ, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
		public string ColorValueText
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorText);
			}
			set
			{
				ColorText = NGColor.ConvertWebColorToRGB(value, Colors.White);
			}
		}

		public Color ColorText { get; set; }


		[NGObjectMappedProperty("colorvaluetexthover", NGProperty.PropertyTypes.TypeString, Domain = DomainFAQ, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
		public string ColorValueTextHover
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorTextHover);
			}
			set
			{
				ColorTextHover = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
			}
		}

		public Color ColorTextHover { get; set; }

		[NGObjectMappedProperty("colorvaluetextactive", NGProperty.PropertyTypes.TypeString, Domain = DomainFAQ, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
		public string ColorValueTextActive
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorTextActive);
			}
			set
			{
				ColorTextActive = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
			}
		}

		public Color ColorTextActive { get; set; }

		/// <summary>
		/// Spacing values are plain ints, mapped without conversion or change notification. The
		/// constructor defaults are 10, 20 and 20.
		/// </summary>
		[NGObjectMappedProperty("paddingvertical", NGProperty.PropertyTypes.TypeInt, Domain = DomainFAQ)]
		public int PaddingVertical { get; set; }

		[NGObjectMappedProperty("paddinghorizontal", NGProperty.PropertyTypes.TypeInt, Domain = DomainFAQ)]
		public int PaddingHorizontal { get; set; }

		[NGObjectMappedProperty("marginbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainFAQ)]
		public int MarginBottom { get; set; }

		#endregion

		#region Public methods ...........................................................

		public override NGObjectMapped Clone()
		{
			NGSettingsFAQ clone = new NGSettingsFAQ();
			CloneTo(clone);
			return clone;
		}
		#endregion

	}
}
