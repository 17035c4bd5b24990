/*
 * A WPF user control that lists checkable items. Its commands check or uncheck every currently
 * selected row. Two string properties read or write the checked state as a '|'-separated list of
 * item ids. Items is created once in the constructor, and the id properties and the count walk it
 * in list order. Setting MarkedIds or UnmarkedIds only changes items already in Items, so Items
 * must be filled first.
 */
namespace ZalvaRo.UI
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ListBoxItemsCheckable.xaml
    /// </summary>
    public partial class ListBoxItemsCheckable : UserControl
    {
        /// <summary>
        /// Joins ids in the getters and splits them in the setters, so an id that contains this
        /// character comes back as two ids when the string is read back.
        /// </summary>
        private const char Separator = '|';

        #region Properties

        public string TextWhenEmpty
        {
            get { return (string)GetValue(TextWhenEmptyProperty); }
            set { SetValue(TextWhenEmptyProperty, value); }
        }

        /// <summary>
        /// The setter is private, so callers can add to or clear this collection but cannot replace
        /// the instance.
        /// </summary>
        public ObservableCollection<NGItemCheckable> Items { get; private set; }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Registers a Dependency Property which will act as the Backing Store for the TextWhenEmpty property
        /// </summary>
        public static readonly DependencyProperty TextWhenEmptyProperty =
            DependencyProperty.Register("TextWhenEmpty", typeof(string), typeof(ListBoxItemsCheckable), new UIPropertyMetadata(""));

        #endregion
        #region Constructors

        public ListBoxItemsCheckable()
        {
            this.InitializeComponent();
            this.Items = new ObservableCollection<NGItemCheckable>();
        }

        #endregion

        /// <summary>
        /// Marking the query handled stops it routing further. The command is enabled only while at
        /// least one row is selected.
        /// </summary>
        private void CommandBindingCheckSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingCheckSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (object o in innerListBox.SelectedItems)
            {
                (o as NGItemCheckable).IsChecked = true;
            }
        }

        private void CommandBindingUncheckSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingUncheckSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (object o in innerListBox.SelectedItems)
            {
                (o as NGItemCheckable).IsChecked = false;
            }
        }

        private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Selecting every row lets CheckSelected or UncheckSelected then apply to all items.
            innerListBox.SelectAll();
        }
        
        public string UnmarkedIds
        {
            get
            {
                // Collects the ids of unchecked items in list order. For example, A checked with B
                // and C unchecked gives "B|C", and no unchecked items gives "".
                StringBuilder sb = new StringBuilder();
                foreach (NGItemCheckable i in this.Items)
                {
                    if (!i.IsChecked)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(Separator);
                        }
                        sb.Append(i.Id);
                    }
                }
                return sb.ToString();
            }
            set
            {
                // Every item whose id appears in the list is unchecked and every other item is
                // checked, so "B|C" over A, B and C checks only A. Ids with no matching item are
                // ignored.
                string[] l = value.Split(Separator);
                foreach (NGItemCheckable o in this.Items)
                {
                    o.IsChecked = !l.Contains(o.Id);
                }
            }
        }

        /// <summary>
        /// Mirrors UnmarkedIds: the getter lists the checked ids, and the setter checks exactly the
        /// items named.
        /// </summary>
        public string MarkedIds
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (NGItemCheckable i in this.Items)
                {
                    if (i.IsChecked)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(Separator);
                        }
                        sb.Append(i.Id);
                    }
                }
                return sb.ToString();
            }
            set
            {
                // For example, "A|C" over A, B and C checks A and C and unchecks B.
                string[] l = value.Split(Separator);
                foreach (NGItemCheckable o in this.Items)
                {
                    o.IsChecked = l.Contains(o.Id);
                }
            }
        }

        /// <summary>
        /// Recomputed on every read by walking Items, and nothing here raises a change notification
        /// when it changes.
        /// </summary>
        public int CheckedItemsCount
        {
            get
            {
                int i = 0;
                foreach (NGItemCheckable o in this.Items)
                {
                    if (o.IsChecked)
                    {
                        i++;
                    }
                }
                return i;
            }
        }
    }
}
