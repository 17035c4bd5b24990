/*
 * Lays out the eyecatcher's items as an ItemsControl over an observable collection of StageItem
 * objects, and converts them to and from the '~'-separated Data string. Item containers report
 * clicks through a routed event, which the stage re-raises with the clicked item. A left click
 * that reaches the stage itself is re-raised with no item. Selection is kept on each item, and the
 * arrow keys move all selected items together within the stage's bounds. Session must be set
 * before Data, because the items built from Data receive it when they are created.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZalvaRo;

namespace NGPluginEyecatcherPictureTextNS
{
    public class Stage : ItemsControl
    {
        #region Constructors

        static Stage()
        {
            // Makes the stage look up its default style keyed by the Stage type instead of using
            // the ItemsControl style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Stage), new FrameworkPropertyMetadata(typeof(Stage)));
        }

        public Stage()
        {
            // Catches the click event raised inside item containers as it bubbles up.
            this.AddHandler(ThumbMove.ClickEvent, new RoutedEventHandler(HandleItemClick));
            ItemTemplateSelector = new StageTemplateSelector();
            StageItems = new ObservableCollection<StageItem>();
            // StageItems is also the ItemsSource, so adding or clearing items updates the
            // displayed containers.
            ItemsSource = StageItems;
        }

        #endregion

        #region Properties

        public static readonly DependencyProperty StageItemsProperty =
            DependencyProperty.Register("StageItems", typeof(ObservableCollection<StageItem>), typeof(Stage), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public ObservableCollection<StageItem> StageItems
        {
            get
            {
                return (ObservableCollection<StageItem>)this.GetValue(StageItemsProperty);
            }
            set
            {
                this.SetValue(StageItemsProperty, value);
            }
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(Stage), new UIPropertyMetadata(true));

        [Category("Common Properties")]
        public bool IsEditable
        {
            get
            {
                return (bool)this.GetValue(IsEditableProperty);
            }
            set
            {
                this.SetValue(IsEditableProperty, value);
            }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(Stage), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get
            {
                return (NGSession)this.GetValue(SessionProperty);
            }
            set
            {
                this.SetValue(SessionProperty, value);
            }
        }

        public string Data
        {
            get
            {
                // Each item's Data is tilde-escaped before joining with '~', the reverse of the
                // setter's split and unescape.
                StringBuilder dataString = new StringBuilder();
                foreach (StageItem item in this.StageItems)
                {
                    if (dataString.Length > 0)
                    {
                        dataString.Append("~");
                    }
                    dataString.Append(NG.EscapeTilde(item.Data));
                }
                return dataString.ToString();
            }

            set
            {
                StageItems.Clear();
                // An empty string yields one empty piece that matches no kind, which leaves the
                // stage empty. The kind is tested on the raw piece by its leading word, and pieces
                // of any other kind are dropped.
                foreach (string sourceString in value.Split('~'))
                {
                    if (sourceString.StartsWith("head"))
                    {
                        StageItems.Add(new StageItemHeading(NG.UnEscapeTilde(sourceString)));
                    }
                    if (sourceString.StartsWith("text"))
                    {
                        StageItems.Add(new StageItemText(NG.UnEscapeTilde(sourceString), Session));
                    }
                    if (sourceString.StartsWith("search"))
                    {
                        StageItems.Add(new StageItemSearch(NG.UnEscapeTilde(sourceString), Session));
                    }
                    if (sourceString.StartsWith("box"))
                    {
                        StageItems.Add(new StageItemBox(NG.UnEscapeTilde(sourceString), Session));
                    }
                    if (sourceString.StartsWith("picture"))
                    {
                        StageItems.Add(new StageItemPicture(NG.UnEscapeTilde(sourceString), Session));
                    }
                }
            }
        }

        public StageItem SelectedItem
        {
            get
            {
                foreach (StageItem item in ItemsSource)
                {
                    // Only the primary selection counts; null means no item is primary.
                    if (item.IsSelected == StageItem.SelectedModes.SelectedPrimary)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public List<T> SelectedItems<T>() where T: StageItem
        {
            List<T> selecteditems = new List<T>();
            foreach (StageItem item in ItemsSource)
            {
                if (item is T)
                {
                    // Both plain and primary selection count, and only items of type T are
                    // returned, in collection order.
                    if (item.IsSelected == StageItem.SelectedModes.Selected || item.IsSelected == StageItem.SelectedModes.SelectedPrimary)
                    {
                        selecteditems.Add((T)item);
                    }
                }
            }

            return selecteditems;
        }

        #endregion

        #region Helpers

        private void HandleItemClick(object sender, RoutedEventArgs args)
        {
            // Maps the container that raised the click back to its data item for the event.
            StageItemContainer container = args.OriginalSource as StageItemContainer;
            StageItem item = ItemContainerGenerator.ItemFromContainer(container) as StageItem;

            RaiseEvent(new StageItemClickedRoutedEventArgs(item, this));
        }

        bool mouseDown = false;
        
        /// <summary>
        /// Remembers the press, so only a press and release that both reach the stage raise the
        /// no-item click.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            mouseDown = true;
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (mouseDown)
            {
                mouseDown = false;
                RaiseEvent(new StageItemClickedRoutedEventArgs(null, this));
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            StageItemContainer container = new StageItemContainer();
            // Each container's IsEditable is bound to the stage's, so changing IsEditable on the
            // stage reaches every container.
            BindingOperations.SetBinding(container, StageItemContainer.IsEditableProperty, new System.Windows.Data.Binding()
            {
                Path = new PropertyPath("IsEditable"),
                Source = this
            }
            );

            return container;
        }
        #endregion

        #region Keyboard Interface

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Takes focus on any mouse press so that the arrow keys arrive in OnPreviewKeyDown.
            this.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                case Key.Left:
                    Move(-MoveOffet, 0);
                    // Arrow keys are marked handled so they aren't passed on to other handlers,
                    // even when nothing is selected.
                    e.Handled = true;
                    break;
                case Key.Right:
                    Move(MoveOffet, 0);
                    e.Handled = true;
                    break;
                case Key.Up:
                    Move(0, -MoveOffet);
                    e.Handled = true;
                    break;
                case Key.Down:
                    Move(0, MoveOffet);
                    e.Handled = true;
                    break;
            }
        }

        private double MoveOffet
        {
            get
            {
                // Shift alone gives a step of 1; no modifier, or Shift combined with another key,
                // gives 10.
                return (Keyboard.Modifiers == ModifierKeys.Shift) ? 1 : 10;
            }
        }

        private void Move(double offsetX, double offsetY)
        {
            if (SelectedItems<StageItem>().Count > 0)
            {
                foreach (StageItem item in SelectedItems<StageItem>())
                {
                    StageItemContainer container = (StageItemContainer)ItemContainerGenerator.ContainerFromItem(item);
                    // The offsets are clamped against every selected item, so the group moves as
                    // one and no item leaves the stage. For example, an item at Left 4 cuts a
                    // leftward step of -10 to -4 for the whole group.
                    offsetX = Math.Max(-item.Left, offsetX);
                    offsetX = Math.Min(ActualWidth - container.ActualWidth - item.Left, offsetX);
                    offsetY = Math.Max(-item.Top, offsetY);
                    offsetY = Math.Min(ActualHeight - container.ActualHeight - item.Top, offsetY);
                }
                // When both offsets clamp to zero, as when the group already sits in a corner, no
                // item is touched.
                if (offsetX != 0 || offsetY != 0)
                {
                    foreach (StageItem item in SelectedItems<StageItem>())
                    {
                        item.Left += offsetX;
                        item.Top += offsetY;
                    }
                }
            }
        }
        #endregion
    }
}
