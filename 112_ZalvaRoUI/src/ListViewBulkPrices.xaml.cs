/*
 * A WPF user control for editing bulk prices. The prices live in its own NGBulkPrices collection,
 * and a view of that collection is kept sorted by ascending Quantity. Routed commands from
 * ListViewBulkPricesCommands reach handlers that add, edit, delete, open and save entries. Adding
 * and editing go through WindowEditBulkPrice, which receives the item, the whole collection,
 * Session and this control. Opening and saving move the collection to and from an XML file chosen
 * in a file dialog, and both store the chosen folder under the "ngcountries" user path key.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListViewBulkPrices.xaml
    /// </summary>
    public partial class ListViewBulkPrices : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so the host can bind it; it defaults to null and is
        /// only passed on to the edit window.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewBulkPrices),
                                        new UIPropertyMetadata(null));

        #region Public properties

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so anything bound to it or to
        /// ItemsSorted stays attached; loading a file goes through ParseXml on this same instance.
        /// </summary>
        public NGBulkPrices Items { get; private set; }

        /// <summary>
        /// The Quantity sort applies only to this view; the order inside Items is not changed by
        /// it.
        /// </summary>
        public System.Windows.Data.CollectionViewSource ItemsSorted { get; private set; }
        #endregion

        #region Constructor

        public ListViewBulkPrices()
        {
            InitializeComponent();

            // Set up data binding
            Items = new NGBulkPrices();

            ItemsSorted = new System.Windows.Data.CollectionViewSource { Source = Items };
            ItemsSorted.SortDescriptions.Add(new System.ComponentModel.SortDescription("Quantity", System.ComponentModel.ListSortDirection.Ascending));
        }

        #endregion

        #region Data change event handling

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
            => AddItem();

        /// <summary>
        /// Delete accepts any number of selected rows, while Edit below needs only SelectedItem,
        /// which is the first selected row.
        /// </summary>
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItems.Count > 0;

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
            => DeleteItems();

        /// <summary>
        /// The selection is copied into a separate list first, because removing an item from Items
        /// also removes it from SelectedItems, and changing SelectedItems while the foreach walks
        /// it would throw.
        /// </summary>
        private void DeleteItems()
        {
            var itemsToRemove = new System.Collections.Generic.List<NGBulkPrice>();

            foreach (NGBulkPrice c in innerListBox.SelectedItems)
            {
                itemsToRemove.Add(c);
            }

            foreach (NGBulkPrice c in itemsToRemove)
            {
                Items.Remove(c);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
            => EditItem();

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = innerListBox.SelectedItem != null;

        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
            => OpenBulkPrices();

        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
            => SaveBulkPrices();

        #endregion

        #region Private methods

        /// <summary>
        /// The new price is added only when the dialog returns true; on cancel Items is left
        /// unchanged. The new row is then selected and scrolled into view.
        /// </summary>
        private void AddItem()
        {
            var r = new NGBulkPrice();

            if (WindowEditBulkPrice.Show(r, Items, Session, this))
            {
                Items.Add(r);

                innerListBox.SelectedItem = r;
                innerListBox.ScrollIntoView(r);
            }
        }

        /// <summary>
        /// The dialog changes the selected object in place, and the sorted view does not move an
        /// item whose Quantity changed, so Refresh re-applies the sort after a confirmed edit.
        /// </summary>
        private void EditItem()
        {
            var r = innerListBox.SelectedItem as NGBulkPrice;

            if (r != null)
            {
                if (WindowEditBulkPrice.Show(r, Items, Session, this))
                {
                    ItemsSorted.View.Refresh();
                }
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on empty space inside the list has no ListBoxItem ancestor, so only
            // clicks on an actual row open the editor.
            var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                EditItem();
            }
        }

        private void SaveBulkPrices()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                DefaultExt = (string)FindResource("extensionBulkPrices"),
                Filter = (string)FindResource("filterBulkPrices"),
                InitialDirectory = NGUserPaths.Instance["ngcountries"],
                Title = (string)FindResource("saveBulkPrices"),
                FileName = (string)FindResource("filenameBulkPrices"),
                ValidateNames = true
            };

            var res = dlg.ShowDialog(NGUI.GetParentWindow(this));

            if (res == true)
            {
                // The folder is stored before writing, so it is remembered even when the save then
                // fails.
                NGUserPaths.Instance["ngcountries"] = Path.GetDirectoryName(dlg.FileName);

                // Any exception from serializing or writing is caught here and shown as a warning;
                // Items itself is not touched by a failed save.
                try
                {
                    SaveBulkPrices(dlg.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show((string)FindResource("errorSaveBulkPrices"),
                                    (string)FindResource("saveBulkPrices"),
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void SaveBulkPrices(string fileName)
        {
            // The whole collection, whatever its view order, is turned into XML by ToXml and
            // written to the chosen path.
            var x = Items.ToXml();
            x.Save(fileName);
        }

        private void OpenBulkPrices()
        {
            // CheckFileExists makes the dialog refuse a name that does not exist, so only existing
            // files reach the loader.
            OpenFileDialog dlg = new OpenFileDialog
            {
                DefaultExt = (string)FindResource("extensionBulkPrices"),
                Filter = (string)FindResource("filterBulkPrices"),
                InitialDirectory = NGUserPaths.Instance["ngcountries"],
                Title = (string)FindResource("openBulkPrices"),
                CheckFileExists = true
            };

            var res = dlg.ShowDialog(NGUI.GetParentWindow(this));

            if (res == true)
            {
                NGUserPaths.Instance["ngcountries"] = Path.GetDirectoryName(dlg.FileName);

                try
                {
                    OpenBulkPrices(dlg.FileName);
                }
                catch (Exception)
                {
                    // The error text is a format string from resources; the file name without its
                    // folder and extension is put into it, e.g. "C:\data\eu.xml" gives "eu".
                    MessageBox.Show(string.Format((string)FindResource("errorOpenBulkPrices"), Path.GetFileNameWithoutExtension(dlg.FileName)),
                                    (string)FindResource("openBulkPrices"),
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenBulkPrices(string fileName)
        {
            // Load throws on a missing or malformed file; the exception reaches the catch in
            // OpenBulkPrices().
            System.Xml.Linq.XDocument xml = System.Xml.Linq.XDocument.Load(fileName);

            Items.ParseXml(xml.Root);
        }

        #endregion
    }

    #region Command definitions

    /// <summary>
    /// Routed commands handled by this control's command bindings; each uses the same string for
    /// its text and its name.
    /// </summary>
    public static class ListViewBulkPricesCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListViewBulkPricesCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListViewBulkPricesCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListViewBulkPricesCommands));

        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ListViewBulkPricesCommands));
        public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ListViewBulkPricesCommands));
    }

    #endregion
}
