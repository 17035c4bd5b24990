/*
 * Edits a single NGFont through a family combo box, a size combo box, three check boxes and a
 * color selector. The font lives in selectedFont; Update pushes each of its fields into the
 * matching control. When a control reports a value that differs from the font, its handler builds
 * a new NGFont from the current one with just that field replaced and assigns it to SelectedFont,
 * which raises PropertyChanged for "SelectedFont" and runs Update again. Session is only stored
 * here for bindings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace ZalvaRo.UI;

/// <summary>
/// Interaktionslogik für EditorFontNoWebfonts.xaml
/// </summary>
public partial class EditorFontNoWebfonts : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Hosted session.
    /// </summary>
    public static readonly DependencyProperty SessionProperty =
        DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorFontNoWebfonts), new UIPropertyMetadata(null));

    /// <summary>
    /// Current font; the handlers replace it as a whole instead of changing its fields, and Update
    /// reads it directly.
    /// </summary>
    private NGFont selectedFont;

    /// <summary>
    /// Standard constructor.
    /// </summary>
    public EditorFontNoWebfonts()
        : base()
    {
        InitializeComponent();
        // Fills the controls from the initial selectedFont right after InitializeComponent has
        // created them.
        Update();
    }

    /// <summary>
    /// The font to edit
    /// </summary>
    public NGFont SelectedFont
    {
        get
        {
            return selectedFont;
        }
        set
        {
            // Assigning an equal font raises no PropertyChanged and skips Update, which also keeps
            // the refresh from looping when Update sets the controls and their handlers fire.
            if (!selectedFont.Equals(value))
            {
                selectedFont = value;
                OnPropertyChanged("SelectedFont");
                Update();
            }
        }
    }

    /// <summary>
    /// Mandatory for webfont calls.
    /// </summary>
    [Category("Common Properties")]
    public NGSession Session
    {
        get { return (NGSession)GetValue(SessionProperty); }
        set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// Each handler copies every field of the current font and swaps in only the one its control
    /// changed; the first comparison skips events raised when Update sets the control to the font's
    /// own value.
    /// </summary>
    private void colorSelectorText_ColorChanged(System.Windows.Media.Color color)
    {
        if (colorSelectorText.SelectedColor != SelectedFont.Color)
        {
            SelectedFont = new NGFont(SelectedFont.FontFamily, SelectedFont.FontSize, SelectedFont.Bold, SelectedFont.Italic, SelectedFont.UpperCase, colorSelectorText.SelectedColor, 0);
        }
    }

    private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (comboBoxFontFamily.SelectedFontFamily != SelectedFont.FontFamily)
        {
            SelectedFont = new NGFont(comboBoxFontFamily.SelectedFontFamily, SelectedFont.FontSize, SelectedFont.Bold, SelectedFont.Italic, SelectedFont.UpperCase, SelectedFont.Color, 0);
        }
    }

    private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The (int) cast drops any fraction, so a selected size of 10.5 is compared and stored as
        // 10.
        if ((int)comboBoxFontSize.SelectedFontSize != SelectedFont.FontSize)
        {
            SelectedFont = new NGFont(SelectedFont.FontFamily, (int)comboBoxFontSize.SelectedFontSize, SelectedFont.Bold, SelectedFont.Italic, SelectedFont.UpperCase, SelectedFont.Color, 0);
        }
    }

    private void checkBoxBold_Click(object sender, RoutedEventArgs e)
    {
        if (checkBoxBold.IsChecked != SelectedFont.Bold)
        {
            // IsChecked == true maps an unchecked or indeterminate (null) box to false.
            SelectedFont = new NGFont(SelectedFont.FontFamily, SelectedFont.FontSize, checkBoxBold.IsChecked == true, SelectedFont.Italic, SelectedFont.UpperCase, SelectedFont.Color, 0);
        }
    }

    private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
    {
        if (checkBoxItalic.IsChecked != SelectedFont.Italic)
        {
            SelectedFont = new NGFont(SelectedFont.FontFamily, SelectedFont.FontSize, SelectedFont.Bold, checkBoxItalic.IsChecked == true, SelectedFont.UpperCase, SelectedFont.Color, 0);
        }
    }

    private void checkBoxUppercase_Click(object sender, RoutedEventArgs e)
    {
        if (checkBoxUppercase.IsChecked != SelectedFont.UpperCase)
        {
            SelectedFont = new NGFont(SelectedFont.FontFamily, SelectedFont.FontSize, SelectedFont.Bold, SelectedFont.Italic, checkBoxUppercase.IsChecked == true, SelectedFont.Color, 0);
        }
    }

    /// <summary>
    /// Pushes every field of selectedFont into its control; a handler fired by one of these
    /// assignments finds no difference from the font and does nothing.
    /// </summary>
    private void Update()
    {
        comboBoxFontFamily.SelectedFontFamily = selectedFont.FontFamily;
        comboBoxFontSize.SelectedFontSize = selectedFont.FontSize;
        checkBoxBold.IsChecked = selectedFont.Bold;
        checkBoxItalic.IsChecked = selectedFont.Italic;
        checkBoxUppercase.IsChecked = selectedFont.UpperCase;
        colorSelectorText.SelectedColor = selectedFont.Color;
    }

    private void OnPropertyChanged(String propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Event if font is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
}
