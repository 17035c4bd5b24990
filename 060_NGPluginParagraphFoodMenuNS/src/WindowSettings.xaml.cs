using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphFoodMenuNS
{
  /// <summary>
  /// Interaction logic for WindowSettings.xaml
  /// </summary>
  public partial class WindowSettings : Window
  {
    // ****************************************************************
    // Constructor(s)
    // ----------------------------------------------------------------
    /// <summary>
    /// Constructor.
    /// </summary>
    public WindowSettings(NGSession session)
    {
      // Save the session reference
      this.Session = session;

      // Create the settings controller
      this.settingsController = new NGSettingsController<FoodMenuSettings>(session);

      // Initialize the component
      InitializeComponent();
    }

    /// <summary>
    /// Created in the constructor before InitializeComponent runs. Its Settings object is what
    /// WriteToControls reads and ReadFromControls fills, and QueueSave persists that same object.
    /// </summary>
    private NGSettingsController<FoodMenuSettings> settingsController;

    // ****************************************************************
    // Common Property : Session (NGSession)
    // ----------------------------------------------------------------
    /// <summary>
    /// Gets or sets the session. (Dependency Property)
    /// </summary>
    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }
    /// <summary>
    /// Defaults to null until the constructor assigns the session.
    /// </summary>
    public static readonly DependencyProperty SessionProperty =
      DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSettings), new UIPropertyMetadata(null));

    // ****************************************************************
    // Common Property : LoadState (LoadStates)
    // ----------------------------------------------------------------
    private NGObject.LoadStates loadState = NGObject.LoadStates.Normal;
    private NGObject.LoadStates LoadState
    {
      get { return loadState; }
      // Cursor and enabled state are touched only on an actual change. Normal restores the default
      // cursor (null) and re-enables the panel; any other state shows the wait cursor.
      set
      {
        // Check if a change was required
        if (loadState != value)
        {
          // Store the new state
          loadState = value;

          // Update the UI
          this.Cursor = loadState == NGObject.LoadStates.Normal ? null : System.Windows.Input.Cursors.Wait;
          // Disabling stackPanelMain (the OK and Cancel buttons) while Loading or Saving stops a
          // second OK click from queueing another save before the first one returns.
          this.stackPanelMain.IsEnabled = loadState == NGObject.LoadStates.Normal;
        }
      }
    }

    // ****************************************************************
    // Show Methods
    // ****************************************************************
    /// <summary>
    /// Displays the window as a popup dialog.
    /// </summary>
    static public bool Show(NGSession session)
    {
      // Without an owner, the dialog is centred on the screen instead.
      WindowSettings window = new WindowSettings(session);

      // Set startup location to center of screen
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // Display the window
      return window.ShowDialog() == true;
    }
    /// <summary>
    /// Displays the window as a popup dialog.
    /// </summary>
    static public bool Show(NGSession session, Window owner)
    {
      WindowSettings window = new WindowSettings(session);

      // Set the owner
      window.Owner = owner;

      // Set startup location to center of window
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      // Display the window
      return window.ShowDialog() == true;
    }
    /// <summary>
    /// Displays the window as a popup dialog.
    /// </summary>
    static public bool Show(NGSession session, Control owner)
    {
      // Looks up the window that hosts the control so the dialog can centre over it as its owner.
      return Show(session, NGUI.GetParentWindow(owner));
    }

    // ****************************************************************
    // Meta Methods
    // ****************************************************************
    /// <summary>
    /// Handler for successful load.
    /// </summary>
    /// <param name="loadedSettings">Loaded settings.</param>
    public void HandleLoadSuccess(FoodMenuSettings loadedSettings)
    {
      // Update the load state
      LoadState = NGObject.LoadStates.Normal;

      // Update the controls
      WriteToControls();
    }
    /// <summary>
    /// Handler for failed load.
    /// </summary>
    /// <param name="ex">Exception.</param>
    public void HandleLoadError(Exception ex)
    {
      // Update the load state
      LoadState = NGObject.LoadStates.Normal;

      // Handle the exception
      NGUI.HandleException(ex);

      // Update the controls
      WriteToControls();
    }
    /// <summary>
    /// Accepts the dialog.
    /// </summary>
    private void Accept()
    {
      // Validate
      if (Validate())
      {
        // Set the members from the controls
        ReadFromControls();

        // Update the load state
        LoadState = NGObject.LoadStates.Saving;

        // Save
        settingsController.QueueSave(
          HandleSaveSuccess,
          HandleSaveError);
      }
    }
    /// <summary>
    /// Handler for successful save.
    /// </summary>
    /// <param name="change">Changed settings.</param>
    private void HandleSaveSuccess(NGObjectChange change)
    {
      // Update the load state
      LoadState = NGObject.LoadStates.Normal;

      // Signal the dialog
      DialogResult = true;
    }
    /// <summary>
    /// Handler for failed save.
    /// </summary>
    /// <param name="ex">Exception.</param>
    private void HandleSaveError(Exception ex)
    {
      // Update the load state
      LoadState = NGObject.LoadStates.Normal;

      // Handle the exception
      NGUI.HandleException(ex);

      // Signal the dialog
      DialogResult = false;
    }

    // ****************************************************************
    // Member Methods
    // ****************************************************************
    /// <summary>
    /// Writes from the settings to the controls.
    /// </summary>
    private void WriteToControls()
    {
      // This runs after both a successful and a failed load, so the controls always show whatever
      // Settings holds at that point.
      checkBoxHeadingBold.IsChecked = settingsController.Settings.HeadingBold;
      checkBoxHeadingItalic.IsChecked = settingsController.Settings.HeadingItalic;
      checkBoxHeadingSpaced.IsChecked = settingsController.Settings.HeadingSpaced;
      checkBoxHeadingUppercase.IsChecked = settingsController.Settings.HeadingUppercase;
      // The slider limits its value to 50..200, so a stored size outside that range is shown
      // clamped. For example, 300 appears as 200 and is saved as 200 if OK is pressed.
      sliderHeadingSize.Value = settingsController.Settings.HeadingSize;
      colorHeading.SelectedColor = settingsController.Settings.HeadingColor;
      checkBoxPriceBold.IsChecked = settingsController.Settings.PriceBold;
      checkBoxPriceItalic.IsChecked = settingsController.Settings.PriceItalic;
      checkBoxPriceSpaced.IsChecked = settingsController.Settings.PriceSpaced;
      checkBoxPriceUppercase.IsChecked = settingsController.Settings.PriceUppercase;
      sliderPriceSize.Value = settingsController.Settings.PriceSize;
      colorPrice.SelectedColor = settingsController.Settings.PriceColor;
    }
    /// <summary>
    /// Writes from the controls to the settings.
    /// </summary>
    private void ReadFromControls()
    {
      // IsChecked is a bool?, and comparing with true turns an indeterminate (null) state into
      // false.
      settingsController.Settings.HeadingBold = checkBoxHeadingBold.IsChecked == true;
      settingsController.Settings.HeadingItalic = checkBoxHeadingItalic.IsChecked == true;
      settingsController.Settings.HeadingSpaced = checkBoxHeadingSpaced.IsChecked == true;
      settingsController.Settings.HeadingUppercase = checkBoxHeadingUppercase.IsChecked == true;
      // Snapping to ticks of 1 keeps the slider on whole numbers, so the int cast drops nothing.
      // For example, 120.0 is stored as 120.
      settingsController.Settings.HeadingSize = (int)sliderHeadingSize.Value;
      settingsController.Settings.HeadingColor = colorHeading.SelectedColor;
      settingsController.Settings.PriceBold = checkBoxPriceBold.IsChecked == true;
      settingsController.Settings.PriceItalic = checkBoxPriceItalic.IsChecked == true;
      settingsController.Settings.PriceSpaced = checkBoxPriceSpaced.IsChecked == true;
      settingsController.Settings.PriceUppercase = checkBoxPriceUppercase.IsChecked == true;
      settingsController.Settings.PriceSize = (int)sliderPriceSize.Value;
      settingsController.Settings.PriceColor = colorPrice.SelectedColor;
    }
    /// <summary>
    /// Validates the dialog.
    /// </summary>
    private bool Validate()
    {
      // Accept saves only when this returns true.
      return true;
    }

    // ****************************************************************
    // Event Methods
    // ****************************************************************
    /// <summary>
    /// Handler for "Cancel" button.
    /// </summary>
    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }
    /// <summary>
    /// Handler for "OK" button.
    /// </summary>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // The dialog stays open after OK. DialogResult is set only in the save handlers, so it
      // closes with true once the save succeeds and with false if the save fails.
      Accept();
    }
    /// <summary>
    /// Handler for "Loaded" event.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Update the load state
      LoadState = NGObject.LoadStates.Loading;

      // Load
      settingsController.QueueLoad(
        HandleLoadSuccess,
        HandleLoadError);
    }
  }
}
