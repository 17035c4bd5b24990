/*
 * Edits a button preview: a list of styles picks an editor control, which is shown in a viewbox.
 * Three text lines (A, B, C) and two extra colours are set through text boxes, font combos, bold
 * and italic check boxes and colour pickers. Selecting a style loads its formatting into these
 * controls and hides the B, C and colour rows it does not use. It also makes that style's editor
 * the current target. Control changes and the colour, bold, italic and text setters all funnel
 * through UpdateText, which copies the whole form onto that target, and RenderToFile hands the
 * result to the selected style to write an image.
 */
using ZalvaRo;
using System.Windows.Controls.Primitives;

namespace NGPluginButtonNS
{
	/// <summary>
	/// Interaction logic for ButtonEditor.xaml
	/// </summary>
	public partial class ButtonEditor : System.Windows.Controls.UserControl
	{

		/// <summary>
		/// Holds the session for this editor; the colour selectors in ButtonEditor.xaml bind to it,
		/// the preview does not use it.
		/// </summary>
		public static readonly System.Windows.DependencyProperty SessionProperty = System.Windows.DependencyProperty.Register("Session", typeof(NGSession), typeof(ButtonEditor), new System.Windows.UIPropertyMetadata(null));


		public ButtonEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Editor control of the selected style and the target of UpdateText; it is null while no
		/// style is selected, which makes UpdateText do nothing.
		/// </summary>
		private NGButtonStyleControl currentEditControl;

		/// <summary>
		/// Pushes every value on the form to the current editor in one pass, not just the value
		/// that changed, so any handler can call it. A check box counts as ticked only when
		/// IsChecked is true, so an indeterminate (null) box writes false.
		/// </summary>
		private void UpdateText()
		{
			if (currentEditControl != null)
			{
				currentEditControl.TextA = textBoxA.Text;
				currentEditControl.ColorA = colorA.SelectedColor;
				currentEditControl.BoldA = checkBoxBoldA.IsChecked == true;
				currentEditControl.ItalicA = checkBoxItalicA.IsChecked == true;
				currentEditControl.FontFamilyNameA = comboBoxFontA.SelectedFont;

				currentEditControl.TextB = textBoxB.Text;
				currentEditControl.ColorB = colorB.SelectedColor;
				currentEditControl.BoldB = checkBoxBoldB.IsChecked == true;
				currentEditControl.ItalicB = checkBoxItalicB.IsChecked == true;
				currentEditControl.FontFamilyNameB = comboBoxFontB.SelectedFont;

				currentEditControl.TextC = textBoxC.Text;
				currentEditControl.ColorC = colorC.SelectedColor;
				currentEditControl.BoldC = checkBoxBoldC.IsChecked == true;
				currentEditControl.ItalicC = checkBoxItalicC.IsChecked == true;
				currentEditControl.FontFamilyNameC = comboBoxFontC.SelectedFont;

				currentEditControl.Color1 = color1.SelectedColor;
				currentEditControl.Color2 = color2.SelectedColor;
			}
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public System.Windows.Media.Color ColorA
		{
			get { return colorA.SelectedColor; }
			set { colorA.SelectedColor = value; UpdateText(); }
		}

		public System.Windows.Media.Color ColorB
		{
			get { return colorB.SelectedColor; }
			set { colorB.SelectedColor = value; UpdateText(); }
		}

		public System.Windows.Media.Color ColorC
		{
			get { return colorC.SelectedColor; }
			set { colorC.SelectedColor = value; UpdateText(); }
		}

		public System.Windows.Media.Color Color1
		{
			get { return color1.SelectedColor; }
			set { color1.SelectedColor = value; UpdateText(); }
		}

		public System.Windows.Media.Color Color2
		{
			get { return color2.SelectedColor; }
			set { color2.SelectedColor = value; UpdateText(); }
		}

		public bool BoldA
		{
			get { return checkBoxBoldA.IsChecked == true; }
			set { checkBoxBoldA.IsChecked = value; UpdateText(); }
		}

		public bool BoldB
		{
			get { return checkBoxBoldB.IsChecked == true; }
			set { checkBoxBoldB.IsChecked = value; UpdateText(); }
		}

		public bool BoldC
		{
			get { return checkBoxBoldC.IsChecked == true; }
			set { checkBoxBoldC.IsChecked = value; UpdateText(); }
		}

		public bool ItalicA
		{
			get { return checkBoxItalicA.IsChecked == true; }
			set { checkBoxItalicA.IsChecked = value; UpdateText(); }
		}

		public bool ItalicB
		{
			get { return checkBoxItalicB.IsChecked == true; }
			set { checkBoxItalicB.IsChecked = value; UpdateText(); }
		}

		public bool ItalicC
		{
			get { return checkBoxItalicC.IsChecked == true; }
			set { checkBoxItalicC.IsChecked = value; UpdateText(); }
		}

		public string FontFamilyA
		{
			// With no selection the combo reports "Arial" rather than null.
			get { if (comboBoxFontA.SelectedItem == null) return "Arial"; else return (string)comboBoxFontA.SelectedItem; }
			set { comboBoxFontA.SelectedItem = value; }
		}

		public string FontFamilyB
		{
			get { if (comboBoxFontB.SelectedItem == null) return "Arial"; else return (string)comboBoxFontB.SelectedItem; }
			set { comboBoxFontB.SelectedItem = value; }
		}

		public string FontFamilyC
		{
			get { if (comboBoxFontC.SelectedItem == null) return "Arial"; else return (string)comboBoxFontC.SelectedItem; }
			set { comboBoxFontC.SelectedItem = value; }
		}

		public string TextA
		{
			get { return textBoxA.Text; }
			set { textBoxA.Text = value; UpdateText(); }
		}

		public string TextB
		{
			get { return textBoxB.Text; }
			set { textBoxB.Text = value; UpdateText(); }
		}

		public string TextC
		{
			get { return textBoxC.Text; }
			set { textBoxC.Text = value; UpdateText(); }
		}

		public bool Retina
		{
			// Not passed to the editor by UpdateText; only RenderToFile reads it.
			get { return checkBoxRetina.IsChecked == true; }
			set { checkBoxRetina.IsChecked = value; }
		}

		public NGButtonStyle SelectedStyle
		{
			get { return listBoxStyle.SelectedItem as NGButtonStyle; }
		}

		public string SelectedStyleUID
		{
			// Gives an empty string when no style is selected.
			get { if (SelectedStyle == null) return ""; else return SelectedStyle.Id; }
			set 
			{ 
				// Starts from the first style and replaces it with any style whose Id equals
				// value, so a match wins (the last one if Ids repeat) and an unknown Id falls back
				// to the first style. For example, with Ids x, y, z, the value "y" selects y and
				// "q" selects x.
				NGButtonStyle first = null;					
				foreach (NGButtonStyle bstyle in listBoxStyle.Styles.ButtonStyles)
				{
					if (first == null || bstyle.Id == value)
						first = bstyle;
				}
				listBoxStyle.SelectedItem = first;
				// Scrolls the list so the chosen style is visible.
				listBoxStyle.ScrollIntoView(first);
			}
		}


		// For Small Color Change
		private void color_ColorChanged(System.Windows.Media.Color color)
		{
			UpdateText();
		}

		// For TextBox
		private void textBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			UpdateText();
		}

