/*
 * A countdown paragraph plugin. NGPluginParagraphCountdown holds the settings, and
 * NGObjectMappedProperty attributes map them under the "paragraphcountdown" domain. Colors and the
 * animation speed are mapped through string "Verbose" properties that convert back with fallback
 * values. The factory supplies captions, images and the help file, and builds the editor. The
 * editor copies values into its controls with WriteToControls and back into a paragraph with
 * ReadFromControls. A FontSizeMobile of -1 stands for the mobile slider's minimum, and the two
 * methods convert between them in opposite directions.
 */
namespace NGPluginParagraphCountdownNS
{
    using ZalvaRo;
    using ZalvaRo.UI;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Pairs an AnimationSpeeds value with display text.
    /// </summary>
    public class AnimationSpeedWithCaption
    {
        public AnimationSpeeds AnimationSpeed { get; set; }

        public string Caption { get; set; }
    }

    /// <summary>
    /// Values start at 1, so default(AnimationSpeeds), which is 0, matches no named member.
    /// </summary>
    public enum AnimationSpeeds
    {
        Slow = 1,
        Medium = 2,
        Fast = 3
    }

    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// The session is kept for the language editor opened by buttonLanguage_Click.
        /// </summary>
        public EditorControlDefault(
            NGSession session)
        {
            this.InitializeComponent();
            this.Session = session;
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // This path must match the factory's LanguageResourceDictionaryURL, or the editor
            // opens a different dictionary than the one the plugin registers.
            WindowEditLanguageResourceDictionaries.Show(this.Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphcountdown/language/langcountdown.xml", this);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The topic is read from the .chm file that HelpFileHelper places beside the assembly.
            HTMLHelp.DisplayTopic(NGPluginParagraphFactoryCountdown.HelpFileHelper, @"Common\WhatIsReload.html");
        }

        /// <summary>
        /// The paragraph must be an NGPluginParagraphCountdown: for any other type the as-cast
        /// yields null, and the first assignment throws. The base fields are copied before the
        /// countdown fields.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphCountdown).TargetTime = this.dateTimeTarget.Value;
            (paragraph as NGPluginParagraphCountdown).ColorFace = this.colorFace.SelectedColor;
            (paragraph as NGPluginParagraphCountdown).ColorBackground = this.colorBackground.SelectedColor;
            (paragraph as NGPluginParagraphCountdown).ColorCaption = this.colorCaption.SelectedColor;
            (paragraph as NGPluginParagraphCountdown).ColorGap = this.colorGap.SelectedColor;
            (paragraph as NGPluginParagraphCountdown).FontSize = (int)this.sliderFontSize.Value;
            // The slider at its minimum is stored as -1. For example, with a minimum of 10, a
            // value of 10 becomes -1 and a value of 24 stays 24. WriteToControls reverses this.
            NGPluginParagraphCountdown countdown = paragraph as NGPluginParagraphCountdown;
            (paragraph as NGPluginParagraphCountdown).FontSizeMobile = ((int)this.sliderFontSizeMobile.Value) == ((int)this.sliderFontSizeMobile.Minimum) ? -1 : ((int)this.sliderFontSizeMobile.Value);
            countdown.ShadowFace = (int)this.sliderShadowFace.Value;
            countdown.ShadowBackground = (int)this.sliderShadowBackground.Value;
            countdown.BorderRadius = (int)this.sliderBorderRadius.Value;
            // IsChecked is nullable, so FontClassical is true only when the box is definitely
            // checked; false or null gives false.
            bool? isChecked = this.radioButtonClassical.IsChecked;
            bool flag = true;
            countdown.FontClassical = (isChecked.GetValueOrDefault() == flag) && isChecked.HasValue;
            // The combo's position is stored, not its content, so reordering its items changes
            // what saved values mean; no selection stores -1.
            countdown.DayDigits = this.comboBoxDayDigits.SelectedIndex;
            isChecked = this.checkBoxReload.IsChecked;
            flag = true;
            countdown.Reload = (isChecked.GetValueOrDefault() == flag) && isChecked.HasValue;
            // SelectedValue must hold an AnimationSpeeds; a null or other value makes this cast
            // throw.
            countdown.AnimationSpeed = (AnimationSpeeds)this.comboBoxAnimationSpeed.SelectedValue;
        }

