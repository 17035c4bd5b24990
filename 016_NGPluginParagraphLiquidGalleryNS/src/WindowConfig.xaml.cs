/*
 * A modal dialog that edits a LayoutSettings object in place. On load the controls are filled from
 * that object. OK runs Validate, copies the control values back into the same object and closes
 * with a true result; closing any other way leaves the object untouched. The Show overloads differ
 * only in where the window is placed and which window owns it.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphLiquidGalleryNS
{
  /// <summary>
  /// Interaktionslogik für WindowConfig.xaml
  /// </summary>
  public partial class WindowConfig : Window
  {
    /// <summary>
    /// A plain carrier for the gallery layout values, shared by reference between the caller and
    /// the dialog.
    /// </summary>
    public class LayoutSettings
    {
      public bool Captions;
      public bool Panorama;
      public string Size;
      public int Gutter;
    }

    LayoutSettings layoutSettings;


    public WindowConfig(LayoutSettings layoutSettings)
    {
      this.layoutSettings = layoutSettings;
      InitializeComponent();
    }

    public static bool Show(LayoutSettings layoutSettings)
    {
      WindowConfig window = new WindowConfig(layoutSettings);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      bool? result = window.ShowDialog();
      // True only when the dialog closed with DialogResult true, which OK sets after Accept; a
      // null result counts as false.
      return result.HasValue && result.Value;
    }

    public static bool Show(LayoutSettings layoutSettings, Window owner)
    {
      WindowConfig window = new WindowConfig(layoutSettings);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      bool? result = window.ShowDialog();
      return result.HasValue && result.Value;
    }

    public static bool Show(LayoutSettings layoutSettings, Control owner)
    {
      // Finds the window that contains the control and centres the dialog over it.
      return Show(layoutSettings, NGUI.GetParentWindow(owner));
    }


    bool Accept()
    {
      if (Validate())
      {
        ReadFromControls();
        return true;
      }
      else
        return false;
    }

    void WriteToControls()
    {
      checkBoxPanorama.IsChecked = layoutSettings.Panorama;
      checkBoxCaptions.IsChecked = layoutSettings.Captions;
      sliderGutter.Value = layoutSettings.Gutter;
      comboBoxSize.SelectedId = layoutSettings.Size;
    }

    void ReadFromControls()
    {
      layoutSettings.Panorama = checkBoxPanorama.IsChecked == true;
      layoutSettings.Captions = checkBoxCaptions.IsChecked == true;
      // The cast truncates, so a slider value of 12.8 is stored as 12.
      layoutSettings.Gutter = (int) sliderGutter.Value;
      layoutSettings.Size = comboBoxSize.SelectedId;
    }

    bool Validate()
    {
      return true;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {

    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      if (Accept())
        DialogResult = true;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      WriteToControls();
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(NGPluginParagraphLiquidGallery.HelpFileHelper, this);
    }
  }
}
