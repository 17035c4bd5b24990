/*
 * Modal chooser for one payment plugin out of the session's PaymentController.LoadedPlugins, with
 * the given name preselected. On Loaded, the list gets that name as its selected value, and the
 * collection's default view is sorted by caption. OK and a double-click on an item both go through
 * Accept, which requires a selection before copying it into pluginName. The Show overloads return
 * that name after a confirmed close and an empty string otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowSelectPaymentPlugin.xaml
    /// </summary>
    public partial class WindowSelectPaymentPlugin : Window
    {
        // .NET

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectPaymentPlugin), new UIPropertyMetadata(null));

        // non .NET

        private string pluginName;

        /// <summary>
        /// pluginName starts as the preselection and, after Accept, holds the chosen plugin.
        /// </summary>
        public WindowSelectPaymentPlugin(string pluginName, NGSession session)
        {
            this.pluginName = pluginName;
            Session = session;
            InitializeComponent();
        }

        public static string Show(string pluginName, NGSession session)
        {
            WindowSelectPaymentPlugin windowSelectPaymentPlugin = new WindowSelectPaymentPlugin(pluginName, session);
            windowSelectPaymentPlugin.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // An unconfirmed dialog returns an empty string, not null, so callers check for "" to
            // detect cancel.
            if (windowSelectPaymentPlugin.ShowDialog() != true)
                return "";
            return windowSelectPaymentPlugin.pluginName;
        }

        public static string Show(string pluginName, NGSession session, Window owner)
        {
            WindowSelectPaymentPlugin windowSelectPaymentPlugin = new WindowSelectPaymentPlugin(pluginName, session);
            windowSelectPaymentPlugin.Owner = owner;
            windowSelectPaymentPlugin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (windowSelectPaymentPlugin.ShowDialog() != true)
                return "";
            return windowSelectPaymentPlugin.pluginName;
        }

        public static string Show(string pluginName, NGSession session, Control owner)
        {
            // Resolves the control's window and defers to the owner-centred overload.
            return Show(pluginName, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (!Validate())
                return false;
            ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            listBoxPaymentPlugins.SelectedValue = pluginName;
            // GetDefaultView returns the view shared by bindings to this collection that use its
            // default view, so this sort can also reorder other lists bound to the same plugins.
            ICollectionView view = CollectionViewSource.GetDefaultView(Session.PaymentController.LoadedPlugins);
            // Clearing first keeps repeated loads from stacking duplicate sort descriptions.
            view.SortDescriptions.Clear();
            // The property path sorts by the Caption of each item's Value, in ascending order.
            view.SortDescriptions.Add(new SortDescription("Value.Caption", ListSortDirection.Ascending));
        }

        private void ReadFromControls()
        {
            // The cast expects the list's selected value to be the plugin name string.
            pluginName = (string)listBoxPaymentPlugins.SelectedValue;
        }

        private bool Validate()
        {
            // Only a missing selection is rejected; any plugin in the list is acceptable.
            if (listBoxPaymentPlugins.SelectedValue == null)
            {
                MessageBox.Show((string)Resources["noPluginSelected"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!Accept())
                return;
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void listBoxPaymentPlugins_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem, so double-clicks outside any
            // item find nothing and are ignored.
            ListBoxItem parentListBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (parentListBoxItem == null)
                return;
            // A double-click on an item takes the same validate-and-read path as OK, then closes
            // the dialog.
            if (!Accept())
                return;
            DialogResult = true;
        }
    }
}
