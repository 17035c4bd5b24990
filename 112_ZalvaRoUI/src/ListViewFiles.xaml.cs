/*
 * A file list with click-to-sort columns. A header click chooses the direction, and Sort applies a
 * single SortDescription to the default view of ItemsSource. The clicked column then shows an up
 * or down arrow template, and the previously sorted column loses its arrow. The two fields carry
 * the last header and direction from one click to the next.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListViewFiles.xaml
    /// </summary>
    public partial class ListViewFiles : ListViewDraggable
    {
        private ListSortDirection lastDirection = ListSortDirection.Ascending;
        private GridViewColumnHeader lastHeaderClicked = null;

        public ListViewFiles()
            : base()
        {
            InitializeComponent();
        }

        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            // The padding header fills the space past the last column and has no column to sort.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;
                // A new header starts ascending, and clicking the same header again flips the
                // direction. For example, clicking the size column three times sorts ascending,
                // descending, then ascending.
                if (headerClicked != lastHeaderClicked)
                {
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    if (lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
                int index = ((GridView)View).Columns.IndexOf(headerClicked.Column);
                Sort(index, direction);

                if (direction == ListSortDirection.Ascending)
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }

                // Remove arrow from previously sorted header
                if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
                {
                    // Clearing the old template removes its arrow, while the header just clicked
                    // keeps the arrow it was given above.
                    lastHeaderClicked.Column.HeaderTemplate = null;
                }

                lastDirection = direction;
                lastHeaderClicked = headerClicked;
            }
        }

        private void Sort(int index, ListSortDirection direction)
        {
            // Column index maps to a property path: 0 DisplayName, 1 FileSize, 2 File.LoadState, 3
            // File.Progress. An index of 4 or more returns without changing the sort, though the
            // caller still updates the header arrow.
            string[] sortFieldName = new string[] { "DisplayName", "FileSize", "File.LoadState", "File.Progress" };

            ICollectionView dataView = CollectionViewSource.GetDefaultView(ItemsSource);

            if (index > sortFieldName.Length - 1)
            {
                return;
            }

            // Clearing first leaves exactly one sort key, so an earlier column's order does not
            // act as a tiebreaker.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortFieldName[index], direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }
    }
}
