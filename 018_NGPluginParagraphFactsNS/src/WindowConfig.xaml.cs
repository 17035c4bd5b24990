/*
 * Edits a Settings object in a modal dialog. The static Show overloads build the window, with or
 * without an owner, and report whether it closed with DialogResult true. On load, the colours, the
 * three alignments and the animate flag are copied from Settings into the controls. OK runs
 * Accept, which validates and then writes the control values back into the same Settings instance,
 * so the caller's object changes only through that path.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo.UI;

namespace NGPluginParagraphFactsNS
{
  /// <summary>
  /// Interaction logic for WindowConfig.xaml
  /// </summary>
  public partial class WindowConfig : Window
  {
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));
    private Settings settings;

    /// <summary>
    /// ctor.
    /// </summary>
    public WindowConfig(ZalvaRo.NGSession session, Settings settings)
    {
      this.Session = session;
      // The settings reference is kept, not copied, so ReadFromControls changes the caller's
      // instance in place.
      this.settings = settings;
      InitializeComponent();
    }

    /// <summary>
    /// The ZalvaRo session.
    /// </summary>
    [System.ComponentModel.Category("Common Properties")]
    public ZalvaRo.NGSession Session
    {
      get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// Shows this windows as a dialog and returns true if changes were maintained.
    /// </summary>
    public static bool Show(ZalvaRo.NGSession session, Settings settings)
    {
      WindowConfig window = new WindowConfig(session, settings);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // ShowDialog returns a nullable bool; only an explicit true counts as accepted, and a closed
      // or cancelled dialog gives false.
      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Shows this windows as a dialog and returns true if changes were maintained.
    /// </summary>
    public static bool Show(ZalvaRo.NGSession session, Settings settings, Window owner)
    {
      WindowConfig window = new WindowConfig(session, settings);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      
      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Shows this windows as a dialog and returns true if the user accepted 
    /// changes.
    /// </summary>
    public static bool Show(ZalvaRo.NGSession session, Settings settings, Control owner)
    {
      // Resolves the window that hosts the control and delegates to the Window overload, so the
      // dialog is centred on that window.
      return Show(session,settings,NGUI.GetParentWindow(owner));
    }

    private bool Accept()
    {
      // apply the changes only if all validation checks are passing
      if (Validate())
      {
        // Controls are read back only after validation passes, so a rejected dialog leaves
        // settings untouched.
        ReadFromControls();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Write the settings into the edit controls.
    /// </summary>
    private void WriteToControls()
    {
      colorSelectorCaption.SelectedColor = settings.ColorCaption;
      colorSelectorIcon.SelectedColor = settings.ColorSymbol;
      colorSelectorSummary.SelectedColor = settings.ColorSummary;
      SetButton(stackPanelAlignmentCaption, settings.AlignmentCaption);
      SetButton(stackPanelAlignmentSummary, settings.AlignmentSummary);
      SetButton(stackPanelAlignmentLink, settings.AlignmentLink);
      checkBoxAnimate.IsChecked = settings.Animate;
    }

    /// <summary>
    /// Set Button.
    /// </summary>
    private void SetButton(StackPanel stackPanel, NGPluginParagraphFacts.Alignments alignment)
    {
      // The enum value is turned into a string and compared with each radio button's Tag; if no
      // Tag matches, the first button in the panel is checked, so one option is always selected.
      string alignmentString = ZalvaRo.NG.EnumToString(alignment);
      bool found = false;
      foreach (RadioButton radioButton in stackPanel.Children)
      {
        if ((string)radioButton.Tag == alignmentString)
        {
          radioButton.IsChecked = true;
          found = true;
          break;
        }
      }
      // wrong tag / fallback.
      if(found == false)
        ((RadioButton)stackPanel.Children[0]).IsChecked = true;
    }

    /// <summary>
    /// Returns alignment from buttons.
    /// </summary>
    private NGPluginParagraphFacts.Alignments GetButton(StackPanel stackPanel, NGPluginParagraphFacts.Alignments defaultValue)
    {
      // Returns the parsed Tag of the first checked button; defaultValue is handed to StringToEnum
      // and is also returned when no button in the panel is checked.
      foreach (RadioButton radioButton in stackPanel.Children)
      {
        if (radioButton.IsChecked == true)
          return ZalvaRo.NG.StringToEnum<NGPluginParagraphFacts.Alignments>((string)radioButton.Tag,defaultValue);
      }      
      return defaultValue;
    }

    private void ReadFromControls()
    {
      // Colors
      settings.ColorCaption = colorSelectorCaption.SelectedColor;
      settings.ColorSymbol = colorSelectorIcon.SelectedColor;
      settings.ColorSummary = colorSelectorSummary.SelectedColor;
      // Alignment
      settings.AlignmentCaption = GetButton(stackPanelAlignmentCaption, NGPluginParagraphFacts.Alignments.Center);
      settings.AlignmentSummary = GetButton(stackPanelAlignmentSummary, NGPluginParagraphFacts.Alignments.Justify);
      settings.AlignmentLink = GetButton(stackPanelAlignmentLink, NGPluginParagraphFacts.Alignments.Right);
      // Animate
      settings.Animate = checkBoxAnimate.IsChecked == true;
    }

    private bool Validate()
    {
      bool allOK = true;

      return allOK;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {      
      if (Accept())
      {
        // Setting DialogResult ends the modal ShowDialog call and makes Show return true.
        DialogResult = true;
      }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Controls are filled on Loaded rather than in the constructor, after InitializeComponent
      // has created them.
      WriteToControls();
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(NGPluginParagraphFactoryFacts.HelpFileHelper, this);
    }
  }
}
