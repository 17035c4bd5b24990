/*
 * A modal WPF dialog for editing the display options of a code paragraph, such as colors, padding,
 * corners, maximum height, font size, language and style, held in the nested Settings field bag.
 * Window_Loaded copies the passed Settings into the controls. OK validates, then writes the
 * controls back into that same object, and only then does DialogResult become true, so the static
 * Show overloads report whether the caller's object was changed. Copy and Paste commands move a
 * whole option set through the clipboard as single-line XML under the "NGCodeSettings" format.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace NGPluginParagraphCodeNS
{
  public partial class WindowSettings : Window
  {
    /// <summary>
    /// The caller's object, edited in place and only when OK is accepted; copy and paste work on
    /// separate temporary instances.
    /// </summary>
    private Settings settings;

    /// <summary>
    /// Session is assigned before the controls exist, because Validate later reads
    /// Session.ServerURL from it.
    /// </summary>
    public WindowSettings ( Settings settings , NGSession session )
    {
      Session = session;

      this.settings = settings;
      InitializeComponent ();

      // Offers font sizes 8 to 25 inclusive, 18 entries; WriteToSettings casts the selected value
      // straight back to int.
      List<int> fontSizes = new List<int> ();
      for ( int i = 8 ; i <= 25 ; i++ )
        fontSizes.Add ( i );
      comboBoxFontSize.ItemsSource = fontSizes;

      // Keys are the codes stored in Settings.CodeLang, and values are display texts looked up
      // from the window's resources. The first entry pairs an empty code with the "langNone" text.
      comboBoxCodeLang.ItemsSource = new Dictionary<string , string> ()
      {
        { "" , (string) Resources [ "langNone" ] } ,
        { "markup" , (string) Resources [ "langMarkup" ] } ,
        { "css" , (string) Resources [ "langCSS" ] } ,
        { "clike" , (string) Resources [ "langClike" ] } ,
        { "php" , (string) Resources [ "langPHP" ] } ,
        { "javascript" , (string) Resources [ "langJavaScript" ] }
      };
      // Keys are the codes stored in Settings.CodeStyle, and values are their localized display
      // texts.
      comboBoxCodeStyle.ItemsSource = new Dictionary<string , string> ()
      {
        { "dark" , (string) Resources [ "styleDark" ] } ,
        { "bright" , (string) Resources [ "styleBright" ] }
      };
    }

    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register ( nameof ( Session ) , typeof ( NGSession ) , typeof ( WindowSettings ) , new UIPropertyMetadata ( null ) );
    [System.ComponentModel.Category ( "Common Properties" )]
    public NGSession Session
    {
      get { return ( NGSession ) GetValue ( SessionProperty ); }
      set { SetValue ( SessionProperty , value ); }
    }

    /// <summary>
    /// Returns true only when OK passed validation, because no other path in this class sets
    /// DialogResult; closing the window any other way returns false.
    /// </summary>
    public static bool Show ( Settings settings , NGSession session )
    {
      WindowSettings window = new WindowSettings ( settings , session );
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      return window.ShowDialog () == true;
    }

    /// <summary>
    /// Centers the dialog on the given owner window instead of the screen.
    /// </summary>
    public static bool Show ( Settings settings , NGSession session , Window owner )
    {
      WindowSettings window = new WindowSettings ( settings , session );
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog () == true;
    }

    /// <summary>
    /// Finds the window that contains the given control and delegates to the Window overload.
    /// </summary>
    public static bool Show ( Settings settings , NGSession session , Control owner )
    {
      return Show ( settings , session , NGUI.GetParentWindow ( owner ) );
    }

    /// <summary>
    /// Validation must come first: WriteToSettings dereferences the padding and rounded-corner
    /// values, which Validate has checked for null. On failure the dialog stays open with the
    /// offending control focused.
    /// </summary>
    private bool Accept ()
    {
      if ( Validate () )
      {
        ReadFromControls ();
        return true;
      }
      else
        return false;
    }

    private void WriteToControls ()
    {
      ReadFromSettings ( settings );
    }

    /// <summary>
    /// Takes the settings as a parameter so Paste can load a temporary instance without touching
    /// the caller's object.
    /// </summary>
    private void ReadFromSettings ( Settings settings )
    {
      colorSelectorCodeForeground.SelectedColor = settings.ColorCodeForeground;
      colorSelectorCodeBackground.SelectedColor = settings.ColorCodeBackground;
      colorSelectorScrollbarsForeground.SelectedColor = settings.ColorScrollbarForeground;
      colorSelectorScrollbarsBackground.SelectedColor = settings.ColorScrollbarBackground;
      colorSelectorAction.SelectedColor = settings.ColorAction;
      colorSelectorActionHover.SelectedColor = settings.ColorActionHover;
      checkBoxShowCopy.IsChecked = settings.ShowCopy;
      checkBoxShowExpand.IsChecked = settings.ShowExpand;
      textBoxPadding.Value = settings.CodePadding;
      textBoxRoundedCorners.Value = settings.CodeRoundedCorners;
      comboBoxCodeLang.SelectedValue = settings.CodeLang;
      comboBoxCodeStyle.SelectedValue = settings.CodeStyle;
      // A stored height of 0 means no limit and shows as an empty box; WriteToSettings maps an
      // empty box back to 0, so 0 round-trips unchanged.
      if ( settings.CodeHeight == 0 )
        textBoxMaxHeight.Value = null;
      else
        textBoxMaxHeight.Value = settings.CodeHeight;
      comboBoxFontSize.SelectedValue = settings.CodeFontSize;
    }

    private void ReadFromControls ()
    {
      WriteToSettings ( settings );
    }
    /// <summary>
    /// Writes into any Settings instance, not just the field, so Copy and Paste can fill temporary
    /// objects. Assumes padding and rounded corners are not null.
    /// </summary>
    private void WriteToSettings ( Settings settings )
    {
      settings.ColorCodeForeground = colorSelectorCodeForeground.SelectedColor;
      settings.ColorCodeBackground = colorSelectorCodeBackground.SelectedColor;
      settings.ColorScrollbarForeground = colorSelectorScrollbarsForeground.SelectedColor;
      settings.ColorScrollbarBackground = colorSelectorScrollbarsBackground.SelectedColor;
      settings.ColorAction = colorSelectorAction.SelectedColor;
      settings.ColorActionHover = colorSelectorActionHover.SelectedColor;
      // An unchecked or indeterminate box is stored as false.
      settings.ShowCopy = checkBoxShowCopy.IsChecked == true;
      settings.ShowExpand = checkBoxShowExpand.IsChecked == true;
      settings.CodePadding = textBoxPadding.Value.Value;
      settings.CodeLang = ( string ) comboBoxCodeLang.SelectedValue;
      settings.CodeStyle = ( string ) comboBoxCodeStyle.SelectedValue;
      settings.CodeRoundedCorners = textBoxRoundedCorners.Value.Value;
      settings.CodeHeight = textBoxMaxHeight.Value == null ? 0 : textBoxMaxHeight.Value.Value;
      settings.CodeFontSize = ( int ) comboBoxFontSize.SelectedValue;
    }

    /// <summary>
    /// Checks run in order, and the first blocking failure shows a message, focuses the control and
    /// stops. For example, an empty padding box is reported even when the height box is also empty.
    /// </summary>
    private bool Validate ()
    {
      if ( textBoxPadding.Value == null )
      {
        MessageBox.Show ( ( string ) Resources [ "illegalPadding" ] , Title , MessageBoxButton.OK , MessageBoxImage.Exclamation );
        textBoxPadding.FocusEx ();
        return false;
      }
      if ( textBoxRoundedCorners.Value == null )
      {
        MessageBox.Show ( ( string ) Resources [ "illegalRoundedCorners" ] , Title , MessageBoxButton.OK , MessageBoxImage.Exclamation );
        textBoxRoundedCorners.FocusEx ();
        return false;
      }
      // An empty maximum height is allowed on its own, but not together with the expand option.
      if ( textBoxMaxHeight.Value == null )
      {
        if ( checkBoxShowExpand.IsChecked == true )
        {
          MessageBox.Show ( ( string ) Resources [ "illegalExpand" ] , Title , MessageBoxButton.OK , MessageBoxImage.Exclamation );
          textBoxMaxHeight.FocusEx ();
          return false;
        }
      }
      // Copy on a server whose URL does not start with "https:" (any case) gives a warning only.
      // OK lets validation pass, and Cancel blocks it.
      if ( ( checkBoxShowCopy.IsChecked == true ) && ( !Session.ServerURL.StartsWith ( "https:" , StringComparison.InvariantCultureIgnoreCase ) ) )
      {
        if ( MessageBox.Show ( ( string ) Resources [ "illegalCopy" ] , Title , MessageBoxButton.OKCancel , MessageBoxImage.Exclamation ) == MessageBoxResult.Cancel )
          return false;
      }
      return true;
    }

    private void buttonCancel_Click ( object sender , RoutedEventArgs e )
    {
    }

    private void buttonOK_Click ( object sender , RoutedEventArgs e )
    {
      // Setting DialogResult to true closes the modal dialog and makes ShowDialog return true.
      if ( Accept () )
        DialogResult = true;
    }

    private void Window_Loaded ( object sender , RoutedEventArgs e )
    {
      // Fills the controls once the window has loaded, from the object passed to the constructor.
      WriteToControls ();
    }

    private void CommandBindingHelp_Executed ( object sender , ExecutedRoutedEventArgs e )
    {
      NGUI.ShowHelpForWindow ( NGPluginParagraphFactoryCode.HelpFileHelper , this );
    }

    /// <summary>
    /// Validates first so the null checks protect WriteToSettings. The snapshot goes to a new
    /// instance, leaving the caller's object untouched.
    /// </summary>
    private void CommandBindingCopy_Executed ( object sender , ExecutedRoutedEventArgs e )
    {
      if ( Validate () )
      {
        Settings settings = new Settings ();
        WriteToSettings ( settings );
        // The custom format name must match the one read by Paste and CanExecute.
        Clipboard.SetDataObject ( new DataObject ( "NGCodeSettings" , settings.ToString () ) );
      }
    }

    private void CommandBindingPaste_Executed ( object sender , ExecutedRoutedEventArgs e )
    {
      try
      {
        // Any exception here, from clipboard access, malformed XML or a null padding or
        // rounded-corner box in WriteToSettings, ends the paste silently.
        DataObject d = Clipboard.GetDataObject () as DataObject;
        if ( d != null )
        {
          string data = d.GetData ( "NGCodeSettings" ) as string;
          if ( data != null )
          {
            // The temporary object is first filled from the current controls, so any option
            // missing from the pasted XML keeps its on-screen value instead of a default.
            Settings settings = new Settings ();
            WriteToSettings ( settings );
            settings.ParseString ( data );
            ReadFromSettings ( settings );
          }
        }
      }
      catch ( Exception )
      { }
    }

    /// <summary>
    /// Paste is enabled only when the clipboard holds the "NGCodeSettings" format. Otherwise
    /// CanExecute keeps its default false and the command stays disabled.
    /// </summary>
    private void CommandBindingPaste_CanExecute ( object sender , CanExecuteRoutedEventArgs e )
    {
      try
      {
        DataObject d = Clipboard.GetDataObject () as DataObject;
        if ( d != null )
        {
          if ( d.GetDataPresent ( "NGCodeSettings" ) )
          {
            e.Handled = true;
            e.CanExecute = true;
          }
        }
      }
      catch ( Exception )
      { }
    }

    /// <summary>
    /// A public field bag for all options, with an XML text form used for the clipboard. Colors are
    /// WPF media colors, and CodeHeight 0 means no maximum height.
    /// </summary>
    public class Settings
    {
      public System.Windows.Media.Color ColorCodeForeground;
      public System.Windows.Media.Color ColorCodeBackground;
      public System.Windows.Media.Color ColorScrollbarForeground;
      public System.Windows.Media.Color ColorScrollbarBackground;
      public System.Windows.Media.Color ColorAction;
      public System.Windows.Media.Color ColorActionHover;
      public bool ShowCopy;
      public bool ShowExpand;
      public int CodePadding;
      public int CodeRoundedCorners;
      public int CodeHeight;
      public int CodeFontSize;
      public string CodeLang;
      public string CodeStyle;

      /// <summary>
      /// Builds one "Settings" element with a child per field, named after that field.
      /// DisableFormatting yields a single line with no indentation.
      /// </summary>
      public override string ToString ()
      {
        return new XElement ( "Settings" ,
          new XElement ( "ColorCodeForeground" , NGColor.ConvertRGBToWebColor ( ColorCodeForeground ) ) ,
          new XElement ( "ColorCodeBackground" , NGColor.ConvertRGBToWebColor ( ColorCodeBackground ) ) ,
          new XElement ( "ColorScrollbarForeground" , NGColor.ConvertRGBToWebColor ( ColorScrollbarForeground ) ) ,
          new XElement ( "ColorScrollbarBackground" , NGColor.ConvertRGBToWebColor ( ColorScrollbarBackground ) ) ,
          new XElement ( "ColorAction" , NGColor.ConvertRGBToWebColor ( ColorAction ) ) ,
          new XElement ( "ColorActionHover" , NGColor.ConvertRGBToWebColor ( ColorActionHover ) ) ,
          new XElement ( "ShowCopy" , NG.BoolToString ( ShowCopy ) ) ,
          new XElement ( "ShowExpand" , NG.BoolToString ( ShowExpand ) ) ,
          new XElement ( "CodePadding" , NG.IntToString ( CodePadding ) ) ,
          new XElement ( "CodeRoundedCorners" , NG.IntToString ( CodeRoundedCorners ) ) ,
          new XElement ( "CodeHeight" , NG.IntToString ( CodeHeight ) ) ,
          new XElement ( "CodeFontSize" , NG.IntToString ( CodeFontSize ) ) ,
          new XElement ( "CodeLang" , CodeLang ) ,
          new XElement ( "CodeStyle" , CodeStyle )
        ).ToString ( SaveOptions.DisableFormatting );
      }

      /// <summary>
      /// Only fields whose element is present are overwritten, so partial XML updates just a
      /// subset; for example, XML with only a CodeStyle element changes CodeStyle alone.
      /// XElement.Parse throws on malformed text.
      /// </summary>
      public void ParseString ( string data )
      {
        XElement e = XElement.Parse ( data );
        // Each color conversion gets a fixed gray fallback as its second argument, a different
        // shade for each color field.
        if ( e.Element ( "ColorCodeForeground" ) != null )
          ColorCodeForeground = NGColor.ConvertWebColorToRGB ( e.Element ( "ColorCodeForeground" ).Value , System.Windows.Media.Color.FromRgb ( 235 , 235 , 235 ) );
        if ( e.Element ( "ColorCodeBackground" ) != null )
          ColorCodeBackground = NGColor.ConvertWebColorToRGB ( e.Element ( "ColorCodeBackground" ).Value , System.Windows.Media.Color.FromRgb ( 70 , 70 , 70 ) );
        if ( e.Element ( "ColorScrollbarForeground" ) != null )
          ColorScrollbarForeground = NGColor.ConvertWebColorToRGB ( e.Element ( "ColorScrollbarForeground" ).Value , System.Windows.Media.Color.FromRgb ( 90 , 90 , 90 ) );
        if ( e.Element ( "ColorScrollbarBackground" ) != null )
          ColorScrollbarBackground = NGColor.ConvertWebColorToRGB ( e.Element ( "ColorScrollbarBackground" ).Value , System.Windows.Media.Color.FromRgb ( 50 , 50 , 50 ) );
        if ( e.Element ( "ColorAction" ) != null )
          ColorAction = NGColor.ConvertWebColorToRGB ( e.Element ( "ColorAction" ).Value , System.Windows.Media.Color.FromRgb ( 175 , 175 , 175 ) );
        if ( e.Element ( "ColorActionHover" ) != null )
          ColorActionHover = NGColor.ConvertWebColorToRGB ( e.Element ( "ColorActionHover" ).Value , System.Windows.Media.Color.FromRgb ( 235 , 235 , 235 ) );
        if ( e.Element ( "ShowCopy" ) != null )
          ShowCopy = NG.StringToBool ( e.Element ( "ShowCopy" ).Value );
        if ( e.Element ( "ShowExpand" ) != null )
          ShowExpand = NG.StringToBool ( e.Element ( "ShowExpand" ).Value );
        if ( e.Element ( "CodePadding" ) != null )
          CodePadding = NG.StringToInt ( e.Element ( "CodePadding" ).Value );
        if ( e.Element ( "CodeLang" ) != null )
          CodeLang = e.Element ( "CodeLang" ).Value;
        if ( e.Element ( "CodeStyle" ) != null )
          CodeStyle = e.Element ( "CodeStyle" ).Value;
        if ( e.Element ( "CodeRoundedCorners" ) != null )
          CodeRoundedCorners = NG.StringToInt ( e.Element ( "CodeRoundedCorners" ).Value );
        if ( e.Element ( "CodeHeight" ) != null )
          CodeHeight = NG.StringToInt ( e.Element ( "CodeHeight" ).Value );
        if ( e.Element ( "CodeFontSize" ) != null )
          CodeFontSize = NG.StringToInt ( e.Element ( "CodeFontSize" ).Value );
      }
    }
  }
}
