/*
 * Keeps an ordered ObservableCollection of ListItemButton entries and lets the user add, edit,
 * delete, reorder, cut, copy and paste them. Routed command handlers decide availability from the
 * selection in listBoxButtons and pass the work to private helpers, which change ListItems
 * directly. Adding and editing go through the modal WindowEditButton dialog. Reordering uses the
 * NGUI move helpers, or drag and drop within the same list box, where the drag payload carries the
 * originating list box, the selected items and the index where dragging started. Clipboard
 * transfer uses a private data format holding a string built by
 * NGPluginParagraphButtons.ItemsToString and read back with StringToItems.
 */
using ZalvaRo.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace NGPluginParagraphButtonsNS {
    /// <summary>
    /// Eine einfache ListBox mit ListItemButton-Einträgen. Die Items werden via Drag-Drop auch untereinander sortiert.
    /// </summary>
    public partial class ListBoxButtonsEditable : UserControl {

        /// <summary>
        /// Name of the custom clipboard format: copy writes the serialized items under this key and
        /// paste reads them from it, so paste stays disabled unless the clipboard holds data in
        /// this format.
        /// </summary>
        private const string DataFormatParagraphButtonsItem = "w2dng.paragraphbuttons.item";


        /// <summary>
        /// Registered with a null default so that instances never share one collection; the
        /// constructor gives each control its own.
        /// </summary>
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems",
                typeof(ObservableCollection<ListItemButton>), typeof(ListBoxButtonsEditable),
                new UIPropertyMetadata(null));

        public ObservableCollection<ListItemButton> ListItems {
            get {
                return (ObservableCollection<ListItemButton>)this.GetValue(ListBoxButtonsEditable.ListItemsProperty);
            }
            set {
                this.SetValue(ListBoxButtonsEditable.ListItemsProperty, value);
            }
        }




        /// <summary>
        /// The list itself does not use Session; AddNew and EditItem only pass it on to
        /// WindowEditButton.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register( "Session",
                typeof(ZalvaRo.NGSession), typeof(ListBoxButtonsEditable),
                new UIPropertyMetadata(null) );

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session {
            get {
                return (ZalvaRo.NGSession)this.GetValue( ListBoxButtonsEditable.SessionProperty );
            }
            set {
                this.SetValue( ListBoxButtonsEditable.SessionProperty, value );
            }
        }






        //die Element-Ausrichtung

        public static readonly DependencyProperty JustifyItemsProperty = DependencyProperty.Register( "JustifyItems",
                typeof( NGPluginParagraphButtons.Justification ), typeof( ListBoxButtonsEditable ),
                new UIPropertyMetadata( NGPluginParagraphButtons.Justification.Right ) );

        /// <summary>
        /// Defaults to Right through the registered metadata; the constructor fills the
        /// justification combo box with the four possible values.
        /// </summary>
        public NGPluginParagraphButtons.Justification JustifyItems {
            get {
                return (NGPluginParagraphButtons.Justification)this.GetValue( ListBoxButtonsEditable.JustifyItemsProperty );
            }
            set {
                this.SetValue( ListBoxButtonsEditable.JustifyItemsProperty, value );
            }
        }




        /// <summary>
        /// ListItems is assigned before InitializeComponent so the collection exists when the XAML
        /// loads. The combo box is filled afterwards because both it and the localized texts under
        /// the keys left, center, right and justify come from the loaded XAML and its resources.
        /// </summary>
        public ListBoxButtonsEditable() {
            this.ListItems = new ObservableCollection<ListItemButton>();
            this.InitializeComponent();

            //ComboBox items source
            this.comboBoxJustify.ItemsSource = new List<KeyValuePair<NGPluginParagraphButtons.Justification, string>> {
                                                                                                 new KeyValuePair<NGPluginParagraphButtons.Justification, string>(NGPluginParagraphButtons.Justification.Left, (string)this.Resources["left"]),
                                                                                                 new KeyValuePair<NGPluginParagraphButtons.Justification, string>(NGPluginParagraphButtons.Justification.Center, (string)this.Resources["center"]),
                                                                                                 new KeyValuePair<NGPluginParagraphButtons.Justification, string>(NGPluginParagraphButtons.Justification.Right, (string)this.Resources["right"]),
                                                                                                 new KeyValuePair<NGPluginParagraphButtons.Justification, string>(NGPluginParagraphButtons.Justification.Justify, (string)this.Resources["justify"])
                                                                                             };
        }


        //Command-Handler --------------------------------------------------------------------------------

        private void CommandBindingAddNew_Executed( object sender, ExecutedRoutedEventArgs e ) {
            this.AddNew();
        }


        /// <summary>
        /// Setting Handled stops the query from routing further; Edit works on the single
        /// SelectedItem, so it is enabled whenever anything is selected.
        /// </summary>
        private void CommandBindingEdit_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            e.Handled = true;
            e.CanExecute = this.listBoxButtons.SelectedItem != null;
        }


        private void CommandBindingEdit_Executed( object sender, ExecutedRoutedEventArgs e ) {
            this.EditItem();
        }


        /// <summary>
        /// Enabled as soon as at least one item is selected, because delete handles multiple
        /// selections.
        /// </summary>
        private void CommandBindingDelete_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            e.CanExecute = false;
            if ( this.listBoxButtons.SelectedItems != null && this.listBoxButtons.SelectedItems.Count > 0 ) {
                e.CanExecute = true;
            }
            e.Handled = true;
        }


        private void CommandBindingDelete_Executed( object sender, ExecutedRoutedEventArgs e ) {
            this.DeleteItems();
        }


        /// <summary>
        /// NGUI decides from the list box's current selection and its position whether a move is
        /// possible.
        /// </summary>
        private void CommandBindingMoveUp_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            e.Handled = true;
            e.CanExecute = ZalvaRo.UI.NGUI.CanMoveUp( this.listBoxButtons );
        }


        private void CommandBindingMoveDown_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            e.Handled = true;
            e.CanExecute = ZalvaRo.UI.NGUI.CanMoveDown( this.listBoxButtons );
        }


        private void CommandBindingMoveUp_Executed( object sender, ExecutedRoutedEventArgs e ) {
            ZalvaRo.UI.NGUI.MoveUp<ListItemButton>( this.listBoxButtons );
        }


        private void CommandBindingMoveDown_Executed( object sender, ExecutedRoutedEventArgs e ) {
            ZalvaRo.UI.NGUI.MoveDown<ListItemButton>( this.listBoxButtons );
        }


        private void CommandBindingMoveToTop_Executed( object sender, ExecutedRoutedEventArgs e ) {
            ZalvaRo.UI.NGUI.MoveToTop<ListItemButton>( this.listBoxButtons );
        }


        private void CommandBindingMoveToBottom_Executed( object sender, ExecutedRoutedEventArgs e ) {
            ZalvaRo.UI.NGUI.MoveToBottom<ListItemButton>( this.listBoxButtons );
        }


        private void CommandBindingCopy_Executed( object sender, ExecutedRoutedEventArgs e ) {
            this.CopyToClipboard( false );
        }


        private void listBoxButtons_MouseDoubleClick( object sender, MouseButtonEventArgs e ) {
            // OriginalSource is the element that was actually hit; walking up to an enclosing
            // ListBoxItem tells a click on an entry from a click elsewhere in the list box, where
            // nothing is edited.
            if ( ZalvaRo.UI.NGUI.GetParent<ListBoxItem>( e.OriginalSource as DependencyObject ) == null ) {
                return; //nicht auf einem Item doppelgeklickt
            }

            this.EditItem();
        }



        //Drag-Drop -------------------------------------------------

        private void listBoxButtons_DragOver( object sender, DragEventArgs e ) {
            e.Handled = true;
            // Starts at None, so any drag that is not a reorder within this same list box shows
            // the no-drop cursor.
            e.Effects = DragDropEffects.None;

            DragDataListItemButton ddli = e.Data.GetData( typeof(DragDataListItemButton) ) as DragDataListItemButton;
            // Only payloads started from this same list box are accepted, so items cannot be moved
            // between different instances.
            if ( ddli != null && ddli.InvokingControl == (ListBox)sender ) {
                ListBoxItem lbi = ZalvaRo.UI.NGUI.GetParent<ListBoxItem>( e.OriginalSource as DependencyObject );

                if ( lbi != null ) {
                    if ( !lbi.IsSelected ) {
                        int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer( lbi );
                        // The boolean tells NGUI whether the target lies below the drag start: a
                        // drag from index 1 over index 4 passes true, and over index 0 passes
                        // false.
                        ZalvaRo.UI.NGUI.DrawDropMarker( this.listBoxButtons, lbi, targetIndex > ddli.DragIndex );
                        e.Effects = DragDropEffects.Move;
                    } else {
                        // Hovering over a selected item, which is part of what is being dragged,
                        // clears the marker and leaves the effect at None.
                        ZalvaRo.UI.NGUI.DrawDropMarker( this.listBoxButtons, null, false );
                    }
                }
            }
        }


        private void listBoxButtons_Drop( object sender, DragEventArgs e ) {
            DragDataListItemButton ddli = e.Data.GetData( typeof(DragDataListItemButton) ) as DragDataListItemButton;

            if ( ddli != null && ddli.InvokingControl == (ListBox)sender ) {
                ListBoxItem lbi = ZalvaRo.UI.NGUI.GetParent<ListBoxItem>( e.OriginalSource as DependencyObject );

                if ( lbi != null ) {
                    int lbiIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer( lbi );
                    // This uses >= where DragOver uses >, so a drop at the start index itself
                    // passes true: with a drag started at 2, a drop on 2 passes true and a drop on
                    // 1 passes false.
                    ZalvaRo.UI.NGUI.ApplyManualSort( this.ListItems, ddli.DraggedItems, lbiIndex, lbiIndex >= ddli.DragIndex );
                    // Forces command availability to be checked again, because the move up and
                    // move down states depend on the new order.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }


        private void listBoxButtons_Drag( object sender, MouseEventArgs e ) {
            List<ListItemButton> myItems = ZalvaRo.UI.NGUI.GetSelectedItems<ListItemButton>( this.listBoxButtons );
            // Dragging only starts when something is selected; DragOver and Drop compare against
            // the DragIndex recorded in the payload.
            if ( myItems.Count > 0 ) {
                DataObject dataObject = new DataObject();
                dataObject.SetData( typeof(DragDataListItemButton), new DragDataListItemButton( this.listBoxButtons, myItems, this.listBoxButtons.DragIndex ) );

                // DoDragDrop blocks until the drop completes or is cancelled, so the marker
                // cleanup and the reset of Dragging below run after either outcome.
                DragDrop.DoDragDrop( this, dataObject, DragDropEffects.Move );

                ZalvaRo.UI.NGUI.DrawDropMarker( this.listBoxButtons, null, false );
                this.listBoxButtons.Dragging = false;
            }
        }



        private void CommandBindingPaste_Executed( object sender, ExecutedRoutedEventArgs e ) {
            IDataObject iData = Clipboard.GetDataObject();
            DataObject dObject = iData as DataObject;

            // Only data under the custom format is used; any other clipboard content is ignored.
            if ( dObject != null && dObject.GetDataPresent( DataFormatParagraphButtonsItem ) ) {
                string sData = dObject.GetData( DataFormatParagraphButtonsItem ) as string;
                if ( sData != null ) {
                    var items = NGPluginParagraphButtons.StringToItems( sData );
                    this.InsertItems( items );
                }
            }
        }


        private void CommandBindingCut_Executed( object sender, ExecutedRoutedEventArgs e ) {
            this.CopyToClipboard( true );
        }


        /// <summary>
        /// Shared by Copy and Cut, since both need at least one selected item.
        /// </summary>
        private void CommandBindingCopyCut_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            e.CanExecute = this.listBoxButtons.SelectedItems.Count > 0;
            e.Handled = true;
        }


        private void CommandBindingPaste_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            IDataObject iData = Clipboard.GetDataObject();
            DataObject dObject = iData as DataObject;

            // Paste is enabled only while the clipboard holds the custom format; in every other
            // case the event is left unhandled.
            if ( dObject != null && dObject.GetDataPresent( DataFormatParagraphButtonsItem ) ) {
                e.CanExecute = true;
                e.Handled = true;
            }
        }


        //Helfer ------------------------------------------------------------

        /// <summary>
        /// löscht die in <see cref="listBoxButtons"/> markierten Items nach einer Bestätigung durch
        /// den Nutzer; fordert via Dialog vom Nutzer zur Bestätigung des Löschvorgangs auf
        /// verändert hierbei auch <see cref="ListItems"/>
        /// </summary>
        private void DeleteItems() {
            string message = "";
            // A single selected item gets the single message; otherwise the count is the format
            // argument, so three selected items produce the multi message formatted with 3.
            if ( this.listBoxButtons.SelectedItems.Count == 1 ) {
                message = (string)this.FindResource("confirmDeleteSingle");
            } else {
                message = string.Format((string)this.FindResource("confirmDeleteMulti"), this.listBoxButtons.SelectedItems.Count);
            }

            if ( MessageBox.Show( message, (string)this.FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question ) == MessageBoxResult.OK ) {
                // The selection is copied to an array first, because removing items from ListItems
                // also removes them from SelectedItems, which would change the collection being
                // iterated.
                ListItemButton[] selectedItems = new ListItemButton[this.listBoxButtons.SelectedItems.Count];
                this.listBoxButtons.SelectedItems.CopyTo( selectedItems, 0 );
                foreach ( var lli in selectedItems ) {
                    this.ListItems.Remove( lli );
                }
            }
        }


        /// <summary>
        /// fügt der <see cref="ListItems"/>-Liste einen neuen <see cref="ListItemButton"/>-Eintrag hinzu
        /// zeigt hierbei die <see cref="WindowEditButton"/> an, um dort die Daten des neuen Items auszufüllen;
        /// wählt den neuen Eintrag direkt aus
        /// verändert hierbei auch <see cref="ListItems"/>
        /// </summary>
        private void AddNew() {
            ListItemButton item = new ListItemButton();

            // The new item is added only when the dialog is confirmed; on cancel it is discarded
            // and ListItems stays unchanged.
            if ( WindowEditButton.Show( this.Session, item, this ) ) {
                this.ListItems.Add( item );
                // Selecting the new entry and scrolling to it makes it visible at the end of the
                // list.
                this.listBoxButtons.SelectedItem = item;
                this.listBoxButtons.ScrollIntoView( item );
            }
        }


        /// <summary>
        /// bearbeitet das derzeit in <see cref="listBoxButtons"/> markierte Listenelement;
        /// zeigt hierbei die <see cref="WindowEditButton"/> an.
        /// </summary>
        private void EditItem() {
            ListItemButton item = this.listBoxButtons.SelectedItem as ListItemButton;
            // The dialog edits the item in place and writes its fields only after a validated OK,
            // so its return value is not needed here.
            if ( item != null ) {
                WindowEditButton.Show( this.Session, item, this );
            }
        }


        private void InsertItems( IEnumerable<ListItemButton> Buttons ) {
            int p = 0;
            // Insertion starts just below the selected item, or at the end when nothing is
            // selected; with SelectedIndex 2 and two pasted items, they land at indexes 3 and 4.
            if ( this.listBoxButtons.SelectedIndex != -1 ) {
                p = this.listBoxButtons.SelectedIndex + 1;
            } else {
                p = this.ListItems.Count;
            }
            // Cleared before inserting so that no previously selected entry stays selected next to
            // the pasted ones.
            this.listBoxButtons.UnselectAll();
            foreach ( var item in Buttons ) {
                this.ListItems.Insert( p, item );
                p++;
                // Each inserted item is selected so the pasted block ends up as the new selection;
                // without a generated container the item is added to SelectedItems directly.
                ListBoxItem lbi = (ListBoxItem)this.listBoxButtons.ItemContainerGenerator.ContainerFromItem( item );
                if ( lbi != null ) {
                    lbi.IsSelected = true;
                } else {
                    this.listBoxButtons.SelectedItems.Add( item );
                }
            }
        }


        /// <summary>
        /// kopiert die in <see cref="listBoxButtons"/> markierten Objekte in die Zwischenablage;
        /// wenn <paramref name="cut"/> true ist, werden die ausgewählten Elemente aus der Liste entfernt;
        /// verändert hierbei auch <see cref="ListItems"/>
        /// </summary>
        /// <param name="cut"><see langword="true"/> = die ausgewählten Elemente werden aus der Liste in die Zwischenablage verschoben;
        /// <see langword="false"/> = die ausgewählten Elemente werden nur kopiert</param>
        private void CopyToClipboard( bool cut ) {
            // The selection is read before anything is removed, so a cut still serializes every
            // selected item.
            var selected = ZalvaRo.UI.NGUI.GetSelectedItems<ListItemButton>( this.listBoxButtons );
            Clipboard.Clear();

            DataObject dobj = new DataObject();
            dobj.SetData( DataFormatParagraphButtonsItem, NGPluginParagraphButtons.ItemsToString( selected ) );
            Clipboard.SetDataObject( dobj );

            //Ausschneiden
            if ( cut ) {
                // Cut removes the same items only after the clipboard has been filled; copy leaves
                // ListItems as it is.
                foreach ( ListItemButton item in selected ) {
                    this.ListItems.Remove( item );
                }
            }
        }

    }

}
