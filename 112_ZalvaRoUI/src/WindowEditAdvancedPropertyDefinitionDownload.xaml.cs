using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für WindowEditAdvancedPropertyDefinitionDownload.xaml
    /// </summary>
    public partial class WindowEditAdvancedPropertyDefinitionDownload : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionDownload), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }
        private NGAdvancedPropertyDefinitionDownload item;
        private IEnumerable<NGAdvancedPropertyDefinition> items;

        public WindowEditAdvancedPropertyDefinitionDownload(NGAdvancedPropertyDefinitionDownload item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session)
        {
            Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        public static bool Show(NGAdvancedPropertyDefinitionDownload item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session)
        {
            WindowEditAdvancedPropertyDefinitionDownload Window = new WindowEditAdvancedPropertyDefinitionDownload(item, items, session);
            Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return Window.ShowDialog() == true;
        }

        public static bool Show(NGAdvancedPropertyDefinitionDownload item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner)
        {
            WindowEditAdvancedPropertyDefinitionDownload Window = new WindowEditAdvancedPropertyDefinitionDownload(item, items, session);
            Window.Owner = owner;
            Window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return Window.ShowDialog() == true;
        }

        public static bool Show(NGAdvancedPropertyDefinitionDownload item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Control owner)
        {
            return Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else return false;
        }

        private void WriteToControls()
        {
            textBoxCaption.Text = item.Caption;
            downloadSelector.ObjectUID = item.DefaultValue;
        }

        private void ReadFromControls()
        {
            item.Caption = textBoxCaption.Text;
            item.DefaultValue = downloadSelector.ObjectUID;
        }

        private bool Validate()
        {
            // Mindestanforderungen prüfen
            if (textBoxCaption.Text == "")
            {
                MessageBox.Show((string)Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxCaption.Focus();
                return false;
            }

            // Eindeutigkeiten prüfen
            foreach (NGAdvancedPropertyDefinition x in items)
            {
                if (x != item && x.Caption == textBoxCaption.Text)
                {
                    MessageBox.Show(string.Format((string)Resources["duplicateCaption"], x.Caption), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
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
            if (Accept()) DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }
    }
}
