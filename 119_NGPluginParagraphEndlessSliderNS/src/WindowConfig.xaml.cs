/*
 * Provides the modal dialog for the slider's layout settings. A Show overload builds the window
 * around a LayoutSettings object owned by the caller, and on Loaded that object's fields are
 * copied into the controls. Only when OK is pressed and Accept succeeds are the control values
 * written back into the same object and the dialog closed with a true result. Otherwise the object
 * stays as it was, and each Show returns whether the dialog was accepted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Media;

namespace NGPluginParagraphEndlessSliderNS
{
  public partial class WindowConfig : Window
  {
    /// <summary>
    /// A plain field bag shared by reference between the editor control and this dialog; the dialog
    /// edits it in place rather than returning a copy.
    /// </summary>
    public class LayoutSettings
    {
      public int Autochange;
      public int SliderHeight;
      public bool CaptionsUpper;
      public bool CaptionsBold;
      public bool CaptionsItalic;
      public bool CaptionsWide;
      public bool CaptionsShadow;
      public int CaptionsSize;
      public Color CaptionsColor;
      public Color BulletColorA;
      public Color BulletColorB;
      public string BulletStyle;
      public bool Panorama;
    }
    
    LayoutSettings settings;

    public WindowConfig(NGSession session, LayoutSettings settings)
    {
      this.Session = session;
      this.settings = settings;
      // The style controller is set before InitializeComponent, so it already holds a value when
      // the XAML is loaded.
      this.StyleController = new NGStyleController(session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphendlessslider/styles/");
      this.InitializeComponent();
    }

    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Session.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty SessionProperty =
        DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

    public NGStyleController StyleController
    {
      get { return (NGStyleController)GetValue(StyleControllerProperty); }
      set { SetValue(StyleControllerProperty, value); }
    }

    // Using a DependencyProperty as the backing store for StyleController.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty StyleControllerProperty =
        DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));


    public static bool Show(NGSession session, LayoutSettings settings)
    {
      WindowConfig config = new WindowConfig(session, settings);
      config.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // ShowDialog yields a nullable bool, and comparing it with true turns both false and null
      // into false.
      return config.ShowDialog() == true;
    }

    public static bool Show(NGSession session, LayoutSettings settings, Window owner)
    {
      WindowConfig config = new WindowConfig(session, settings);
      config.Owner = owner;
      config.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return config.ShowDialog() == true;
    }

    public static bool Show(NGSession session, LayoutSettings settings, Control owner)
    {
      // Looks up the window that contains the control and then uses the overload that centres on
      // that owner.
      return Show(session, settings, NGUI.GetParentWindow(owner));
    }

    private bool Accept()
    {
      if (this.Validate())
      {
        this.ReadFromControls();
        return true;
      }
      return false;
    }

    private void WriteToControls()
    {
      sliderAutoChange.Value = settings.Autochange;
      sliderSliderHeight.Value = settings.SliderHeight;
      checkBoxUpper.IsChecked = settings.CaptionsUpper;
      checkBoxBold.IsChecked = settings.CaptionsBold;
      checkBoxItalic.IsChecked = settings.CaptionsItalic;
      checkBoxWide.IsChecked = settings.CaptionsWide;
      checkBoxShadow.IsChecked = settings.CaptionsShadow;
      checkBoxPanorama.IsChecked = settings.Panorama;
      // CaptionsSize is one-based and the combo index is zero-based, so a size of 5 selects index
      // 4, and ReadFromControls adds the 1 back.
      comboBoxSize.SelectedIndex = settings.CaptionsSize - 1;
      colorPickerColor.SelectedColor = settings.CaptionsColor;
      colorPickerBulletA.SelectedColor = settings.BulletColorA;
      colorPickerBulletB.SelectedColor = settings.BulletColorB;
      styleSelectorBullet.SelectedUID = settings.BulletStyle;
    }

    private void ReadFromControls()
    {
      // Slider values are doubles and the casts truncate, so 7.8 would be stored as 7.
      settings.Autochange = (int)sliderAutoChange.Value;
      settings.SliderHeight = (int)sliderSliderHeight.Value;
      // Comparing with true maps an unchecked box or an indeterminate (null) box to false.
      settings.CaptionsUpper = checkBoxUpper.IsChecked == true;
      settings.CaptionsBold = checkBoxBold.IsChecked == true;
      settings.CaptionsItalic = checkBoxItalic.IsChecked == true;
      settings.CaptionsWide = checkBoxWide.IsChecked == true;
      settings.CaptionsShadow = checkBoxShadow.IsChecked == true;
      settings.Panorama = checkBoxPanorama.IsChecked == true;
      settings.CaptionsSize = comboBoxSize.SelectedIndex + 1;
      settings.CaptionsColor = colorPickerColor.SelectedColor;
      settings.BulletColorA = colorPickerBulletA.SelectedColor;
      settings.BulletColorB = colorPickerBulletB.SelectedColor;
      settings.BulletStyle = styleSelectorBullet.SelectedUID;
    }

    private bool Validate()
    {
      return true;
    }

    private void sliderAutoChange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      // A delay of zero gets its own resource text; any other value is formatted into the "more"
      // resource string.
      if (sliderAutoChange.Value == 0)
      {
        textBlockDelay.Text = (string)this.Resources["null"];
      }
      else
      {
        textBlockDelay.Text = string.Format((string)this.Resources["more"], sliderAutoChange.Value);
      }
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }


    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      if (this.Accept())
      {
        // Setting DialogResult closes the dialog and makes ShowDialog return true; if Accept
        // returns false, the window stays open.
        this.DialogResult = true;
      }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Controls are filled on Loaded, after the constructor's InitializeComponent has created the
      // named controls.
      this.WriteToControls();
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Opens the help file whose path the factory builds from this assembly's location and name.
      NGUI.ShowHelpForWindow(NGPluginParagraphFactoryEndlessSlider.HelpFileHelper, this);
    }
  }
}
