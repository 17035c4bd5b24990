/*
 * Runs a modal dialog that edits the settings of an under-construction page: the enabled flag,
 * background, picture, the caption, summary and footer text styles, and a list of styled links.
 * When the window loads it queues a load on the settings controller, and the success callback
 * copies the loaded values into the controls and draws both previews. Each control's change
 * handler redraws either the text preview or the link preview. OK validates and reads the controls
 * into a clone of the current settings, then either closes at once or queues a save. While a load
 * or save is pending, the OK panel is disabled and closing is refused.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginUnderConstructionNS
{
  /// <summary>
  /// Interaction logic for WindowConfigUnderConstruction.xaml
  /// </summary>
  public partial class WindowConfigUnderConstruction : Window
  {
    /// <summary>
    /// Backing dependency property for Session, with a null default. The constructor sets it before
    /// InitializeComponent, so it already holds the session when the XAML content is built.
    /// </summary>
    public static readonly DependencyProperty SessionProperty =
      DependencyProperty.Register(nameof(Session), typeof(NGSession), typeof(WindowConfigUnderConstruction),
      new UIPropertyMetadata(null));

    [Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// Supplied by the caller. Its Settings object is the live instance. The dialog only edits
    /// clones of it and writes into it in Accept, just before queueing a save.
    /// </summary>
    private NGSettingsController<NGPluginUnderConstructionSettings> settingsController;
    /// <summary>
    /// An empty string means no picture. The field starts as null, so the first assignment of ""
    /// still differs and runs the setter's disabling branch.
    /// </summary>
    private string picture;

    /// <summary>
    /// The setter acts only on a real change. "" disables the delete button and collapses the
    /// preview; any other value enables the button, shows the preview and passes the value to it as
    /// PictureUID.
    /// </summary>
    public string Picture
    {
      get { return picture; }
      set
      {
        if (picture != value) {
          picture = value;
          if (picture == "") {
            buttonDeletePicture.IsEnabled = false;
            picturePreview.Visibility = Visibility.Collapsed;
          } else {
            buttonDeletePicture.IsEnabled = true;
            picturePreview.Visibility = Visibility.Visible;
            picturePreview.PictureUID = value;
          }
        }
      }
    }

    /// <summary>
    /// Stored on loadChrome rather than in a field. Loading or Saving shows the chrome and disables
    /// panelAccept, so OK cannot be pressed twice; any other state hides the chrome and re-enables
    /// the panel. Window_Closing reads this value to block closing.
    /// </summary>
    public NGObject.LoadStates LoadState
    {
      get
      {
        return loadChrome.LoadState;
      }
      set
      {
        loadChrome.LoadState = value;
        if (value == NGObject.LoadStates.Loading || value == NGObject.LoadStates.Saving) {
          loadChrome.Visibility = Visibility.Visible;
          panelAccept.IsEnabled = false;
        } else {
          loadChrome.Visibility = Visibility.Collapsed;
          panelAccept.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// Becomes true the first time the user clicks the enabled checkbox and is never reset.
    /// Validate asks about a disabled page only while this is false, so a deliberate uncheck is not
    /// questioned.
    /// </summary>
    private bool isEnabledClicked;

    /// <summary>
    /// DataContext is set before InitializeComponent, so bindings created while the XAML loads
    /// resolve against this window.
    /// </summary>
    public WindowConfigUnderConstruction(NGSession session, NGSettingsController<NGPluginUnderConstructionSettings> settingsController)
    {
      this.Session = session;
      this.settingsController = settingsController;
      this.DataContext = this;
      InitializeComponent();
    }

    /// <summary>
    /// Opens the dialog modally, centred on the screen. It returns true only when DialogResult was
    /// set to true, which happens after OK with no changes or after a successful save. A null or
    /// false result gives false.
    /// </summary>
    public static bool Show(NGSession session, NGSettingsController<NGPluginUnderConstructionSettings> settingsController)
    {
      var window = new WindowConfigUnderConstruction(session, settingsController) {
        WindowStartupLocation = WindowStartupLocation.CenterScreen
      };
      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Same as the screen overload, but parented to owner and centred on it.
    /// </summary>
    public static bool Show(NGSession session, NGSettingsController<NGPluginUnderConstructionSettings> settingsController, System.Windows.Window owner)
    {
      var window = new WindowConfigUnderConstruction(session, settingsController) {
        Owner = owner,
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };
      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Resolves the window that hosts the given control and delegates to the Window overload.
    /// </summary>
    public static bool Show(NGSession session, NGSettingsController<NGPluginUnderConstructionSettings> settingsController, System.Windows.Controls.Control owner)
    {
      return Show(session, settingsController, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// If Validate returns false, nothing happens and the dialog stays open. Otherwise the control
    /// values are read into a clone and compared with the live settings. When ComparePropertiesTo
    /// reports no difference, the dialog closes without saving. When there is a difference, the new
    /// values are copied into the live settings before the save is queued, so that the save
    /// persists them.
    /// </summary>
    private void Accept() 
    {
      if (Validate()) {
        // Working on a clone means the live settings stay untouched when the result is unchanged
        // or validation is cancelled.
        var newSettings = (NGPluginUnderConstructionSettings)settingsController.Settings.Clone();
        ReadFromControls(newSettings);
        if (settingsController.Settings.ComparePropertiesTo(newSettings)) {
          DialogResult = true;
        } else {
          LoadState = NGObject.LoadStates.Saving;
          // This snapshot must be taken before ClonePropertiesTo overwrites the live settings,
          // because the failure callback restores from it.
          var previousSettings = (NGPluginUnderConstructionSettings)settingsController.Settings.Clone();
          newSettings.ClonePropertiesTo(settingsController.Settings);
          // The save runs later. The dialog closes only in HandleSaveSuccess. On failure the
          // previous values are put back, so OK finds the change again, and HandleError leaves the
          // window open so the user can try again.
          settingsController.QueueSave(HandleSaveSuccess, ex => {
            previousSettings.ClonePropertiesTo(settingsController.Settings);
            HandleError(ex);
          });
        }
      }
    }

    /// <summary>
    /// Success callback of the save queued in Accept.
    /// </summary>
    private void HandleSaveSuccess(NGObjectChange change)
    {
      // The state must return to Normal before DialogResult is set. Setting DialogResult closes
      // the window, and Window_Closing would cancel that close while the state is still Saving.
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = true;
    }

    /// <summary>
    /// Copies each setting into its control and parses the Links string into list items. It then
    /// redraws both previews explicitly, so they show the loaded values whether or not the
    /// assignments raise the change handlers.
    /// </summary>
    private void WriteToControls(NGPluginUnderConstructionSettings settings)
    {
      checkBoxIsEnabled.IsChecked = settings.IsEnabled;
      colorSelectorBackground.SelectedColor = settings.Background;
      Picture = settings.Picture;
      textBoxCaption.Text = settings.Caption;
      comboBoxFontFamilyCaption.SelectedFontFamily = settings.CaptionFontFamily;
      comboBoxFontSizeCaption.SelectedFontSize = settings.CaptionFontSize;
      fontcolorCaption.SelectedColor = settings.CaptionFontColor;
      toggleButtonBoldCaption.IsChecked = settings.CaptionBold;
      toggleButtonItalicCaption.IsChecked = settings.CaptionItalic;
      textBoxSummary.Text = settings.Summary;
      comboBoxFontFamilySummary.SelectedFontFamily = settings.SummaryFontFamily;
      comboBoxFontSizeSummary.SelectedFontSize = settings.SummaryFontSize;
      fontcolorSummary.SelectedColor = settings.SummaryFontColor;
      toggleButtonBoldSummary.IsChecked = settings.SummaryBold;
      toggleButtonItalicSummary.IsChecked = settings.SummaryItalic;
      textBoxFooter.Text = settings.Footer;
      comboBoxFontFamilyFooter.SelectedFontFamily = settings.FooterFontFamily;
      comboBoxFontSizeFooter.SelectedFontSize = settings.FooterFontSize;
      fontcolorFooter.SelectedColor = settings.FooterFontColor;
      toggleButtonBoldFooter.IsChecked = settings.FooterBold;
      toggleButtonItalicFooter.IsChecked = settings.FooterItalic;

      comboBoxFontFamilyLink.SelectedFontFamily = settings.LinkFontFamily;
      comboBoxFontSizeLink.SelectedFontSize = settings.LinkFontSize;
      fontcolorLink.SelectedColor = settings.LinkFontColor;
      toggleButtonBoldLink.IsChecked = settings.LinkBold;
      toggleButtonItalicLink.IsChecked = settings.LinkItalic;
      textBoxLinkPaddingHorizontal.Value = settings.LinkPaddingHorizontal;
      textBoxLinkPaddingVertical.Value = settings.LinkPaddingVertical;
      textBoxLinkRoundedCorners.Value = settings.LinkRoundedCorners;
      colorSelectorLinkBackground.SelectedColor = settings.BackgroundLink;
      colorSelectorLinkHover.SelectedColor = settings.BackgroundLinkHover;

      // Clearing first keeps a repeated call from adding the links a second time.
      listBoxLinks.ListItems.Clear();
      foreach (var item in NGPluginUnderConstructionSettings.StringToItems(settings.Links)) {
        listBoxLinks.ListItems.Add(item);
      }

      // Hides the template button when the templates file is missing. Nothing in this window makes
      // it visible again.
      if (!System.IO.File.Exists(WindowSelectSpecialPageTemplate.TemplatesFilename)) {
        buttonTemplate.Visibility = Visibility.Collapsed;
      }

      UpdatePreview();
      UpdateLinkPreview();
    }

    /// <summary>
    /// Load callback. Resetting to Normal first re-enables OK, and then the loaded values are
    /// written into the controls.
    /// </summary>
    private void HandleLoadSuccess(NGPluginUnderConstructionSettings settings) 
    {
      LoadState = NGObject.LoadStates.Normal;
      WriteToControls(settings);
    }

    /// <summary>
    /// Shared by load and save failures. It returns the state to Normal, so OK works and the window
    /// can close again, and then reports the exception. After a failed load the controls are not
    /// filled from settings.
    /// </summary>
    private void HandleError(Exception ex) 
    {
      LoadState = NGObject.LoadStates.Normal;
      NGUI.HandleException(ex);
    }

    /// <summary>
    /// Reverses WriteToControls. A nullable check or toggle counts as true only when IsChecked is
    /// exactly true, so an indeterminate null is stored as false.
    /// </summary>
    private void ReadFromControls(NGPluginUnderConstructionSettings settings) 
    {
      settings.IsEnabled = checkBoxIsEnabled.IsChecked == true;
      settings.Background = colorSelectorBackground.SelectedColor;
      settings.Picture = Picture;
      settings.Caption = textBoxCaption.Text;
      settings.CaptionFontFamily = comboBoxFontFamilyCaption.SelectedFontFamily;
      // The int cast truncates a fractional size; for example, 10.5 is stored as 10.
      settings.CaptionFontSize = (int)comboBoxFontSizeCaption.SelectedFontSize;
      settings.CaptionFontColor = fontcolorCaption.SelectedColor;
      settings.CaptionBold = toggleButtonBoldCaption.IsChecked == true;
      settings.CaptionItalic = toggleButtonItalicCaption.IsChecked == true;
      settings.Summary = textBoxSummary.Text;
      settings.SummaryFontFamily = comboBoxFontFamilySummary.SelectedFontFamily;
      settings.SummaryFontSize = (int)comboBoxFontSizeSummary.SelectedFontSize;
      settings.SummaryFontColor = fontcolorSummary.SelectedColor;
      settings.SummaryBold = toggleButtonBoldSummary.IsChecked == true;
      settings.SummaryItalic = toggleButtonItalicSummary.IsChecked == true;
      settings.Footer = textBoxFooter.Text;
      settings.FooterFontFamily = comboBoxFontFamilyFooter.SelectedFontFamily;
      settings.FooterFontSize = (int)comboBoxFontSizeFooter.SelectedFontSize;
      settings.FooterFontColor = fontcolorFooter.SelectedColor;
      settings.FooterBold = toggleButtonBoldFooter.IsChecked == true;
      settings.FooterItalic = toggleButtonItalicFooter.IsChecked == true;

      settings.LinkFontFamily = comboBoxFontFamilyLink.SelectedFontFamily;
      settings.LinkFontSize = (int)comboBoxFontSizeLink.SelectedFontSize;
      settings.LinkFontColor = fontcolorLink.SelectedColor;
      settings.LinkBold = toggleButtonBoldLink.IsChecked == true;
      settings.LinkItalic = toggleButtonItalicLink.IsChecked == true;
      // An empty numeric box is stored as 0, the same default UpdateLinkPreview uses, so the
      // preview and the saved value agree.
      settings.LinkPaddingHorizontal = textBoxLinkPaddingHorizontal.Value.HasValue ? textBoxLinkPaddingHorizontal.Value.Value : 0;
      settings.LinkPaddingVertical = textBoxLinkPaddingVertical.Value.HasValue ? textBoxLinkPaddingVertical.Value.Value : 0;
      settings.LinkRoundedCorners = textBoxLinkRoundedCorners.Value.HasValue ? textBoxLinkRoundedCorners.Value.Value : 0;
      settings.BackgroundLink = colorSelectorLinkBackground.SelectedColor;
      settings.BackgroundLinkHover = colorSelectorLinkHover.SelectedColor;

      // The list items are serialized back into the single Links string that WriteToControls
      // parses with StringToItems.
      settings.Links = NGPluginUnderConstructionSettings.ItemsToString(listBoxLinks.ListItems);
    }

    /// <summary>
    /// Rebuilds the caption, summary and footer previews from the current control values, not from
    /// the settings object. It creates a new brush and FontFamily on every call.
    /// </summary>
    private void UpdatePreview()
    {
      // Set here as well because the Picture setter assigns PictureUID only for a non-empty value.
      picturePreview.PictureUID = Picture;
      borderPreview.Background = new SolidColorBrush(colorSelectorBackground.SelectedColor);

      // A section whose text is empty is hidden from the preview.
      textBlockCaption.Visibility = NGUI.BoolToVisibilty(textBoxCaption.Text != "");
      textBlockCaption.Text = textBoxCaption.Text;
      textBlockCaption.FontFamily = new FontFamily(comboBoxFontFamilyCaption.SelectedFontFamily);
      textBlockCaption.FontSize = comboBoxFontSizeCaption.SelectedFontSize;
      textBlockCaption.Foreground = new SolidColorBrush(fontcolorCaption.SelectedColor);
      textBlockCaption.FontWeight = toggleButtonBoldCaption.IsChecked == true ? FontWeights.Bold : FontWeights.Normal;
      textBlockCaption.FontStyle = toggleButtonItalicCaption.IsChecked == true ? FontStyles.Italic : FontStyles.Normal;

      textBlockSummary.Visibility = NGUI.BoolToVisibilty(textBoxSummary.Text != "");
      textBlockSummary.Text = textBoxSummary.Text;
      textBlockSummary.FontFamily = new FontFamily(comboBoxFontFamilySummary.SelectedFontFamily);
      textBlockSummary.FontSize = comboBoxFontSizeSummary.SelectedFontSize;
      textBlockSummary.Foreground = new SolidColorBrush(fontcolorSummary.SelectedColor);
      textBlockSummary.FontWeight = toggleButtonBoldSummary.IsChecked == true ? FontWeights.Bold : FontWeights.Normal;
      textBlockSummary.FontStyle = toggleButtonItalicSummary.IsChecked == true ? FontStyles.Italic : FontStyles.Normal;

      textBlockFooter.Visibility = NGUI.BoolToVisibilty(textBoxFooter.Text != "");
      textBlockFooter.Text = textBoxFooter.Text;
      textBlockFooter.FontFamily = new FontFamily(comboBoxFontFamilyFooter.SelectedFontFamily);
      textBlockFooter.FontSize = comboBoxFontSizeFooter.SelectedFontSize;
      textBlockFooter.Foreground = new SolidColorBrush(fontcolorFooter.SelectedColor);
      textBlockFooter.FontWeight = toggleButtonBoldFooter.IsChecked == true ? FontWeights.Bold : FontWeights.Normal;
      textBlockFooter.FontStyle = toggleButtonItalicFooter.IsChecked == true ? FontStyles.Italic : FontStyles.Normal;
    }

    /// <summary>
    /// Discards the previous link preview and adds one Border holding a TextBlock for each list
    /// item, styled from the link controls.
    /// </summary>
    private void UpdateLinkPreview()
    {
      stackPanelLinks.Children.Clear();

      // Empty padding and corner boxes count as 0. For horizontal 8 and vertical 4, the padding
      // becomes Thickness(8, 4, 8, 4), while the margin is always 6.
      var hor = textBoxLinkPaddingHorizontal.Value.HasValue ? textBoxLinkPaddingHorizontal.Value.Value : 0;
      var vert = textBoxLinkPaddingVertical.Value.HasValue ? textBoxLinkPaddingVertical.Value.Value : 0;
      var rounded = textBoxLinkRoundedCorners.Value.HasValue ? textBoxLinkRoundedCorners.Value.Value : 0;

      foreach (var item in listBoxLinks.ListItems) {
        stackPanelLinks.Children.Add(new Border() {
          Background = new SolidColorBrush(colorSelectorLinkBackground.SelectedColor),
          Padding = new Thickness(hor, vert, hor, vert),
          Margin = new Thickness(6),
          CornerRadius = new CornerRadius(rounded),
          Child = new TextBlock() {
            Text = item.Caption,
            Foreground = new SolidColorBrush(fontcolorLink.SelectedColor),
            FontFamily = new FontFamily(comboBoxFontFamilyLink.SelectedFontFamily),
            FontSize = comboBoxFontSizeLink.SelectedFontSize,
            FontWeight = toggleButtonBoldLink.IsChecked == true ? FontWeights.Bold : FontWeights.Normal,
            FontStyle = toggleButtonItalicLink.IsChecked == true ? FontStyles.Italic : FontStyles.Normal,
          }
        });
      }
    }

    /// <summary>
    /// Asks only when the checkbox is exactly false, not null, and the user has never clicked it.
    /// The question text comes from the "notEnabled" resource.
    /// </summary>
    private bool Validate() 
    {
      if (checkBoxIsEnabled.IsChecked == false && !isEnabledClicked) {
        var answer = MessageBox.Show((string)FindResource("notEnabled"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        // Cancel returns false, so Accept does nothing and the dialog stays open. No continues
        // with the page disabled.
        if (answer == MessageBoxResult.Cancel) {
          return false;
        } else if (answer == MessageBoxResult.Yes) {
          // Yes checks the box before Accept reads the controls, so IsEnabled is saved as true.
          checkBoxIsEnabled.IsChecked = true;
        }
      }
      return true;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Accept does not close the window by itself; the close comes only from setting DialogResult.
    /// </summary>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      Accept();
    }

    /// <summary>
    /// The load is deferred until the window has loaded. The Loading state disables OK and blocks
    /// closing until HandleLoadSuccess or HandleError runs.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      LoadState = NGObject.LoadStates.Loading;
      settingsController.QueueLoad(HandleLoadSuccess, HandleError);
    }

    /// <summary>
    /// The current UID is passed in as the preselection. A null result leaves Picture unchanged,
    /// while any other result goes through the setter.
    /// </summary>
    private void buttonSelectPicture_Click(object sender, RoutedEventArgs e)
    {
      string picture = Picture;
      picture = WindowSelectPicture.SelectPictureUID(Session, picture, this);
      if (picture != null) Picture = picture;
    }

    /// <summary>
    /// Assigning the empty marker makes the setter disable this button and collapse the preview.
    /// </summary>
    private void buttonDeletePicture_Click(object sender, RoutedEventArgs e)
    {
      Picture = "";
    }

    /// <summary>
    /// The handlers for background, caption, summary and footer changes all redraw the text
    /// preview.
    /// </summary>
    private void colorSelectorBackground_ColorChanged(Color color)
    {
      UpdatePreview();
    }

    private void textBoxCaption_TextChanged(object sender, TextChangedEventArgs e)
    {
      UpdatePreview();
    }

    private void comboBoxFontFamilyCaption_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdatePreview();
    }

    private void comboBoxFontSizeCaption_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdatePreview();
    }

    /// <summary>
    /// Writes the reported color back into the selector before redrawing, because UpdatePreview
    /// reads SelectedColor.
    /// </summary>
    private void fontcolorCaption_SelectedColorChanged(Color color)
    {
      fontcolorCaption.SelectedColor = color;
      UpdatePreview();
    }

    private void toggleButtonBoldCaption_Click(object sender, RoutedEventArgs e)
    {
      UpdatePreview();
    }

    private void toggleButtonItalicCaption_Click(object sender, RoutedEventArgs e)
    {
      UpdatePreview();
    }

    private void comboBoxFontFamilySummary_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdatePreview();
    }

    private void comboBoxFontSizeSummary_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdatePreview();
    }

    /// <summary>
    /// Same pattern as the caption color: store the color first, then redraw.
    /// </summary>
    private void fontcolorSummary_SelectedColorChanged(Color color)
    {
      fontcolorSummary.SelectedColor = color;
      UpdatePreview();
    }

    private void toggleButtonBoldSummary_Click(object sender, RoutedEventArgs e)
    {
      UpdatePreview();
    }

    private void toggleButtonItalicSummary_Click(object sender, RoutedEventArgs e)
    {
      UpdatePreview();
    }

    private void textBoxSummary_TextChanged(object sender, TextChangedEventArgs e)
    {
      UpdatePreview();
    }

    /// <summary>
    /// Opens the table of contents of the plugin's help file.
    /// </summary>
    private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      HTMLHelp.DisplayTOC(NGPluginUnderConstruction.HelpFile);
    }

    /// <summary>
    /// Refuses every close while a load or save is pending, whether it comes from the title bar, a
    /// cancel, or a DialogResult assignment.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving) {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Records that the user touched the checkbox, which turns off Validate's question.
    /// </summary>
    private void checkBoxIsEnabled_Click(object sender, RoutedEventArgs e)
    {
      isEnabledClicked = true;
    }

    /// <summary>
    /// Applies a chosen template's styling and picture but keeps the caption, summary and footer
    /// texts and the link list. It does nothing when the picker returns null. Both previews are
    /// redrawn at the end.
    /// </summary>
    private void buttonTemplate_Click(object sender, RoutedEventArgs e)
    {
      var template = WindowSelectSpecialPageTemplate.Show(Session, this);
      if (template != null) {
        // Choosing a template also enables the page, which prevents Validate from questioning it.
        checkBoxIsEnabled.IsChecked = true;
        Picture = template.PictureUid;
        colorSelectorBackground.SelectedColor = template.Background;
        comboBoxFontFamilyCaption.SelectedFontFamily = template.CaptionFontFamily;
        comboBoxFontSizeCaption.SelectedFontSize = template.CaptionFontSize;
        fontcolorCaption.SelectedColor = template.CaptionFontColor;
        toggleButtonBoldCaption.IsChecked = template.CaptionBold;
        toggleButtonItalicCaption.IsChecked = template.CaptionItalic;
        comboBoxFontFamilySummary.SelectedFontFamily = template.SummaryFontFamily;
        comboBoxFontSizeSummary.SelectedFontSize = template.SummaryFontSize;
        fontcolorSummary.SelectedColor = template.SummaryFontColor;
        toggleButtonBoldSummary.IsChecked = template.SummaryBold;
        toggleButtonItalicSummary.IsChecked = template.SummaryItalic;
        comboBoxFontFamilyLink.SelectedFontFamily = template.LinkFontFamily;
        comboBoxFontSizeLink.SelectedFontSize = template.LinkFontSize;
        fontcolorLink.SelectedColor = template.LinkFontColor;
        toggleButtonBoldLink.IsChecked = template.LinkBold;
        toggleButtonItalicLink.IsChecked = template.LinkItalic;
        textBoxLinkPaddingHorizontal.Value = template.LinkPaddingHorizontal;
        textBoxLinkPaddingVertical.Value = template.LinkPaddingVertical;
        textBoxLinkRoundedCorners.Value = template.LinkRoundedCorners;
        colorSelectorLinkBackground.SelectedColor = template.BackgroundLink;
        colorSelectorLinkHover.SelectedColor = template.BackgroundLinkHover;
        comboBoxFontFamilyFooter.SelectedFontFamily = template.FooterFontFamily;
        comboBoxFontSizeFooter.SelectedFontSize = template.FooterFontSize;
        fontcolorFooter.SelectedColor = template.FooterFontColor;
        toggleButtonBoldFooter.IsChecked = template.FooterBold;
        toggleButtonItalicFooter.IsChecked = template.FooterItalic;
        UpdatePreview();
        UpdateLinkPreview();
      }
    }

    /// <summary>
    /// The handlers for link style, padding, corners, background and list changes redraw only the
    /// link preview.
    /// </summary>
    private void toggleButtonItalicLink_Click(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void toggleButtonBoldLink_Click(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    /// <summary>
    /// Same pattern as the other color handlers: store the color, then redraw the links.
    /// </summary>
    private void fontcolorLink_SelectedColorChanged(Color color)
    {
      fontcolorLink.SelectedColor = color;
      UpdateLinkPreview();
    }

    private void comboBoxFontSizeLink_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void comboBoxFontFamilyLink_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void textBoxLinkPaddingHorizontal_ValueChanged(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void textBoxLinkPaddingVertical_ValueChanged(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void colorSelectorBackgroundLink_ColorChanged(Color color)
    {
      UpdateLinkPreview();
    }

    private void textBoxLinkRoundedCorners_ValueChanged(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    /// <summary>
    /// Raised when the link list changes, so the preview gains or loses a Border per item.
    /// </summary>
    private void listBoxLinks_ListChanged(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    /// <summary>
    /// The footer handlers redraw the shared text preview.
    /// </summary>
    private void textBoxFooter_TextChanged(object sender, TextChangedEventArgs e)
    {
      UpdatePreview();
    }

    private void comboBoxFontFamilyFooter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdatePreview();
    }

    private void comboBoxFontSizeFooter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdatePreview();
    }

    /// <summary>
    /// Same pattern as the other color handlers: store the color, then redraw.
    /// </summary>
    private void fontcolorFooter_SelectedColorChanged(Color color)
    {
      fontcolorFooter.SelectedColor = color;
      UpdatePreview();
    }

    private void toggleButtonBoldFooter_Click(object sender, RoutedEventArgs e)
    {
      UpdatePreview();
    }

    private void toggleButtonItalicFooter_Click(object sender, RoutedEventArgs e)
    {
      UpdatePreview();
    }

    /// <summary>
    /// After confirmation, sets one font family on the caption, footer, link and summary sections.
    /// The prompt is read from the window's own Resources dictionary, unlike Validate's
    /// FindResource, and the font's Source name is formatted into it as {0}.
    /// </summary>
    private void DropDownButtonFontFamily_FontFamilyClicked(object sender, FontFamilyRoutedEventArgs e)
    {
      if (MessageBox.Show(string.Format((string)Resources["confirmFont"], e.FontFamily.Source), Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK) {
        comboBoxFontFamilyCaption.SelectedFontFamily = e.FontFamily.Source;
        comboBoxFontFamilyFooter.SelectedFontFamily = e.FontFamily.Source;
        comboBoxFontFamilyLink.SelectedFontFamily = e.FontFamily.Source;
        comboBoxFontFamilySummary.SelectedFontFamily = e.FontFamily.Source;
      }
    }
  }
}
