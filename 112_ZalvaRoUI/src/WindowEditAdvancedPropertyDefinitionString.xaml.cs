/*
 * Shows a modal dialog that edits the caption and default value of one string-type advanced
 * property definition in place. A Show overload builds the window, and the Loaded event copies the
 * item's values into the text boxes. OK runs validation before copying the values back, so the
 * item changes only when the dialog ends with true. Validation rejects an empty caption and any
 * caption already used by another definition in the supplied collection.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditAdvancedPropertyDefinitionString.xaml
    /// </summary>
    public partial class WindowEditAdvancedPropertyDefinitionString : Window
    {
        /// <summary>
        /// Backs Session with a dependency property so it can take part in WPF data binding; its
        /// default value is null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionString), new UIPropertyMetadata(null));

        private NGAdvancedPropertyDefinitionString item;
        /// <summary>
        /// Sibling definitions used only for the duplicate-caption check; the collection may
        /// contain item itself, which Validate skips.
        /// </summary>
        private IEnumerable<NGAdvancedPropertyDefinition> items;

        public WindowEditAdvancedPropertyDefinitionString (NGAdvancedPropertyDefinitionString item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session)
        {
            // Session is assigned before InitializeComponent, so it already holds the given
            // session while the XAML content is built.
            Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show (NGAdvancedPropertyDefinitionString item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session)
        {
            WindowEditAdvancedPropertyDefinitionString window = new WindowEditAdvancedPropertyDefinitionString(item, items, session);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            // ShowDialog returns bool?; comparing with true maps both false and null to false.
            return window.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionString item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner)
        {
            WindowEditAdvancedPropertyDefinitionString window = new WindowEditAdvancedPropertyDefinitionString(item, items, session);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionString item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Control owner)
        {
            return Show (item, items, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Gates the write-back: the item is modified only when every check passes and is left
        /// untouched otherwise.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void WriteToControls()
        {
            textBoxCaption.Text = item.Caption;
            textBoxDefaultValue.Text = item.DefaultValue;
        }

        private void ReadFromControls()
        {
            item.Caption = textBoxCaption.Text;
            item.DefaultValue = textBoxDefaultValue.Text;
        }

        private bool Validate()
        {
            // Only an exactly empty caption is rejected; a caption made of spaces passes.
            if (textBoxCaption.Text == "")
            {
                MessageBox.Show((string)Resources["missingCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxCaption.Focus();
                return false;
            }
            foreach (NGAdvancedPropertyDefinition item2 in items)
            {
                // An exact, case-sensitive string match: if another definition is captioned
                // "Size", then "Size" is refused but "size" is accepted.
                if (item2 != item && item2.Caption == textBoxCaption.Text)
                {
                    MessageBox.Show(string.Format((string)Resources["duplicateCaption"], item2.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    textBoxCaption.Focus();
                    return false;
                }
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true;
                // after a failed validation the window stays open with focus on the caption box.
                DialogResult = true;
            }
        }

        private void Window_Loaded (object sender, RoutedEventArgs e)
        {
            // Controls are filled on Loaded, after InitializeComponent has created them.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }
  }
}
