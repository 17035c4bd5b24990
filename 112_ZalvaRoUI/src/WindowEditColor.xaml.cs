/*
 * Runs a modal color-picker dialog that keeps six color controls in step and returns the chosen
 * color. Each control's change handler detaches every handler, copies its color to the other
 * controls and then reattaches, so those writes do not set off further handlers. OK first checks
 * for palette edits. When the user chooses to save them, OK queues a save through the session's
 * palette controller and sets DialogResult only when that save succeeds. While saving, the buttons
 * are disabled and closing is refused. The dialog also loads and saves palette files and copies or
 * pastes the color as a web color string.
 */
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using static ZalvaRo.NGObject;

namespace ZalvaRo.UI
{
  public partial class WindowEditColor : Window
  {
    /// <summary>
    /// The color passed in. It is written into every control once the window has loaded.
    /// </summary>
    private Color colorToEdit;
    /// <summary>
    /// Read by OnClosing. It is written only through the LoadState setter, so the buttons, spinner
    /// and cursor always match it.
    /// </summary>
    private LoadStates loadState;
    /// <summary>
    /// Set by Validate from the user's answer. ReadFromControls reads it to decide whether to queue
    /// a palette save before closing.
    /// </summary>
    private bool savePalette;
    /// <summary>
    /// True while the sync handlers are subscribed. The handlers and Paste return early when it is
    /// false.
    /// </summary>
    private bool eventsAttached;

    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditColor), new UIPropertyMetadata(null));


    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }



    /// <summary>
    /// Write-only. Saving shows the spinner, disables OK and Cancel and sets the wait cursor. Any
    /// other value, including the Normal | Error value set after a failed save, reverses all of
    /// that.
    /// </summary>
    private LoadStates LoadState
    {
      set
      {
        loadState = value;
        if (loadState == LoadStates.Saving)
        {
          waitSpinnerSave.Visibility = Visibility.Visible;
          buttonOK.IsEnabled = false;
          buttonCancel.IsEnabled = false;
          Cursor = Cursors.Wait;
        }
        else
        {
          waitSpinnerSave.Visibility = Visibility.Hidden;
          buttonOK.IsEnabled = true;
          buttonCancel.IsEnabled = true;
          Cursor = null;
        }
      }
    }

    /// <summary>
    /// Returned by Show. It stays Transparent unless ReadFromControls ran, so callers cannot tell a
    /// cancelled dialog from a chosen Transparent color.
    /// </summary>
    private Color selectedColor = Colors.Transparent;


    /// <summary>
    /// Handlers are attached right after InitializeComponent creates the controls. The controls get
    /// their values later, in Window_Loaded.
    /// </summary>
    public WindowEditColor(NGSession session, Color color)
    {
      Session = session;
      this.colorToEdit = color;
      InitializeComponent();
      AttachEvents();
    }


    /// <summary>
    /// Returns Transparent whenever ShowDialog gives false or null, for example on Cancel or when
    /// the window is closed.
    /// </summary>
    public static Color Show(NGSession session, Color color)
    {
      WindowEditColor window = new WindowEditColor(session, color);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      if (window.ShowDialog() == true)
        return window.selectedColor;
      else
        return Colors.Transparent;
    }


    /// <summary>
    /// Same as the overload above, but the dialog is centered on the given owner window.
    /// </summary>
    public static Color Show(NGSession session, Color color, Window owner)
    {
      WindowEditColor window = new WindowEditColor(session, color);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      if (window.ShowDialog() == true)
        return window.selectedColor;
      else
        return Colors.Transparent;
    }

    /// <summary>
    /// Finds the window that contains the control and uses the owner overload.
    /// </summary>
    public static Color Show(NGSession session, Color color, System.Windows.Controls.Control owner)
    {
      return Show(session, color, NGUI.GetParentWindow(owner));
    }


    /// <summary>
    /// If Validate returns false (Cancel on the palette prompt), nothing is read and the dialog
    /// stays open.
    /// </summary>
    private void Accept()
    {
      if (Validate())
        ReadFromControls();
    }

    /// <summary>
    /// Each sync handler calls DetachEvents before AttachEvents, so each handler stays subscribed
    /// only once.
    /// </summary>
    private void AttachEvents()
    {
      eventsAttached = true;
      colorSelectorHSVSimple.PropertyChanged += colorSelectorHSVSimple_PropertyChanged;
      colorSelectorHSV.PropertyChanged += colorSelectorHSV_PropertyChanged;
      colorSelectorRGB.PropertyChanged += colorSelectorRGB_PropertyChanged;
      colorWheel.PropertyChanged += colorWheel_PropertyChanged;
      colorPalette.ColorSelected += colorPalette_ColorSelected;
      colorPreview.PropertyChanged += colorPreview_PropertyChanged;
    }

    private void DetachEvents()
    {
      eventsAttached = false;
      colorSelectorHSVSimple.PropertyChanged -= colorSelectorHSVSimple_PropertyChanged;
      colorSelectorHSV.PropertyChanged -= colorSelectorHSV_PropertyChanged;
      colorSelectorRGB.PropertyChanged -= colorSelectorRGB_PropertyChanged;
      colorWheel.PropertyChanged -= colorWheel_PropertyChanged;
      colorPalette.ColorSelected -= colorPalette_ColorSelected;
      colorPreview.PropertyChanged -= colorPreview_PropertyChanged;
    }

    /// <summary>
    /// Asks only when the palette was edited. Yes saves the edits and No discards them; both let
    /// the dialog close. Cancel, or any other result, keeps the dialog open.
    /// </summary>
    private bool Validate()
    {
      if (IsPaletteChanged())
        switch (MessageBox.Show((string)FindResource("paletteChanged"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
        {
          case MessageBoxResult.Yes:
            savePalette = true;
            return true;
          case MessageBoxResult.No:
            savePalette = false;
            return true;
          case MessageBoxResult.Cancel:
            savePalette = false;
            return false;
          default:
            return false;
        }
      // With no palette edits there is nothing to save.
      savePalette = false;
      return true;
    }


    private bool IsPaletteChanged()
    {
      // A control with no palette counts as unchanged.
      return colorPalette.Palette != null && colorPalette.IsPaletteChanged();
    }


    private void WriteToControls()
    {
      // With the handlers detached, setting the first control does not copy the color again across
      // all the others.
      DetachEvents();
      colorWheel.SelectedColor = colorToEdit;
      colorSelectorRGB.SelectedColor = colorToEdit;
      colorSelectorHSV.SelectedColor = colorToEdit;
      colorSelectorHSVSimple.SelectedColor = colorToEdit;
      colorPreview.SelectedColor = colorToEdit;
      colorPalette.SelectedColor = colorToEdit;
      AttachEvents();
    }


    private void ReadFromControls()
    {
      // After syncing, all controls hold the same color, so reading the RGB selector is enough.
      selectedColor = colorSelectorRGB.SelectedColor;
      if (savePalette)
      {
        // Saving disables OK and Cancel and blocks closing, so the user cannot close the dialog
        // while a palette save is still queued.
        LoadState = LoadStates.Saving;
        colorPalette.SaveToPalette();
        // The dialog stays open until one of the two callbacks runs. OnSaveSuccess closes it with
        // a true result, and OnSaveError re-enables the buttons.
        Session.SettingsPaletteController.QueueSave(OnSaveSuccess, OnSaveError);
      }
      else
        DialogResult = true;
    }


    private void OnSaveError(System.Exception ex)
    {
      // Because this value is not Saving, OK and Cancel are enabled again, so the user can retry
      // or cancel.
      LoadState = LoadStates.Normal | LoadStates.Error;
      NGUI.HandleException(ex, this);
    }


    private void OnSaveSuccess(NGObjectChange oc)
    {
      LoadState = LoadStates.Normal;
      // Setting DialogResult closes the dialog, and ShowDialog then returns true.
      DialogResult = true;
    }


    protected override void OnClosing(CancelEventArgs e)
    {
      // Blocks every close during a save, including the title-bar close button.
      if (loadState == LoadStates.Saving)
        e.Cancel = true;
      base.OnClosing(e);
    }


    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(this, false);
    }


    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      Accept();
    }


    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // The controls are filled only after loading, with the handlers detached.
      WriteToControls();
    }


    private void colorSelectorRGB_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Returns at once if a sync is already in progress.
      if (!eventsAttached)
        return;
      // Detaching first means that writing to the other controls raises no handlers in this class.
      // Without it, each write would start another full sync.
      DetachEvents();
      colorWheel.SelectedColor = colorSelectorRGB.SelectedColor;
      colorSelectorHSV.SelectedColor = colorSelectorRGB.SelectedColor;
      colorSelectorHSVSimple.SelectedColor = colorSelectorRGB.SelectedColor;
      colorPreview.SelectedColor = colorSelectorRGB.SelectedColor;
      colorPalette.SelectedColor = colorSelectorRGB.SelectedColor;
      AttachEvents();
    }

    private void colorPreview_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!eventsAttached)
        return;
      DetachEvents();
      colorWheel.SelectedColor = colorPreview.SelectedColor;
      colorSelectorHSV.SelectedColor = colorPreview.SelectedColor;
      colorSelectorHSVSimple.SelectedColor = colorPreview.SelectedColor;
      colorSelectorRGB.SelectedColor = colorPreview.SelectedColor;
      colorPalette.SelectedColor = colorPreview.SelectedColor;
      AttachEvents();
    }

    private void colorWheel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!eventsAttached)
        return;
      DetachEvents();
      colorSelectorRGB.SelectedColor = colorWheel.SelectedColor;
      colorSelectorHSV.SelectedColor = colorWheel.SelectedColor;
      colorSelectorHSVSimple.SelectedColor = colorWheel.SelectedColor;
      colorPreview.SelectedColor = colorWheel.SelectedColor;
      colorPalette.SelectedColor = colorWheel.SelectedColor;
      AttachEvents();
    }

    /// <summary>
    /// Copies the palette's color into the wheel, then copies the wheel's color to the other
    /// controls. The palette itself is not written back.
    /// </summary>
    private void colorPalette_ColorSelected(Color color)
    {
      if (!eventsAttached)
        return;
      DetachEvents();
      colorWheel.SelectedColor = colorPalette.SelectedColor;
      colorSelectorRGB.SelectedColor = colorWheel.SelectedColor;
      colorSelectorHSV.SelectedColor = colorWheel.SelectedColor;
      colorSelectorHSVSimple.SelectedColor = colorWheel.SelectedColor;
      colorPreview.SelectedColor = colorWheel.SelectedColor;
      AttachEvents();
    }


    private void buttonSave_Click(object sender, RoutedEventArgs e)
    {
      // Writes the palette control's current colors to a new file, leaving the session palette
      // unchanged.
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.DefaultExt = (string)FindResource("extensionPalette");
      dialog.Filter = (string)FindResource("filterPalette");
      dialog.InitialDirectory = NGUserPaths.Instance["ngpalette"];
      dialog.Title = (string)FindResource("savePalette");
      dialog.FileName = (string)FindResource("filenamePalette");
      dialog.ValidateNames = true;
      if (dialog.ShowDialog(this) == true)
      {
        // The folder is remembered before saving, so it is kept even if the save fails.
        NGUserPaths.Instance["ngpalette"] = System.IO.Path.GetDirectoryName(dialog.FileName);
        NGSettingsPalette palette = new NGSettingsPalette();
        colorPalette.SaveToPalette(palette);
        try
        {
          // Any failure during the save shows a general warning instead of an exception.
          Session.SettingsPaletteController.SaveToFile(dialog.FileName, palette, "1.0");
        }
        catch
        {
          MessageBox.Show((string)FindResource("errorSavePalette"), (string)FindResource("savePalette"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }
      }
    }


    private void buttonOpen_Click(object sender, RoutedEventArgs e)
    {
      // Loads a palette file into a new NGSettingsPalette object and then into the palette
      // control.
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.DefaultExt = (string)FindResource("extensionPalette");
      dialog.Filter = (string)FindResource("filterPalette");
      dialog.InitialDirectory = NGUserPaths.Instance["ngpalette"];
      dialog.Title = (string)FindResource("openPalette");
      dialog.CheckFileExists = true;
      if (dialog.ShowDialog(this) == true)
      {
        // The folder is remembered even when the file later fails to load.
        NGUserPaths.Instance["ngpalette"] = System.IO.Path.GetDirectoryName(dialog.FileName);
        NGSettingsPalette palette = new NGSettingsPalette();
        try
        {
          // If LoadFromFile throws, LoadFromPalette is not reached and the control keeps its old
          // colors.
          Session.SettingsPaletteController.LoadFromFile(dialog.FileName, palette, "1.0");
          colorPalette.LoadFromPalette(palette);
        }
        catch (NGIllegalFileFormatException)
        {
          MessageBox.Show(string.Format((string)FindResource("errorOpenPaletteIllegalFormat"), System.IO.Path.GetFileName(dialog.FileName)), (string)FindResource("openPalette"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        catch (System.Exception)
        {
          MessageBox.Show(string.Format((string)FindResource("errorOpenPalette"), System.IO.Path.GetFileName(dialog.FileName)), (string)FindResource("openPalette"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }
      }
    }

    private void colorSelectorHSV_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!eventsAttached)
        return;
      DetachEvents();
      colorPreview.SelectedColor = colorSelectorHSV.SelectedColor;
      colorSelectorRGB.SelectedColor = colorSelectorHSV.SelectedColor;
      colorSelectorHSVSimple.SelectedColor = colorSelectorHSV.SelectedColor;
      colorWheel.SelectedColor = colorSelectorHSV.SelectedColor;
      colorPalette.SelectedColor = colorSelectorHSV.SelectedColor;
      AttachEvents();
    }

    /// <summary>
    /// This and the next three radio handlers set only the wheel's color mode. The selected color
    /// does not change.
    /// </summary>
    private void radioTriads_Checked(object sender, RoutedEventArgs e)
    {
      colorWheel.ColorMode = ColorWheel.ColorModes.Triads;
    }

    private void radioTetrads_Checked(object sender, RoutedEventArgs e)
    {
      colorWheel.ColorMode = ColorWheel.ColorModes.Tetrads;
    }

    private void radioComplemantary_Checked(object sender, RoutedEventArgs e)
    {
      colorWheel.ColorMode = ColorWheel.ColorModes.Complementary;
    }

    private void radioAnalogous_Checked(object sender, RoutedEventArgs e)
    {
      colorWheel.ColorMode = ColorWheel.ColorModes.Analogous;
    }

    private void colorSelectorHSVSimple_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!eventsAttached)
        return;
      DetachEvents();
      colorWheel.SelectedColor = colorSelectorHSVSimple.SelectedColor;
      colorSelectorHSV.SelectedColor = colorSelectorHSVSimple.SelectedColor;
      colorSelectorRGB.SelectedColor = colorSelectorHSVSimple.SelectedColor;
      colorPreview.SelectedColor = colorSelectorHSVSimple.SelectedColor;
      colorPalette.SelectedColor = colorSelectorHSVSimple.SelectedColor;
      AttachEvents();
    }


    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        // Stores the preview color as a web color string under the custom "NGColor" clipboard
        // format. Clipboard errors are ignored.
        Clipboard.SetDataObject(new DataObject("NGColor", NGColor.ConvertRGBToWebColor(colorPreview.SelectedColor)));
      }
      catch (System.Exception)
      {
      }
    }


    private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        DataObject data = Clipboard.GetDataObject() as DataObject;
        if (data != null)
          if (data.GetDataPresent("NGColor"))
          {
            // Does nothing while the handlers are detached, that is, while a sync is still
            // running.
            if (!eventsAttached)
              return;
            // A string that cannot be converted becomes Transparent, and all six controls then get
            // that color.
            Color c = NGColor.ConvertWebColorToRGB((string)data.GetData("NGColor"), Colors.Transparent);
            // The color is written to all six controls directly, with the handlers detached, so
            // there is no cascade.
            DetachEvents();
            colorSelectorHSVSimple.SelectedColor = c;
            colorWheel.SelectedColor = c;
            colorSelectorHSV.SelectedColor = c;
            colorSelectorRGB.SelectedColor = c;
            colorPreview.SelectedColor = c;
            colorPalette.SelectedColor = c;
            AttachEvents();
          }
      }
      catch (System.Exception)
      {
      }
    }


    /// <summary>
    /// Paste is enabled only when the clipboard holds an "NGColor" string that converts to a color
    /// other than Transparent. A copied Transparent therefore cannot be pasted, and any clipboard
    /// exception leaves Paste disabled.
    /// </summary>
    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      try
      {
        DataObject data = Clipboard.GetDataObject() as DataObject;
        if (data != null)
          if (data.GetDataPresent("NGColor"))
            if (NGColor.ConvertWebColorToRGB((string)data.GetData("NGColor"), Colors.Transparent) != Colors.Transparent)
            {
              e.CanExecute = true;
              e.Handled = true;
            }
      }
      catch (System.Exception)
      {
      }
    }
  }
}
