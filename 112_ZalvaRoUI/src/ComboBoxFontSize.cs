/*
 * Combo box of the sizes in HTMLSerializer.FontSizes, read and set as a double.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class ComboBoxFontSize : ComboBox
    {
        public ComboBoxFontSize()
        {
            foreach (double fontSize in HTMLSerializer.FontSizes)
            {
                Items.Add(fontSize);
            }
        }

        public double SelectedFontSize
        {
            get
            {
                // The boxed double converts through double?. With no selection the getter reports
                // 11.
                double? fontSize = SelectedItem as double?;
                if (fontSize != null)
                {
                    return fontSize.Value;
                }
                return 11;
            }
            set
            {
                // Uses exact double equality, so 10.5 does not match 10.49. With no match the
                // fourth entry, Items[3], is selected, which needs at least four sizes.
                foreach (double fontSize in Items)
                {
                    if (fontSize == value)
                    {
                        SelectedItem = fontSize;
                        return;
                    }
                }
                SelectedItem = Items[3];
            }
        }

    }
}