        /// <summary>
        /// Inverse of ReadFromControls, with the same requirement that the paragraph be an
        /// NGPluginParagraphCountdown.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphCountdown countdown = paragraph as NGPluginParagraphCountdown;
            this.dateTimeTarget.Value = countdown.TargetTime;
            this.colorFace.SelectedColor = countdown.ColorFace;
            this.colorBackground.SelectedColor = countdown.ColorBackground;
            this.colorCaption.SelectedColor = countdown.ColorCaption;
            this.colorGap.SelectedColor = countdown.ColorGap;
            this.sliderFontSize.Value = countdown.FontSize;
            // -1 is shown as the slider minimum, so a save and reload gives back -1.
            this.sliderFontSizeMobile.Value = (countdown.FontSizeMobile == -1) ? this.sliderFontSizeMobile.Minimum : ((double)countdown.FontSizeMobile);
            this.sliderShadowFace.Value = countdown.ShadowFace;
            this.sliderShadowBackground.Value = countdown.ShadowBackground;
            this.sliderBorderRadius.Value = countdown.BorderRadius;
            // Only the matching radio button is set true here; clearing the other relies on the
            // buttons' grouping.
            if (countdown.FontClassical)
            {
                this.radioButtonClassical.IsChecked = true;
            }
            else
            {
                this.radioButtonModern.IsChecked = true;
            }
            this.comboBoxDayDigits.SelectedIndex = countdown.DayDigits;
            // This selects nothing unless the combo's items yield AnimationSpeeds values through
            // their value path.
            this.comboBoxAnimationSpeed.SelectedValue = countdown.AnimationSpeed;
            this.checkBoxReload.IsChecked = new bool?(countdown.Reload);
        }
    }

    /// <summary>
    /// The base class is tied to NGPluginParagraphCountdown; this class adds the editor, the texts
    /// and the resource locations.
    /// </summary>
    public class NGPluginParagraphFactoryCountdown : NGPluginFactoryParagraph<NGPluginParagraphCountdown>
    {
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(base.Session);
        }

        /// <summary>
        /// Builds the help file path from the executing assembly: with assembly name N in directory
        /// D, the result is D combined with N.chm.
        /// </summary>
        public static string HelpFileHelper {
            get
            {
                string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(directoryName, name + ".chm");
            }
        }

        /// <summary>
        /// The captions are looked up by key in the plugin's resources on each read, and each
        /// result is cast to string.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        public override string Caption => (string) pluginResources["factoryCaption"];
        public override string Summary => (string) pluginResources["factorySummary"];
        /// <summary>
        /// Must equal the PluginName set in the paragraph constructor.
        /// </summary>
        public override string Name => "NGPluginParagraphCountdown";
        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];
        protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphCountdown;component/Images/PluginPreview/PluginPreview.png";
        protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphCountdown;component/Images/PluginPreview/BigPreview.png";
        protected override string LanguageResourceDictionaryURL => "classes/plugins/ngpluginparagraph/ngpluginparagraphcountdown/language/langcountdown.xml";
        public override string Author => "Example Software Publisher";
        public override string HelpFile => HelpFileHelper;
        public override string InitialVersion => "5.0";
    }

    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphCountdown : NGPluginParagraph
    {
        /// <summary>
        /// Sets the defaults for a new paragraph, including a target 30 days after the current
        /// local time. Clone also starts from these values before copying.
        /// </summary>
        public NGPluginParagraphCountdown()
        {
            this.PluginName = "NGPluginParagraphCountdown";
            this.TargetTime = DateTime.Now.Add(new TimeSpan(30, 0, 0, 0));
            this.ColorFace = Color.FromRgb(220, 220, 220);
            this.ColorBackground = Color.FromRgb(60, 60, 60);
            this.ColorGap = Color.FromRgb(48, 48, 48);
            this.ColorCaption = Colors.Transparent;
            this.FontSize = 50;
            // -1 means the mobile size is left at the slider minimum in the editor.
            this.FontSizeMobile = -1;
            this.ShadowFace = 25;
            this.ShadowBackground = 25;
            this.BorderRadius = 10;
            this.FontClassical = false;
            this.DayDigits = 3;
            this.Reload = false;
            this.AnimationSpeed = AnimationSpeeds.Medium;
        }

        /// <summary>
        /// A fresh instance receives this object's state through CloneTo, so each field must be
        /// handled there to survive cloning.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphCountdown document = new NGPluginParagraphCountdown();
            this.CloneTo(document);
            return document;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Has no mapping attribute; it is mapped through AnimationSpeedVerbose.
        /// </summary>
        public AnimationSpeeds AnimationSpeed { get; set; }

        [NGObjectMappedProperty("animationspeed", NGProperty.PropertyTypes.TypeString, Domain="paragraphcountdown")]
        public string AnimationSpeedVerbose
        {
            get => 
                (NG.EnumToString(this.AnimationSpeed));
            // An unrecognised string yields Medium, the constructor default.
            set => 
                this.AnimationSpeed = NG.StringToEnum<AnimationSpeeds>(value, AnimationSpeeds.Medium);
        }

        [NGObjectMappedProperty("targettime", NGProperty.PropertyTypes.TypeDateTime, Domain="paragraphcountdown")]
        public DateTime TargetTime { get; set; }

        /// <summary>
        /// Mapped as a web color string through ColorFaceVerbose.
        /// </summary>
        public Color ColorFace { get; set; }

        [NGObjectMappedProperty("colorface", NGProperty.PropertyTypes.TypeString, Domain="paragraphcountdown")]
        public string ColorFaceVerbose
        {
            get => 
                (NGColor.ConvertRGBToWebColor(this.ColorFace));
            // An unparsable string falls back to the constructor default for the face color.
            set => 
                this.ColorFace = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(220, 220, 220));
        }

        public Color ColorBackground { get; set; }

        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain="paragraphcountdown")]
        public string ColorBackgroundVerbose
        {
            get => 
                (NGColor.ConvertRGBToWebColor(this.ColorBackground));
            // The fallback matches the constructor's background color.
            set => 
                this.ColorBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(60, 60, 60));
        }

        public Color ColorGap { get; set; }

        [NGObjectMappedProperty("colorgap", NGProperty.PropertyTypes.TypeString, Domain="paragraphcountdown")]
        public string ColorGapVerbose
        {
            get => 
                (NGColor.ConvertRGBToWebColor(this.ColorGap));
            // An unparsable string yields Transparent.
            set => 
                this.ColorGap = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
        }

        public Color ColorCaption { get; set; }

        [NGObjectMappedProperty("colorcaption", NGProperty.PropertyTypes.TypeString, Domain="paragraphcountdown")]
        public string ColorCaptionVerbose
        {
            get => 
                (NGColor.ConvertRGBToWebColor(this.ColorCaption));
            // The fallback Transparent is also the constructor's caption default.
            set => 
                this.ColorCaption = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
        }

        [NGObjectMappedProperty("fontsize", NGProperty.PropertyTypes.TypeInt, Domain="paragraphcountdown")]
        public int FontSize { get; set; }

        /// <summary>
        /// -1 is the "minimum" marker handled by the editor's read and write methods.
        /// </summary>
        [NGObjectMappedProperty("fontsizemobile", NGProperty.PropertyTypes.TypeInt, Domain="paragraphcountdown")]
        public int FontSizeMobile { get; set; }

        [NGObjectMappedProperty("fontclassical", NGProperty.PropertyTypes.TypeBool, Domain="paragraphcountdown")]
        public bool FontClassical { get; set; }

        [NGObjectMappedProperty("shadowface", NGProperty.PropertyTypes.TypeInt, Domain="paragraphcountdown")]
        public int ShadowFace { get; set; }

        [NGObjectMappedProperty("shadowbackground", NGProperty.PropertyTypes.TypeInt, Domain="paragraphcountdown")]
        public int ShadowBackground { get; set; }

        [NGObjectMappedProperty("borderradius", NGProperty.PropertyTypes.TypeInt, Domain="paragraphcountdown")]
        public int BorderRadius { get; set; }

        /// <summary>
        /// Holds the editor combo's selected index, not a digit count taken from the item text.
        /// </summary>
        [NGObjectMappedProperty("daydigits", NGProperty.PropertyTypes.TypeInt, Domain="paragraphcountdown")]
        public int DayDigits { get; set; }

        [NGObjectMappedProperty("reload", NGProperty.PropertyTypes.TypeBool, Domain="paragraphcountdown")]
        public bool Reload { get; set; }
        /// <summary>
        /// Same text as the Domain given literally in each mapping attribute above; changing one
        /// does not change the others.
        /// </summary>
        public const string DomainParagraphCountdown = "paragraphcountdown";
    }
}
