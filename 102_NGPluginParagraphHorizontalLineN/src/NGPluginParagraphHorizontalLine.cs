/*
 * Holds the settings of a horizontal line paragraph, each mapped under the
 * "paragraphhorizontalline" domain. The color is kept only as a web-color string in
 * LineColorVerbose, and LineColor converts to and from it. A MaxLineWidth of -1 marks no limit.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Media;

namespace NGPluginParagraphHorizontalLineNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphHorizontalLine : NGPluginParagraph
    {
        public const string DomainParagraphHorizontalLine = "paragraphhorizontalline";

        public NGPluginParagraphHorizontalLine()
        {
            PluginName = "NGPluginParagraphHorizontalLine";
			LineThickness = 1;
			// Assigning through the LineColor setter stores the default gray as its web-color
			// string.
			LineColor = Color.FromRgb(136, 136, 136);
			LineWidth = 100;
			// The editor shows -1 as slider value 310 and turns any slider value above 300 back
			// into -1.
			MaxLineWidth = -1;
			Panorama = false;
		}

		[NGObjectMappedProperty("linecolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphHorizontalLine)]
		public string LineColorVerbose
        {
            get;
            set;
        }

		public Color LineColor
		{
			get
			{
				// The default gray is passed as the fallback for the conversion.
				return NGColor.ConvertWebColorToRGB(LineColorVerbose, Color.FromRgb(136, 136, 136));
			}
			set
			{
				LineColorVerbose = NGColor.ConvertRGBToWebColor(value);
			}
		}

		[NGObjectMappedProperty("linethickness", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphHorizontalLine)]
		public int LineThickness
        {
            get;
            set;
        }

		[NGObjectMappedProperty("linewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphHorizontalLine)]
		public int LineWidth
		{
			get;
			set;
		}

		[NGObjectMappedProperty("maxlinewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphHorizontalLine)]
		public int MaxLineWidth
		{
			get;
			set;
		}

		[NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphHorizontalLine)]
		public bool Panorama
		{
			get;
			set;
		}

		public override NGObjectMapped Clone()
        {
            // The new instance starts with the constructor defaults before CloneTo runs.
            NGPluginParagraphHorizontalLine paragraph = new NGPluginParagraphHorizontalLine();
            base.CloneTo(paragraph);
            return paragraph;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
