/*
 * Provides the editing UI for the kaleidoscope paragraph: an embedded control that moves
 * picture-selection and layout values between a paragraph and its controls, and a modal dialog for
 * the layout options. EditorControlDefault keeps one LayoutSettings object. WriteToControls fills
 * it from the paragraph, and ReadFromControls copies it back. The advanced-settings button passes
 * that same object to WindowConfig. The dialog loads it into its controls when it appears and
 * overwrites it only when OK is accepted. Dialog edits therefore reach the paragraph only on the
 * host's next ReadFromControls call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphKaleidoscopeNS
{
#region EditorControlDefault
/// <summary>
  /// Interaction logic for EditorControlDefault.xaml
  /// </summary>
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {
    NGPluginParagraphKaleidoscope paragraph;
    /// <summary>
    /// The owning factory holds ShowDragSource, not the paragraph, so the choice carries over to
    /// every editor this factory creates.
    /// </summary>
    NGPluginParagraphFactoryKaleidoscope factory;
    /// <summary>
    /// Working copy of the layout options, passed by reference to WindowConfig; it is the only
    /// channel between the dialog and the paragraph.
    /// </summary>
    WindowConfig.LayoutSettings layoutSettings;

    public EditorControlDefault(NGSession session, NGPluginParagraphFactoryKaleidoscope factory)
    {
      InitializeComponent();

      Session = session;

      this.factory = factory;

      layoutSettings = new WindowConfig.LayoutSettings();
    }

    /// <summary>
    /// Copies editor state into the paragraph: picture selection from the bouquet editor, layout
    /// options from layoutSettings. The cast throws InvalidCastException for any other paragraph
    /// type.
    /// </summary>
    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);

      NGPluginParagraphKaleidoscope p = (NGPluginParagraphKaleidoscope)paragraph;
      
      var z = editorBouqet.Bouquet;

      p.ItemsSource           = z.ItemSource;
      p.SortMode              = z.SortMode;
      p.ItemsParentUID        = z.ParentUID;
      p.Items                 = z.ItemsXML;

      p.Delay                 = layoutSettings.Delay;
      p.MaxItems              = layoutSettings.MaxItems;
      p.Reflection            = layoutSettings.Reflection;
      p.ShowNav               = layoutSettings.ShowNav;
      p.ShowCaptions          = layoutSettings.ShowCaptions;
      p.Show3d                = layoutSettings.Show3d;
      p.ColorA                = layoutSettings.ColorA;
      p.ColorB                = layoutSettings.ColorB;
      p.ColorC                = layoutSettings.ColorC;

      // Written to the factory, so it is not saved among the paragraph's mapped properties.
      factory.ShowDragSource  = editorBouqet.ShowDragSource;
    }

    /// <summary>
    /// The reverse of ReadFromControls; reading back without user changes yields the same values.
    /// </summary>
    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);
      NGPluginParagraphKaleidoscope p = (NGPluginParagraphKaleidoscope)paragraph;

      // The bouquet editor gets a new NGBouquet built from the paragraph's fields, not the
      // paragraph itself.
      NGBouquet temp = new NGBouquet()
      {
        ItemSource  = p.ItemsSource,
        SortMode    = p.SortMode,
        ParentUID   = p.ItemsParentUID,
        ItemsXML    = p.Items,
      };

      // Refills the shared settings so a later advanced-settings dialog opens with this
      // paragraph's values.
      layoutSettings.Delay          = p.Delay;
      layoutSettings.MaxItems       = p.MaxItems;
      layoutSettings.Reflection     = p.Reflection;
      layoutSettings.ShowNav        = p.ShowNav;
      layoutSettings.ShowCaptions   = p.ShowCaptions;
      layoutSettings.Show3d         = p.Show3d;
      layoutSettings.ColorA         = p.ColorA;
      layoutSettings.ColorB         = p.ColorB;
      layoutSettings.ColorC         = p.ColorC;

      editorBouqet.ShowDragSource   = factory.ShowDragSource;

      this.paragraph = p;

      editorBouqet.Bouquet = temp;
    }

    /// <summary>
    /// The dialog's result is ignored: on OK it has already written into layoutSettings, otherwise
    /// layoutSettings is left as it was.
    /// </summary>
    private void advancedSettings_Click(object sender, RoutedEventArgs e)
    {
      WindowConfig.Show(Session, layoutSettings, this);
    }
  }
#endregion

#region WindowConfig
  /// <summary>
  /// Interaction logic for WindowConfig.xaml
  /// </summary>
  public partial class WindowConfig : Window
  {
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

    LayoutSettings layoutSettings;

    public WindowConfig(NGSession session, LayoutSettings layoutSettings)
    {
      Session       = session;
      this.layoutSettings  = layoutSettings;

      // Making the window its own DataContext lets bindings in its markup resolve against its
      // properties, such as Session.
      this.DataContext = this;

      InitializeComponent();
    }

    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// ShowDialog returns bool?, so comparing with true maps both false and null to false; the
    /// result is true only when OK set DialogResult.
    /// </summary>
    public static bool Show(NGSession session, LayoutSettings layoutsettings)
    {
      var window = new WindowConfig(session, layoutsettings)
      {
        WindowStartupLocation = WindowStartupLocation.CenterScreen
      };

      return window.ShowDialog() == true;
    }

    public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner)
    {
      var window = new WindowConfig(session, layoutsettings)
      {
        Owner = owner,
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Finds the window hosting the given control and centers the dialog on it; the editor control
    /// uses this overload.
    /// </summary>
    public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner)
    {
      return Show(session, layoutsettings, ZalvaRo.UI.NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Copies control values into layoutSettings only when Validate succeeds; on false the settings
    /// stay untouched and the dialog stays open.
    /// </summary>
    bool Accept()
    {
      if (Validate())
      {
        ReadFromControls();

        return true;
      }

      return false;
    }

  /// <summary>
  /// Write the settings into the controls
  /// </summary>
    void WriteToControls()
  {
      comboBoxMaxItems.SelectedValue = layoutSettings.MaxItems;
      comboBoxDelay.SelectedValue    = layoutSettings.Delay;
      checkBoxReflection.IsChecked   = layoutSettings.Reflection;
      checkBoxShowNav.IsChecked      = layoutSettings.ShowNav;
      checkBoxShowCaptions.IsChecked = layoutSettings.ShowCaptions;
      checkBoxShow3d.IsChecked       = layoutSettings.Show3d;
      colorA.SelectedColor           = layoutSettings.ColorA;
      colorB.SelectedColor           = layoutSettings.ColorB;
      colorC.SelectedColor           = layoutSettings.ColorC;
    }

  /// <summary>
  /// Read the settings from the controls
  /// </summary>
    void ReadFromControls()
  {
      layoutSettings.MaxItems         = comboBoxMaxItems.SelectedValue;
      layoutSettings.Delay            = comboBoxDelay.SelectedValue;
      // IsChecked is bool?, so an indeterminate (null) check box is stored as false.
      layoutSettings.Reflection       = checkBoxReflection.IsChecked == true;
      layoutSettings.ShowNav          = checkBoxShowNav.IsChecked == true;
      layoutSettings.ShowCaptions     = checkBoxShowCaptions.IsChecked == true;
      layoutSettings.Show3d           = checkBoxShow3d.IsChecked == true;
      layoutSettings.ColorA           = colorA.SelectedColor;
      layoutSettings.ColorB           = colorB.SelectedColor;
      layoutSettings.ColorC           = colorC.SelectedColor;
    }

    /// <summary>
    /// if everything is OK, return true
    /// </summary>
    bool Validate()
  {
    return true;
  }

  private void buttonCancel_Click(object sender, RoutedEventArgs e)
  {
  }

  private void buttonOK_Click(object sender, RoutedEventArgs e)
  {
    // Setting DialogResult closes the modal window and makes ShowDialog return true.
    if (Accept())
      DialogResult = true;
  }

  private void Window_Loaded(object sender, RoutedEventArgs e)
  {
    // Runs after InitializeComponent has created the controls, so loading happens here rather than
    // in the constructor.
    WriteToControls();
  }

    private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      // Opens the .chm file located beside the plugin assembly and named after it.
      ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactoryKaleidoscope.HelpFileHelper, this);
    }

    /// <summary>
    /// Mutable field holder shared by reference between editor control and dialog; a new instance
    /// holds zero, false and default colors until WriteToControls fills it.
    /// </summary>
    public class LayoutSettings
    {
      public int Delay;
      public int MaxItems;
      public bool Reflection;
      public bool ShowNav;
      public bool ShowCaptions;
      public bool Show3d;
      public Color ColorA;
      public Color ColorB;
      public Color ColorC;
    }
  }
#endregion

}
