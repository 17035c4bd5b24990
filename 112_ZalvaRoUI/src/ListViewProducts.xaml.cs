/*
 * Sorts a product list view when a column header is clicked. ColumnHeader_Click picks the
 * direction by comparing the header with the one clicked before, which is kept in two fields. It
 * then calls Sort with the column's position, marks the clicked header with an up or down arrow
 * template from the control's resources, and resets the previous header's template.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalvaRo.UI
{
    public partial class ListViewProducts : ListViewDraggable
    {
        private ListSortDirection lastDirection;
        private GridViewColumnHeader lastHeaderClicked;


        public ListViewProducts()
        {
            InitializeComponent();
        }


        
        private void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader clickedHeader = e.OriginalSource as GridViewColumnHeader;

            // Padding headers are the filler area to the right of the last column and have no
            // column to sort.
            if (clickedHeader != null && clickedHeader.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;

                // Clicking the same header again flips the direction, so Price sorts ascending,
                // then descending, then ascending again. A different header always starts
                // ascending.
                if (clickedHeader != lastHeaderClicked)
                    direction = System.ComponentModel.ListSortDirection.Ascending;
                else
                {
                    if (lastDirection == System.ComponentModel.ListSortDirection.Ascending)
                        direction = System.ComponentModel.ListSortDirection.Descending;
                    else
                        direction = System.ComponentModel.ListSortDirection.Ascending;
                }

                Sort(((GridView)this.View).Columns.IndexOf(clickedHeader.Column), direction);

                if (direction == ListSortDirection.Ascending)
                    clickedHeader.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                else
                    clickedHeader.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;

                if (lastHeaderClicked != null && lastHeaderClicked != clickedHeader)
                    lastHeaderClicked.Column.HeaderTemplate = null;

                lastDirection = direction;
                lastHeaderClicked = clickedHeader;
            }
        }


        private void Sort(int index, ListSortDirection direction)
        {
            // Positions follow the GridView column order: 0 sorts by Caption, 1 by Price, 2 by
            // VatRate and 3 by Id. Higher positions leave the view unsorted.
            string[] properties = new string[] { "Caption", "Price", "VatRate", "Id" };

            if (index > properties.Length - 1)
                return;

            var view = CollectionViewSource.GetDefaultView(ItemsSource);

            // Clearing first keeps the sort to a single key instead of stacking it onto keys from
            // earlier clicks.
            view.SortDescriptions.Clear();

            var sd = new SortDescription(properties[index], direction);

            view.SortDescriptions.Add(sd);
            
            view.Refresh();
        }
    }
}
