/*
 * Combo box listing the names of all installed system font families in sorted order, with "Arial"
 * preselected. SelectedFont reads and writes the choice by name and maps no selection, or a name
 * not in the list, to "Arial".
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace NGPluginButtonNS
{
	class ComboBoxFont : ComboBox
	{
		List<String> fonts;
				
		public ComboBoxFont() 
			: base()
		{
			fonts = new List<string>();
			foreach (FontFamily font in Fonts.SystemFontFamilies)
				fonts.Add(font.Source);

			fonts.Sort();
			ItemsSource = fonts;

			SelectedItem = "Arial";
		}

		public String SelectedFont
		{
			get
			{
				if (SelectedItem == null) 
					return "Arial";
				else 
					return (String)SelectedItem;
			}

			set
			{
				if (fonts.Contains(value))
					SelectedItem = value;
				else
					SelectedItem = "Arial";
			}
		}

	}
}
