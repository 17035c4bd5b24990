/*
 * Renders a live sample of the slider's caption, subcaption, navigation arrows and bullets from a
 * SliderSettings object. Assigning Settings moves the change subscription from the old object to
 * the new one and redraws at once. After that, any PropertyChanged raised by the current settings
 * triggers the same full redraw. UpdatePreview rewrites the visuals from scratch on each pass,
 * except font family and size, which it leaves untouched when the settings give none. The four
 * brush properties are dependency properties and the control is its own DataContext, so markup
 * bound to them sees new colours whenever a redraw replaces them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Media;
using System.ComponentModel;

namespace NGPluginParagraphSliderNS {
    public partial class SettingsPreview : UserControl {

        /// <summary>
        /// The brush properties stay null until the first redraw with non-null settings assigns
        /// them.
        /// </summary>
        public static readonly DependencyProperty PrevNextBrushAProperty = DependencyProperty.Register("PrevNextBrushA", typeof(Brush), typeof(SettingsPreview), new UIPropertyMetadata (null));
        public static readonly DependencyProperty PrevNextBrushBProperty = DependencyProperty.Register("PrevNextBrushB", typeof(Brush), typeof(SettingsPreview), new UIPropertyMetadata (null));
        public static readonly DependencyProperty BulletBrushAProperty = DependencyProperty.Register("BulletBrushA", typeof(Brush), typeof(SettingsPreview), new UIPropertyMetadata (null));
        public static readonly DependencyProperty BulletBrushBProperty = DependencyProperty.Register("BulletBrushB", typeof(Brush), typeof(SettingsPreview), new UIPropertyMetadata (null));
        /// <summary>
        /// The change callback receives both the new and the old value. WPF runs it only when the
        /// stored value actually changes, so reassigning the same settings object neither
        /// resubscribes nor redraws.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(SliderSettings), typeof(SettingsPreview), new UIPropertyMetadata (delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((SettingsPreview)s).OnSettingsChanged((SliderSettings)e.NewValue, (SliderSettings)e.OldValue); }));

        public Brush PrevNextBrushA { get { return (Brush)GetValue(PrevNextBrushAProperty); } set { SetValue(PrevNextBrushAProperty, value); } }
        public Brush PrevNextBrushB { get { return (Brush)GetValue(PrevNextBrushBProperty); } set { SetValue(PrevNextBrushBProperty, value); } }
        public Brush BulletBrushA { get { return (Brush)GetValue(BulletBrushAProperty); } set { SetValue(BulletBrushAProperty, value); } }
        public Brush BulletBrushB { get { return (Brush)GetValue(BulletBrushBProperty); } set { SetValue(BulletBrushBProperty, value); } }
        public SliderSettings Settings { get { return (SliderSettings)GetValue(SettingsProperty); } set { SetValue(SettingsProperty, value); } }

        /// <summary>
        /// Keeps exactly one subscription alive: on the current settings object and on none of the
        /// earlier ones.
        /// </summary>
        private void OnSettingsChanged(SliderSettings newSettings, SliderSettings oldSettings) {

            // Unhooking the old object first matters. Without it, later edits to a replaced
            // settings object would still fire redraws here and would keep this control referenced
            // through that object's event.
            if (oldSettings != null)
                oldSettings.PropertyChanged -= new PropertyChangedEventHandler(newSettings_PropertyChanged);

            if (newSettings != null)
                newSettings.PropertyChanged += new PropertyChangedEventHandler(newSettings_PropertyChanged);

            // Redrawing immediately makes the preview show the new object without waiting for its
            // first change event. A null assignment stops at the guard in UpdatePreview and leaves
            // the last drawing in place.
            UpdatePreview();
        }

        private void newSettings_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Which property changed is ignored; every notification leads to a complete redraw
            // from Settings.
            UpdatePreview();
        }

        private void UpdatePreview() {
            
            // With no settings there is nothing to show, so the controls keep whatever they last
            // displayed.
            if (Settings == null) return;
            
            // Caption

            if (Settings.CaptionBackground != Colors.Transparent) {
                // A non-transparent background gets padding and is redrawn with alpha forced to
                // 100 of 255, about 39 percent, so the alpha in the settings is ignored. For
                // example, opaque red (255, 255, 0, 0) becomes (100, 255, 0, 0). Only exact
                // equality with Colors.Transparent selects the no-background branch.
                borderCaption.Padding = new Thickness(10, 4, 10, 4);
                borderCaption.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, Settings.CaptionBackground.R, Settings.CaptionBackground.G, Settings.CaptionBackground.B));
            } else {
                // Zero padding with no background keeps the caption text positioned as if no box
                // were there.
                borderCaption.Padding = new Thickness(0);
                borderCaption.Background = null;
            }

            caption.Foreground = new SolidColorBrush(Settings.CaptionFont.Color);
            // Family and size are applied only when given. Otherwise the value from the previous
            // pass or from the markup stays, so clearing them in the settings does not restore a
            // default.
            if (!string.IsNullOrEmpty(Settings.CaptionFont.FontFamily))
                caption.FontFamily = new System.Windows.Media.FontFamily(Settings.CaptionFont.FontFamily);
            if (Settings.CaptionFont.FontSize > 0)
                caption.FontSize = Settings.CaptionFont.FontSize;
            // Weight and style, unlike family and size, are reset on every pass from the two
            // booleans.
            caption.FontWeight = Settings.CaptionFont.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            caption.FontStyle = Settings.CaptionFont.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            // The sample text comes from the control's resource dictionary under the key caption.
            // Upper case is produced by String.ToUpper with the current culture, not by a font
            // feature.
            caption.Text = Settings.CaptionFont.UpperCase ? ((String)Resources["caption"]).ToUpper() : (string)Resources["caption"];
        
            // The shadow is a fixed soft black drop shadow; only its presence is configurable.
            if (Settings.CaptionShadow) {
                caption.Effect = new System.Windows.Media.Effects.DropShadowEffect { BlurRadius = 2, Color = System.Windows.Media.Color.FromRgb(0, 0, 0), Opacity = 0.5, ShadowDepth = 2 };
            } else {
                caption.Effect = null;
            }
            
            // SubCaption

            if (Settings.SubCaptionBackground != Colors.Transparent) {
                // The subcaption box follows the same rules as the caption box: padding only with
                // a background, and alpha fixed at 100.
                borderSubCaption.Padding = new Thickness(10, 4, 10, 4);
                borderSubCaption.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, Settings.SubCaptionBackground.R, Settings.SubCaptionBackground.G, Settings.SubCaptionBackground.B));
            } else {
                borderSubCaption.Padding = new Thickness(0);
                borderSubCaption.Background = null;
            }

            subCaption.Foreground = new SolidColorBrush(Settings.SubCaptionFont.Color);
            // As with the caption, an empty family or a size of zero or less keeps the previous
            // value.
            if (!string.IsNullOrEmpty(Settings.SubCaptionFont.FontFamily))
                subCaption.FontFamily = new System.Windows.Media.FontFamily(Settings.SubCaptionFont.FontFamily);
            if (Settings.SubCaptionFont.FontSize > 0)
                subCaption.FontSize = Settings.SubCaptionFont.FontSize;
            subCaption.FontWeight = Settings.SubCaptionFont.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            subCaption.FontStyle = Settings.SubCaptionFont.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            // The sample text is read from the resource key subCaption and upper-cased the same
            // way as the caption.
            subCaption.Text = Settings.SubCaptionFont.UpperCase ? ((String)Resources["subCaption"]).ToUpper() : (string)Resources["subCaption"];

            if (Settings.SubCaptionShadow) {
                subCaption.Effect = new System.Windows.Media.Effects.DropShadowEffect { BlurRadius = 2, Color = System.Windows.Media.Color.FromRgb(0, 0, 0), Opacity = 0.5, ShadowDepth = 2 };
            } else {
                subCaption.Effect = null;
            }
            
            // margin
            
            this.stackPanelCaptions.Margin = new Thickness(Settings.Margin, 0, 0, Settings.Margin);

            // colors
            
            PrevNextBrushA = new SolidColorBrush(Settings.PrevNextColorA);
            // A fresh brush is created on each pass. Replacing the dependency property value is
            // what makes bindings to PrevNextBrushA/B and BulletBrushA/B refresh; these two lines
            // and the two below do that for all four.
            PrevNextBrushB = new SolidColorBrush(Settings.PrevNextColorB);
            
            BulletBrushA = new SolidColorBrush(Settings.BulletColorA);
            BulletBrushB = new SolidColorBrush(Settings.BulletColorB);
            
            // bullet style
           
            previewBulletsDefault.Visibility =          NGUI.BoolToVisibilty(Settings.BulletStyle == "default");
            // Each bullet sample receives true only when BulletStyle equals its key exactly,
            // case-sensitively. Because the keys are all different, at most one sample matches,
            // and a style missing from this list matches none.
            previewBulletsSmall.Visibility =            NGUI.BoolToVisibilty(Settings.BulletStyle == "small");
            previewBulletsRect.Visibility =             NGUI.BoolToVisibilty(Settings.BulletStyle == "rect");
            previewBulletsRectSmall.Visibility =        NGUI.BoolToVisibilty(Settings.BulletStyle == "rectsmall");
            previewBulletsSimple.Visibility =           NGUI.BoolToVisibilty(Settings.BulletStyle == "simple");
            previewBulletsSimpleSmall.Visibility =      NGUI.BoolToVisibilty(Settings.BulletStyle == "simplesmall");
            previewBulletsDiamond.Visibility =          NGUI.BoolToVisibilty(Settings.BulletStyle == "diamond");
            previewBulletsDiamondSmall.Visibility =     NGUI.BoolToVisibilty(Settings.BulletStyle == "diamondsmall");
            previewBulletsSimpleRect.Visibility =       NGUI.BoolToVisibilty(Settings.BulletStyle == "simplerect");
            previewBulletsSimpleRectSmall.Visibility =  NGUI.BoolToVisibilty(Settings.BulletStyle == "simplerectsmall");
            previewBulletsHexagon.Visibility =          NGUI.BoolToVisibilty(Settings.BulletStyle == "hexagon");
            
            // prev/next style
           
            previewPrevNextDefault.Visibility =     NGUI.BoolToVisibilty(Settings.PrevNextStyle == "default");
            // The arrow samples use the same exact, case-sensitive matching against PrevNextStyle,
            // so at most one of them is passed true.
            previewPrevNextTriangle.Visibility =    NGUI.BoolToVisibilty(Settings.PrevNextStyle == "triangle");
            previewPrevNextSmall.Visibility =       NGUI.BoolToVisibilty(Settings.PrevNextStyle == "small");
            previewPrevNextRound.Visibility =       NGUI.BoolToVisibilty(Settings.PrevNextStyle == "round");
            previewPrevNextCircle.Visibility =      NGUI.BoolToVisibilty(Settings.PrevNextStyle == "circle");
            previewPrevNextHigh.Visibility =        NGUI.BoolToVisibilty(Settings.PrevNextStyle == "high");
            previewPrevNextThin.Visibility =        NGUI.BoolToVisibilty(Settings.PrevNextStyle == "thin");
            previewPrevNextBasic.Visibility =       NGUI.BoolToVisibilty(Settings.PrevNextStyle == "basic");
            previewPrevNextOrganic.Visibility =     NGUI.BoolToVisibilty(Settings.PrevNextStyle == "organic");
            previewPrevNextSciFi.Visibility =       NGUI.BoolToVisibilty(Settings.PrevNextStyle == "scifi");
            previewPrevNextCurve.Visibility =       NGUI.BoolToVisibilty(Settings.PrevNextStyle == "curve");
            previewPrevNextArrow.Visibility =       NGUI.BoolToVisibilty(Settings.PrevNextStyle == "arrow");
        }
        
        /// <summary>
        /// Settings is normally assigned after construction, and that assignment produces the first
        /// real drawing.
        /// </summary>
        public SettingsPreview() {
            this.InitializeComponent();
            // This runs after InitializeComponent, so markup bindings with no explicit source
            // resolve against this control's own brush properties.
            this.DataContext = this;
        }
    }

}
