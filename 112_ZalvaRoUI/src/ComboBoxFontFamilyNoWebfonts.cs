/*
 * Fills the combo box with HTMLSerializer.DesktopFontFamilies and exposes the selection as the
 * family's string form. Setting that string selects the first item whose string matches it
 * exactly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	public class ComboBoxFontFamilyNoWebfonts : ComboBox
	{
		public ComboBoxFontFamilyNoWebfonts()
		{
			foreach (FontFamily family in HTMLSerializer.DesktopFontFamilies) this.Items.Add(family);
		}

		public string SelectedFontFamily
		{
			get
			{
				FontFamily selectedItem = this.SelectedItem as FontFamily;
				return selectedItem == null ? "" : selectedItem.ToString();
			}

			set
			{
				foreach (FontFamily item in this.Items)
				{
					if (item.ToString() == value)
					{
						this.SelectedItem = item;
						return;
					}
				}
				// If no family matches, including a null value, the first family in the list is
				// selected.
				this.SelectedItem = this.Items[0];
			}
		}
	}
}
