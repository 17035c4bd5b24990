/*
 * Runs a modal dialog that edits a single select option's caption and default flag. Window_Loaded
 * fills the text box and checkbox from option. OK writes them back only after the caption is found
 * unique among options, then closes the dialog with DialogResult true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditAdvancedPropertyOption.xaml
    /// </summary>
    public partial class WindowEditAdvancedPropertyOption : Window
    {
        public WindowEditAdvancedPropertyOption(ListBoxAdvancedPropertyDefintionSelectOption option, IEnumerable<ListBoxAdvancedPropertyDefintionSelectOption> options)
        {
            this.option = option;
            this.options = options;
            InitializeComponent();
        }

        /// <summary>
        /// option is edited in place; options holds its siblings, is enumerated anew by each
        /// Validate call and serves only the duplicate check.
        /// </summary>
        private ListBoxAdvancedPropertyDefintionSelectOption option;
        private IEnumerable<ListBoxAdvancedPropertyDefintionSelectOption> options;

        #region Static UI (opening window and matte)

        /// <summary>
        /// Returns true only when OK passed validation and wrote the changes into option.
        /// </summary>
        public static bool Show(ListBoxAdvancedPropertyDefintionSelectOption option, IEnumerable<ListBoxAdvancedPropertyDefintionSelectOption> options)
        {
            WindowEditAdvancedPropertyOption window = new WindowEditAdvancedPropertyOption(option, options);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        public static bool Show(ListBoxAdvancedPropertyDefintionSelectOption option, IEnumerable<ListBoxAdvancedPropertyDefintionSelectOption> options, Window owner)
        {
            WindowEditAdvancedPropertyOption window = new WindowEditAdvancedPropertyOption(option, options);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the window hosting owner and delegates to the Window overload.
        /// </summary>
        public static bool Show(ListBoxAdvancedPropertyDefintionSelectOption option, IEnumerable<ListBoxAdvancedPropertyDefintionSelectOption> options, Control owner)
        {
            return WindowEditAdvancedPropertyOption.Show(option, options, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Editing logic

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs from Window_Loaded, after InitializeComponent has created the controls.
        /// </summary>
        private void WriteToControls()
        {
            textBoxValue.Text = option.Caption;
            checkBoxIsDefault.IsChecked = option.IsDefault;
        }

        /// <summary>
        /// Reads values from this editing UI to
        /// the associated logical item.
        /// </summary>
        private void ReadFromControls()
        {
            option.Caption = textBoxValue.Text;
            // Only this option's IsDefault is written; the flags of the other options are left as
            // they are.
            option.IsDefault = checkBoxIsDefault.IsChecked == true;
        }

        /// <summary>
        /// There is no empty-caption check, so an empty caption is accepted unless another option
        /// already has one. The comparison uses case-sensitive string equality and skips option
        /// itself, so keeping the current caption passes.
        /// </summary>
        private bool Validate()
        {
            foreach (var o in options)
            {
                if (o != option && o.Caption == textBoxValue.Text)
                {
                    MessageBox.Show(string.Format((string)Resources["duplicateCaption"], o.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    textBoxValue.Focus();
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region UI handlers

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Leaves the dialog open when Validate fails.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        #endregion
    }
}
