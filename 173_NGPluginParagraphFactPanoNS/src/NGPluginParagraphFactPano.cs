/*
 * Holds the stored settings of one panel paragraph: localized text, a background picture, three
 * video references, the list items, colours, frame, padding, sizes and an animation name. Each
 * mapped property is tagged with a storage key in the paragraphfactpano domain, and the framework
 * attributes decide how it is persisted. Colours are kept as WPF Color fields, and string wrapper
 * properties map them to web colour text. The constructor sets the defaults a new paragraph starts
 * with, Clone builds a fresh instance and hands it to CloneTo, and CreatePreview supplies the
 * preview control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginParagraphFactPanoNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphFactPano : NGPluginParagraph
    {
        /// <summary>
        /// Domain name shared by every mapped property of this paragraph type.
        /// </summary>
        public const String DomainParagraphFactPano = "paragraphfactpano";

        /// <summary>
        /// Localized is set on text, subcaption and items only, so pictures, videos, colours and
        /// layout are shared across languages.
        /// </summary>
        [NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFactPano, Localized = true)]
        public string Text { get; set; }

        [NGObjectMappedProperty("subcaption", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFactPano, Localized = true)]
        public string SubCaption { get; set; }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphFactPano)]
        public string PictureUID { get; set; }

        [NGObjectMappedProperty("mp4", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphFactPano)]
        public string MP4 { get; set; }

        [NGObjectMappedProperty("ogg", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphFactPano)]
        public string Ogg { get; set; }

        [NGObjectMappedProperty("webm", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphFactPano)]
        public string WebM { get; set; }
                
        [NGObjectMappedProperty("parallax", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int Parallax { get; set; }

        [NGObjectMappedProperty("brightness", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int Brightness { get; set; }

        [NGObjectMappedProperty("captionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int CaptionSize { get; set; }

        [NGObjectMappedProperty("textsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int TextSize { get; set; }

        /// <summary>
        /// Each string is one list entry as item XML produced by ListItemFactPano.ToString, stored
        /// as a localized list.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFactPano, Localized = true, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<String> Items { get; set; }


        /// <summary>
        /// Plain field with no mapping attribute; it is persisted through ColorForegroundVerbose.
        /// </summary>
        public Color ColorForeground;

        /// <summary>
        /// Converts the colour to web colour text for storage and back on load, passing
        /// Colors.White to the conversion, the same colour the constructor sets.
        /// </summary>
        [NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactPano)]
        public string ColorForegroundVerbose
        {
            get { return ( NGColor.ConvertRGBToWebColor(ColorForeground)); }
            set { ColorForeground = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }
            
        /// <summary>
        /// Persisted through ColorBackgroundVerbose, whose conversion is given Colors.Black.
        /// </summary>
        public Color ColorBackground;

        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactPano)]
        public string ColorBackgroundVerbose
        {
            get { return (NGColor.ConvertRGBToWebColor(ColorBackground)); }
            set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        /// <summary>
        /// Persisted through ColorImageBackgroundVerbose, whose conversion is given Colors.Gray.
        /// </summary>
        public Color ColorImageBackground;

        [NGObjectMappedProperty("colorimagebackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactPano)]
        public string ColorImageBackgroundVerbose
        {
            get { return (NGColor.ConvertRGBToWebColor(ColorImageBackground)); }
            set { ColorImageBackground = NGColor.ConvertWebColorToRGB(value, Colors.Gray); }
        }
        
        /// <summary>
        /// Persisted through ColorFrameVerbose, whose conversion is given Colors.White.
        /// </summary>
        public Color ColorFrame;

        [NGObjectMappedProperty("colorframe", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactPano)]
        public string ColorFrameVerbose
        {
            get { return (NGColor.ConvertRGBToWebColor(ColorFrame)); }
            set { ColorFrame = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedProperty("framethickness", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int FrameThickness { get; set; }

        [NGObjectMappedProperty("paddingvertical", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int PaddingVertical { get; set; }

        [NGObjectMappedProperty("paddinghorizontal", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int PaddingHorizontal { get; set; }

        [NGObjectMappedProperty("round", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactPano)]
        public int Round { get; set; }

        [NGObjectMappedProperty("animation", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactPano)]
        public string Animation { get; set; }

        /// <summary>
        /// Defaults for a new paragraph: Items starts as an empty list so the editor can clear and
        /// fill it, brightness starts at -30, and the image background is the grey 119,119,119.
        /// </summary>
        public NGPluginParagraphFactPano()
            : base()
        {
            PluginName = "NGPluginParagraphFactPano";
            Text = "";
            SubCaption = "";
            PictureUID = "";
            Parallax = 30;
            Brightness = -30;
            Items = new List<string>();
            ColorForeground = Colors.White;
            ColorBackground = Colors.Black;
            ColorFrame = Colors.White;
            ColorImageBackground = Color.FromRgb(119, 119, 119);
            FrameThickness = 1;
            PaddingHorizontal = 18;
            PaddingVertical = 12;
            Round = 0;
            Animation = "";
            TextSize = 18;
            CaptionSize = 36;
            MP4 = "";
            Ogg = "";
            WebM = "";
        }

        /// <summary>
        /// A fresh instance carries every constructor default before CloneTo fills it from this
        /// paragraph.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphFactPano newParagraph = new NGPluginParagraphFactPano();

            this.CloneTo(newParagraph);

            return (newParagraph);
        }

		/// <summary>
		/// Returns a new Preview control on each call.
		/// </summary>
		public override FrameworkElement CreatePreview()
		{
			return ( new Preview() );
		}
    }
}
