/*
 * Keeps an editable list of landing pages in the Items collection and handles Add, Edit and Delete
 * commands against the listBoxItems list box. Adding and editing open WindowEditLandingPage with
 * the item, the whole collection and the Session dependency property. A double click on a list
 * entry edits the selected item. Edit is available only while an entry is selected, and Delete
 * only while at least one is.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListBoxLandingPages.xaml
    /// </summary>
    public partial class ListBoxLandingPages : UserControl
    {
        public ListBoxLandingPages()
        {
            // The collection is created before InitializeComponent, so it already exists while the
            // markup is being loaded.
            Items = new ObservableCollection<NGLandingPage>();

            InitializeComponent();
        }

        // Define a dependency property
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxLandingPages), new PropertyMetadata(null));

        // Create a CLR property around the dependency property
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        public ObservableCollection<NGLandingPage> Items { get; private set; }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        private void AddItem()
        {
            NGLandingPage item = new NGLandingPage();

            // The new item is added only when the dialog returns true. It is then selected and
            // scrolled into view so the user sees what was just created.
            if (WindowEditLandingPage.Show(item, Items, Session, this))
            {
                Items.Add(item);
                listBoxItems.SelectedItem = item;
                listBoxItems.ScrollIntoView(item);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void EditItem()
        {
            NGLandingPage item = listBoxItems.SelectedItem as NGLandingPage;
            if (item != null)
            {
                // The dialog's result is ignored here because the item is already in Items, so
                // nothing is added or removed.
                WindowEditLandingPage.Show(item, Items, Session, this);
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it from routing further, so this binding alone
            // decides whether Edit is available.
            e.Handled = true;
            e.CanExecute = (listBoxItems.SelectedItem != null);
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            // Every item that GetSelectedItems returns for the list box is removed from Items.
            foreach (NGLandingPage item in NGUI.GetSelectedItems<NGLandingPage>(listBoxItems))
            {
                Items.Remove(item);
            }
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = (listBoxItems.SelectedItems.Count > 0);
        }

        private void ListBoxItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Editing starts only when GetParent finds a ListBoxItem above the clicked element, so
            // a double click elsewhere in the list box is ignored.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) EditItem();
        }
    }
}
