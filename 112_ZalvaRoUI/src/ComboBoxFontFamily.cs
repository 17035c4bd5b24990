/*
 * Combo box of the FontFamily objects in HTMLSerializer.FontFamilies, selected and read by each
 * family's string form.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class ComboBoxFontFamily : ComboBox
    {
        public ComboBoxFontFamily()
        {
            foreach (FontFamily fontFamily in HTMLSerializer.FontFamilies)
            {
                Items.Add(fontFamily);
            }
        }

        public string SelectedFontFamily
        {
            get
            {
                // Returns an empty string when nothing is selected.
                FontFamily fontFamily = SelectedItem as FontFamily;
                if (fontFamily != null)
                {
                    return fontFamily.ToString();
                }

                return "";
            }
            set
            {
                // Matches by exact, case-sensitive string comparison. With no match the first
                // family is selected, which needs a non-empty list.
                foreach (FontFamily fontFamily in Items)
                {
                    if (fontFamily.ToString() == value)
                    {
                        SelectedItem = fontFamily;
                        return;
                    }
                }
                SelectedItem = Items[0];
            }
        }
    }
}
