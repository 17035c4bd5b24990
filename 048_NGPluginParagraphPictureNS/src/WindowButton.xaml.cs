/*
 * Runs a modal WPF dialog that edits a ButtonSettings object in place. The static Show overloads
 * build the window and wait on ShowDialog. Window_Loaded copies the settings into the editor
 * control and the position radio buttons. OK runs Validate and then ReadFromControls, which writes
 * the values back and, unless the position is None, renders the button to a PNG in a temp folder
 * and records its path and size. The orientationChanged flag is cleared after loading and set by
 * any radio click, and Validate uses it to decide whether to question a None choice.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using NGPluginButtonNS;
using NGPluginParagraphPictureNS.Properties;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPictureNS
{
  /// <summary>
  /// Interaction logic for WindowButton.xaml
  /// </summary>
  public partial class WindowButton : Window
  {
    #region Constructor ................................................

    /// <summary>
    /// The settings object is kept by reference, so every accepted edit lands directly in the
    /// caller's instance.
    /// </summary>
    public WindowButton(NGSession session, ButtonSettings buttonSettings)
    {
      Session = session;
      this.buttonSettings = buttonSettings;
      InitializeComponent();
    }

    #endregion
    #region Properties .................................................

    /// <summary>
    /// Registered with a null default; the CLR wrapper below just reads and writes this dependency
    /// property.
    /// </summary>
    public static readonly DependencyProperty SessionProperty= DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowButton), new UIPropertyMetadata(null));
    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    #endregion
    #region Methods ....................................................

    /// <summary>
    /// ShowDialog returns a nullable bool, so comparing with true maps both null and false to
    /// false; true means OK was accepted.
    /// </summary>
    public static bool Show(NGSession session, ButtonSettings buttonSettings)
    {
      WindowButton window= new WindowButton(session, buttonSettings);
      window.WindowStartupLocation= WindowStartupLocation.CenterScreen;
      return window.ShowDialog() == true;
    }
    public static bool Show(NGSession session, ButtonSettings buttonSettings, Window owner)
    {
      WindowButton window= new WindowButton(session, buttonSettings);
      window.Owner= owner;
      window.WindowStartupLocation= WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }
    /// <summary>
    /// Looks up the control's parent window through NGUI.GetParentWindow and delegates to the
    /// owner-centred overload.
    /// </summary>
    public static bool Show(NGSession session, ButtonSettings buttonSettings, Control owner)
    {
      return Show(session, buttonSettings, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Builds a fixed subfolder under the user's temp path and creates it when it is missing, so
    /// callers can write into it straight away; nothing here deletes the files left in it.
    /// </summary>
    private string TempFolder
    {
      get
      {
        string tempFolder= Path.Combine(Path.GetTempPath(), "NGPluginParagraphPictureTemp");
        if (!Directory.Exists(tempFolder))
        {
          Directory.CreateDirectory(tempFolder);
        }
        return tempFolder;
      }
    }

    /// <summary>
    /// Validation runs first, and the settings are overwritten only when it passes, so a Cancel
    /// answer to the prompt leaves buttonSettings unchanged and the dialog open.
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
    /// Called from Window_Loaded, after InitializeComponent has created the named controls.
    /// </summary>
    private void WriteToControls()
    {
      editorButton.SelectedStyleUID= buttonSettings.Style;
      editorButton.TextA= buttonSettings.TextA;
      editorButton.ColorA= buttonSettings.ColorA;
      editorButton.BoldA= buttonSettings.BoldA;
      editorButton.ItalicA= buttonSettings.ItalicA;
      editorButton.FontFamilyA= buttonSettings.FontFamilyA;
      editorButton.TextB= buttonSettings.TextB;
      editorButton.ColorB= buttonSettings.ColorB;
      editorButton.BoldB= buttonSettings.BoldB;
      editorButton.ItalicB= buttonSettings.ItalicB;
      editorButton.FontFamilyB= buttonSettings.FontFamilyB;
      editorButton.TextC= buttonSettings.TextC;
      editorButton.ColorC= buttonSettings.ColorC;
      editorButton.BoldC= buttonSettings.BoldC;
      editorButton.ItalicC= buttonSettings.ItalicC;
      editorButton.FontFamilyC= buttonSettings.FontFamilyC;
      editorButton.Retina = buttonSettings.Retina;

      // A Transparent Color1 or Color2 is treated as unset, so the editor keeps whatever color it
      // already has.
      if (buttonSettings.Color1 != Colors.Transparent)
      {
        editorButton.Color1= buttonSettings.Color1;
      }

      if (buttonSettings.Color2 != Colors.Transparent)
      {
        editorButton.Color2= buttonSettings.Color2;
      }

      // Any value without a case, None included, selects radioNone.
      switch (buttonSettings.Position)
      {
        case NGPluginParagraphPicture.Positions.TopLeftOuter:
        radioTopLeftOuter.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.TopLeftInner:
        radioTopLeftInner.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.TopRightOuter:
        radioTopRightOuter.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.TopRightInner:
        radioTopRightInner.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.BottomLeftOuter:
        radioBottomLeftOuter.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.BottomLeftInner:
        radioBottomLeftInner.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.BottomRightOuter:
        radioBottomRightOuter.IsChecked= true;
        break;

        case NGPluginParagraphPicture.Positions.BottomRightInner:
        radioBottomRightInner.IsChecked= true;
        break;

        default:
        radioNone.IsChecked= true;
        break;
      }

      // Cleared so that only a later user click on a radio counts as a change of orientation in
      // Validate.
      orientationChanged= false;
    }

    /// <summary>
    /// Copies every editor value back into buttonSettings, then derives Position from the radio
    /// buttons.
    /// </summary>
    private void ReadFromControls()
    {
      buttonSettings.Style = editorButton.SelectedStyleUID;      
      buttonSettings.TextA = editorButton.TextA;
      buttonSettings.ColorA = editorButton.ColorA;
      buttonSettings.BoldA = editorButton.BoldA;
      buttonSettings.ItalicA = editorButton.ItalicA;
      buttonSettings.FontFamilyA = editorButton.FontFamilyA;
      buttonSettings.TextB = editorButton.TextB;
      buttonSettings.ColorB = editorButton.ColorB;
      buttonSettings.BoldB = editorButton.BoldB;
      buttonSettings.ItalicB = editorButton.ItalicB;
      buttonSettings.FontFamilyB = editorButton.FontFamilyB;
      buttonSettings.TextC = editorButton.TextC;
      buttonSettings.ColorC = editorButton.ColorC;
      buttonSettings.BoldC = editorButton.BoldC;
      buttonSettings.ItalicC = editorButton.ItalicC;
      buttonSettings.FontFamilyC = editorButton.FontFamilyC;
      buttonSettings.Color1= editorButton.Color1;
      buttonSettings.Color2= editorButton.Color2;
      buttonSettings.Retina= editorButton.Retina;
      
      // The radios are tested one after another, so if several were checked the last matching test
      // would win; if none is checked, Position keeps its previous value.
      if (radioTopLeftInner.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.TopLeftInner;
      }

      if (radioTopLeftOuter.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.TopLeftOuter;
      }

      if (radioTopRightInner.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.TopRightInner;
      }

      if (radioTopRightOuter.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.TopRightOuter;
      }

      if (radioBottomLeftInner.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.BottomLeftInner;
      }

      if (radioBottomLeftOuter.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.BottomLeftOuter;
      }

      if (radioBottomRightInner.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.BottomRightInner;
      }

      if (radioBottomRightOuter.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.BottomRightOuter;
      }

      if (radioNone.IsChecked == true)
      {
        buttonSettings.Position= NGPluginParagraphPicture.Positions.None;
      }

      // The image is rendered only for a visible position; with None, Filename, Width and Height
      // keep their earlier values.
      if (buttonSettings.Position != NGPluginParagraphPicture.Positions.None)
      {
        // The file name is a fresh NG.CreateLocalUIDShort value plus ".png", so each accept writes
        // a new file instead of overwriting an old one.
        string filename= Path.Combine(TempFolder, NG.CreateLocalUIDShort() + ".png");
        Size size = editorButton.RenderToFile(filename);
        buttonSettings.Filename= filename;
        // The rendered size is a double and is truncated by the cast, so a width of 120.7 is
        // stored as 120.
        buttonSettings.Width= (int)size.Width;
        buttonSettings.Height= (int)size.Height;
      }
    }

    /// <summary>
    /// Prompts only when None is selected and the user has not clicked any radio since loading,
    /// meaning None was the loaded value and was left as it was.
    /// </summary>
    private bool Validate()
    {
      if (radioNone.IsChecked == true && !orientationChanged)
      {
        switch (MessageBox.Show((string)FindResource("none"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
        {
          case MessageBoxResult.Cancel:
          return false;
          
          case MessageBoxResult.No:
          break;

          // Yes switches to TopRightOuter, so ReadFromControls then stores that position and
          // renders an image; No keeps None, and Cancel returns false and keeps the dialog open.
          case MessageBoxResult.Yes:
          radioTopRightOuter.IsChecked= true;
          break;

          default:
          break;
        }
      }
      return true;
    }

    #endregion
    #region Events handling ............................................

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Setting DialogResult closes the window and makes ShowDialog return true; if Accept fails,
    /// the window stays open for further edits.
    /// </summary>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      if (Accept())
      {
        DialogResult=true;
      }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      WriteToControls();
    }

    /// <summary>
    /// Shared handler for the position radios; any click, even on the radio that is already
    /// selected, marks the orientation as changed.
    /// </summary>
    private void radio_Click(object sender, RoutedEventArgs e)
    {
      orientationChanged= true;
    }

    #endregion
    #region Data members ...............................................

    private ButtonSettings buttonSettings;
    /// <summary>
    /// False after WriteToControls and set by radio_Click; read only by Validate.
    /// </summary>
    private bool orientationChanged;

    #endregion

    /// <summary>
    /// Plain data holder passed in by the caller and edited in place; the A, B and C groups each
    /// carry text, color, bold, italic and font family.
    /// </summary>
    public class ButtonSettings
    {
      public string Style;
      public NGPluginParagraphPicture.Positions Position;
      public string TextA;
      public Color ColorA;
      public bool BoldA;
      public bool ItalicA;
      public string FontFamilyA;
      public string TextB;
      public Color ColorB;
      public bool BoldB;
      public bool ItalicB;
      public string FontFamilyB;
      public string TextC;
      public Color ColorC;
      public bool BoldC;
      public bool ItalicC;
      public string FontFamilyC;
      /// <summary>
      /// Width and Height receive the truncated pixel size of the last rendered image and are
      /// written only when an image is rendered.
      /// </summary>
      public int Width;
      public int Height;
      /// <summary>
      /// Starts empty and is replaced by the path of the rendered PNG when a position other than
      /// None is accepted.
      /// </summary>
      public string Filename= "";
      public Color Color1;
      public Color Color2;
      public bool Retina;
    }
  }
}
