/*
 * Holds the data of a panorama text paragraph: HTML text, background, foreground and frame colors,
 * two text paddings and a fade effect. Each value is persisted under the paragraphpanoramatext
 * domain through its mapped property. Colors live in Color fields and reach storage only through
 * string properties that convert to and from web color notation. The class also exchanges its text
 * by drag and drop in the NGHTMLText format, which the factory's HandleDragOver checks for.
 */
using System;
using System.Windows;
using System.Windows.Media;


using ZalvaRo;

namespace NGPluginParagraphPanoramaTextNS
{
	/// <summary>
	/// Paragraph-Plugin für Panoramatext
	/// </summary>
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphPanoramaText : NGPluginParagraph
	{
		public const string DomainParagraphPanoramaText = "paragraphpanoramatext";
		
		// Modell		
		[NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeFullText, Domain = DomainParagraphPanoramaText, Localized = true)]
		public string Text {get; set;}
		
		// als Verbose-Property ansprechen, so dass das Color-Property intern sein kann
		public Color ColorBackground;
		public Color ColorForeground;
		/// <summary>
		/// Parsing a stored value hands Colors.Transparent to the converter as its default, which
		/// differs from the gray 85,85,85 that the constructor sets.
		/// </summary>
		[NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaText)]
		public string ColorBackgroundVerbose {
			get { return NGColor.ConvertRGBToWebColor(ColorBackground); }
			set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
		}
		[NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaText)]
		public string ColorForegroundVerbose {
			get { return NGColor.ConvertRGBToWebColor(ColorForeground); }
			// The foreground default passed to the converter is white, matching the constructor
			// default.
			set { ColorForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255,255,255)); }
		}
		public Color ColorFrame;
		[NGObjectMappedProperty("colorframe", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaText)]
		public string ColorFrameVerbose {
			get { return NGColor.ConvertRGBToWebColor(ColorFrame); }
			set { ColorFrame = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
		}
		[NGObjectMappedProperty("fadeeffect", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanoramaText)]
		public string FadeEffect {get; set;}
		[NGObjectMappedProperty("textpaddingtopbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPanoramaText)]
		public int TextPaddingTopBottom {get; set;}
		[NGObjectMappedProperty("textpaddingleftright", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPanoramaText)]
		public int TextPaddingLeftRight {get; set;}
		
		/// <summary>
		/// New paragraphs start with empty text and fade effect, padding 5 at top and bottom, and 0
		/// at left and right.
		/// </summary>
		public NGPluginParagraphPanoramaText() {
			PluginName = "NGPluginParagraphPanoramaText";
			Text = "";
			FadeEffect = "";
			ColorBackground = Color.FromRgb(85,85,85);
			ColorForeground = Colors.White;
			ColorFrame = Colors.Transparent;
			TextPaddingTopBottom = 5;
			TextPaddingLeftRight = 0;
		}                                   
		
		/// <summary>
		/// Liefert eine Komponente, welche eine Daten als Preview darstellen kann.
		/// </summary>
		/// <returns>Anzeigekomponente</returns>
		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}
		
		/// <summary>
		/// Plugin kopieren
		/// </summary>
		/// <returns></returns>
		public override NGObjectMapped Clone() {
			// Starts from a fresh instance with constructor defaults before CloneTo runs on it.
			NGPluginParagraphPanoramaText clone = new NGPluginParagraphPanoramaText();
			CloneTo(clone);
			return clone;
		}
		// Liefert verbundene Daten, z.B. um Dragging des Textes zu ermöglichen
		public override IDataObject GetRelatedData()
		{
			IDataObject data = new DataObject();
			data.SetData("NGHTMLText", Text);
			return data;
		}

		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			// Data that is missing in the NGHTMLText format, or is not a string, gives null and
			// leaves Text unchanged.
			string draggedText = draggedObject.GetData("NGHTMLText") as string;
			if (draggedText != null)
			{
				this.Text = draggedText;
			}
		}
	}
}
