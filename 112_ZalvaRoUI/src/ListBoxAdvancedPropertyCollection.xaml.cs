/*
 * Edits an ordered list of advanced property definitions that is stored as a pipe-separated string
 * of IDs. Changes to Ids or to the category lookup run UpdateItems, which resolves each ID into a
 * definition and builds a fresh observable Items collection. Any change to that collection is
 * joined back into Ids. Add, delete, move and drag-and-drop operations all act on Items, so their
 * results flow back into Ids. Items exists only after both Ids and
 * AdvancedPropertyDefinitionCategories have been set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListBoxAdvancedPropertyCollection : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Pipe-separated definition IDs. Each change rebuilds Items through UpdateItems.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IdsProperty = System.Windows.DependencyProperty.Register("Ids", typeof(System.String), typeof(ListBoxAdvancedPropertyCollection), new System.Windows.UIPropertyMetadata(null, (s, e) => ((ListBoxAdvancedPropertyCollection)s).UpdateItems()));
        public System.String Ids
        {
            get { return (System.String)GetValue(IdsProperty); }
            set { SetValue(IdsProperty, value); }
        }

        void UpdateItems()
        {
            // Nothing is built until both Ids and the categories are set, so the two can be
            // assigned in either order.
            if ((Ids != null) && (AdvancedPropertyDefinitionCategories != null))
            {
                var new_items = new ObservableCollection<NGAdvancedPropertyDefinition>();
                // An empty string gives an empty list, whereas splitting it would yield one empty
                // ID.
                if (Ids != "")
                {
                    // IDs with no matching definition are dropped. For example, "a|x|b" with no
                    // definition for x gives Items [a, b].
                    foreach (var id in Ids.Split(new[] { '|' }))
                    {
                        var definition = AdvancedPropertyDefinitionCategories.GetDefinitionById(id);
                        if (definition != null)
                        {
                            new_items.Add(definition);
                        }
                    }
                }
                if (Items != null)
                {
                    // The handler is moved from the old collection to the new one, so a replaced
                    // collection no longer writes back into Ids.
                    Items.CollectionChanged -= Items_CollectionChanged;
                }
                Items = new_items;
                Items.CollectionChanged += Items_CollectionChanged;
            }
        }

        /// <summary>
        /// Rebuilds Ids from the current order of Items. For example, removing b from [a, b, c]
        /// sets Ids to "a|c". Writing Ids runs UpdateItems, so Items is then replaced by a new
        /// collection built from that string.
        /// </summary>
        void Items_CollectionChanged(System.Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var ids = new List<System.String>();
            foreach (var item in Items)
            {
                ids.Add(item.Id);
            }
            Ids = String.Join("|", ids);
        }

        public static readonly System.Windows.DependencyProperty ItemsProperty = System.Windows.DependencyProperty.Register("Items", typeof(ObservableCollection<NGAdvancedPropertyDefinition>), typeof(ListBoxAdvancedPropertyCollection),
            new System.Windows.UIPropertyMetadata(null));
        public ObservableCollection<NGAdvancedPropertyDefinition> Items
        {
            get { return (ObservableCollection<NGAdvancedPropertyDefinition>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Changing the categories also reruns UpdateItems, which re-resolves the current IDs
        /// against the new lookup.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AdvancedPropertyDefinitionCategoriesProperty = System.Windows.DependencyProperty.Register("AdvancedPropertyDefinitionCategories", typeof(NGAdvancedPropertyDefinitionCategories), typeof(ListBoxAdvancedPropertyCollection), new UIPropertyMetadata(null, (s, e) => ((ListBoxAdvancedPropertyCollection)s).UpdateItems()));
        public NGAdvancedPropertyDefinitionCategories AdvancedPropertyDefinitionCategories
        {
            get { return (NGAdvancedPropertyDefinitionCategories)GetValue(AdvancedPropertyDefinitionCategoriesProperty); }
            set { SetValue(AdvancedPropertyDefinitionCategoriesProperty, value); }
        }

        /// <summary>
        /// Passed to the selection window when adding a definition.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AllowedTypesProperty = System.Windows.DependencyProperty.Register("AllowedTypes", typeof(System.String), typeof(ListBoxAdvancedPropertyCollection), new UIPropertyMetadata(""));
        public System.String AllowedTypes
        {
            get { return (System.String)GetValue(AllowedTypesProperty); }
            set { SetValue(AllowedTypesProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty TextEmptyProperty = System.Windows.DependencyProperty.Register("TextEmpty", typeof(System.String), typeof(ListBoxAdvancedPropertyCollection), new UIPropertyMetadata(""));
        public System.String TextEmpty
        {
            get { return (System.String)GetValue(TextEmptyProperty); }
            set { SetValue(TextEmptyProperty, value); }
        }

        public ListBoxAdvancedPropertyCollection()
        {
            InitializeComponent();
        }

        void CommandBindingAdd_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        void CommandBindingDelete_CanExecute(System.Object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Delete is enabled only while at least one row is selected.
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        void CommandBindingDelete_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        void DeleteItems()
        {
            // Selected items are copied first because each removal from Items changes
            // SelectedItems, which cannot be enumerated while it changes.
            var items = new List<NGAdvancedPropertyDefinition>();
            foreach (NGAdvancedPropertyDefinition item in innerListBox.SelectedItems)
            {
                items.Add(item);
            }
            foreach (var item in items)
            {
                Items.Remove(item);
            }
        }

        void CommandBindingMoveDown_CanExecute(System.Object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it from routing further, so this result alone
            // decides whether the command is enabled.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        void CommandBindingMoveToBottom_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGAdvancedPropertyDefinition>(innerListBox);
        }

        void CommandBindingMoveUp_CanExecute(System.Object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        void CommandBindingMoveToTop_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGAdvancedPropertyDefinition>(innerListBox);
        }

        void CommandBindingMoveDown_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGAdvancedPropertyDefinition>(innerListBox);
        }

        void CommandBindingMoveUp_Executed(System.Object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGAdvancedPropertyDefinition>(innerListBox);
        }

        void AddItem()
        {
            // A null ID leaves the list unchanged. Otherwise the definition is looked up,
            // appended, selected and scrolled into view.
            var id = WindowSelectAdvancedPropertyDefinition.Show(AdvancedPropertyDefinitionCategories, AllowedTypes, "", Items);
            if (id != null)
            {
                var definition = AdvancedPropertyDefinitionCategories.GetDefinitionById(id);
                if (definition != null)
                {
                    Items.Add(definition);
                    innerListBox.SelectedItem = definition;
                    innerListBox.ScrollIntoView(definition);
                }
            }
        }

        void InnerListBox_DragOver(System.Object sender, System.Windows.DragEventArgs e)
        {
            // Defaults to no drop. Move is allowed only for data dragged from this same list box,
            // and only over a row that is not itself selected.
            e.Handled = true;
            e.Effects = System.Windows.DragDropEffects.None;
            var manual_sort_data = e.Data.GetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinition>)) as DragDataSortManual<NGAdvancedPropertyDefinition>;
            if ((manual_sort_data != null) && (manual_sort_data.InvokingControl == (ListBox)sender))
            {
                var item = NGUI.GetParent<System.Windows.Controls.ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    if (item.IsSelected == false)
                    {
                        var drop_index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        // The last argument is true when the target row lies below the drag start.
                        // For example, dragging from row 1 over row 3 passes true, and over row 0
                        // passes false.
                        NGUI.DrawDropMarker(innerListBox, item, (drop_index > manual_sort_data.DragIndex));
                        e.Effects = System.Windows.DragDropEffects.Move;
                    }
                    else
                    {
                        // Hovering a selected row clears the marker and leaves the effect at None.
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        void InnerListBox_Drop(System.Object sender, System.Windows.DragEventArgs e)
        {
            var manual_sort_data = e.Data.GetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinition>)) as DragDataSortManual<NGAdvancedPropertyDefinition>;
            if ((manual_sort_data != null) && (manual_sort_data.InvokingControl == (ListBox)sender))
            {
                var item = NGUI.GetParent<System.Windows.Controls.ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    var drop_index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                    // Passes Items, the dragged rows and the drop row to NGUI.ApplyManualSort,
                    // using the same below-or-above flag as the marker.
                    NGUI.ApplyManualSort(Items, manual_sort_data.DraggedItems, drop_index, (drop_index > manual_sort_data.DragIndex));
                }
            }
        }

        void innerListBox_Drag(System.Object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Starts a drag only when rows are selected. The payload records this list box, the
            // selected items and the index where the drag began.
            var items = NGUI.GetSelectedItems<NGAdvancedPropertyDefinition>(innerListBox);
            if (items.Count > 0)
            {
                var dragdata = new DataObject();
                dragdata.SetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinition>), new DragDataSortManual<NGAdvancedPropertyDefinition>(innerListBox, items, innerListBox.DragIndex));
                // DoDragDrop blocks until the drag ends; after that the marker is cleared and the
                // list box's Dragging flag is reset.
                DragDrop.DoDragDrop(this, dragdata, System.Windows.DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }
}
