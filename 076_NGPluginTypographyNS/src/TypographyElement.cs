/*
 * Describes one text element of a typography setup. The constructor's flags decide which
 * PropertyItem editors are created and listed in PropertyItems. Read-only Display* properties turn
 * the current item values into WPF values that a preview can bind to. When any item changes,
 * OnValueChanged raises change notifications for the display values and then calls the caller's
 * callback. Session reaches the element by binding from a source object and is forwarded to a
 * BackgroundBrush, whose Brush flows back into DisplayBackground.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Effects;
using NGPluginTypographyNS;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;

namespace NGPluginTypographyNS
{
    public class TypographyElement : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Session is a dependency property so that BindSession can bind it from another object and
        /// BindToBackgroundBrush can use this element as a binding source.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(TypographyElement), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public List<PropertyItem> PropertyItems { get; private set; }
        [System.ComponentModel.Category("Common Properties")]
        public string Caption { get; private set; }

        [System.ComponentModel.Category("Common Properties")]
        public Selectable.Types IsSelected { get; set; }

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Each item field stays null unless its flag was set in the constructor. Font and
        /// Underline are the exceptions: both are always created, even when they are not listed in
        /// PropertyItems.
        /// </summary>
        public PropertyItemFontStyle FontStyle;
        public PropertyItemFont Font;
        public PropertyItemBoolean Underline;
        public PropertyItemColor BorderColor;
        public PropertyItemMargin BorderWidth;
        public PropertyItemBackground Background;
        public PropertyItemBackground AltBackground;
        public PropertyItemMargin Padding;
        public PropertyItemParagraphMargin Margin;
        public PropertyItemAlignment Alignment;
        public PropertyItemInt LineHeight;
        public PropertyItemRoundedCorners RoundedCorners;
        public PropertyItemShadow Shadow;

        public PropertyItemFontStyle HoverFontStyle;
        public PropertyItemBoolean HoverUnderline;
        public PropertyItemColor HoverBorderColor;

        public PropertyItemColor FocusBorderColor;
        public PropertyItemBackground FocusBackground;
        public PropertyItemShadow FocusShadow;

        public PropertyItemColor SelectionForeground;
        public PropertyItemColor SelectionBackground;

        public PropertyItemColor ErrorColor;

        public PropertyItemBackground HoverBackground;

        public PropertyItemColor PreviewBackground;
        public PropertyItemColor PreviewForeground;
        public PropertyItemRoundedCorners PreviewRoundedCorners;
        public PropertyItemShadow PreviewShadow;

        /// <summary>
        /// Created only when the element has a box; otherwise it stays null.
        /// </summary>
        private BackgroundBrush backgroundBrush { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [System.ComponentModel.Category("Common Properties")]
        public bool DontStretch { get; private set; }



        [System.ComponentModel.Category("Common Properties")]
        public double DisplayLetterSpacing
        {
            get
            {
                // Scales the stored letter spacing down by ten, so a stored value of 15 displays
                // as 1.5.
                return Font.Value.LetterSpacing / 10.0;
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public double DisplayFontSize
        {
            get
            {
                return Font.Value.FontSize;
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public string DisplayFontFamily
        {
            get
            {
                return Font.Value.FontFamily;
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.FontWeight DisplayFontWeight
        {
            get
            {
                // When a FontStyle editor exists, its bold flag takes precedence. Font still
                // exists in that case, with its defaults, and keeps supplying family and size.
                if (FontStyle == null)
                {
                    return Font.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
                }
                else
                {
                    return FontStyle.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.FontStyle DisplayFontStyle
        {
            get
            {
                if (FontStyle == null)
                {
                    return Font.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
                }
                else
                {
                    return FontStyle.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.Media.SolidColorBrush DisplayForeground
        {
            get
            {
                if (FontStyle == null)
                {
                    // A new brush is built on every read, so each change notification hands
                    // bindings a fresh object.
                    return new System.Windows.Media.SolidColorBrush(Font.Value.Color);
                }
                else
                {
                    return new System.Windows.Media.SolidColorBrush(FontStyle.Value.Color);
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool DisplayUnderline
        {
            get
            {
                // Reads Underline even when hasUnderline was false. Underline always exists, so
                // this reads its stored value, which starts as false.
                return Underline.Value;
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.Thickness DisplayBorderWidth
        {
            get
            {
                // Elements without a box have no BorderWidth, so they get a zero thickness
                // instead.
                if (BorderWidth == null)
                {
                    return new System.Windows.Thickness(0);
                }
                else
                {
                    return BorderWidth.Value.ToThickness();
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.Media.SolidColorBrush DisplayBorderBrush
        {
            get
            {
                if (BorderColor == null)
                {
                    // Without a box there is no BorderColor, so the shared transparent brush is
                    // returned and no border is drawn.
                    return System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    return new System.Windows.Media.SolidColorBrush(BorderColor.Value);
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.Thickness DisplayPadding
        {
            get
            {
                if (Padding == null)
                {
                    return new System.Windows.Thickness(0);
                }
                else
                {
                    return Padding.Value.ToThickness();
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public System.Windows.CornerRadius DisplayCornerRadius
        {
            get
            {
                if (RoundedCorners == null)
                {
                    return new System.Windows.CornerRadius(0);
                }
                else
                {
                    return RoundedCorners.Value.ToCornerRadius();
                }
            }
        }


        /// <summary>
        /// Cached and reused: each read of DisplayDropShadowEffect updates this one instance
        /// instead of creating a new effect.
        /// </summary>
        private System.Windows.Media.Effects.DropShadowEffect dropShadowEffect;

        public System.Windows.Media.Effects.DropShadowEffect DisplayDropShadowEffect
        {
            get
            {
                // A missing shadow editor, or an opacity of 0, yields null so that no effect is
                // applied at all.
                if (Shadow == null || Shadow.Value.Opacity == 0)
                {
                    return null;
                }
                else
                {

                    if (dropShadowEffect == null)
                    {
                        dropShadowEffect = new System.Windows.Media.Effects.DropShadowEffect();
                    }

                    // Opacity is stored as a percentage, so 40 becomes 0.4. The compass direction
                    // is converted to an angle by DirectionSelector.
                    dropShadowEffect.Opacity = Shadow.Value.Opacity/100.0;
                    dropShadowEffect.BlurRadius = Shadow.Value.Blur;
                    dropShadowEffect.ShadowDepth = Shadow.Value.Offset;
                    dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(Shadow.Value.Direction);
                    return dropShadowEffect; ;
                }
            }
        }

        /// <summary>
        /// Set only in the constructor. DisplayText derives the shown string from it.
        /// </summary>
        private string text = "";

        [System.ComponentModel.Category("Common Properties")]
        public string DisplayText
        {
            get
            {
                if (Font.Value.UpperCase)
                {
                    // ToUpper uses the current culture, so the result can depend on the machine's
                    // culture settings.
                    return text.ToUpper();
                }
                else
                {
                    return text;
                }
            }
        }

        /// <summary>
        /// Registered under the name "DisplayBackground", which matches the CLR wrapper below.
        /// Changes to it are reported by the dependency property system, not by OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            System.Windows.DependencyProperty.Register("DisplayBackground",
                typeof(Brush), typeof(TypographyElement), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public Brush DisplayBackground
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }


        /// <summary>
        /// The caller's callback, passed in through the constructor. OnValueChanged invokes it
        /// last, after the display notifications have been raised.
        /// </summary>
        public event PropertyItem.ValueChangedDelegate ValueChanged;

        /// <summary>
        /// Some flags only take effect together with another. hasAlignment matters only with
        /// hasParagraphFormat, and hasFx only with hasBox. The hover underline needs hasMouseOver
        /// and hasUnderline, and the hover border and background need hasMouseOver and hasBox.
        /// Every editor gets OnValueChanged as its change callback, so any edit passes through that
        /// method.
        /// </summary>
        public TypographyElement(string caption, string text, bool useFontStyle, bool hasParagraphFormat, bool hasUnderline, bool hasMouseOver, bool hasBox, bool hasError, bool hasFx, bool hasFocus, bool hasSelection, bool dontStretch, bool hasAlignment, bool hasLinkPreview, DependencyObject sessionObject, PropertyItem.ValueChangedDelegate valueChanged)
        {
            DontStretch = dontStretch;

            Caption = caption;
            PropertyItems = new List<PropertyItem>();
            ValueChanged = valueChanged;

            this.text = text;

            // Always created with the Open Sans 16 black default, because the Display* font
            // properties read it. It appears in the editor list only when no FontStyle editor
            // replaces it.
            Font = new PropertyItemFont("font", (string)PluginResources.Instance["font"], (string)PluginResources.Instance["groupfont"], new NGFont("Open Sans", 16, false, false, false, System.Windows.Media.Colors.Black, 0), OnValueChanged, this);
            if (useFontStyle)
            {
                FontStyle = new PropertyItemFontStyle("fontstyle", (string)PluginResources.Instance["fontstyle"], (string)PluginResources.Instance["groupfont"], new ZalvaRo.NGFontStyle(false, false, false, System.Windows.Media.Colors.Black), OnValueChanged, this);
                PropertyItems.Add(FontStyle);
            }
            else
            {
                PropertyItems.Add(Font);
            }

            // Created unconditionally so that DisplayUnderline always has a value to read; it is
            // listed only when hasUnderline is set.
            Underline = new PropertyItemBoolean("underline", (string)PluginResources.Instance["underline"], (string)PluginResources.Instance["groupfont"], false, OnValueChanged);
            if(hasUnderline)
            {
                PropertyItems.Add(Underline);
            }

            if (hasParagraphFormat)
            {
                Margin = new PropertyItemParagraphMargin("margin", (string)PluginResources.Instance["margin"], (string)PluginResources.Instance["groupparagraph"], new NGParagraphMargin(0, 0), OnValueChanged);
                PropertyItems.Add(Margin);

                if(hasAlignment)
                {
                    Alignment = new PropertyItemAlignment("alignment", (string)PluginResources.Instance["alignment"], (string)PluginResources.Instance["groupparagraph"], ZalvaRo.NGPluginTypographySettings.Alignments.Left, OnValueChanged);
                    PropertyItems.Add(Alignment);
                }

                // The line height defaults to 120, and the editor is limited to values from 50 to
                // 300, with its unit label taken from the resources.
                LineHeight = new PropertyItemInt("lineheight", (string)PluginResources.Instance["lineheight"], (string)PluginResources.Instance["groupparagraph"], 120, OnValueChanged);
                LineHeight.MinValue = 50;
                LineHeight.MaxValue = 300;
                LineHeight.Unit = (string)PluginResources.Instance["lineheightunit"];
                PropertyItems.Add(LineHeight);
            }

            if (hasBox)
            {
                // The four box editors are created together, so DisplayBorderBrush,
                // DisplayBorderWidth and DisplayPadding either all use real values or all fall
                // back to their empty defaults.
                BorderColor = new PropertyItemColor("bordercolor", (string)PluginResources.Instance["bordercolor"], (string)PluginResources.Instance["groupborder"], System.Windows.Media.Colors.LightGray, OnValueChanged, this);
                PropertyItems.Add(BorderColor);
                BorderWidth = new PropertyItemMargin("borderwidth", (string)PluginResources.Instance["borderwidth"], (string)PluginResources.Instance["groupborder"], new NGMargin(1), OnValueChanged);
                PropertyItems.Add(BorderWidth);
                Background = new PropertyItemBackground("background", (string)PluginResources.Instance["background"], (string)PluginResources.Instance["groupborder"], NGBackground.CreateSolidColor(System.Windows.Media.Colors.White), OnValueChanged, this, false, false);
                PropertyItems.Add(Background);
                Padding = new PropertyItemMargin("padding", (string)PluginResources.Instance["padding"], (string)PluginResources.Instance["groupborder"], new NGMargin(3), OnValueChanged);
                PropertyItems.Add(Padding);
                if (hasFx)
                {
                    RoundedCorners = new PropertyItemRoundedCorners("roundedcorners", (string)PluginResources.Instance["roundedcorners"], (string)PluginResources.Instance["groupborder"], new NGRoundedCorners(0), OnValueChanged);
                    PropertyItems.Add(RoundedCorners);
                    // DisplayDropShadowEffect returns null while this shadow's opacity is 0.
                    Shadow = new PropertyItemShadow("shadow", (string)PluginResources.Instance["shadow"], (string)PluginResources.Instance["groupborder"], new NGShadow(0,3,3,NGShadow.Directions.SW), OnValueChanged);
                    PropertyItems.Add(Shadow);

                }
            }

            if (hasMouseOver)
            {
                HoverFontStyle = new PropertyItemFontStyle("hoverfontstyle", (string)PluginResources.Instance["hoverfontstyle"], (string)PluginResources.Instance["hovergroup"], new ZalvaRo.NGFontStyle(false, false, false, System.Windows.Media.Colors.SteelBlue), OnValueChanged, this);
                PropertyItems.Add(HoverFontStyle);

                if(hasUnderline)
                {
                    HoverUnderline = new PropertyItemBoolean("hoverunderline", (string)PluginResources.Instance["underline"], (string)PluginResources.Instance["hovergroup"], false, OnValueChanged);
                    PropertyItems.Add(HoverUnderline);
                }
              
                if(hasBox)
                {
                    HoverBorderColor = new PropertyItemColor("hoverbordercolor", (string)PluginResources.Instance["bordercolor"], (string)PluginResources.Instance["hovergroup"], System.Windows.Media.Colors.LightGray, OnValueChanged, this);
                    PropertyItems.Add(HoverBorderColor);
                    HoverBackground = new PropertyItemBackground("hoverbackground", (string)PluginResources.Instance["background"], (string)PluginResources.Instance["hovergroup"], NGBackground.CreateSolidColor(System.Windows.Media.Colors.White), OnValueChanged, this, false, false);
                    PropertyItems.Add(HoverBackground);
                }
            }

            if(hasFocus)
            {
                FocusBorderColor = new PropertyItemColor("focusbordercolor", (string)PluginResources.Instance["bordercolor"], (string)PluginResources.Instance["focusgroup"], System.Windows.Media.Colors.LightGray, OnValueChanged, this);
                PropertyItems.Add(FocusBorderColor);
                FocusBackground = new PropertyItemBackground("focusbackground", (string)PluginResources.Instance["background"], (string)PluginResources.Instance["focusgroup"], NGBackground.CreateSolidColor(System.Windows.Media.Colors.White), OnValueChanged, this, false, false);
                PropertyItems.Add(FocusBackground);
                FocusShadow = new PropertyItemShadow("focusshadow", (string)PluginResources.Instance["shadow"], (string)PluginResources.Instance["focusgroup"], new NGShadow(0, 3, 3, NGShadow.Directions.SW), OnValueChanged);
                PropertyItems.Add(FocusShadow);
            }

            if(hasError)
            {
                ErrorColor = new PropertyItemColor("errorcolor", (string)PluginResources.Instance["hovercolor"], (string)PluginResources.Instance["errorgroup"], System.Windows.Media.Colors.SteelBlue, OnValueChanged, this);
                PropertyItems.Add(ErrorColor);
            }

            if(hasSelection)
            {
                // The two selection colors start as Transparent. Both pass true and the "auto"
                // resource text as extra PropertyItemColor arguments.
                SelectionForeground = new PropertyItemColor("selectionforeground", (string)PluginResources.Instance["foreground"], (string)PluginResources.Instance["selection"], System.Windows.Media.Colors.Transparent, OnValueChanged, this, true, (string)PluginResources.Instance["auto"]);
                PropertyItems.Add(SelectionForeground);
                SelectionBackground = new PropertyItemColor("selectionbackground", (string)PluginResources.Instance["background"], (string)PluginResources.Instance["selection"], System.Windows.Media.Colors.Transparent, OnValueChanged, this, true, (string)PluginResources.Instance["auto"]);
                PropertyItems.Add(SelectionBackground);
            }

            if(hasLinkPreview)
            {
                PreviewForeground = new PropertyItemColor("previewforeground", (string)PluginResources.Instance["foreground"], (string)PluginResources.Instance["preview"], System.Windows.Media.Color.FromRgb(70,70,70), OnValueChanged, this, false);
                PropertyItems.Add(PreviewForeground);
                PreviewBackground = new PropertyItemColor("previewbackground", (string)PluginResources.Instance["background"], (string)PluginResources.Instance["preview"], System.Windows.Media.Color.FromRgb(255, 255, 255), OnValueChanged, this, false);
                PropertyItems.Add(PreviewBackground);
                PreviewRoundedCorners = new PropertyItemRoundedCorners("previewroundedcorners", (string)PluginResources.Instance["roundedcorners"], (string)PluginResources.Instance["preview"], new NGRoundedCorners(5), OnValueChanged);
                PropertyItems.Add(PreviewRoundedCorners);
                PreviewShadow = new PropertyItemShadow("previewshadow", (string)PluginResources.Instance["shadow"], (string)PluginResources.Instance["preview"], new NGShadow(0, 3, 3, NGShadow.Directions.SW), OnValueChanged);
                PropertyItems.Add(PreviewShadow);
            }

            // Binds Session from the caller's object first, so the session can flow on to the
            // background brush once BindToBackgroundBrush chains it.
            BindSession(sessionObject);

            if (hasBox)
            {
                // The brush is created and bound in both directions (session in, Brush out).
                // Assigning Background then lets the brush produce a value that reaches
                // DisplayBackground through the binding.
                backgroundBrush = new BackgroundBrush();
                BindToBackgroundBrush();
                backgroundBrush.Background = Background.Value;
            }
            else
            {
                // Without a box there is no Background editor or brush, so the background is fixed
                // to transparent.
                DisplayBackground = Brushes.Transparent;
            }
        }

        public void BindSession(DependencyObject source)
        {
            // Binds the path "Session" on the given source. Calling this again replaces the
            // earlier binding on SessionProperty, because BindingOperations.SetBinding replaces
            // any existing binding for that property.
            Binding binding = new Binding("Session");
            binding.Source = source;
            BindingOperations.SetBinding(this, SessionProperty, binding);
        }

        private void BindToBackgroundBrush()
        {
            // Forwards this element's Session to the brush. The second binding then feeds the
            // brush's Brush into DisplayBackground, so the element acts as both source and target
            // in the chain.
            Binding sessionBinding = new Binding("Session");
            sessionBinding.Source = this;
            BindingOperations.SetBinding(backgroundBrush, BackgroundBrush.SessionProperty, sessionBinding);

            Binding brushBinding = new Binding("Brush");
            brushBinding.Source = backgroundBrush;
            BindingOperations.SetBinding(this, TypographyElement.BackgroundProperty, brushBinding);
        }

        /// <summary>
        /// Raises every display notification no matter which item changed. This keeps the preview
        /// simple, because one edit can affect several derived values.
        /// </summary>
        private void OnValueChanged(ZalvaRo.UI.PropertyItem changedItem)
        {
            OnPropertyChanged("DisplayFontSize");
            OnPropertyChanged("DisplayFontStyle");
            OnPropertyChanged("DisplayFontWeight");
            OnPropertyChanged("DisplayFontFamily");
            OnPropertyChanged("DisplayForeground");
            OnPropertyChanged("DisplayUpperCase");
            OnPropertyChanged("DisplayUnderline");
            OnPropertyChanged("DisplayPadding");
            OnPropertyChanged("DisplayBorderBrush");
            OnPropertyChanged("DisplayBorderWidth");
            OnPropertyChanged("DisplayCornerRadius");
            OnPropertyChanged("DisplayDropShadowEffect");
            OnPropertyChanged("DisplayText");
            OnPropertyChanged("DisplayLetterSpacing");

            // Background and backgroundBrush are both created only when hasBox is set, so a
            // non-null Background means the brush exists too. The Equals check skips reassigning
            // an unchanged background.
            if (Background != null)
            {
                if(!Background.Value.Equals(backgroundBrush.Background))
                {
                    backgroundBrush.Background = Background.Value;
                }
            }

            OnPropertyChanged("Background");

            // The outer callback runs last, so it already sees the updated display values and
            // brush.
            if(ValueChanged!=null)
            {
                ValueChanged(changedItem);
            }
        }

        /// <summary>
        /// Public so that code outside the class can also request a refresh of a display property
        /// by name.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Adds an alternate background editor directly after Background. If Background is null,
        /// IndexOf returns -1 and the item is inserted at position 0. A second call inserts another
        /// item, and the AltBackground field then points to the newer one.
        /// </summary>
        internal void AddAltBackground()
        {
            AltBackground = new PropertyItemBackground("altbackground", (string)PluginResources.Instance["altbackground"], (string)PluginResources.Instance["groupborder"], NGBackground.CreateSolidColor(System.Windows.Media.Colors.White), OnValueChanged, this, false, false);
            int index = PropertyItems.IndexOf(Background);
            PropertyItems.Insert(index + 1, AltBackground);
        }
    }

    
    /// <summary>
    /// Supplies the value set for TypographyElement.IsSelected: None 0, Selected 1, SelectedPrimary
    /// 2.
    /// </summary>
    public class Selectable
    {
        public enum Types { None = 0, Selected = 1, SelectedPrimary = 2 }

    }
}
