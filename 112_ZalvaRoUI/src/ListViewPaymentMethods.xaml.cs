/*
 * A WPF user control for editing the list of payment methods held in Items. Routed command
 * handlers add, edit, delete, duplicate and sort entries, and they reorder the selected rows
 * through NGUI helpers. Drag and drop within the same list also reorders, through
 * NGUI.ApplyManualSort. The selected methods can be saved to an XML file with a "paymentmethods"
 * root, and files of that shape can be loaded back. Each loaded entry is appended with a new local
 * id. Session must be set before adding, because AddItem reads defaults from it; Countries and
 * ShippingMethods are only passed on to the edit dialog.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml.Linq;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for ListViewPaymentMethods.xaml
    /// </summary>
    public partial class ListViewPaymentMethods : UserControl
    {
        #region Properties

        /// <summary>
        /// Null by default. AddItem dereferences it for the VAT default and the plugin defaults, so
        /// it must be set before the Add command runs.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public NGCountries Countries
        {
            get { return (NGCountries)GetValue(CountriesProperty); }
            set { SetValue(CountriesProperty, value); }
        }

        public NGShippingMethods ShippingMethods
        {
            get { return (NGShippingMethods)GetValue(ShippingMethodsProperty); }
            set { SetValue(ShippingMethodsProperty, value); }
        }

        /// <summary>
        /// The private setter fixes this instance at construction, and every add, remove, sort and
        /// reorder below works on it.
        /// </summary>
        public NGPaymentMethods Items { get; private set; }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Registers a Dependency Property which will act as the Backing Store for the Session Property
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewPaymentMethods), new UIPropertyMetadata(null));

        /// <summary>
        /// Registers a Dependency Property which will act as the Backing Store for the Countries Property
        /// </summary>
        public static readonly DependencyProperty CountriesProperty =
            DependencyProperty.Register("Countries", typeof(NGCountries), typeof(ListViewPaymentMethods), new UIPropertyMetadata(null));

        /// <summary>
        /// Registers a Dependency Property which will act as the Backing Store for the ShippingMethods Property
        /// </summary>
        public static readonly DependencyProperty ShippingMethodsProperty =
            DependencyProperty.Register("ShippingMethods", typeof(NGShippingMethods), typeof(ListViewPaymentMethods), new UIPropertyMetadata(null));

        #endregion
        #region Constructors

        public ListViewPaymentMethods()
        {
            this.InitializeComponent();
            this.Items = new NGPaymentMethods();
        }

        #endregion

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }
        
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while at least one row is selected.
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            // Snapshot of the selection, taken first so the removal loop does not enumerate
            // SelectedItems while removing items from the list may change it.
            List<NGPaymentMethod> l = new List<NGPaymentMethod>();
            foreach (NGPaymentMethod o in innerListBox.SelectedItems)
            {
                l.Add(o);
            }

            foreach (NGPaymentMethod o in l)
            {
                this.Items.Remove(o);
            }
        }
        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }
        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit works on the single SelectedItem. With several rows selected, WPF reports the
            // first selected item here.
            e.CanExecute = innerListBox.SelectedItem != null;
        }


        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it routing further. Whether a downward move is
            // possible is decided by NGUI.CanMoveDown from innerListBox.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGPaymentMethod>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGPaymentMethod>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGPaymentMethod>(innerListBox);
        }
        
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGPaymentMethod>(innerListBox);
        }

        private void AddItem()
        {
            // An empty plugin name skips the add entirely.
            string l = WindowSelectPaymentPlugin.Show(null, this.Session, this);
            if (l != "")
            {
                // The new method starts with the shop default VAT rate and with the chosen
                // plugin's default caption and summary. It joins Items, and is selected and
                // scrolled into view, only if the edit dialog returns true. Otherwise it is
                // discarded.
                NGPaymentMethod o = new NGPaymentMethod
                {
                    VatRate = this.Session.SettingsShopController.Settings.DefaultVatRate
                };
                o.PluginName = l;
                o.Caption = this.Session.PaymentController[l].DefaultCaption;
                o.Summary = this.Session.PaymentController[l].DefaultSummary;

                if (WindowEditPaymentMethod.Show(o, this.ShippingMethods, this.Countries, this.Session, this))
                {
                    this.Items.Add(o);
                    innerListBox.SelectedItem = o;
                    innerListBox.ScrollIntoView(o);
                }
            }
        }

        private void EditItem()
        {
            // The dialog receives the existing object itself, and its result is not checked.
            NGPaymentMethod o = innerListBox.SelectedItem as NGPaymentMethod;
            if (o != null)
            {
                WindowEditPaymentMethod.Show(o, this.ShippingMethods, this.Countries, this.Session, this);
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click that lands inside a row opens the editor. Clicks where GetParent
            // finds no ListBoxItem ancestor are ignored.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                EditItem();
            }
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            // The defaults refuse the drop. Move is allowed only when the payload is a
            // DragDataSortManual started by this same list and the pointer is over an unselected
            // row.
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataSortManual<NGPaymentMethod> o = e.Data.GetData(typeof(DragDataSortManual<NGPaymentMethod>)) as DragDataSortManual<NGPaymentMethod>;
            if (o != null && o.InvokingControl == (sender as ListView))
            {
                ListViewItem l = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (l != null)
                {
                    if (!l.IsSelected)
                    {
                        // The marker side flag is i > DragIndex. Dragging from index 2 over row 5
                        // passes true, and over row 0 passes false. Drop uses the same comparison.
                        int i = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(l);
                        NGUI.DrawDropMarker(innerListBox, l, i > o.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        // Over a selected row (part of what is being dragged) the marker is
                        // cleared and the drop stays refused.
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGPaymentMethod> o = e.Data.GetData(typeof(DragDataSortManual<NGPaymentMethod>)) as DragDataSortManual<NGPaymentMethod>;
            if (o != null && o.InvokingControl == (sender as ListView))
            {
                ListBoxItem l = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (l != null)
                {
                    // The target row index and the same direction flag as in DragOver decide where
                    // ApplyManualSort places the dragged items.
                    int i = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(l);
                    NGUI.ApplyManualSort(this.Items, o.DraggedItems, i, i > o.DragIndex);
                }
            }
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Packages the list, the selected items and innerListBox.DragIndex so DragOver and
            // Drop can check the source and work out the direction.
            List<NGPaymentMethod> o = NGUI.GetSelectedItems<NGPaymentMethod>(innerListBox);
            if (o.Count > 0)
            {
                DataObject l = new DataObject();
                l.SetData(typeof(DragDataSortManual<NGPaymentMethod>), new DragDataSortManual<NGPaymentMethod>(innerListBox, o, innerListBox.DragIndex));

                // DoDragDrop blocks until the drag ends, so the marker clear and the Dragging
                // reset below run after either a drop or a cancel.
                DragDrop.DoDragDrop(this, l, DragDropEffects.Move);

                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }

        private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Reorders the whole list, not just the selection, using the collection's own Sort.
            this.Items.Sort();
        }

        private void CommandBindingDuplicate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DuplicateItems();
        }

        private void DuplicateItems()
        {
            // Snapshot of the selection, because the loop below clears SelectedItems and refills
            // it.
            List<NGPaymentMethod> l = new List<NGPaymentMethod>();
            foreach (NGPaymentMethod o in innerListBox.SelectedItems)
            {
                l.Add(o);
            }

            innerListBox.SelectedItems.Clear();
            foreach (NGPaymentMethod o in l)
            {
                // Each copy gets the "copy" resource text appended to its caption and a fresh
                // ObjectUID of "w" plus a short local uid, so it does not share the original's id.
                // Copies are appended at the end and selected. Duplicating "Card" and "Cash"
                // leaves only their two copies selected, at the bottom.
                NGPaymentMethod o2 = o.Clone();
                o2.Caption += " " + (string)this.Resources["copy"];
                o2.ObjectUID = "w" + NG.CreateLocalUIDShort();

                this.Items.Add(o2);
                innerListBox.SelectedItems.Add(o2);
                innerListBox.ScrollIntoView(o2);
            }
        }


        private void CommandBindingDuplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SavePaymentMethods();
        }

        private void CommandBindingSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Enabled only with a selection, because only the selected methods are written.
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenPaymentMethods();
        }

        /// <summary>
        /// Loads a number of payment methods from a file.
        /// </summary>
        private void OpenPaymentMethods()
        {
            OpenFileDialog l = new OpenFileDialog();

            l.DefaultExt = (string)this.FindResource("extensionPaymentMethods");
            l.Filter = (string)this.FindResource("filterPaymentMethods");
            l.InitialDirectory = NGUserPaths.Instance["ngpayment"];
            l.Title = (string)this.FindResource("openPaymentMethods");
            l.CheckFileExists = true;

            // ShowDialog returns a nullable bool, so comparing with true treats both null and
            // false as a cancel.
            if (l.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                // The folder is remembered before loading, so it is kept even if the load then
                // fails.
                NGUserPaths.Instance["ngpayment"] = Path.GetDirectoryName(l.FileName);

                try
                {
                    OpenPaymentMethods(l.FileName);
                }
                catch (Exception)
                {
                    // Any exception from reading or parsing lands here and is shown with the file
                    // name without its extension. Entries appended before the failure stay in the
                    // list.
                    MessageBox.Show(string.Format((string)this.FindResource("errorOpenPaymentMethods"), Path.GetFileNameWithoutExtension(l.FileName)), (string)this.FindResource("openPaymentMethods"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenPaymentMethods(string fileName)
        {
            XDocument l = XDocument.Load(fileName);

            // The selection is cleared first, so afterwards exactly the loaded entries are
            // selected. Existing items are kept, and loaded ones are appended.
            innerListBox.SelectedItems.Clear();
            // Only direct "paymentmethod" children of the root are read, so a root with none adds
            // nothing.
            foreach (XElement o in l.Root.Elements("paymentmethod"))
            {
                NGPaymentMethod o2 = new NGPaymentMethod(o);
                o2.ObjectUID = "w" + NG.CreateLocalUIDShort();
                // Each loaded entry gets a new local ObjectUID and its Logo cleared.
                o2.Logo = "";

                this.Items.Add(o2);
                innerListBox.SelectedItems.Add(o2);
                innerListBox.ScrollIntoView(o2);
            }
        }

        /// <summary>
        /// Saves the selected payment methods.
        /// </summary>
        private void SavePaymentMethods()
        {
            SaveFileDialog l = new SaveFileDialog();

            l.DefaultExt = (string)this.FindResource("extensionPaymentMethods");
            l.Filter = (string)this.FindResource("filterPaymentMethods");
            l.InitialDirectory = NGUserPaths.Instance["ngpayment"];
            l.Title = (string)this.FindResource("savePaymentMethods");
            l.FileName = (string)this.FindResource("filenamePaymentMethods");
            l.ValidateNames = true;
            
            if (l.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                // As when opening, the folder is remembered before writing, and any exception from
                // saving is shown as a warning.
                NGUserPaths.Instance["ngpayment"] = Path.GetDirectoryName(l.FileName);

                try
                {
                    SavePaymentMethods(l.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show((string)this.FindResource("errorSavePaymentMethods"), (string)this.FindResource("savePaymentMethods"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Saves a list of selected payment methods.
        /// </summary>
        /// <param name="fileName">The filename of the file to save to.</param>
        private void SavePaymentMethods(string fileName)
        {
            // Writes only the selected methods, each as its ToXml element under a "paymentmethods"
            // root. XDocument.Save replaces an existing file of the same name.
            XDocument l = new XDocument(new XElement("paymentmethods"));
            foreach(NGPaymentMethod o in NGUI.GetSelectedItems<NGPaymentMethod>(innerListBox))
            {
                l.Root.Add(o.ToXml());
            }
            l.Save(fileName);
        }
    }
}