		// Font Color A
		private void colorA_SelectedColorChanged(System.Windows.Media.Color obj)
		{
			// Writes the reported colour back onto the picker, then pushes all values to the
			// editor.
			colorA.SelectedColor = obj;
			UpdateText();
		}

		// For ComboFont
		private void comboBoxFont_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			UpdateText();
		}

		// For Bold / Italic
		private void checkFont_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			UpdateText();
		}

		// Font Color B
		private void colorB_SelectedColorChanged(System.Windows.Media.Color obj)
		{
			colorB.SelectedColor = obj;
			UpdateText();
		}

		// Font Color C
		private void colorC_SelectedColorChanged(System.Windows.Media.Color obj)
		{
			colorC.SelectedColor = obj;
			UpdateText();
		}

		private void ListBoxStyles_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			NGButtonStyle style = listBoxStyle.SelectedItem as NGButtonStyle;
			if (style != null)
			{
				// The style's editor becomes both the visible preview and the target of
				// UpdateText.
				viewboxEditor.Child = style.Editor;
				currentEditControl = style.Editor;

				comboBoxFontA.SelectedFont = style.FontFamilyNameA;
				checkBoxBoldA.IsChecked = style.BoldA;
				checkBoxItalicA.IsChecked = style.ItalicA;
				colorA.SelectedColor = style.ColorA;

				// The B and C rows (label, text box and formatting panel) follow the style's ShowB
				// and ShowC flags; this method never hides line A.
				labelB.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.ShowB);
				textBoxB.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.ShowB);
				stackPanelB.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.ShowB);
				comboBoxFontB.SelectedFont = style.FontFamilyNameB;
				checkBoxBoldB.IsChecked = style.BoldB;
				checkBoxItalicB.IsChecked = style.ItalicB;
				colorB.SelectedColor = style.ColorB;

				labelC.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.ShowC);
				textBoxC.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.ShowC);
				stackPanelC.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.ShowC);
				comboBoxFontC.SelectedFont = style.FontFamilyNameC;
				checkBoxBoldC.IsChecked = style.BoldC;
				checkBoxItalicC.IsChecked = style.ItalicC;
				colorC.SelectedColor = style.ColorC;

				color1.SelectedColor = style.Color1;
				// A Transparent colour in the style hides its picker, and the shared colour label
				// stays visible while at least one of the two pickers is shown.
				color1.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.Color1 != System.Windows.Media.Colors.Transparent);
				color2.SelectedColor = style.Color2;
				color2.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.Color2 != System.Windows.Media.Colors.Transparent);
				labelColors.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(style.Color1 != System.Windows.Media.Colors.Transparent || style.Color2 != System.Windows.Media.Colors.Transparent);
				
				// The text boxes are not reloaded from the style, so text typed so far carries
				// over. This call writes that text, together with the newly loaded formatting,
				// into the chosen editor.
				UpdateText();
			}
			else
			{
				viewboxEditor.Child = null;
				// Clearing the target turns later UpdateText calls into no-ops.
				currentEditControl = null;
			}
		}

		public System.Windows.Size RenderToFile(string filename)
		{
			// With no style selected nothing is written and a zero size is returned.
			if (SelectedStyle == null) 
				return new System.Windows.Size(0, 0);

			return SelectedStyle.RenderToFile(this, filename, Retina);
		}

	}
}
