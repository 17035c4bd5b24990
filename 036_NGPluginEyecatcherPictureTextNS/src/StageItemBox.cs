/*
 * A rectangular stage item with a background, an opacity from 0 to 100 and a drop shadow. Each of
 * these three values is copied into a form a view can bind to: Background goes into a
 * BackgroundBrush, Opacity into a 0–1 double, and Shadow into a DropShadowEffect. Each setter
 * updates that copy before it raises PropertyChanged. Data packs the geometry and these three
 * values into one pipe-joined string and parses them back. The string constructor applies Data
 * only after the defaults are in place.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Media.Effects;

namespace NGPluginEyecatcherPictureTextNS
{
    public class StageItemBox : StageItem
    {
        public const string PrefixBox = "box";

        NGBackground background;
        public NGBackground Background
        {
            get { return background; }
            set
            {
                // The Equals check stops an equal background from being pushed into the brush
                // again or raising PropertyChanged again.
                if (!background.Equals(value))
                {
                    background = value;
                    BindableBackground.Background = value;
                    OnPropertyChanged("Background");
                }
            }
        }

        /// <summary>
        /// Views bind to this brush. The constructor and the Background setter are the only places
        /// that assign the background, and both also push it into this brush, so the two always
        /// match.
        /// </summary>
        public BackgroundBrush BindableBackground { get; private set; }

        NGShadow shadow;
        public NGShadow Shadow
        {
            get { return shadow; }
            set
            {
                if (!shadow.Equals(value))
                {
                    shadow = value;
                    UpdateShadow();
                    OnPropertyChanged("Shadow");
                }
            }
        }

        public static readonly DependencyProperty BindableEffectProperty = DependencyProperty.Register("BindableEffect", typeof(DropShadowEffect), typeof(StageItemBox), new UIPropertyMetadata(null));
        public DropShadowEffect BindableEffect
        {
            get { return (DropShadowEffect)GetValue(BindableEffectProperty); }
            set { SetValue(BindableEffectProperty, value); }
        }

        DropShadowEffect dropShadowEffect;
        private void UpdateShadow()
        {
            // A shadow opacity of zero clears the effect, so no shadow effect is attached at all.
            if (Shadow.Opacity == 0)
            {
                BindableEffect = null;
                return;
            }

            // One DropShadowEffect is created on first need and then reused; each change
            // overwrites its properties.
            if (dropShadowEffect == null)
            {
                dropShadowEffect = new DropShadowEffect();
            }

            // Shadow opacity is stored as a percentage, so 40 becomes 0.4 here.
            dropShadowEffect.Opacity = Shadow.Opacity / (double)100;
            dropShadowEffect.BlurRadius = Shadow.Blur;
            dropShadowEffect.ShadowDepth = Shadow.Offset;
            dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(Shadow.Direction);
            BindableEffect = dropShadowEffect;
        }

        /// <summary>
        /// Holds a percentage from 0 to 100. The constructor sets this field to 100 directly, which
        /// agrees with BindableOpacity's registered default of 1.
        /// </summary>
        int opacity;
        public int Opacity
        {
            get { return opacity; }
            set
            {
                if (opacity != value)
                {
                    opacity = value;
                    // Converts the percentage to the 0–1 range WPF uses, so 75 becomes 0.75.
                    BindableOpacity = opacity / 100D;
                    OnPropertyChanged("Opacity");
                }
            }
        }

        public static readonly DependencyProperty BindableOpacityProperty = DependencyProperty.Register("BindableOpacity", typeof(double), typeof(StageItemBox), new UIPropertyMetadata(1D));
        public double BindableOpacity
        {
            get { return (double)GetValue(BindableOpacityProperty); }
            set { SetValue(BindableOpacityProperty, value); }
        }

        public override string Data
        {
            get
            {
                // Eight parts in fixed order: prefix, Left, Top, Width, Height, background,
                // opacity, shadow. The int casts truncate the geometry, so a Left of 10.7 is
                // written as 10. The background and shadow text goes through EscapePipe before
                // joining, and UnEscapePipe reverses this on read.
                return string.Join("|", new string[] { PrefixBox, NG.IntToString((int)Left), NG.IntToString((int)Top), NG.IntToString((int)Width), NG.IntToString((int)Height), NG.EscapePipe(Background.ToString()), NG.IntToString(Opacity), NG.EscapePipe(Shadow.ToString()) });
            }
            set
            {
                string[] items = value.Split('|');
                // Any other part count or prefix is ignored, and the item keeps its current
                // values. Values go through the property setters, so PropertyChanged and the bound
                // copies see every change.
                if (items.Length == 8 && items[0] == PrefixBox)
                {
                    Left = NG.StringToInt(items[1]);
                    Top = NG.StringToInt(items[2]);
                    Width = NG.StringToInt(items[3]);
                    Height = NG.StringToInt(items[4]);
                    Background = new NGBackground(NG.UnEscapePipe(items[5]));
                    Opacity = NG.StringToInt(NG.UnEscapePipe(items[6]));
                    Shadow = new NGShadow(NG.UnEscapePipe(items[7]));
                }
            }
        }

        public StageItemBox(NGSession session)
        {
            // Fields are set directly, bypassing the setters, so no events fire and UpdateShadow
            // does not run. With a shadow opacity of 0, BindableEffect stays at its null default
            // anyway.
            background = NGBackground.CreateSolidColor(System.Windows.Media.Colors.White);
            shadow = new NGShadow(0, 3, 3, NGShadow.Directions.SE);
            opacity = 100;
            Session = session;

            // set initial values to avoid future problems with Binding
            BindableBackground = new BackgroundBrush();
            // The brush gets the session and the starting background before any view can bind to
            // it.
            BindableBackground.Session = session;
            BindableBackground.Background = background;
        }

        /// <summary>
        /// The chained constructor sets the defaults first, so a rejected data string still leaves
        /// a usable item.
        /// </summary>
        public StageItemBox(string data, NGSession session) : this(session)
        {
            Data = data;
        }

        public override string ToString()
        {
            return Data;
        }

        #region implementation of StageItem

        public override string DisplayCaption
        {
            // The caption is looked up in the plugin resources, using the prefix as the key.
            get { return (string)(PluginResources.Instance[PrefixBox]); }
        }

        public override string DisplayType
        {
            get { return PrefixBox; }
        }

        #endregion
    }
}
