/*
 * Provides a user control that edits an ordered list of consent items and offers a catalogue of
 * cookie definitions to add from. Setting Session rebuilds the Cookies catalogue from resource
 * strings and from the cookie tables of loaded plugins. The add command takes an Item parameter or
 * a blank item, rejects an Id already in Items, and opens WindowEditItem; only a confirmed dialog
 * appends the item. Edit, delete, move and drag-and-drop handlers all act on the inner list box's
 * selection. Drag reordering accepts only data that was started from that same list box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphConsentNS
{
    // contains custom routed commands
    public static class ListBoxItemsCommands
    {
        /// <summary>
        /// The owner type is this static class, so every ListBoxItems control that binds these
        /// commands shares the same command instances.
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand Language = new RoutedUICommand("Language", "Language", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand EditExceptions = new RoutedUICommand("EditExceptions", "EditExceptions", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxItemsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxItemsCommands));
    }

    /// <summary>
    /// Interaction logic for ListBoxItems.xaml
    /// </summary>
    public partial class ListBoxItems : UserControl
    {
        // Customizable properties
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxItems), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
                (s as ListBoxItems).UpdateCookies();                
            }
            ));

        /// <summary>
        /// The registered default is null; the constructor gives each instance its own empty
        /// collection, so UpdateCookies can call Clear without a null check.
        /// </summary>
        public static readonly DependencyProperty CookiesProperty = DependencyProperty.Register("Cookies", typeof(ObservableCollection<Item>), typeof(ListBoxItems), new UIPropertyMetadata(null));

        // data fields

        private const string DataFormatParagraphConsentItem = "w2dng.paragraphfoodmenu.item";        

        // constructor
        public ListBoxItems()
            : base()
        {
            // Both collections are created before InitializeComponent, so neither is null while
            // the markup loads.
            Items = new Items();
            Cookies = new ObservableCollection<Item>();
            
            InitializeComponent();
        }

        // fields
        public Items Items { get; private set; }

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

        /// <summary>
        /// Rebuilds Cookies in a fixed order: the essential entry first, then Google Analytics and
        /// the plugin cookies sorted by Caption, then the user-defined entry last. Resource
        /// summaries are wrapped in a p element, which escapes markup characters: "a &lt; b"
        /// becomes "&lt;p&gt;a &amp;lt; b&lt;/p&gt;". If Session is null, only the three
        /// resource-based entries appear. Example: plugins offering Video and Maps give Essential,
        /// then Google Analytics, Maps and Video by caption, then User.
        /// </summary>
        void UpdateCookies()
        {            
            // Clearing and refilling keeps the same collection instance, so anything bound to
            // Cookies sees item changes rather than a new collection.
            this.Cookies.Clear();

            // Add essential cookie first
            Cookies.Add(new Item()
            {
                Caption = (string)Resources["essentialCaption"],
                Essential = true,
                Id = "",
                Summary = new XElement("p",(string)Resources["essentialSummary"]).ToString(SaveOptions.DisableFormatting)
            });

            // Then add remaining cookies - without duplicates plus one + user-defined cookie
            List<Item> itemsTempCookies = new List<Item>();

            // Google Analytics first

            itemsTempCookies.Add(new Item()
                {
                    Caption = (string)Resources["googleAnalyticsCaption"],
                    Essential = false,
                    Id = "googleanalytics",
                    Summary = new XElement("p", (string)Resources["googleAnalyticsSummary"]).ToString(SaveOptions.DisableFormatting)
                });

            // Google Analytics is already in the temporary list, so a plugin cookie with Id
            // "googleanalytics" is skipped. When two plugins share an Id, the first one enumerated
            // wins.
            if (Session != null)
            {
                foreach(IPluginParagraphFactory plugin in Session.ParagraphController.LoadedPlugins.Values)
                {                 
                    // Plugins without a cookie table contribute nothing.
                    if (plugin.Cookies != null)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<string, NGCookie> cookie in plugin.Cookies)
                        {
                            // String == is ordinal, so ids that differ only in letter case are
                            // both kept.
                            if (itemsTempCookies.FirstOrDefault(i => i.Id == cookie.Key) == null)
                            {
                                // Plugin captions and summaries are copied as given, without the
                                // paragraph wrapping used for the resource entries.
                                itemsTempCookies.Add(new Item()
                                    {
                                      Caption = cookie.Value.Caption,
                                      Essential = false,
                                      Id = cookie.Key,
                                      Summary = cookie.Value.Summary
                                    });
                            }

                        }
                    }
                }
            }

            // string.CompareTo uses the current culture, so the order can change with the UI
            // language.
            itemsTempCookies.Sort((a, b) => { return a.Caption.CompareTo(b.Caption); });

            foreach (Item item in itemsTempCookies)
            {
                Cookies.Add(item);
            }
         

            // Add user-defined cookie last
            Cookies.Add(new Item()
            {
                Caption = (string)Resources["user"],
                Essential = false,
                Id = "user",
                Summary = ""
            });

        }

        // common command bindings
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        public ObservableCollection<Item> Cookies
        {
            get
            {
                return (ObservableCollection<Item>)GetValue(CookiesProperty);
            }
            set
            {
                SetValue(CookiesProperty, value);
            }
        }

        // commands get converted to visual elements in xaml

        // exeutes plugin-specific commands        
        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closes the add popup before the modal edit dialog opens over it.
            this.buttonAdd.IsOpen = false;
            // A parameter that is not an Item arrives as null, which AddItem treats like the
            // user-defined entry.
            AddItem(e.Parameter as Item);
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        // is delete command allowed?
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Any selection enables delete, and every selected item is removed together.
            e.CanExecute = (this.innerListBox.SelectedItems.Count > 0);
        }

        // executes a command        
        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        // removes selected items from list
        void DeleteItems()
        {
            // The selection is copied first, so removing items does not enumerate SelectedItems
            // while the list box may be changing it.
            List<Item> itemsToDelete = new List<Item>();

            foreach (Item item in this.innerListBox.SelectedItems)
            {
                itemsToDelete.Add(item);
            }

            foreach (Item item in itemsToDelete)
            {
                Items.Remove(item);
            }

        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With several items selected, only the one reported as SelectedItem is edited.
            e.CanExecute = (this.innerListBox.SelectedItem != null);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled keeps it from bubbling to outer bindings, so this result
            // alone sets the command state.
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveDown();
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveToBottom<Item>();
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled for the same reason as the move-down query.
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveUp();
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveToTop<Item>();
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveDown<Item>();
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveUp<Item>();
        }

        /// <summary>
        /// Creates a new item and appends it to Items only after the edit dialog confirms it.
        /// </summary>
        private void AddItem(Item cookieItem)
        {
            Item item = new Item();

            // The "user" entry and a missing parameter both start from an empty item, whose Id the
            // user types in the dialog.
            if ((cookieItem != null) && (cookieItem.Id != "user"))
            {
                item.Caption = cookieItem.Caption;
                item.Summary = cookieItem.Summary;
                item.Id = cookieItem.Id;
                item.Essential = cookieItem.Essential;

                // Items are matched by Id, so each catalogue cookie can be added once. Adding
                // "googleanalytics" a second time shows this warning and opens no dialog.
                if (Items.FirstOrDefault(i => i.Id == item.Id) != null)
                {
                    MessageBox.Show(
                        String.Format((string)Resources["duplicateIdMessage"], item.Caption),
                        (string)Resources["duplicateIdTitle"],
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            // On cancel nothing is added, and the new item is discarded.
            if (WindowEditItem.Show(item, Items, Session, this))
            {
                Items.Add(item);
                // Selects and scrolls to the appended item so the user sees where it landed.
                innerListBox.SelectedItem = item;
                innerListBox.ScrollIntoView(item);                               
            }            
        }

        /// <summary>
        /// Edits in place: the dialog writes to the selected item only on OK, so its result is not
        /// needed here.
        /// </summary>
        private void EditItem()
        {
            Item item = this.innerListBox.SelectedItem as Item;

            if (item != null)
            {
                WindowEditItem.Show(item, Items, Session, this);
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
           // item container?
           ListBoxItem container = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
           // Only double-clicks inside an item container open the editor; clicks on empty space do
           // nothing.
           if (container != null)
           {
               EditItem();
           }
        }

        // visualized move event FROM within the ListBox TO within the ListBox
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            // Effects start at None, so any drag that fails a check below shows the no-drop
            // cursor.
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            // check if data is compatible            

            DragDataSortManual<Item> data = e.Data.GetData(typeof(DragDataSortManual<Item>)) as DragDataSortManual<Item>;

            // The drag data must name this same list box as its invoking control, so drags from
            // other lists are refused.
            if ((data != null) && (data.InvokingControl == (sender as ListBox)))
            {
                // item container?
                ListBoxItem container = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
                if (container != null)
                {
                    // don't display unless selected
                    if (!container.IsSelected)
                    {
                        // The marker side follows the drag direction. Dragging from index 2 over
                        // index 5 marks after the target; over index 1 it marks before it.
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(container);
                        innerListBox.DrawDropMarker(container, (index > data.DragIndex));
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        // Hovering a selected item clears the marker and leaves Effects at None,
                        // so the selection cannot be dropped onto itself.
                        innerListBox.DrawDropMarker(null, false);
                    }
                }
            }                        
        }

        // move event inside ListBox
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<Item> data = e.Data.GetData(typeof(DragDataSortManual<Item>)) as DragDataSortManual<Item>;

            if ((data != null) && (data.InvokingControl == (sender as ListBox)))
            {
                // item container?
                ListBoxItem container = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
                int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(container);
                if (container != null)
                {
                    // Uses the same after-target flag as the marker, so the items land where the
                    // marker showed.
                    NGUI.ApplyManualSort<Item>(Items, data.DraggedItems, index, (index > data.DragIndex));
                }
            }
        }

        // starts manual sorting
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // nothing selected?        
            List<Item> itemsSelected = innerListBox.GetSelectedItems<Item>();

            // Starting a drag with nothing selected does nothing.
            if (itemsSelected.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataSortManual<Item>), new DragDataSortManual<Item>(innerListBox, itemsSelected, innerListBox.DragIndex));
                // DoDragDrop blocks until the drop ends or is cancelled, so the cleanup below runs
                // in either case.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);

                // Clears the drop marker and the list box's dragging state after every drag.
                innerListBox.DrawDropMarker(null, false);
                innerListBox.Dragging = false;
            }
        }

        private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WindowSettings.Show(Session, this);
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The button only opens the popup; the add command closes it again.
            this.buttonAdd.IsOpen = true;
        }

        private void CommandBindingLanguage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The relative path selects this plugin's language file for the resource editor.
            WindowEditLanguageResourceDictionaries.Show(Session, @"classes/plugins/ngpluginparagraph/ngpluginparagraphconsent/language/langconsent.xml", this);
        }

        private void CommandBindingEditExceptions_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WindowExceptions.Show(Session, this);
        }
    }
}
