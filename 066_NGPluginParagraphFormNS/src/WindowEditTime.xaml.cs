/*
 * A modal dialog edits a time form item whose default value is an optional hour-and-minute text.
 * On load, WriteToControls parses the stored default; if parsing succeeds, it ticks the default
 * checkbox and fills the picker. The checkbox controls whether the picker is enabled. On OK, the
 * item's default becomes the picker's text, or an empty string when the box is unticked. Show
 * returns the same item on confirmation, or null otherwise.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace NGPluginParagraphFormNS
{
    /// <summary>
    /// Interaction logic for WindowEditTime.xaml
    /// </summary>
    public partial class WindowEditTime : Window
    {
        private NGFormItemTime formItem;

        public WindowEditTime(NGFormItemTime formItem)
        {
            this.formItem = formItem;
            InitializeComponent();
        }

        public static NGFormItemTime Show(NGFormItemTime formItem)
        {
            WindowEditTime w = new WindowEditTime(formItem);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemTime Show(NGFormItemTime formItem, Window owner)
        {
            WindowEditTime w = new WindowEditTime(formItem);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemTime Show(NGFormItemTime formItem, System.Windows.Controls.Control owner)
        {
            return Show(formItem, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            textBoxCaption.Text = formItem.Caption;
            // If parsing fails, for example on an empty default, the box is unticked and the
            // picker keeps its initial value.
            if (HourMinutePicker.HourMinute.TryParse(formItem.DefaultValue, out var hourMinute))
            {
                hourMinutePickerDefault.Value = hourMinute;
                checkBoxDefault.IsChecked = true;
            }
            else
            {
                checkBoxDefault.IsChecked = false;
            }
            // Setting IsChecked in code does not raise Click, so the picker's enabled state is
            // synced here by hand.
            UpdateTimePicker();
            textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            // The stored text must parse back through HourMinute.TryParse for the default to
            // reappear on the next open.
            if (checkBoxDefault.IsChecked == true)
                formItem.DefaultValue = hourMinutePickerDefault.Value.ToString();
            else
                formItem.DefaultValue = "";
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
        }

        /// <summary>
        /// User clicks raise this handler and keep the picker in step with the checkbox.
        /// </summary>
        private void checkBoxDefault_Click(object sender, RoutedEventArgs e)
        {
            UpdateTimePicker();
        }

        private void UpdateTimePicker()
        {
            hourMinutePickerDefault.IsEnabled = checkBoxDefault.IsChecked == true;
        }
    }
}
