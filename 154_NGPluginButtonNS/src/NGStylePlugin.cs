/*
 * Turns button style definitions into WPF controls and PNG images, drawing on style sets from
 * plugin assemblies and from a built-in dictionary. NGStylePlugins.Instance scans a "Styles"
 * folder beside the executing assembly, loads matching DLLs and creates every type that implements
 * IButtonStyleCollection. NGButtonStyleCollection merges those plugins' styles with one built from
 * DefaultStyleDictionary under the id "default", then sorts them by caption. Each NGButtonStyle
 * reads its values from a ResourceDictionary using keys made of its id plus a suffix, and builds
 * NGButtonStyleControl instances from the Style stored under id + "Style". Both singletons are
 * created lazily on first access, without locking.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Linq;

namespace NGPluginButtonNS
{
    /// <summary>
    /// One style's settings: three text parts A, B and C, each with font, color, bold and italic,
    /// plus two background colors. The constructor reads them all from the dictionary. Instances
    /// are ordered by Caption.
    /// </summary>
    public class NGButtonStyle : IComparable<NGButtonStyle>
    {
        /// <summary>
        /// Built on the first read of Preview and reused after that.
        /// </summary>
        private NGButtonStyleControl preview;
        /// <summary>
        /// Built on the first read of Editor and reused after that; it is a separate instance from
        /// preview.
        /// </summary>
        private NGButtonStyleControl editor;
        /// <summary>
        /// Holds both the Style under id + "Style" and the per-style values, and is kept so
        /// CreateControl can build more controls later.
        /// </summary>
        private ResourceDictionary ButtonStyles;

        public string Id { get; private set; }

        public string Caption { get; private set; }
        public string FontFamilyNameA { get; private set; }
        public Color ColorA { get; private set; }
        public bool BoldA { get; private set; }
        public bool ItalicA { get; private set; }

        public bool ShowB { get; private set; }
        public string FontFamilyNameB { get; private set; }
        public Color ColorB { get; private set; }
        public bool BoldB { get; private set; }
        public bool ItalicB { get; private set; }

        public bool ShowC { get; private set; }
        public string FontFamilyNameC { get; private set; }
        public Color ColorC { get; private set; }
        public bool BoldC { get; private set; }
        public bool ItalicC { get; private set; }

        public Color Color1 { get; private set; }
        public Color Color2 { get; private set; }


        /// <summary>
        /// Built once with this style's own fonts, colors and weights. Texts are not set, so TextA
        /// to TextC stay at "" unless the caller fills them. ShowB and ShowC are not applied here.
        /// </summary>
        public NGButtonStyleControl Preview
        {
            get
            {
                if (preview == null)
                {
                    preview = CreateControl();
                    preview.FontFamilyNameA = FontFamilyNameA;
                    preview.ColorA = ColorA;
                    preview.BoldA = BoldA;
                    preview.ItalicA = ItalicA;
                    preview.FontFamilyNameB = FontFamilyNameB;
                    preview.ColorB = ColorB;
                    preview.BoldB = BoldB;
                    preview.ItalicB = ItalicB;
                    preview.FontFamilyNameC = FontFamilyNameC;
                    preview.ColorC = ColorC;
                    preview.BoldC = BoldC;
                    preview.ItalicC = ItalicC;
                    preview.Color1 = Color1;
                    preview.Color2 = Color2;
                }
                return preview;
            }
        }

        /// <summary>
        /// Built once with no values copied. It keeps the control defaults (empty texts, black
        /// text, null font families, white colors, null gradient brushes) until the caller sets
        /// them.
        /// </summary>
        public NGButtonStyleControl Editor
        {
            get
            {
                if (editor == null)
                {
                    editor = CreateControl();
                }
                return editor;
            }
        }

        public NGButtonStyleControl CreateControl()
        {
            // Each call returns a new control. For the id "default" the style is looked up under
            // "defaultStyle".
            return new NGButtonStyleControl((Style)ButtonStyles[Id + "Style"]);
        }

        /// <summary>
        /// Uses a fresh control, so the cached Preview and Editor are not touched. The style must
        /// give the control a fixed Width and Height, because the grid, the bitmap and the returned
        /// size all come from them.
        /// </summary>
        public Size RenderToFile(ButtonEditor editor, string filename, bool retina)
        {
            NGButtonStyleControl preview = CreateControl();
            preview.TextA = editor.TextA;
            preview.BoldA = editor.BoldA;
            preview.ItalicA = editor.ItalicA;
            // FontFamilyNameA's setter wraps the given name in a new FontFamily.
            preview.FontFamilyNameA = editor.FontFamilyA;
            preview.ColorA = editor.ColorA;
            preview.TextB = editor.TextB;
            preview.BoldB = editor.BoldB;
            preview.ItalicB = editor.ItalicB;
            preview.FontFamilyNameB = editor.FontFamilyB;
            preview.ColorB = editor.ColorB;
            preview.TextC = editor.TextC;
            preview.BoldC = editor.BoldC;
            preview.ItalicC = editor.ItalicC;
            preview.FontFamilyNameC = editor.FontFamilyC;
            preview.ColorC = editor.ColorC;
            preview.Color1 = editor.Color1;
            preview.Color2 = editor.Color2;

            // The grid gives the control a parent whose size is set explicitly, so the doubled
            // layout in retina mode has room to fit.
            var grid = new Grid();
            grid.Children.Add(preview);

            if (retina)
            {
                // LayoutTransform takes part in layout, so the measured size doubles as well. A
                // 120x40 control becomes 240x80, and the grid is sized to match.
                preview.LayoutTransform = new ScaleTransform(2f, 2f);
                grid.Width = preview.Width * 2f;
                grid.Height = preview.Height * 2f;
            }
            else
            {
                grid.Width = preview.Width;
                grid.Height = preview.Height;
            }

            // The element is not hosted in a window, so it gets no automatic layout pass. Without
            // Measure and Arrange, RenderTargetBitmap would draw an element of zero size.
            grid.Measure(new Size(grid.Width, grid.Height));
            grid.Arrange(new Rect(new Size(grid.Width, grid.Height)));

            // At 96 dpi one pixel equals one device-independent unit, so the bitmap is grid.Width
            // by grid.Height pixels. The int cast truncates any fractional size.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)grid.Width ,(int)grid.Height, 96, 96, PixelFormats.Pbgra32);
            // The control is rendered rather than the grid. It sits at the grid's origin, so the
            // bitmap covers the whole control.
            bmp.Render(preview);

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            // File.Create overwrites any existing file with the same name.
            using (Stream stream = File.Create(filename))
            {
                encoder.Save(stream);
            }

            // Returns the logical size, not the scaled one. In retina mode a 120x40 control still
            // reports 120x40 while the PNG is 240x80.
            return new Size(preview.Width, preview.Height);
        }

        /// <summary>
        /// Value-typed entries (Color, bool) are unboxed. A missing key gives null from the
        /// indexer, and the cast then throws. Missing string entries just become null.
        /// </summary>
        public NGButtonStyle(ResourceDictionary dictionary, string id)
        {
            ButtonStyles = dictionary;
            Id = id;
            // The caption is stored under the bare id and is the key CompareTo sorts on.
            Caption = (string)ButtonStyles[id];
            FontFamilyNameA = (string)ButtonStyles[id + "FontFamilyA"];
            ColorA = (Color)ButtonStyles[id + "ColorA"];
            BoldA = (bool)ButtonStyles[id + "BoldA"];
            ItalicA = (bool)ButtonStyles[id + "ItalicA"];
            ShowB = (bool)ButtonStyles[id + "ShowB"];
            FontFamilyNameB = (string)ButtonStyles[id + "FontFamilyB"];
            ColorB = (Color)ButtonStyles[id + "ColorB"];
            BoldB = (bool)ButtonStyles[id + "BoldB"];
            ItalicB = (bool)ButtonStyles[id + "ItalicB"];
            ShowC = (bool)ButtonStyles[id + "ShowC"];
            FontFamilyNameC = (string)ButtonStyles[id + "FontFamilyC"];
            ColorC = (Color)ButtonStyles[id + "ColorC"];
            BoldC = (bool)ButtonStyles[id + "BoldC"];
            ItalicC = (bool)ButtonStyles[id + "ItalicC"];

            // The two background colors that drive the control's solid and gradient brushes.
            Color1 = (Color)ButtonStyles[id + "Color1"];
            Color2 = (Color)ButtonStyles[id + "Color2"];
        }

        /// <summary>
        /// Uses string.CompareTo, which is culture-sensitive. other must not be null, and Caption
        /// must be non-null on the instance being compared.
        /// </summary>
        public int CompareTo(NGButtonStyle other)
        {
            return Caption.CompareTo(other.Caption);
        }
    }

    /// <summary>
    /// A template target whose dependency properties the style's template can bind to. Plain CLR
    /// wrappers (ColorA, BoldA, FontFamilyNameA and so on) turn simple values into the brushes,
    /// weights and font families those properties hold.
    /// </summary>
    public class NGButtonStyleControl : System.Windows.Controls.Control
    {
        /// <summary>
        /// Texts default to an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty TextAProperty =
            DependencyProperty.Register("TextA", typeof(string), typeof(NGButtonStyleControl), new UIPropertyMetadata(""));

        public string TextA
        {
            get { return (string)GetValue(TextAProperty); }
            set { SetValue(TextAProperty, value); }
        }

        public static readonly DependencyProperty TextBProperty =
            DependencyProperty.Register("TextB", typeof(string), typeof(NGButtonStyleControl), new UIPropertyMetadata(""));

        public string TextB
        {
            get { return (string)GetValue(TextBProperty); }
            set { SetValue(TextBProperty, value); }
        }

        public static readonly DependencyProperty TextCProperty =
            DependencyProperty.Register("TextC", typeof(string), typeof(NGButtonStyleControl), new UIPropertyMetadata(""));

        public string TextC
        {
            get { return (string)GetValue(TextCProperty); }
            set { SetValue(TextCProperty, value); }
        }

        /// <summary>
        /// Font families default to null, so the matching FontFamilyName getters can only be read
        /// after a name has been set.
        /// </summary>
        public static readonly DependencyProperty FontFamilyAProperty =
            DependencyProperty.Register("FontFamilyA", typeof(FontFamily), typeof(NGButtonStyleControl), new UIPropertyMetadata(null));

        public FontFamily FontFamilyA
        {
            get { return (FontFamily)GetValue(FontFamilyAProperty); }
            set { SetValue(FontFamilyAProperty, value); }
        }

        public static readonly DependencyProperty FontFamilyBProperty =
            DependencyProperty.Register("FontFamilyB", typeof(FontFamily), typeof(NGButtonStyleControl), new UIPropertyMetadata(null));

        public FontFamily FontFamilyB
        {
            get { return (FontFamily)GetValue(FontFamilyBProperty); }
            set { SetValue(FontFamilyBProperty, value); }
        }

        public static readonly DependencyProperty FontFamilyCProperty =
            DependencyProperty.Register("FontFamilyC", typeof(FontFamily), typeof(NGButtonStyleControl), new UIPropertyMetadata(null));

        public FontFamily FontFamilyC
        {
            get { return (FontFamily)GetValue(FontFamilyCProperty); }
            set { SetValue(FontFamilyCProperty, value); }
        }

        /// <summary>
        /// Text brushes default to black, which is what ColorA to ColorC return before they are
        /// set.
        /// </summary>
        public static readonly DependencyProperty ForegroundAProperty =
            DependencyProperty.Register("ForegroundA", typeof(SolidColorBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(Brushes.Black));

        public SolidColorBrush ForegroundA
        {
            get { return (SolidColorBrush)GetValue(ForegroundAProperty); }
            set { SetValue(ForegroundAProperty, value); }
        }

        public static readonly DependencyProperty ForegroundBProperty =
            DependencyProperty.Register("ForegroundB", typeof(SolidColorBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(Brushes.Black));

        public SolidColorBrush ForegroundB
        {
            get { return (SolidColorBrush)GetValue(ForegroundBProperty); }
            set { SetValue(ForegroundBProperty, value); }
        }

        public static readonly DependencyProperty ForegroundCProperty =
            DependencyProperty.Register("ForegroundC", typeof(SolidColorBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(Brushes.Black));

        public SolidColorBrush ForegroundC
        {
            get { return (SolidColorBrush)GetValue(ForegroundCProperty); }
            set { SetValue(ForegroundCProperty, value); }
        }

        /// <summary>
        /// Weights default to Normal, so BoldA to BoldC read false until set.
        /// </summary>
        public static readonly DependencyProperty FontWeightAProperty =
            DependencyProperty.Register("FontWeightA", typeof(FontWeight), typeof(NGButtonStyleControl), new UIPropertyMetadata(FontWeights.Normal));

        public FontWeight FontWeightA
        {
            get { return (FontWeight)GetValue(FontWeightAProperty); }
            set { SetValue(FontWeightAProperty, value); }
        }

        public static readonly DependencyProperty FontWeightBProperty =
            DependencyProperty.Register("FontWeightB", typeof(FontWeight), typeof(NGButtonStyleControl), new UIPropertyMetadata(FontWeights.Normal));

        public FontWeight FontWeightB
        {
            get { return (FontWeight)GetValue(FontWeightBProperty); }
            set { SetValue(FontWeightBProperty, value); }
        }

        public static readonly DependencyProperty FontWeightCProperty =
            DependencyProperty.Register("FontWeightC", typeof(FontWeight), typeof(NGButtonStyleControl), new UIPropertyMetadata(FontWeights.Normal));

        public FontWeight FontWeightC
        {
            get { return (FontWeight)GetValue(FontWeightCProperty); }
            set { SetValue(FontWeightCProperty, value); }
        }

        /// <summary>
        /// Styles default to Normal, so ItalicA to ItalicC read false until set.
        /// </summary>
        public static readonly DependencyProperty FontStyleAProperty =
            DependencyProperty.Register("FontStyleA", typeof(FontStyle), typeof(NGButtonStyleControl), new UIPropertyMetadata(FontStyles.Normal));

        public FontStyle FontStyleA
        {
            get { return (FontStyle)GetValue(FontStyleAProperty); }
            set { SetValue(FontStyleAProperty, value); }
        }

        public static readonly DependencyProperty FontStyleBProperty =
            DependencyProperty.Register("FontStyleB", typeof(FontStyle), typeof(NGButtonStyleControl), new UIPropertyMetadata(FontStyles.Normal));

        public FontStyle FontStyleB
        {
            get { return (FontStyle)GetValue(FontStyleBProperty); }
            set { SetValue(FontStyleBProperty, value); }
        }

        public static readonly DependencyProperty FontStyleCProperty =
            DependencyProperty.Register("FontStyleC", typeof(FontStyle), typeof(NGButtonStyleControl), new UIPropertyMetadata(FontStyles.Normal));

        public FontStyle FontStyleC
        {
            get { return (FontStyle)GetValue(FontStyleCProperty); }
            set { SetValue(FontStyleCProperty, value); }
        }

        /// <summary>
        /// The getter reads Source from FontFamilyA. That property is null until set, so assign a
        /// name before reading it.
        /// </summary>
        public string FontFamilyNameA
        {
            get { return FontFamilyA.Source; }
            set { FontFamilyA = new FontFamily(value); }
        }

        /// <summary>
        /// Kept in step with Color1 by Color1's setter. The White default matches the initial
        /// color1.
        /// </summary>
        public static readonly DependencyProperty Color1SolidProperty =
            DependencyProperty.Register("Color1Solid", typeof(SolidColorBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(Brushes.White));

        public SolidColorBrush Color1Solid            {
            get { return (SolidColorBrush)GetValue(Color1SolidProperty); }
            set { SetValue(Color1SolidProperty, value); }
        }

        public static readonly DependencyProperty Color2SolidProperty =
            DependencyProperty.Register("Color2Solid", typeof(SolidColorBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(Brushes.White));

        public SolidColorBrush Color2Solid
        {
            get { return (SolidColorBrush)GetValue(Color2SolidProperty); }
            set { SetValue(Color2SolidProperty, value); }
        }

        /// <summary>
        /// The three gradient brushes stay null until Color1 or Color2 is first assigned, because
        /// only UpdateColorGradients fills them.
        /// </summary>
        public static readonly DependencyProperty LinearGradientVerticalProperty =
            DependencyProperty.Register("LinearGradientVertical", typeof(LinearGradientBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(null));

        public LinearGradientBrush LinearGradientVertical
        {
            get { return (LinearGradientBrush)GetValue(LinearGradientVerticalProperty); }
            set { SetValue(LinearGradientVerticalProperty, value); }
        }

        public static readonly DependencyProperty RadialGradientProperty =
            DependencyProperty.Register("RadialGradient", typeof(RadialGradientBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(null));

        public RadialGradientBrush RadialGradient
        {
            get { return (RadialGradientBrush)GetValue(RadialGradientProperty); }
            set { SetValue(RadialGradientProperty, value); }
        }

        public static readonly DependencyProperty GlassGradientProperty =
            DependencyProperty.Register("GlassGradient", typeof(RadialGradientBrush), typeof(NGButtonStyleControl), new UIPropertyMetadata(null));

        public RadialGradientBrush GlassGradient
        {
            get { return (RadialGradientBrush)GetValue(GlassGradientProperty); }
            set { SetValue(GlassGradientProperty, value); }
        }

        /// <summary>
        /// Backing field for Color1. Assigning Color1 also replaces Color1Solid and rebuilds all
        /// gradients from both colors.
        /// </summary>
        private Color color1 = Colors.White;
        public Color Color1
        {
            get { return color1; }
            set
            {
                color1 = value;
                Color1Solid = new SolidColorBrush(color1);
                UpdateColorGradients();
            }
        }

        private Color color2 = Colors.White;
        public Color Color2
        {
            get { return color2; }
            set
            {
                color2 = value;
                Color2Solid = new SolidColorBrush(color2);
                UpdateColorGradients();
            }
        }

        /// <summary>
        /// Rebuilds every gradient from both fields. Setting Color1 and then Color2 therefore
        /// builds them twice, and the first pass pairs the new color1 with the old color2. The
        /// vertical brush runs from color1 at the top, (0,0), to color2 at the bottom, (0,1), in
        /// relative coordinates. The radial brush goes from color1 at the center to color2 at the
        /// edge.
        /// </summary>
        private void UpdateColorGradients()
        {
            LinearGradientVertical = new LinearGradientBrush(color1, color2, new Point(0, 0), new Point(0, 1));
            RadialGradient = new RadialGradientBrush(color1, color2);

            // The center and origin sit at 64% of the height. Color1 holds solid out to 32% of the
            // radius, then blends into color2 at the edge.
            GlassGradient = new RadialGradientBrush()
            {
                RadiusX = .5f,
                RadiusY = .5f,
                Center = new Point(0.5f, 0.64),
                GradientOrigin = new Point(0.5, 0.64),
                GradientStops = new GradientStopCollection
                {
                    new GradientStop(color1, .32),
                    new GradientStop(color2, 1f)
                }
            };
        }

        /// <summary>
        /// Each set creates a new brush. The getter reads the color back from ForegroundA.
        /// </summary>
        public Color ColorA
        {
            get { return ForegroundA.Color; }
            set { ForegroundA = new SolidColorBrush(value); }
        }

        public bool BoldA
        {
            // Reads true only for exactly FontWeights.Bold. A weight such as SemiBold set directly
            // on FontWeightA reads false.
            get { return FontWeightA == FontWeights.Bold; }
            set { FontWeightA = value ? FontWeights.Bold : FontWeights.Normal; }
        }

        public bool ItalicA
        {
            get { return FontStyleA == FontStyles.Italic; }
            set { FontStyleA = value ? FontStyles.Italic : FontStyles.Normal; }
        }

        public string FontFamilyNameB
        {
            get { return FontFamilyB.Source; }
            set { FontFamilyB = new FontFamily(value); }
        }

        public Color ColorB
        {
            get { return ForegroundB.Color; }
            set { ForegroundB = new SolidColorBrush(value); }
        }

        public bool BoldB
        {
            get { return FontWeightB == FontWeights.Bold; }
            set { FontWeightB = value ? FontWeights.Bold : FontWeights.Normal; }
        }

        public bool ItalicB
        {
            get { return FontStyleB == FontStyles.Italic; }
            set { FontStyleB = value ? FontStyles.Italic : FontStyles.Normal; }
        }

        public string FontFamilyNameC
        {
            get { return FontFamilyC.Source; }
            set { FontFamilyC = new FontFamily(value); }
        }

        public Color ColorC
        {
            get { return ForegroundC.Color; }
            set { ForegroundC = new SolidColorBrush(value); }
        }

        public bool BoldC
        {
            get { return FontWeightC == FontWeights.Bold; }
            set { FontWeightC = value ? FontWeights.Bold : FontWeights.Normal; }
        }

        public bool ItalicC
        {
            get { return FontStyleC == FontStyles.Italic; }
            set { FontStyleC = value ? FontStyles.Italic : FontStyles.Normal; }
        }

        /// <summary>
        /// The style supplies the template. Focusable is turned off so the rendered button never
        /// takes keyboard focus.
        /// </summary>
        public NGButtonStyleControl(Style style)
        {
            Style = style;
            Focusable = false;
        }
    }

    /// <summary>
    /// A sorted list of every available style. Building one triggers plugin loading the first time
    /// NGStylePlugins.Instance is touched.
    /// </summary>
    public class NGButtonStyleCollection
    {
        public List<NGButtonStyle> ButtonStyles { get; private set; }

        public NGButtonStyleCollection()
        {
            ButtonStyles = new List<NGButtonStyle>();

            // Each plugin can add any number of styles, and styles from different plugins are all
            // kept even if their captions match.
            foreach (var plugin in NGStylePlugins.Instance.Plugins)
            {
                foreach (var item in plugin.ButtonStyles)
                {
                    ButtonStyles.Add(item);
                }
            }

            // DefaultStyleDictionary must hold all the keys for the id "default", or this
            // constructor throws.
            ButtonStyles.Add(new NGButtonStyle(DefaultStyleDictionary.Instance, "default"));

            // List.Sort calls CompareTo, so the default style ends up in caption order along with
            // the rest. The sort is not stable, so styles with the same caption can appear in any
            // order.
            ButtonStyles.Sort();
        }

    }

    /// <summary>
    /// A lazily created singleton that loads plugin assemblies once and holds the plugin instances
    /// made from them.
    /// </summary>
    public class NGStylePlugins
    {
        private List<IButtonStyleCollection> loadedPlugins;

        private static NGStylePlugins instance;

        /// <summary>
        /// Loading runs inside the constructor. If it throws, instance stays null, and the next
        /// access to Instance tries again.
        /// </summary>
        private NGStylePlugins()
        {
            loadedPlugins = new List<IButtonStyleCollection>();
            LoadPlugins();
        }

        /// <summary>
        /// Returns the live list rather than a copy.
        /// </summary>
        public List<IButtonStyleCollection> Plugins
        {
            get { return loadedPlugins; }
        }

        /// <summary>
        /// Instance
        /// </summary>
        public static NGStylePlugins Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NGStylePlugins();
                }
                return instance;
            }
        }

        private void LoadPlugins()
        {
            // Takes the folder of the assembly this code is in, not the process's working
            // directory.
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string pluginDirectory = Path.Combine(directory, "Styles");

            if (Directory.Exists(pluginDirectory))
            {
                foreach (string file in Directory.GetFiles(pluginDirectory, "*.dll"))
                {
                    // The prefix test uses a case-sensitive string comparison.
                    // "NGPluginButtonStylesGlass.dll" is loaded, while
                    // "ngpluginbuttonstylesglass.dll" is skipped.
                    if (Path.GetFileName(file).StartsWith("NGPluginButtonStyles"))
                    {
                        LoadPlugin(file);
                    }
                }
            }
        }

        /// <summary>
        /// Load plugin
        /// </summary>
        /// <param name="pluginDLL">pluginDLL</param>
        private void LoadPlugin(string pluginDLL)
        {
            // load assembly
            Assembly assembly = Assembly.LoadFile(pluginDLL);

            // iterate all types
            foreach (Type type in assembly.GetTypes())
            {
                // Every type in the assembly that implements the interface is created, so one DLL
                // can contribute several plugins.
                if (type.GetInterfaces().Contains(typeof(IButtonStyleCollection)))
                {
                    // Activator.CreateInstance needs a public parameterless constructor. Any
                    // exception it throws is passed up to the singleton's constructor.
                    IButtonStyleCollection plugin = (IButtonStyleCollection)Activator.CreateInstance(type);
                    loadedPlugins.Add(plugin);
                }
            }
        }
    }

    public partial class DefaultStyleDictionary : ResourceDictionary
    {
        /// <summary>
        /// The single shared built-in dictionary, created on first access. InitializeComponent
        /// fills it with its entries.
        /// </summary>
        private static DefaultStyleDictionary instance;

        private DefaultStyleDictionary()
        {
            InitializeComponent();
        }

        public static DefaultStyleDictionary Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DefaultStyleDictionary();
                }
                return instance;
            }
        }
    }
}
