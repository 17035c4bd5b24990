/*
 * Runs a modal WPF dialog that edits the tile peek slider's layout settings, and copies and pastes
 * those settings as XML through the clipboard. A caller uses one of the Show overloads. On load
 * the dialog copies the caller's Settings object into the controls. OK validates the controls and
 * writes them back into that same object, so the caller's values change only when Show returns
 * true. The nested Settings class holds the values with their defaults and turns them into and out
 * of an XML string, which the copy and paste commands exchange under the clipboard format
 * NGTileSettings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphTilePeekSliderNS
{
  /// <summary>
  /// Interaction logic for WindowSettings.xaml.
  /// </summary>
  public partial class WindowSettings : Window
  {
    #region Fields

    /// <summary>
    /// The property that holds the session.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session",
                                                                                            typeof(NGSession),
                                                                                            typeof(WindowSettings),
                                                                                            new PropertyMetadata(null));

    /// <summary>
    /// The caller's Settings instance, held by reference. WriteToSettings changes it in place when
    /// OK is accepted, and nothing else in the dialog writes to it.
    /// </summary>
    private Settings settings;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Create a WindowSettings object.
    /// </summary>
    public WindowSettings(Settings settings, NGSession session)
    {
      // Both values are stored before InitializeComponent, so they are already set when the XAML
      // is built.
      this.settings = settings;
      Session = session;

      InitializeComponent();

      // The item lists are filled here, but the controls get no values until Window_Loaded calls
      // WriteToControls.
      comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;

      // add navigation styles
      listBoxNavStyle.ItemsSource = new Dictionary<string, Brush>
      {
        { "none", (Brush)Resources["arrownone"] },
        { "chevronsmall", (Brush)Resources["arrowchevronsmall"] },
        { "chevron", (Brush)Resources["arrowchevron"] },
        { "arrowsmall", (Brush)Resources["arrowarrowsmall"] },
        { "arrow", (Brush)Resources["arrowarrow"] },
        { "edgesmall", (Brush)Resources["arrowedgesmall"] },
        { "edge", (Brush)Resources["arrowedge"] },
        { "roundsmall", (Brush)Resources["arrowroundsmall"] },
        { "round", (Brush)Resources["arrowround"] },
        { "trianglesmall", (Brush)Resources["arrowtrianglesmall"] },
        { "triangle", (Brush)Resources["arrowtriangle"] },
        { "triangleroundedsmall", (Brush)Resources["arrowtriangleroundedsmall"] },
        { "trianglerounded", (Brush)Resources["arrowtrianglerounded"] },
        { "swipe", (Brush)Resources["arrowswipe"] },
        { "finger", (Brush)Resources["arrowfinger"] },
        { "bent", (Brush)Resources["arrowbent"] },
        { "circle", (Brush)Resources["arrowcircle"] },
        { "hollow", (Brush)Resources["arrowhollow"] },
        { "double", (Brush)Resources["arrowdouble"] },
        { "thick", (Brush)Resources["arrowthick"] },
      };

      // add bullet styles
      listBoxBulletStyle.ItemsSource = new Dictionary<string, Brush>
      {
        { "none", (Brush)Resources["bulletnone"] },
        { "circletiny", (Brush)Resources["bulletcircletiny"] },
        { "circlesmall", (Brush)Resources["bulletcirclesmall"] },
        { "circle", (Brush)Resources["bulletcircle"] },
        { "dottiny", (Brush)Resources["bulletdottiny"] },
        { "dotsmall", (Brush)Resources["bulletdotsmall"] },
        { "dot", (Brush)Resources["bulletdot"] },
        { "buttontiny", (Brush)Resources["bulletbuttontiny"] },
        { "buttonsmall", (Brush)Resources["bulletbuttonsmall"] },
        { "button", (Brush)Resources["bulletbutton"] },
        { "buttonrecttiny", (Brush)Resources["bulletbuttonrecttiny"] },
        { "buttonrectsmall", (Brush)Resources["bulletbuttonrectsmall"] },
        { "buttonrect", (Brush)Resources["bulletbuttonrect"] },
        { "roundtiny", (Brush)Resources["bulletroundtiny"] },
        { "roundsmall", (Brush)Resources["bulletroundsmall"] },
        { "round", (Brush)Resources["bulletround"] },
        { "star", (Brush)Resources["bulletstar"] },
        { "diamond", (Brush)Resources["bulletdiamond"] },
      };
    }

    #endregion Constructors

    #region Properties

    /// <summary>Get or set the session.</summary>
    public NGSession Session
    {
      // Backed by SessionProperty, so the value lives in the dependency property system rather
      // than in a field.
      get => (NGSession)GetValue(SessionProperty);
      set => SetValue(SessionProperty, value);
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Show window modal.
    /// </summary>
    /// <param name="settings">Settings.</param>
    /// <param name="session">Session.</param>
    /// <returns>Action.</returns>
    public static bool Show(Settings settings, NGSession session)
    {
      // The dialog has no owner, so it is centred on the screen rather than over a parent window.
      WindowSettings dialog = new WindowSettings(settings, session);

      dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // ShowDialog returns a nullable bool. Only an explicit true, which buttonOK_Click sets after
      // Accept succeeds, counts as confirmation. A false or null result gives false.
      bool? result = dialog.ShowDialog();
      return result.HasValue && result.Value == true;
    }

    /// <summary>
    /// Show window modal.
    /// </summary>
    /// <param name="settings">Settings.</param>
    /// <param name="session">Session.</param>
    /// <param name="owner">Owner.</param>
    /// <returns>Action.</returns>
    public static bool Show(Settings settings, NGSession session, Window owner)
    {
      WindowSettings dialog = new WindowSettings(settings, session);

      // Setting Owner keeps the dialog above that window and lets CenterOwner place it over the
      // window's middle.
      dialog.Owner = owner;
      dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      bool? result = dialog.ShowDialog();
      return result.HasValue && result.Value == true;
    }

    /// <summary>
    /// Show window modal.
    /// </summary>
    /// <param name="settings">Settings.</param>
    /// <param name="session">Session.</param>
    /// <param name="owner">Owner.</param>
    /// <returns>Action.</returns>
    public static bool Show(Settings settings, NGSession session, System.Windows.Controls.Control owner)
    {
      // Finds the window that holds the control and defers to the overload that takes a Window
      // owner.
      return Show(settings, session, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Validation must pass before any write. WriteToSettings reads the nullable number boxes with
    /// .Value.Value, which throws when a box is empty.
    /// </summary>
    private bool Accept()
    {
      if (Validate())
      {
        ReadFromControls();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Named from the controls' point of view: values flow from the held settings into the
    /// controls.
    /// </summary>
    private void WriteToControls()
    {
      ReadFromSettings(settings);
    }

    /// <summary>
    /// Fills the controls from any Settings instance. It is used for the held settings on load, and
    /// for a scratch instance after a paste.
    /// </summary>
    private void ReadFromSettings(Settings settings)
    {
      comboBoxRatioDesktop.SelectedRatio = settings.CropRatioDesktop;
      comboBoxRatioMobile.SelectedRatio = settings.CropRatioMobile;

      checkBoxPanorama.IsChecked = settings.Panorama;
      checkBoxShowCaptions.IsChecked = settings.ShowCaptions;

      // SelectedValue is matched against the style-name keys of the list's dictionary.
      // ScrollIntoView then brings the chosen style into view in the long list.
      listBoxNavStyle.SelectedValue = settings.NavStyle;
      listBoxNavStyle.ScrollIntoView(listBoxNavStyle.SelectedItem);

      sliderNavWidth.Value = settings.NavWidth;

      listBoxBulletStyle.SelectedValue = settings.BulletStyle;
      listBoxBulletStyle.ScrollIntoView(listBoxBulletStyle.SelectedItem);

      textBoxRoundedCorners.Value = settings.TileRoundedCorners;
      textBoxMargin.Value = settings.TileMargin;

      sliderShadow.Value = settings.TileShadow;
      checkBoxBoldCaption.IsChecked = settings.TileCaptionBold;
      colorSelectorCaption.SelectedColor = settings.TileCaptionColor;
      // The cast makes the boxed value a double, because selection compares values with Equals and
      // a boxed int never equals a boxed double.
      comboBoxSizeCaption.SelectedValue = (double)settings.TileCaptionSize;
      checkBoxUppercaseCaption.IsChecked = settings.TileCaptionUppercase;

      colorSelectorNav.SelectedColor = settings.NavColor;
      colorSelectorBullet.SelectedColor = settings.BulletColor;
    }

    /// <summary>
    /// Named from the controls' point of view: values flow from the controls into the held
    /// settings.
    /// </summary>
    private void ReadFromControls()
    {
      WriteToSettings(settings);
    }

    /// <summary>
    /// Writes every control's current value into the given instance, so callers must make sure
    /// Validate has passed first.
    /// </summary>
    private void WriteToSettings(Settings settings)
    {
      settings.CropRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
      settings.CropRatioMobile = comboBoxRatioMobile.SelectedRatio;

      settings.Panorama = checkBoxPanorama.IsChecked.Value;
      settings.ShowCaptions = checkBoxShowCaptions.IsChecked.Value;

      settings.NavStyle = (string)listBoxNavStyle.SelectedValue;
      // The cast truncates the slider value, so 11.7 is stored as 11.
      settings.NavWidth = (int)sliderNavWidth.Value;

      settings.BulletStyle = (string)listBoxBulletStyle.SelectedValue;

      settings.TileRoundedCorners = textBoxRoundedCorners.Value.Value;
      settings.TileMargin = textBoxMargin.Value.Value;

      settings.TileShadow = (int)sliderShadow.Value;
      settings.TileCaptionBold = checkBoxBoldCaption.IsChecked.Value;
      settings.TileCaptionColor = colorSelectorCaption.SelectedColor;
      // Convert.ToInt32 turns the selected numeric item into an int, so a selected 22.0 is stored
      // as 22.
      settings.TileCaptionSize = Convert.ToInt32(comboBoxSizeCaption.SelectedValue);
      settings.TileCaptionUppercase = checkBoxUppercaseCaption.IsChecked.Value;

      settings.NavColor = colorSelectorNav.SelectedColor;
      settings.BulletColor = colorSelectorBullet.SelectedColor;
    }

    /// <summary>
    /// Checks run in a fixed order. The first failure shows its warning, moves focus to the
    /// offending control and returns false, so the dialog stays open.
    /// </summary>
    private bool Validate()
    {
      #region Check rounded corners

      if (!textBoxRoundedCorners.Value.HasValue)
      {
        MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        textBoxRoundedCorners.FocusEx();
        return false;
      }

      #endregion Check rounded corners

      #region Check margin

      if (!textBoxMargin.Value.HasValue)
      {
        MessageBox.Show((string)Resources["illegalMargin"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        textBoxMargin.FocusEx();
        return false;
      }

      #endregion Check margin

      #region Check nav styles

      // At least one kind of navigation must stay, so the arrows and the bullets may not both be
      // set to none.
      if ((string)listBoxNavStyle.SelectedValue == "none" && (string)listBoxBulletStyle.SelectedValue == "none")
      {
        MessageBox.Show((string)Resources["noNav"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        listBoxNavStyle.Focus();
        return false;
      }

      #endregion Check nav styles

      return true;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // If Accept fails, DialogResult stays unset and the window remains open for correction.
      if (Accept()) DialogResult = true;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // The controls are filled only once the window has loaded, so the XAML-built controls and
      // their item lists already exist.
      WriteToControls();
    }

    /// <summary>
    /// Paste is enabled only when the clipboard holds the NGTileSettings format. Otherwise
    /// CanExecute keeps its default of false, and that also holds when clipboard access throws.
    /// </summary>
    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      try
      {
        DataObject data = Clipboard.GetDataObject() as DataObject;

        if (data != null && data.GetDataPresent("NGTileSettings"))
        {
          e.Handled = true;
          e.CanExecute = true;
        }
      }
      catch (Exception)
      {
      }
    }

    private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        DataObject data = Clipboard.GetDataObject() as DataObject;

        if (data != null)
        {
          // The as cast gives null when the format is absent or its data is not a string, and the
          // paste then does nothing.
          string data2 = data.GetData("NGTileSettings") as string;

          if (data2 != null)
          {
            Settings settings = new Settings();
            // The scratch instance is first seeded with the dialog's current values. Elements
            // missing from the pasted XML then keep what the controls already show.
            WriteToSettings(settings);

            // XElement.Parse throws on malformed XML. The catch below ends the paste before
            // ReadFromSettings runs, so the controls stay unchanged.
            settings.ParseString(data2);

            ReadFromSettings(settings);
          }
        }
      }
      catch (Exception)
      {
      }
    }

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Validation comes first so the .Value.Value reads in WriteToSettings cannot throw on an
      // empty number box.
      if (Validate())
      {
        // A fresh instance is used, so copying never changes the held settings.
        Settings settings = new Settings();

        WriteToSettings(settings);

        Clipboard.SetDataObject(new DataObject("NGTileSettings", settings.ToString()));
      }
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTilePeekSlider.HelpFileHelper, this);
    }

    #endregion Methods

    #region Classes

    /// <summary>
    /// The field initializers are the defaults a new instance starts with. They are also the values
    /// the paste path overwrites through WriteToSettings before parsing.
    /// </summary>
    public class Settings
    {
      public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatioDesktop = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9;
      public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatioMobile = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
      public bool Panorama = false;
      public string NavStyle = "chevron";
      public int NavWidth = 11;
      public string BulletStyle = "circle";
      public int TileRoundedCorners = 15;
      public int TileMargin = 30;
      public int TileShadow = 0;
      public Color TileCaptionColor = Color.FromRgb(255, 255, 255);
      public int TileCaptionSize = 22;
      public bool TileCaptionBold = true;
      public bool TileCaptionUppercase = false;
      public Color NavColor = Color.FromRgb(255, 255, 255);
      public Color BulletColor = Color.FromRgb(255, 255, 255);

      public bool ShowCaptions = true;

      public override string ToString()
      {
        // Several element names differ from the field names, for example CropRatioDesktop is
        // written as TileRatio and NavStyle as SliderNavStyle. ParseString reads the same names,
        // so renaming one side breaks reading text copied earlier.
        return new XElement("Settings",
               new XElement("TileRatio", NG.EnumToString(CropRatioDesktop)),
               new XElement("TileRatioMobile", NG.EnumToString(CropRatioMobile)),
               new XElement("Panorama", NG.BoolToString(Panorama)),
               new XElement("ShowCaptions", NG.BoolToString(ShowCaptions)),
               new XElement("SliderNavStyle", NavStyle),
               new XElement("SliderNavWidth", NavWidth),
               new XElement("SliderBulletStyle", BulletStyle),
               new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)),
               new XElement("TileMargin", NG.IntToString(TileMargin)),
               new XElement("TileShadow", NG.IntToString(TileShadow)),
               new XElement("TileCaptionColor", NGColor.ConvertRGBToWebColor(TileCaptionColor)),
               new XElement("TileCaptionSize", NG.IntToString(TileCaptionSize)),
               new XElement("TileCaptionBold", NG.BoolToString(TileCaptionBold)),
               new XElement("TileCaptionUppercase", NG.BoolToString(TileCaptionUppercase)),
               new XElement("NavColor", NGColor.ConvertRGBToWebColor(NavColor)),
               new XElement("BulletColor", NGColor.ConvertRGBToWebColor(BulletColor))
               ).ToString();
      }

      /// <summary>
      /// Only elements that are present overwrite a field, so a partial document is allowed. For
      /// example, parsing &lt;Settings&gt;&lt;TileMargin&gt;10&lt;/TileMargin&gt;&lt;/Settings&gt;
      /// sets TileMargin to 10 and leaves every other field as it was.
      /// </summary>
      public void ParseString(string data)
      {
        XElement root = XElement.Parse(data);

        // The fallback values passed for the enums and colours match the field initializers. An
        // unreadable ratio or colour therefore falls back to the default rather than keeping the
        // current value.
        if (root.Element("TileRatio") != null) CropRatioDesktop = NG.StringToEnum<ZalvaRo.NGPicture.CropSetting.CropRatios>(root.Element("TileRatio").Value, ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9);
        if (root.Element("TileRatioMobile") != null) CropRatioMobile = NG.StringToEnum(root.Element("TileRatioMobile").Value, ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3);
        if (root.Element("Panorama") != null) Panorama = NG.StringToBool(root.Element("Panorama").Value);
        if (root.Element("ShowCaptions") != null) ShowCaptions = NG.StringToBool(root.Element("ShowCaptions").Value);
        // The style names are taken as given and not checked against the names in the dialog's
        // lists.
        if (root.Element("SliderNavStyle") != null) NavStyle = (root.Element("SliderNavStyle").Value);
        if (root.Element("SliderNavWidth") != null) NavWidth = NG.StringToInt(root.Element("SliderNavWidth").Value);
        if (root.Element("SliderBulletStyle") != null) BulletStyle = (root.Element("SliderBulletStyle").Value);
        if (root.Element("TileRoundedCorners") != null) TileRoundedCorners = NG.StringToInt(root.Element("TileRoundedCorners").Value);
        if (root.Element("TileMargin") != null) TileMargin = NG.StringToInt(root.Element("TileMargin").Value);
        if (root.Element("TileShadow") != null) TileShadow = NG.StringToInt(root.Element("TileShadow").Value);
        if (root.Element("TileCaptionColor") != null) TileCaptionColor = NGColor.ConvertWebColorToRGB(root.Element("TileCaptionColor").Value, Color.FromRgb(255, 255, 255));
        if (root.Element("TileCaptionSize") != null) TileCaptionSize = NG.StringToInt(root.Element("TileCaptionSize").Value);
        if (root.Element("TileCaptionBold") != null) TileCaptionBold = NG.StringToBool(root.Element("TileCaptionBold").Value);
        if (root.Element("TileCaptionUppercase") != null) TileCaptionUppercase = NG.StringToBool(root.Element("TileCaptionUppercase").Value);
        if (root.Element("NavColor") != null) NavColor = NGColor.ConvertWebColorToRGB(root.Element("NavColor").Value, Color.FromRgb(255, 255, 255));
        if (root.Element("BulletColor") != null) BulletColor = NGColor.ConvertWebColorToRGB(root.Element("BulletColor").Value, Color.FromRgb(255, 255, 255));
      }
    }

    #endregion Classes
  }
}
