/*
 * Draws a string with extra horizontal space after each character by building one TextBlock per
 * character inside this WrapPanel. Only a change of Text rebuilds the children. Every other
 * property reaches the existing per-character blocks through bindings whose source is this
 * control, so changing LetterSpacing, FontSize or Foreground restyles the text in place.
 * Characters are grouped into horizontal StackPanels that end after each space, so the panel wraps
 * between words and not inside them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System;

namespace ZalvaRo.UI;

/// <summary>
/// Textblock with additional letter spacing
/// </summary>
public class TextBlockWithLetterSpacing : WrapPanel
{
    /// <summary>
    /// Dependency property for letter spacing.
    /// </summary>
    public static readonly DependencyProperty LetterSpacingProperty = DependencyProperty.Register(
        "LetterSpacing", typeof(double), typeof(TextBlockWithLetterSpacing), new PropertyMetadata(0.0));

    /// <summary>
    /// Dependency property for text foreground.
    /// </summary>
    public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
        "Foreground", typeof(Brush), typeof(TextBlockWithLetterSpacing), new PropertyMetadata(Brushes.Black));

    /// <summary>
    /// Dependency property for text font family.
    /// </summary>
    public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register(
        "FontFamily", typeof(FontFamily), typeof(TextBlockWithLetterSpacing), new PropertyMetadata(new FontFamily("Tahoma")));

    /// <summary>
    /// Dependency property for text font size.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
        "FontSize", typeof(double), typeof(TextBlockWithLetterSpacing), new PropertyMetadata(12.0));

    /// <summary>
    /// Dependency property for text font style.
    /// </summary>
    public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register(
        "FontStyle", typeof(FontStyle), typeof(TextBlockWithLetterSpacing), new PropertyMetadata( System.Windows.FontStyles.Normal ));

    /// <summary>
    /// Dependency property for text font weight.
    /// </summary>
    public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register(
        "FontWeight", typeof(FontWeight), typeof(TextBlockWithLetterSpacing), new PropertyMetadata( System.Windows.FontWeights.Normal ));

    /// <summary>
    /// Dependency property for text decoration.
    /// </summary>
    public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register(
        "TextDecorations", typeof(TextDecorationCollection), typeof(TextBlockWithLetterSpacing));

    /// <summary>
    /// Dependency property for text.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        "Text", typeof(string), typeof(TextBlockWithLetterSpacing), new PropertyMetadata("", (s, e) => ((TextBlockWithLetterSpacing)s).UpdateText()));

    /// <summary>
    /// Turns the LetterSpacing double into a Thickness used as each character's Margin, so the
    /// spacing is added only on the right side of every glyph.
    /// </summary>
    private class LetterSpacingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The source is the double LetterSpacing property, so the cast holds; for example 1.5
            // gives Thickness(0, 0, 1.5, 0), and the default 0.0 adds no space.
            return new System.Windows.Thickness(0, 0, (double)value, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// One converter instance is shared by every per-character binding of every instance, which
    /// works because the converter keeps no state.
    /// </summary>
    static private LetterSpacingConverter letterSpacingConverter;

    static TextBlockWithLetterSpacing()
    {
        letterSpacingConverter = new LetterSpacingConverter();
    }

    #region public properties

    /// <summary>
    /// The amount of letter spacing.
    /// </summary>
    public double LetterSpacing
    {
        get { return (double)GetValue(LetterSpacingProperty); }
        set { SetValue(LetterSpacingProperty, value); }
    }

    /// <summary>
    /// The text foreground.
    /// </summary>
    public Brush Foreground
    {
        get { return (Brush)GetValue(ForegroundProperty); }
        set { SetValue(ForegroundProperty, value); }
    }

    /// <summary>
    /// Text font family.
    /// </summary>
    public FontFamily FontFamily
    {
        get { return (FontFamily)GetValue(FontFamilyProperty); }
        set { SetValue(FontFamilyProperty, value); }
    }

    /// <summary>
    /// Text font size.
    /// </summary>
    public double FontSize
    {
        get { return (double)GetValue(FontSizeProperty); }
        set { SetValue(FontSizeProperty, value); }
    }

    /// <summary>
    /// Text font style.
    /// </summary>
    public FontStyle FontStyle
    {
        get { return (FontStyle)GetValue(FontStyleProperty); }
        set { SetValue(FontStyleProperty, value); }
    }

    /// <summary>
    /// Text font weight.
    /// </summary>
    public FontWeight FontWeight
    {
        get { return (FontWeight)GetValue(FontWeightProperty); }
        set { SetValue(FontWeightProperty, value); }
    }

    /// <summary>
    /// Text decoration.
    /// </summary>
    public TextDecorationCollection TextDecorations
    {
        get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
        set { SetValue(TextDecorationsProperty, value); }
    }

    /// <summary>
    /// The text.
    /// </summary>
    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    #endregion

    /// <summary>
    /// Rebuilds all children from Text and is called from the Text property's change callback;
    /// Children.Clear comes first so the old characters and their bindings do not remain beside the
    /// new text.
    /// </summary>
    private void UpdateText()
    {
        Children.Clear();
        // Panel for the current word; Horizontal keeps its characters on one line, so the
        // WrapPanel treats the whole word as one unit when wrapping.
        StackPanel stackPanel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };

        for (int i = 0; i < Text.Length; i++)
        {
            TextBlock textBlock = new TextBlock() { Text = Text.Substring(i, 1) };
            // Bindings instead of copied values let later changes to Foreground, font or
            // decoration properties reach every character without a rebuild.
            textBlock.SetBinding(TextBlock.ForegroundProperty, new Binding("Foreground") { Source = this });
            textBlock.SetBinding(TextBlock.FontFamilyProperty, new Binding("FontFamily") { Source = this });
            textBlock.SetBinding(TextBlock.FontSizeProperty, new Binding("FontSize") { Source = this });
            textBlock.SetBinding(TextBlock.FontWeightProperty, new Binding("FontWeight") { Source = this });
            textBlock.SetBinding(TextBlock.FontStyleProperty, new Binding("FontStyle") { Source = this });
            textBlock.SetBinding(TextBlock.TextDecorationsProperty, new Binding("TextDecorations") { Source = this });
            // The Margin binding goes through the shared converter, so LetterSpacing becomes a
            // right margin on this character.
            textBlock.SetBinding(TextBlock.MarginProperty, new Binding("LetterSpacing") { Source = this, Converter = letterSpacingConverter });
            stackPanel.Children.Add(textBlock);
            // A space closes the current word: the space stays at the end of that word's panel and
            // a fresh panel starts. Example: "ab c" yields panels [a, b, space] and [c].
            if (Text.Substring(i, 1) == " ")
            {
                Children.Add(stackPanel);
                stackPanel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            }
        }
        // Adds the last word when the text does not end in a space; for "ab " the loop already
        // added [a, b, space] and the fresh panel is empty, and for empty Text nothing is added,
        // leaving no children.
        if (stackPanel.Children.Count > 0)
        {
            Children.Add(stackPanel);
        }
    }
}
