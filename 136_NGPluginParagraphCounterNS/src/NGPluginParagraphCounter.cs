/*
 * Holds the settings of a counter paragraph, stored as mapped properties in the "paragraphcounter"
 * domain: offset, digits, style and icon colour. The icon colour is kept as a Color and stored
 * through ColorValueIcon as a web colour string. The constructor sets the defaults. Clone copies
 * the object through CloneTo into a new instance, and CreatePreview returns a Preview element.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Media;

namespace NGPluginParagraphCounterNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphCounter : NGPluginParagraph
	{
		public const string DomainParagraphCounter = "paragraphcounter";

		//############################
		// Properties
		//############################

		[NGObjectMappedProperty("offset", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCounter)]
		public int Offset { get; set; }
		[NGObjectMappedProperty("digits", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCounter)]
		public int Digits { get; set; }
		[NGObjectMappedProperty("style", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphCounter)]
		public string Style { get; set; }

		/// <summary>
		/// This property is not mapped itself. It is stored through ColorValueIcon.
		/// </summary>
		public Color ColorIcon { get; set; }

		[NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphCounter)]
		public string ColorValueIcon
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(ColorIcon);
			}

			set
			{
				// The conversion is given RGB 85,85,85, the constructor's default icon colour, as
				// its second argument.
				ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(85, 85, 85));
			}
		}

		//############################
		// Constructor
		//############################


		public NGPluginParagraphCounter()
		{
			PluginName = "NGPluginParagraphCounter";

			Offset = 0;
			// A default of 8 digits matches index 4 in the editor's digits combo box.
			Digits = 8;
			Style = "_default";

			ColorIcon = Color.FromRgb(85, 85, 85);
		}

		public override NGObjectMapped Clone()
		{
			NGPluginParagraphCounter p = new NGPluginParagraphCounter();

			CloneTo(p);

			return p;
		}

		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}
	}
}
