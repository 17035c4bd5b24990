/*
 * Holds the data model for a transition paragraph and a converter that turns a style identifier
 * into a brush. NGPluginParagraphTransition keeps two WPF colors, a style identifier and a
 * panorama flag. Only the string and bool properties carry NGObjectMappedPropertyAttribute, all in
 * the paragraphtransition domain, so the colors reach the mapping through string twins.
 * CreatePreview binds a Preview control to PreviewData, and ValueConverterBrush looks identifiers
 * up in a shared TransitionStyles instance that is created lazily.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphTransitionNS {
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTransition : NGPluginParagraph {

        // Domain des Objektes, in dem die Propertys in der NG-Datenbank gespeichert werden sollen
        public const string DomainParagraphTransition = "paragraphtransition";

        public NGPluginParagraphTransition()
            : base() {

            PluginName = "NGPluginParagraphTransition";

            // Defaults are a light grey transition color (235, 235, 235) and a transparent
            // background. The style is the first list entry, topleft, with PreviewData matching
            // it, and panorama is on.
            ColorTransition = Color.FromRgb(235, 235, 235);
            ColorBackground = Colors.Transparent;
            TransitionStyle = "topleft";
            PreviewData = TransitionStyle;
            Panorama = true;
        }

        public Color ColorTransition { get; set; }

        [NGObjectMappedPropertyAttribute("colortransition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTransition)]
        public string ColorTransitionVerbose {
            // The getter writes the color as a web color string. The setter parses one and passes
            // the constructor's light grey as its fallback value.
            get { return (NGColor.ConvertRGBToWebColor(ColorTransition)); }
            set { ColorTransition = (NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(235, 235, 235))); }
        }

        public Color ColorBackground { get; set; }

        [NGObjectMappedPropertyAttribute("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTransition)]
        public string ColorBackgroundVerbose {
            get { return (NGColor.ConvertRGBToWebColor(ColorBackground)); }
            // The fallback is transparent, the same as the constructor default.
            set { ColorBackground = (NGColor.ConvertWebColorToRGB(value, Colors.Transparent)); }
        }

        [NGObjectMappedPropertyAttribute("transitionstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTransition)]
        public string TransitionStyle { get; set; }

        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTransition)]
        public bool Panorama { get; set; }

        // Erzeugt eine Kopie dieses Objektes
        public override NGObjectMapped Clone() {
            // The new instance starts from constructor defaults before CloneTo is applied to it.
            NGPluginParagraphTransition paragraph = new NGPluginParagraphTransition();
            CloneTo(paragraph);
            return (paragraph);
        }

        // wird in ListView der Plugins angezeigt
        public override FrameworkElement CreatePreview() {
            Preview paragraphPreview = new Preview();
            // The preview is bound to this object's PreviewData, so its property callback draws
            // the selected style.
            paragraphPreview.SetBinding(Preview.PreviewDataProperty, new Binding("PreviewData") { Source = this });
            return (paragraphPreview);
        }
    }

    [ValueConversion(typeof(string), typeof(Brush))]
    public class ValueConverterBrush : IValueConverter {

        /// <summary>
        /// A single lookup is shared by all converter instances and is created on the first Convert
        /// call.
        /// </summary>
        static TransitionStyles transitionStyles;

        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {

            // TransitionStyles anlegen
            if (transitionStyles == null) {
                transitionStyles = new TransitionStyles();
            }

            // id leer?
            if (value == null) {
                // A null identifier gives no brush.
                return null;
            }

            // TransitionStyle holen
            return transitionStyles[(string)value];
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
            // The conversion works one way only, from identifier to brush.
            throw new NotSupportedException();
        }
    }

}
