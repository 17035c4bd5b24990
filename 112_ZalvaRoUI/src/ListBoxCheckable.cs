/*
 * Keeps each item's check state in one collection owned by the list box, and each container it
 * generates gets that same collection when it is built. A container adds or removes its content
 * when its IsChecked changes. It re-reads its state when the collection changes, when its content
 * changes, or when it loads. This keeps the checkboxes and CheckedItems in step in both
 * directions. Items are matched by their content object through Contains, so items whose contents
 * are equal share one check state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace ZalvaRo.UI
{
    public class ListBoxCheckable : ListBox
    {
        /// <summary>
        /// Shared by every container this list box creates. Adding or removing objects here from
        /// outside checks or unchecks the matching items.
        /// </summary>
        private ObservableCollection<object> checkedItems = new ObservableCollection<object>();
        public ObservableCollection<object> CheckedItems
        {
            get { return checkedItems; }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each container gets a reference to the same instance, which is what links the item
            // checkboxes to CheckedItems.
            return new ListBoxItemCheckable(checkedItems);
        }
    }

    public class ListBoxItemCheckable : ListBoxItem
    {
        /// <summary>
        /// The callback only runs when the value really changes, so UpdateIsChecked setting the
        /// value it already has causes no extra work.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool), typeof(ListBoxItemCheckable), new UIPropertyMetadata(false,
                (s, e) => ((ListBoxItemCheckable)s).HandleChange()));
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private ObservableCollection<object> selectedObjects;
        /// <summary>
        /// Copies IsChecked into the shared collection, and the Contains checks keep duplicates
        /// out. A change here raises CollectionChanged, so every subscribed container, this one
        /// included, re-reads its own state.
        /// </summary>
        private void HandleChange()
        {
            if (IsChecked)
            {
                if (!selectedObjects.Contains(Content))
                    selectedObjects.Add(Content);
            }
            else if (selectedObjects.Contains(Content))
                selectedObjects.Remove(Content);
        }

        public ListBoxItemCheckable(ObservableCollection<object> selectedObjects)
        {
            this.selectedObjects = selectedObjects;
            // Every loaded container subscribes to the shared collection, so any change re-evaluates all
            // of them.
            Loaded += (s, e) =>
            {
                // Removing the handler before adding it keeps a container that is loaded more than
                // once from holding two subscriptions.
                this.selectedObjects.CollectionChanged -= selectedObjects_CollectionChanged;
                this.selectedObjects.CollectionChanged += selectedObjects_CollectionChanged;
                UpdateIsChecked();
            };
            // Unsubscribing on unload means the shared collection no longer holds a delegate to
            // containers that are not shown.
            Unloaded += (s, e) => this.selectedObjects.CollectionChanged -= selectedObjects_CollectionChanged;
            UpdateIsChecked();
        }

        void selectedObjects_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateIsChecked();
        }

        private void UpdateIsChecked()
        {
            IsChecked = selectedObjects.Contains(Content);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // When a container's content changes, it takes the check state of its new content
            // here.
            UpdateIsChecked();
        }
    }
}
