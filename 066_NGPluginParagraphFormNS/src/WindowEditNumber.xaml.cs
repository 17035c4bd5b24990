/*
 * Modal editor for a number form item: its caption, mandatory flag, and default, minimum and
 * maximum values. Values are stored in invariant form on the item and shown in local form in the
 * text boxes, with NGFormItemNumber's helpers converting in both directions. On OK, Validate
 * rejects any non-empty box that does not convert, and checks that min ≤ max, min ≤ default and
 * default ≤ max. Only if all checks pass does ReadFromControls write back into the passed item,
 * which Show then returns; cancel returns null.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditNumber : Window
    {
        NGFormItemNumber formItem;

        public WindowEditNumber(NGFormItemNumber formItem)
        {
            this.formItem = formItem;

            InitializeComponent();
        }


        public static NGFormItemNumber Show(NGFormItemNumber formItem)
        {
            WindowEditNumber window = new WindowEditNumber(formItem);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemNumber Show(NGFormItemNumber formItem, Window owner)
        {
            WindowEditNumber window = new WindowEditNumber(formItem);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemNumber Show(NGFormItemNumber formItem, Control owner)
        {
            return Show(formItem, owner.GetParentWindow());
        }


        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }


        void WriteToControls()
        {
            textBoxCaption.Text = formItem.Caption;
            checkBoxMandatory.IsChecked = formItem.Mandatory;
            // Stored values are invariant, so each one is converted to local form before it is
            // shown.
            textBoxDefault.Text = NGFormItemNumber.InvariantToLocalValue(formItem.DefaultValue);
            textBoxMin.Text = NGFormItemNumber.InvariantToLocalValue(formItem.MinValue);
            textBoxMax.Text = NGFormItemNumber.InvariantToLocalValue(formItem.MaxValue);
            textBoxCaption.Focus();
        }


        void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            formItem.DefaultValue = textBoxDefault.Text;
            formItem.Mandatory = checkBoxMandatory.IsChecked == true;
            formItem.DefaultValue = NGFormItemNumber.LocalToInvariantValue(textBoxDefault.Text);
            formItem.MinValue = NGFormItemNumber.LocalToInvariantValue(textBoxMin.Text);
            formItem.MaxValue = NGFormItemNumber.LocalToInvariantValue(textBoxMax.Text);
        }


        /// <summary>
        /// Empty boxes are allowed: they skip the number check here and the ordering check in
        /// ValidateMinMax.
        /// </summary>
        bool Validate()
        {
            foreach(TextBox textBox in new TextBox[] { textBoxDefault, textBoxMin, textBoxMax })
            {
                if (textBox.Text != "" && NGFormItemNumber.LocalToInvariantValue(textBox.Text) == "")
                {
                    MessageBox.Show((string)FindResource("illegalNumber"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    textBox.Focus();
                    textBox.SelectAll();
                    return false;
                }
                // The three ordering checks sit inside the loop, so on the first pass they run
                // after the default box has passed the number check but before the min and max
                // boxes have. An unparseable min or max is then treated as unbounded and is
                // reported by the number check on a later pass.
                if (!ValidateMinMax(textBoxMin, textBoxMax, "illegalMinMax")) return false;
                if (!ValidateMinMax(textBoxMin, textBoxDefault, "illegalMin")) return false;
                if (!ValidateMinMax(textBoxDefault, textBoxMax, "illegalMax")) return false;
            }

            return true;
        }


        /// <summary>
        /// Reports an error when both boxes hold text and the first parses larger than the second.
        /// For example, min "10" and max "5" gives 10 &gt; 5, which shows the resourceId message.
        /// Focus goes to minBox, which for the default-to-max check is the default box.
        /// </summary>
        bool ValidateMinMax(TextBox minBox, TextBox maxBox, string resourceId)
        {
            if (minBox.Text != "" && maxBox.Text != "")
            {
                double minValue, maxValue;
                // Text that fails to parse falls back to the widest bound on its side, so it can
                // never trigger the ordering message.
                if (!double.TryParse(minBox.Text, NumberStyles.Float, CultureInfo.InstalledUICulture, out minValue)) minValue = double.MinValue;
                if (!double.TryParse(maxBox.Text, NumberStyles.Float, CultureInfo.InstalledUICulture, out maxValue)) maxValue = double.MaxValue;

                if (minValue > maxValue)
                {
                    MessageBox.Show((string)FindResource(resourceId), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    minBox.Focus();
                    minBox.SelectAll();
                    return false;
                }
            }

            return true;
        }


        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                DialogResult = true;
            }
        }


        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
        }
    }
}
