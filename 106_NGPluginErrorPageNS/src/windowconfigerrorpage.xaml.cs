/*
 * Runs a modal WPF dialog that edits the error page settings held by a settings controller and
 * shows a live preview of the caption, summary, picture and link buttons. The static Show
 * overloads build the window and run it with ShowDialog. On Loaded it queues a load, and
 * HandleLoadSuccess copies the result into the controls through WriteToControls. Control events
 * call UpdatePreview or UpdateLinkPreview, which rebuild the preview from the current control
 * values rather than from a settings object. OK runs Accept, which saves only when something
 * differs, and while LoadState is Loading or Saving the OK panel is disabled and closing is
 * cancelled.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginErrorPageNS
{
  /// <summary>
  /// Window chrome for configuring the Error Page
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Code Smell", "S3218:Inner class members should not shadow outer class \"static\" or type members", Justification = "<Pending>")]
  public partial class WindowConfigErrorPage : Window
  {
    /// <summary>
    /// Registered as a dependency property with a null default, so bindings against this window,
    /// which is its own DataContext, see changes to Session.
    /// </summary>
    public static readonly DependencyProperty SessionProperty
        = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfigErrorPage), new UIPropertyMetadata(null));

    [Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// Supplies the settings shown in the dialog; Accept compares against its Settings and
    /// overwrites them before queueing a save.
    /// </summary>
    private NGSettingsController<NGPluginErrorPageSettings> settingsController;
    /// <summary>
    /// Backing field for Picture; an empty string stands for no picture, while the initial value is
    /// null.
    /// </summary>
    private string picture;

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="session"></param>
    /// <param name="settingsController"></param>
    public WindowConfigErrorPage(NGSession session, NGSettingsController<NGPluginErrorPageSettings> settingsController)
    {
      Session = session;
      this.settingsController = settingsController;

      // Set before InitializeComponent so bindings declared in the XAML resolve against this
      // window's properties as soon as they are created.
      DataContext = this;

      // Creates the named controls; the Picture and LoadState setters use them, so neither may be
      // set before this call.
      InitializeComponent();
    }

    /// <summary>
    /// Holds the picture UID and keeps the delete button and preview image in step with it. The
    /// setter acts only on a real change. Because the field starts as null, a first assignment of
    /// "" still counts as a change and hides the preview; a null value takes the visible branch.
    /// </summary>
    public string Picture
    {
      get
      {
        return picture;
      }
      set
      {
        if (picture != value)
        {
          picture = value;

          if (picture == "")
          {

            buttonDeletePicture.IsEnabled = false;
            picturePreview.Visibility = Visibility.Collapsed;
          }
          else
          {
            buttonDeletePicture.IsEnabled = true;
            picturePreview.Visibility = Visibility.Visible;
            picturePreview.PictureUID = value;
          }
        }
      }
    }


    /// <summary>
    /// Mirrors the state of loadChrome. Loading and Saving show the overlay and disable
    /// panelAccept; any other state hides it and re-enables OK. Window_Closing reads this getter to
    /// decide whether the window may close.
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

        if ((value == NGObject.LoadStates.Loading) || (value == NGObject.LoadStates.Saving))
        {
          loadChrome.Visibility = Visibility.Visible;
          panelAccept.IsEnabled = false;
        }
        else
        {
          loadChrome.Visibility = Visibility.Collapsed;
          panelAccept.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// Centers the dialog on the screen. Returns true only when ShowDialog yields true, which
    /// happens when Accept or HandleSaveSuccess set DialogResult; a false or null result gives
    /// false.
    /// </summary>
    public static bool Show(NGSession session, NGSettingsController<NGPluginErrorPageSettings> settingsController)
    {
      Window window;
      bool? dialogResult;

      window = new WindowConfigErrorPage(session, settingsController)
      {
        WindowStartupLocation = WindowStartupLocation.CenterScreen
      };
      dialogResult = window.ShowDialog();

      // ShowDialog returns a nullable bool, so a null result is treated the same as false.
      return ((dialogResult.HasValue && (dialogResult.Value == true)));
    }

    /// <summary>
    /// Same as the owner-less overload, but the dialog is owned by and centered over the given
    /// window.
    /// </summary>
    public static bool Show(NGSession session, NGSettingsController<NGPluginErrorPageSettings> settingsController, Window owner)
    {
      Window window;
      bool? dialogResult;

      window = new WindowConfigErrorPage(session, settingsController)
      {
        Owner = owner,
        WindowStartupLocation = WindowStartupLocation.CenterOwner
      };
      dialogResult = window.ShowDialog();

      return ((dialogResult.HasValue && (dialogResult.Value == true)));
    }

    /// <summary>
    /// Resolves the window that contains the control through NGUI.GetParentWindow and delegates to
    /// the Window overload.
    /// </summary>
    public static bool Show(NGSession session, NGSettingsController<NGPluginErrorPageSettings> settingsController, Control owner)
    {
      return (Show(session, settingsController, NGUI.GetParentWindow(owner)));
    }

    /// <summary>
    /// Reads the controls into a copy of the current settings and compares it with the controller's
    /// Settings. When ComparePropertiesTo reports a match, the dialog closes at once without a
    /// save. Otherwise the edited values are written into Settings and a save is queued, and the
    /// dialog closes only when HandleSaveSuccess runs.
    /// </summary>
    private void Accept()
    {
      if (Validate())
      {
        NGPluginErrorPageSettings settingsControls;

        // The controls are read into the object returned by Clone rather than into Settings
        // itself, so Settings can still be compared against them on the next line.
        settingsControls = (NGPluginErrorPageSettings)(settingsController.Settings.Clone());
        ReadFromControls(settingsControls);

        if (settingsController.Settings.ComparePropertiesTo(settingsControls))
        {
          DialogResult = true;
        }
        else
        {
          // Setting Saving disables OK and makes Window_Closing refuse to close until
          // HandleSaveSuccess or HandleError sets Normal again.
          LoadState = NGObject.LoadStates.Saving;

          // QueueSave takes no settings argument, so the edited values must be in the controller's
          // Settings before the save is queued.
          settingsControls.ClonePropertiesTo(settingsController.Settings);
          
          // HandleSaveSuccess closes the dialog on success. HandleError resets the state and
          // reports the exception, leaving the dialog open with Settings already holding the
          // edited values.
          settingsController.QueueSave(HandleSaveSuccess, HandleError);
        }
      }
    }

    /// <summary>
    /// LoadState must return to Normal before DialogResult is set. Setting DialogResult starts
    /// closing, and Window_Closing would cancel it while the state is still Saving.
    /// </summary>
    private void HandleSaveSuccess(NGObjectChange change)
    {
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = true;
    }

    /// <summary>
    /// Copies every edited setting into its control, the inverse of ReadFromControls. The explicit
    /// UpdatePreview and UpdateLinkPreview calls at the end make both previews match all copied
    /// values, whichever control events fired along the way.
    /// </summary>
    private void WriteToControls(NGPluginErrorPageSettings settings)
    {
      textBoxCaptionNotFound.Text = settings.CaptionNotFound;
      textBoxCaptionForbidden.Text = settings.CaptionForbidden;
      textBoxSummaryNotFound.Text = settings.SummaryNotFound;
      textBoxSummaryForbidden.Text = settings.SummaryForbidden;

      colorSelectorBackground.SelectedColor = settings.Background;
      Picture = settings.Picture;

      comboBoxFontFamilyCaption.SelectedFontFamily = settings.CaptionFontFamily;
      comboBoxFontSizeCaption.SelectedFontSize = settings.CaptionFontSize;
      fontcolorCaption.SelectedColor = settings.CaptionFontColor;
      toggleButtonBoldCaption.IsChecked = settings.CaptionBold;
      toggleButtonItalicCaption.IsChecked = settings.CaptionItalic;

      comboBoxFontFamilySummary.SelectedFontFamily = settings.SummaryFontFamily;
      comboBoxFontSizeSummary.SelectedFontSize = settings.SummaryFontSize;
      fontcolorSummary.SelectedColor = settings.SummaryFontColor;
      toggleButtonBoldSummary.IsChecked = settings.SummaryBold;
      toggleButtonItalicSummary.IsChecked = settings.SummaryItalic;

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

      // Cleared first so that loading again replaces the links rather than appending duplicates.
      listBoxLinks.ListItems.Clear();
      // settings.Links is a single string; StringToItems turns it back into the list items that
      // ItemsToString produced in ReadFromControls.
      foreach (ListItemLink listItemLink in NGPluginErrorPageSettings.StringToItems(settings.Links))
      {
        listBoxLinks.ListItems.Add(listItemLink);
      }

      // The template button is only ever hidden here, never shown again, when the templates file
      // is absent at load time.
      if (!File.Exists(WindowSelectSpecialPageTemplate.TemplatesFilename))
      {
        buttonTemplate.Visibility = Visibility.Collapsed;
      }

      UpdatePreview();
      UpdateLinkPreview();
    }

    /// <summary>
    /// Clears the Loading state before filling the controls so the overlay disappears and OK
    /// becomes usable.
    /// </summary>
    private void HandleLoadSuccess(NGPluginErrorPageSettings settings)
    {
      LoadState = NGObject.LoadStates.Normal;
      WriteToControls(settings);
    }


    /// <summary>
    /// Shared by the load and save callbacks. The state is reset to Normal so the window can close
    /// and OK works again, then the exception goes to NGUI.HandleException.
    /// </summary>
    private void HandleError(Exception ex)
    {
      LoadState = NGObject.LoadStates.Normal;
      NGUI.HandleException(ex);
    }

    /// <summary>
    /// Writes every control value into the given settings object. Toggle buttons whose IsChecked is
    /// null count as false, and numeric boxes with no value give 0.
    /// </summary>
    private void ReadFromControls(NGPluginErrorPageSettings settings)
    {
      settings.CaptionNotFound = textBoxCaptionNotFound.Text;
      settings.CaptionForbidden = textBoxCaptionForbidden.Text;
      settings.SummaryNotFound = textBoxSummaryNotFound.Text;
      settings.SummaryForbidden = textBoxSummaryForbidden.Text;

      settings.Background = colorSelectorBackground.SelectedColor;
      settings.Picture = Picture;

      settings.CaptionFontFamily = comboBoxFontFamilyCaption.SelectedFontFamily;
      // The cast truncates fractional sizes; for example, a selected size of 10.5 is stored as 10.
      settings.CaptionFontSize = (int)comboBoxFontSizeCaption.SelectedFontSize;
      settings.CaptionFontColor = fontcolorCaption.SelectedColor;
      settings.CaptionBold = (toggleButtonBoldCaption.IsChecked == true);
      settings.CaptionItalic = (toggleButtonItalicCaption.IsChecked == true);

      settings.SummaryFontFamily = comboBoxFontFamilySummary.SelectedFontFamily;
      settings.SummaryFontSize = (int)comboBoxFontSizeSummary.SelectedFontSize;
      settings.SummaryFontColor = fontcolorSummary.SelectedColor;
      settings.SummaryBold = (toggleButtonBoldSummary.IsChecked == true);
      settings.SummaryItalic = (toggleButtonItalicSummary.IsChecked == true);

      settings.LinkFontFamily = comboBoxFontFamilyLink.SelectedFontFamily;
      settings.LinkFontSize = (int)comboBoxFontSizeLink.SelectedFontSize;
      settings.LinkFontColor = fontcolorLink.SelectedColor;
      settings.LinkBold = (toggleButtonBoldLink.IsChecked == true);
      settings.LinkItalic = (toggleButtonItalicLink.IsChecked == true);
      // An empty padding or corner box is stored as 0 rather than left unchanged.
      settings.LinkPaddingHorizontal = (textBoxLinkPaddingHorizontal.Value.HasValue ? textBoxLinkPaddingHorizontal.Value.Value : 0);
      settings.LinkPaddingVertical = (textBoxLinkPaddingVertical.Value.HasValue ? textBoxLinkPaddingVertical.Value.Value : 0);
      settings.LinkRoundedCorners = (textBoxLinkRoundedCorners.Value.HasValue ? textBoxLinkRoundedCorners.Value.Value : 0);

      settings.BackgroundLink = colorSelectorLinkBackground.SelectedColor;
      settings.BackgroundLinkHover = colorSelectorLinkHover.SelectedColor;

      // The link list is flattened into one string with ItemsToString, matching what StringToItems
      // reads back in WriteToControls.
      settings.Links = NGPluginErrorPageSettings.ItemsToString(listBoxLinks.ListItems);
    }

    /// <summary>
    /// Rebuilds the page preview from the current control values. Only the NotFound caption and
    /// summary are previewed; the Forbidden texts are not shown. New brushes and FontFamily objects
    /// are created on every call.
    /// </summary>
    private void UpdatePreview()
    {
      picturePreview.PictureUID = Picture;
      borderPreview.Background = new SolidColorBrush(colorSelectorBackground.SelectedColor);

      // An empty caption hides its preview block instead of leaving an empty line in the layout.
      textBlockCaption.Visibility = NGUI.BoolToVisibilty(textBoxCaptionNotFound.Text != "");
      textBlockCaption.Text = textBoxCaptionNotFound.Text;
      textBlockCaption.FontFamily = new System.Windows.Media.FontFamily(comboBoxFontFamilyCaption.SelectedFontFamily);
      textBlockCaption.FontSize = comboBoxFontSizeCaption.SelectedFontSize;
      textBlockCaption.Foreground = new SolidColorBrush(fontcolorCaption.SelectedColor);
      textBlockCaption.FontWeight = (toggleButtonBoldCaption.IsChecked == true) ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
      textBlockCaption.FontStyle = (toggleButtonItalicCaption.IsChecked == true) ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;

      textBlockSummary.Visibility = NGUI.BoolToVisibilty(textBoxSummaryNotFound.Text != "");
      textBlockSummary.Text = textBoxSummaryNotFound.Text;
      textBlockSummary.FontFamily = new System.Windows.Media.FontFamily(comboBoxFontFamilySummary.SelectedFontFamily);
      textBlockSummary.FontSize = comboBoxFontSizeSummary.SelectedFontSize;
      textBlockSummary.Foreground = new SolidColorBrush(fontcolorSummary.SelectedColor);
      textBlockSummary.FontWeight = (toggleButtonBoldSummary.IsChecked == true) ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
      textBlockSummary.FontStyle = (toggleButtonItalicSummary.IsChecked == true) ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
    }

    /// <summary>
    /// Returns true for any input, so Accept always goes on to the comparison.
    /// </summary>
    private bool Validate()
    {
      return (true);
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      Accept();
    }

    /// <summary>
    /// Loading is set before the load is queued, so the overlay covers the controls and closing is
    /// refused until HandleLoadSuccess or HandleError runs.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      LoadState = NGObject.LoadStates.Loading;
      settingsController.QueueLoad(HandleLoadSuccess, HandleError);
    }

    /// <summary>
    /// Passes the current UID as the starting selection. A null result leaves Picture unchanged;
    /// any other value goes through the Picture setter, which updates the delete button and preview
    /// image.
    /// </summary>
    private void buttonSelectPicture_Click(object sender, RoutedEventArgs e)
    {
      string newValue;

      newValue = Picture;
      newValue = WindowSelectPicture.SelectPictureUID(Session, newValue, this);
      if (newValue != null)
      {
        Picture = newValue;
      }
    }

    private void buttonDeletePicture_Click(object sender, RoutedEventArgs e)
    {
      // The empty string is the no-picture value, so the Picture setter disables this button and
      // collapses the preview image.
      Picture = "";
    }

    private void colorSelectorBackground_ColorChanged(Color color)
    {
      UpdatePreview();
    }

    private void textBox_TextChanged(object sender, TextChangedEventArgs e)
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
    /// UpdatePreview reads fontcolorCaption.SelectedColor, so the color received from the event is
    /// assigned there before the preview is rebuilt.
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

    private void fontcolorSummary_SelectedColorChanged(Color color)
    {
      // As for the caption, the received color is stored on the selector that UpdatePreview reads.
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

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      HTMLHelp.DisplayTOC(NGPluginErrorPage.HelpFile);
    }

    /// <summary>
    /// Closing is cancelled for every close request while a load or save is pending, including the
    /// title bar. HandleSaveSuccess clears Saving before it sets DialogResult, so its own close is
    /// not blocked.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if ((LoadState == NGObject.LoadStates.Loading) || (LoadState == NGObject.LoadStates.Saving))
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Applies a chosen template's picture, colors and font styling, but leaves the four texts and
    /// the link list untouched. A null result from the template window changes nothing. Both
    /// previews are rebuilt afterwards.
    /// </summary>
    private void buttonTemplate_Click(object sender, RoutedEventArgs e)
    {
      NGSpecialPageTemplate template;

      template = WindowSelectSpecialPageTemplate.Show(Session, this);
      if (template != null)
      {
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
        fontcolorLink.SelectedColor = (template.LinkFontColor);
        toggleButtonBoldLink.IsChecked = (template.LinkBold);
        toggleButtonItalicLink.IsChecked = (template.LinkItalic);
        textBoxLinkPaddingHorizontal.Value = (template.LinkPaddingHorizontal);
        textBoxLinkPaddingVertical.Value = (template.LinkPaddingVertical);
        textBoxLinkRoundedCorners.Value = (template.LinkRoundedCorners);

        colorSelectorLinkBackground.SelectedColor = template.BackgroundLink;
        colorSelectorLinkHover.SelectedColor = template.BackgroundLinkHover;

        UpdatePreview();
        UpdateLinkPreview();
      }
    }

    /// <summary>
    /// Restores only the four texts from the plugin resources; styling, picture and links keep
    /// their current values.
    /// </summary>
    private void buttonTextDefaults_Click(object sender, RoutedEventArgs e)
    {
      textBoxCaptionNotFound.Text = (string)PluginResources.Instance["resourceCaptionNotFound"];
      textBoxCaptionForbidden.Text = (string)PluginResources.Instance["resourceCaptionForbidden"];
      textBoxSummaryNotFound.Text = (string)PluginResources.Instance["resourceSummaryNotFound"];
      textBoxSummaryForbidden.Text = (string)PluginResources.Instance["resourceSummaryForbidden"];
    }

    private void listBoxLinks_ListChanged(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    /// <summary>
    /// Clears stackPanelLinks and adds one Border holding a TextBlock for each link item, with
    /// styling from the link controls. Horizontal padding is used for left and right and vertical
    /// padding for top and bottom; for example, 12 and 4 give Thickness(12, 4, 12, 4). The margin
    /// is a fixed 6 on every side, and an empty list leaves the panel empty.
    /// </summary>
    private void UpdateLinkPreview()
    {
      Border border;
      TextBlock textBlock;
      double paddingHorizontal;
      double paddingVertical;
      double roundedCorners;

      stackPanelLinks.Children.Clear();

      // Empty numeric boxes count as 0, matching what ReadFromControls stores.
      paddingHorizontal = (textBoxLinkPaddingHorizontal.Value.HasValue ? textBoxLinkPaddingHorizontal.Value.Value : 0);
      paddingVertical = (textBoxLinkPaddingVertical.Value.HasValue ? textBoxLinkPaddingVertical.Value.Value : 0);
      roundedCorners = (textBoxLinkRoundedCorners.Value.HasValue ? textBoxLinkRoundedCorners.Value.Value : 0);

      foreach (ListItemLink itemFile in listBoxLinks.ListItems)
      {
        border = new Border()
        {
          Background = new SolidColorBrush(colorSelectorLinkBackground.SelectedColor),
          Padding = new Thickness(paddingHorizontal, paddingVertical, paddingHorizontal, paddingVertical),
          Margin = new Thickness(6),
          CornerRadius = new CornerRadius(roundedCorners)
        };

        textBlock = new TextBlock()
        {
          Text = itemFile.Caption,
          Foreground = new SolidColorBrush(fontcolorLink.SelectedColor),
          FontFamily = new System.Windows.Media.FontFamily(comboBoxFontFamilyLink.SelectedFontFamily),
          FontSize = comboBoxFontSizeLink.SelectedFontSize,
          FontWeight = (toggleButtonBoldLink.IsChecked == true) ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
          FontStyle = (toggleButtonItalicLink.IsChecked == true) ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal,
        };

        border.Child = textBlock;

        stackPanelLinks.Children.Add(border);
      }
    }

    private void comboBoxFontFamilyLink_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void comboBoxFontSizeLink_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void fontcolorLink_SelectedColorChanged(Color color)
    {
      // UpdateLinkPreview reads fontcolorLink.SelectedColor, so the received color is stored there
      // first.
      fontcolorLink.SelectedColor = color;
      UpdateLinkPreview();
    }

    private void toggleButtonBoldLink_Click(object sender, RoutedEventArgs e)
    {
      UpdateLinkPreview();
    }

    private void toggleButtonItalicLink_Click(object sender, RoutedEventArgs e)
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
    /// Asks for confirmation, using the confirmFont window resource as a format string with the
    /// family's Source as its argument. Only on OK is the same family applied to the caption, link
    /// and summary combo boxes.
    /// </summary>
    private void DropDownButtonFontFamily_FontFamilyClicked(object sender, FontFamilyRoutedEventArgs e)
    {
      if (System.Windows.MessageBox.Show(string.Format((string)Resources["confirmFont"], e.FontFamily.Source), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
      {
        comboBoxFontFamilyCaption.SelectedFontFamily = e.FontFamily.Source;
        comboBoxFontFamilyLink.SelectedFontFamily = e.FontFamily.Source;
        comboBoxFontFamilySummary.SelectedFontFamily = e.FontFamily.Source;
      }
    }
  }
}
