/*
 * Dialog that builds an ordered list of CSV columns from a catalogue of product fields, then
 * exports the products of one folder, and optionally its subfolders, to a CSV file. The user picks
 * source fields into the destination list by command, double-click or drag, or applies a preset,
 * and can save or load the column layout as XML. On OK the choices are copied into static
 * settings, and the folder tree is walked through chained queued callbacks. Each step first loads
 * a folder's products, then optional URLs and stock levels. The file is written only after the
 * last callback, and closing while busy sets a flag that every step checks.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.ComponentModel;
using System.Xml.Linq;
using System.Linq;
using Microsoft.Win32;

#pragma warning disable 1591, 1570

namespace ZalvaRo.UI {
    public partial class WindowExportProducts : Window {

        #region Properties

        /// <summary>
        /// One column of the export: the source field it reads, the header caption written in the
        /// first row, and a fixed text used only by the User field.
        /// </summary>
        public class ProductExportDestField : INotifyPropertyChanged
        {
            /// <summary>
            /// Shared by reference with the matching entry in SourceFields, and UpdateIsUsed
            /// compares by this reference.
            /// </summary>
            public ProductExportSourceField SourceField { get; set; }

            private string caption = "";

            /// <summary>
            /// FieldCaption holds "Caption", so the change notification carries the right property
            /// name for bindings.
            /// </summary>
            public string Caption { get { return caption; } set { if (caption != value) { caption = value; OnProperyChanged(FieldCaption); } } }

            private string value = "";

            /// <summary>
            /// Only the User column writes this text, the same text on every product row; SaveToXml
            /// stores it only when it is not empty.
            /// </summary>
            public string Value { get { return this.value; } set { if (this.value != value) { this.value = value; OnProperyChanged("Value"); } } }

            private void OnProperyChanged(string name)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
            /// <summary>
            /// Raised by the Caption and Value setters, only when the new value differs from the
            /// old one.
            /// </summary>
            public event PropertyChangedEventHandler? PropertyChanged;
        }

        /// <summary>
        /// One selectable field in the source list, identified by Id, which is either a field
        /// constant, a numbered bulk price id or an advanced property definition id.
        /// </summary>
        public class ProductExportSourceField : INotifyPropertyChanged
        {
            public string Caption { get; set; } = "";

            public string Id { get; set; } = "";

            private bool isUsed;

            /// <summary>
            /// Raises a change notification so the source list can show which fields are already
            /// used as columns; UpdateIsUsed keeps it in step with DestFields.
            /// </summary>
            public bool IsUsed { get { return isUsed; } set { if (isUsed != value) { isUsed = value; OnProperyChanged("IsUsed"); } } }

            /// <summary>
            /// Set only for fields built from an advanced property definition; fixed fields leave
            /// it null.
            /// </summary>
            public NGAdvancedPropertyDefinition? AdvancedPropertyDefinition {get; set; }

            private void OnProperyChanged(string name)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
            public event PropertyChangedEventHandler? PropertyChanged;
        }

        /// <summary>
        /// Ids of the fixed source fields. The same strings serve as resource keys for their
        /// captions, as Id attributes in saved settings, and as the keys WriteField(string, string,
        /// NGProduct) dispatches on.
        /// </summary>
        const string FieldObjectUID = "ObjectUID";
        const string FieldId = "Id";
        const string FieldCaption = "Caption";
        const string FieldSummary = "Summary";
        const string FieldPrice = "Price";
        const string FieldVatRate = "VatRate";
        const string FieldWeight = "Weight";
        const string FieldSaleStart = "SaleStart";
        const string FieldSaleEnd = "SaleEnd";
        const string FieldSalePrice = "SalePrice";
        const string FieldPackagingUnit = "PackagingUnit";
        const string FieldMinQuantity = "MinQuantity";
        const string FieldMaxQuantity = "MaxQuantity";
        const string FieldAvailability = "Availability";
        const string FieldBasePriceQuantity = "BasePriceQuantity";
        const string FieldBasePriceUnit = "BasePriceUnit";
        const string FieldBasePriceBaseQuantity = "BasePriceBaseQuantity";
        const string FieldBasePriceBaseUnit = "BasePriceBaseUnit";
        const string FieldBasePriceFactor = "BasePriceFactor";
        const string FieldPicture = "Picture";
        const string FieldStock = "Stock";
        const string FieldKeywords = "Keywords";
        const string FieldDescription = "Description";
        const string FieldStockMode = "StockMode";
        const string FieldOrderOutOfStock = "OrderOutOfStock";
        const string FieldName = "Name";
        const string FieldFolder = "Folder";
        const string FieldGallery = "Gallery";
        const string FieldCountries = "Countries";
        const string FieldShippingMethods = "ShippingMethods";
        const string FieldNonDiscountable = "NonDiscountable";
        /// <summary>
        /// BulkPriceQuantity and BulkPriceAmount are prefixes: with the numbers 1 to 10 appended
        /// they form twenty ids, and their resources are format strings taking that number.
        /// </summary>
        const string FieldBulkPriceQuantity = "BulkPriceQuantity";
        const string FieldBulkPriceAmount = "BulkPriceAmount";
        const string FieldURL = "URL";
        /// <summary>
        /// The one field that can be added more than once, because UpdateIsUsed never marks it as
        /// used; its cell text comes from the column's Value.
        /// </summary>
        public const string FieldUser = "User";


        /// <summary>
        /// The session supplies the folder, product, settings and queue controllers that every load
        /// and write step goes through.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowExportProducts), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        /// <summary>
        /// Built once by WriteToControls; its order is the order shown in the source list.
        /// </summary>
        public static readonly DependencyProperty SourceFieldsProperty =
            DependencyProperty.Register("SourceFields", typeof(List<ProductExportSourceField>), typeof(WindowExportProducts), new UIPropertyMetadata(null));

        public List<ProductExportSourceField> SourceFields { get { return (List<ProductExportSourceField>)GetValue(SourceFieldsProperty); } set { SetValue(SourceFieldsProperty, value); } }

        /// <summary>
        /// Column order of the CSV: WriteHeader and WriteProduct both walk this collection, so
        /// header and data stay aligned.
        /// </summary>
        public static readonly DependencyProperty DestFieldsProperty =
            DependencyProperty.Register("DestFields", typeof(ObservableCollection<ProductExportDestField>), typeof(WindowExportProducts), new PropertyMetadata(null));

        public ObservableCollection<ProductExportDestField> DestFields { get { return (ObservableCollection<ProductExportDestField>)GetValue(DestFieldsProperty); } set { SetValue(DestFieldsProperty, value); } }

        #endregion

        private bool busy;
        /// <summary>
        /// Setting true locks the OK button, folder picker and recursive checkbox and shows the
        /// wait indicator while the export runs; setting false restores them. Window_Closing and
        /// the CanExecute handlers read it to refuse close and edits during an export.
        /// </summary>
        private bool Busy
        {
            get
            {
                return busy;
            }
            set
            {
                busy = value;
                if (busy)
                {
                    buttonOK.IsEnabled = false;
                    folderProducts.IsEnabled = false;
                    checkBoxRecursive.IsEnabled = false;
                    Cursor = Cursors.Wait;
                    waitSpinnerBusy.Visibility = Visibility.Visible;
                    textBlockBusy.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonOK.IsEnabled = true;
                    folderProducts.IsEnabled = true;
                    checkBoxRecursive.IsEnabled = true;
                    Cursor = null;
                    waitSpinnerBusy.Visibility = Visibility.Collapsed;
                    textBlockBusy.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Set by Window_Closing during an export. The next EnumerateFolders, LoadUrls or
        /// LoadStocks step sees it, stops the chain and closes the dialog with a false result.
        /// </summary>
        private bool cancelPending = false;
        /// <summary>
        /// Page and product URLs keyed by page UID or product UID, filled by LoadUrls and read for
        /// the URL column.
        /// </summary>
        private Dictionary<string, string>? pageUrls;
        /// <summary>
        /// Picture URLs keyed by picture UID, filled for both the main picture and gallery items.
        /// </summary>
        private Dictionary<string, string>? pictureUrls;
        /// <summary>
        /// Stock amounts keyed by product UID; products whose stock came back null have no entry
        /// and get an empty cell.
        /// </summary>
        private Dictionary<string, int> stocks;

        /// <summary>
        /// Created on first use and then reused for every folder of the export.
        /// </summary>
        private NGGetURLController? getUrlController;
        private NGRestShopLoadStocks? loadStocks;

        #region Public static methods

        /// <summary>
        /// Opens the dialog centred on screen; the result is true only when an export finished and
        /// set DialogResult to true.
        /// </summary>
        public static bool Show(NGSession session)
        {
            bool? result = new WindowExportProducts(session)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            }.ShowDialog();

            return result == true;
        }

        /// <summary>
        /// Same as the screen-centred overload, but centred on the given owner window.
        /// </summary>
        public static bool Show(NGSession session, Window? owner)
        {
            bool? result = new WindowExportProducts(session)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();

            return result == true;
        }

        /// <summary>
        /// Resolves the window that contains the control and uses it as owner.
        /// </summary>
        public static bool Show(NGSession session, Control owner)
        {
            return Show(session, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Constructor

        public WindowExportProducts(NGSession session)
        {
            Session = session;
            InitializeComponent();
        }
        #endregion


        /// <summary>
        /// Write settings to GUI controls.
        /// </summary>
        private void WriteToControls()
        {
            // Source list order: fixed fields, then ten bulk price pairs, then supported advanced
            // properties, then the User field last.
            List<ProductExportSourceField> list = new List<ProductExportSourceField>();

            foreach (string id in new string[] { FieldObjectUID, FieldId, FieldCaption, FieldSummary, FieldName, FieldPrice, FieldVatRate, FieldWeight, FieldSaleStart, FieldSaleEnd, FieldSalePrice, FieldPackagingUnit, FieldMinQuantity, FieldMaxQuantity, FieldAvailability, FieldStockMode, FieldOrderOutOfStock, FieldBasePriceQuantity, FieldBasePriceUnit, FieldBasePriceBaseQuantity, FieldBasePriceBaseUnit, FieldBasePriceFactor, FieldPicture, FieldURL, FieldGallery, FieldStock, FieldKeywords, FieldDescription, FieldCountries, FieldShippingMethods, FieldNonDiscountable, FieldFolder })
            {
                list.Add(new ProductExportSourceField() { Caption = (string)Resources[id], Id = id });
            }

            // Ten pairs are added, e.g. index 3 yields ids "BulkPriceQuantity3" and
            // "BulkPriceAmount3", whose captions are the resource format strings filled with 3.
            for (int index = 1; index <= 10; index++)
            {
                list.Add(new ProductExportSourceField() { Caption = string.Format((string)Resources[FieldBulkPriceQuantity], index), Id = FieldBulkPriceQuantity + Convert.ToString(index) });
                list.Add(new ProductExportSourceField() { Caption = string.Format((string)Resources[FieldBulkPriceAmount], index), Id = FieldBulkPriceAmount + Convert.ToString(index) });
            }

            foreach(NGAdvancedPropertyDefinitionCategory cat in Session.SettingsShopController.Settings.AdvancedProperties)
            {
                foreach(NGAdvancedPropertyDefinition def in cat.Items)
                {
                    // Only these six definition types get a source field; definitions of other
                    // types cannot become columns, and presets that name them are skipped by
                    // AddDestField.
                    if(def is NGAdvancedPropertyDefinitionBool ||
                        def is NGAdvancedPropertyDefinitionColor ||
                        def is NGAdvancedPropertyDefinitionFloat ||
                        def is NGAdvancedPropertyDefinitionInt ||
                        def is NGAdvancedPropertyDefinitionSelect ||
                        def is NGAdvancedPropertyDefinitionString)
                    {
                        // The caption shows category and property, e.g. "Category: Property", so
                        // equally named properties in different categories stay apart.
                        list.Add(new ProductExportSourceField() { Caption = string.Format("{0}: {1}", cat.Caption,def.Caption),Id = def.Id, AdvancedPropertyDefinition = def });
                    }
                }
            }

                list.Add(new ProductExportSourceField() { Caption = (string)Resources[FieldUser], Id = FieldUser});

            // DestFields and SourceFields must exist before SelectedIndex is set below, since the
            // preset selection handler clears and fills DestFields and updates SourceFields.
            DestFields = new ObservableCollection<ProductExportDestField>();
            SourceFields = list;
            
            // The static settings keep the last used folder, options and preset for the next time
            // the dialog opens.
            checkBoxRecursive.IsChecked = recursive;
            folderProducts.SelectedUID = rootUid;
            comboBoxPresets.SelectedIndex = preset;

            comboBoxSeparator.SelectedValue = Separator;
            comboBoxDecimalSeparator.SelectedValue = DecimalSeparator;
            
            // Preset 0 is the custom layout; its saved XML rebuilds the columns instead of a
            // preset list.
            if (preset == 0)
            {
                if(customDocument != null)
                {
                    LoadFromXml(customDocument);
                }
            }
        }

        /// <summary>
        /// Read settings from GUI controls.
        /// </summary>
        private void ReadFromControls()
        {
            // Resolving the folder here fixes the export root; EnumerateFolders and WriteProducts
            // both start from rootFolder.
            rootUid = folderProducts.SelectedUID;
            rootFolder = Session.FolderController.GetFolder(rootUid);
            recursive = (checkBoxRecursive.IsChecked == true);
            preset = comboBoxPresets.SelectedIndex;
            Separator = (string)comboBoxSeparator.SelectedValue;
            DecimalSeparator = (string)comboBoxDecimalSeparator.SelectedValue;

            // Only a custom layout is kept in customDocument; choosing a preset drops it, because
            // that preset rebuilds the columns itself.
            if (preset == 0)
            {
                customDocument = SaveToXml();
            }
            else
            {
                customDocument = null;
            }

            // These flags decide whether the extra URL and stock requests run for each folder, so
            // they must be read before the folder walk starts.
            prepareUrls = GetPrepareUrls();
            prepareStock = GetPrepareStock();
        }

        /// <summary>
        /// True when any column is the Stock field, the only field that needs stock data.
        /// </summary>
        private bool GetPrepareStock()
        {
            foreach(ProductExportDestField x in DestFields)
            {
                if(x.SourceField.Id == FieldStock)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when any column needs URLs: the page URL, the main picture or the gallery.
        /// </summary>
        private bool GetPrepareUrls()
        {
            foreach(ProductExportDestField x in DestFields)
            {
                if(x.SourceField.Id == FieldURL)
                {
                    return true;
                }
                if(x.SourceField.Id == FieldPicture)
                {
                    return true;
                }
                if (x.SourceField.Id == FieldGallery)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Check validity of the user input.
        /// </summary>
        /// <returns>True if input is valid.</returns>
        private bool Validate()
        {
            // An empty UID means no folder is selected in the picker.
            if (folderProducts.SelectedUID == "")
            {
                MessageBox.Show((string)Resources["noFolder"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            if (DestFields.Count == 0)
            {
                MessageBox.Show((string)Resources["noFields"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            buttonCancel.IsEnabled = false;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// Validate user input and if valid export the products to a CSV file.
        /// </summary>
        private void Accept()
        {
            // Validation comes first, so ReadFromControls never stores settings from an unusable
            // input.
            if (Validate())
            {
                ReadFromControls();

                // The CSV folder is remembered under the "csv" key and offered again as the
                // initial directory.
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog()
                {
                    DefaultExt = (string)FindResource("extensionCSV"),
                    Filter = (string)FindResource("filterCSV"),
                    InitialDirectory = NGUserPaths.Instance["csv"],
                    Title = (string)FindResource("exportCSV"),
                    FileName = (string)FindResource("filenameCSV"),
                    ValidateNames = true,
                };

                bool? result = dlg.ShowDialog(NGUI.GetParentWindow(this));

                if (result == true)
                {
                    // Busy locks the inputs, and cancelPending is cleared so a close from an
                    // earlier run does not abort this one.
                    Busy = true;
                    cancelPending = false;
                    filename = dlg.FileName;
                    // Numbers written with "G" use this decimal separator, e.g. 7.5 becomes "7,5"
                    // when "," is chosen.
                    numberFormatInfoDouble.NumberDecimalSeparator = DecimalSeparator;
                    NGUserPaths.Instance["csv"] = Path.GetDirectoryName(dlg.FileName);
                    // The folder walk works on a stack of enumerators; the first one covers only
                    // the root folder.
                    List<NGFolder> startFolder = new List<NGFolder>() { rootFolder };
                    // The lookups are replaced for each run, so URLs and stocks from an earlier
                    // export are not reused.
                    pictureUrls = new Dictionary<string, string>();
                    pageUrls = new Dictionary<string, string>();
                    stocks = new Dictionary<string, int>();
                    Stack<IEnumerator<NGFolder>> stack = new Stack<IEnumerator<NGFolder>>();
                    stack.Push(startFolder.GetEnumerator());
                    EnumerateFolders(stack);
                }
            }
        }

        /// <summary>
        /// Depth-first walk of the folder tree, run as a chain of queued callbacks instead of a
        /// loop. For root R with children A and B: R's products load, R's children load, and an
        /// enumerator over A and B is pushed. A's products and children load, and A's empty child
        /// enumerator is popped. Then B follows the same way, R's enumerator is exhausted and
        /// popped, and the empty stack triggers WriteProducts.
        /// </summary>
        private void EnumerateFolders(Stack<IEnumerator<NGFolder>> stack)
        {
            // Only the first step that sees the flag sets DialogResult; setting it closes the
            // dialog, and the null check stops a second assignment.
            if (cancelPending)
            {
                if (DialogResult == null)
                {
                    Busy = false;
                    DialogResult = false;
                }
                return;
            }

            if (stack.Count > 0)
            {
                IEnumerator<NGFolder> enumerator = stack.Peek();


                // The top enumerator still has a folder, so its products are loaded before
                // anything else happens for it.
                if (enumerator.MoveNext())
                {
                    NGFolder current = enumerator.Current;
                    // The callback runs only after products, URLs and stocks for this folder have
                    // been fetched.
                    LoadProducts(current.ObjectUID, (products) =>
                    {
                        // The call continues the walk only after the children are loaded, by
                        // pushing an enumerator over them and calling EnumerateFolders again.
                        if (recursive)
                        {
                            Session.FolderController.QueueLoadChildren(current, (folder) =>
                            {
                                stack.Push(folder.Children.GetEnumerator());
                                EnumerateFolders(stack);
                            }, OnError, false);
                        }
                        else
                        {
                            // Without recursion only the root folder is loaded, so the file is
                            // written right after its products arrive.
                            WriteProducts();
                        }
                    }, OnError);
                }
                else
                {
                    // This level is exhausted; popping it resumes the parent folder's enumerator
                    // on the next call.
                    stack.Pop();
                    EnumerateFolders(stack);
                }
            }
            else
            {
                // All folders procesed.
                WriteProducts();
            }
        }


        /// <summary>
        /// A failed load ends the export: the inputs are unlocked and the exception is reported,
        /// while the dialog stays open.
        /// </summary>
        private void OnError(Exception ex)
        {
            Busy = false;
            NGUI.HandleException(ex);
        }

        /// <summary>
        /// Middle step of the per-folder chain: it collects every UID whose URL a selected column
        /// may need, requests them in one batch, stores the results, and then hands on to
        /// LoadStocks.
        /// </summary>
        private void LoadUrls(NGItemList<NGProduct> products, NGQueuedTask.SuccessDelegate<NGItemList<NGProduct>> success, NGQueuedTask.ErrorDelegate error)
        {
            if (cancelPending)
            {
                if (DialogResult == null)
                {
                    Busy = false;
                    DialogResult = false;
                }
                return;
            }

            // When no URL column is selected this step adds no request and goes straight to
            // stocks.
            if (prepareUrls)
            {
                if(getUrlController == null)
                {
                    getUrlController = new NGGetURLController(Session);
                }
                List<NGRestGetURL.RequestItem> requestItems = new List<NGRestGetURL.RequestItem>();

                foreach (NGProduct product in products.Items)
                {
                    // A product with its own page is looked up by page UID; otherwise the product
                    // UID is sent and its URL is keyed by that UID.
                    if (product.ProductPageUID != "")
                    {
                        requestItems.Add(new NGRestGetURL.RequestItem()
                        {
                            ObjectType = NGRestGetURL.RequestItem.ObjectTypes.Page,
                            ObjectUID = product.ProductPageUID
                        });
                    }
                    else
                    {
                        requestItems.Add(new NGRestGetURL.RequestItem()
                        {
                            ObjectType = NGRestGetURL.RequestItem.ObjectTypes.Product,
                            ObjectUID = product.ObjectUID
                        });
                    }

                    if (product.Picture != "")
                    {
                        requestItems.Add(new NGRestGetURL.RequestItem()
                        {
                            ObjectType = NGRestGetURL.RequestItem.ObjectTypes.Picture,
                            ObjectUID = product.Picture
                        });
                    }

                    // Gallery items are stored as XML; parsing it through NGBouquet gives the
                    // picture UIDs, which are requested like the main picture.
                    if(product.BouquetItems != "")
                    {
                        NGBouquet b = new NGBouquet();
                        b.ItemsXML = product.BouquetItems;
                        foreach(NGBouquetItem item in b.Items)
                        {
                            requestItems.Add(new NGRestGetURL.RequestItem()
                            {
                                ObjectType = NGRestGetURL.RequestItem.ObjectTypes.Picture,
                                ObjectUID = item.ObjectUID
                            });
                        }
                    }
                }

                // With no items there is nothing to request, so the chain goes straight to the
                // stock step.
                if (requestItems.Count == 0)
                {
                    LoadStocks(products, success, error);
                }
                else
                {
                    getUrlController.QueueGetURLs(requestItems, (urls) =>
                    {
                        foreach (NGRestGetURL.ResponseItem item in urls)
                        {
                            // Responses are sorted by object type: pictures go to pictureUrls, and
                            // page and product URLs both go to pageUrls under their own UID.
                            if (item.ObjectType == NGRestGetURL.RequestItem.ObjectTypes.Picture)
                            {
                                pictureUrls[item.ObjectUID] = item.Url;
                            }

                            if (item.ObjectType == NGRestGetURL.RequestItem.ObjectTypes.Page)
                            {
                                pageUrls[item.ObjectUID] = item.Url;
                            }

                            if (item.ObjectType == NGRestGetURL.RequestItem.ObjectTypes.Product)
                            {
                                pageUrls[item.ObjectUID] = item.Url;
                            }
                        }
                        LoadStocks(products, success, error);
                    }, error);
                }
            }
            else
            {
                LoadStocks(products, success, error);
            }
        }

        /// <summary>
        /// Last step of the per-folder chain: when a Stock column is selected it loads stock for
        /// every product of the folder in one queued task, then calls success to hand back to
        /// EnumerateFolders.
        /// </summary>
        private void LoadStocks(NGItemList<NGProduct> products, NGQueuedTask.SuccessDelegate<NGItemList<NGProduct>> success, NGQueuedTask.ErrorDelegate error)
        {
            if (cancelPending)
            {
                if (DialogResult == null)
                {
                    Busy = false;
                    DialogResult = false;
                }
                return;
            }

            if (prepareStock)
            {
                if(loadStocks == null)
                {
                    loadStocks = new NGRestShopLoadStocks() { Session = Session };
                }
                List<string> ids = new List<string>();
                foreach(NGProduct product in products.Items)
                {
                    ids.Add(product.ObjectUID);
                }
                // The lambda parameter is also named stocks, so the field is reached through
                // this.stocks.
                Session.PrimaryQueue.Add(new NGQueuedTask<List<string>, List<NGShopStockBase>>(loadStocks.LoadStocks, ids, (stocks) => {

                    foreach(NGShopStockBase stock in stocks)
                    {
                        // A null stock leaves no entry, and the Stock cell of that product stays
                        // empty.
                        if (stock.Stock != null)
                        {
                            this.stocks[stock.ObjectUID] = stock.Stock.Value;
                        }
                    }

                    success(products);

                }, error));
            }
            else
            {
                success(products);
            }
        }

        /// <summary>
        /// First step of the per-folder chain; the loaded products pass to LoadUrls together with
        /// the success and error callbacks.
        /// </summary>
        private void LoadProducts(string parentUID, NGQueuedTask.SuccessDelegate<NGItemList<NGProduct>> success, NGQueuedTask.ErrorDelegate error)
        {
            Session.ProductController.QueueLoadChildren(parentUID, (products) =>
            {
                LoadUrls(products, success, error);
            }, error, false, false);
        }


        /// <summary>
        /// Runs after the whole folder walk. It writes the header, then every product in walk
        /// order. On success it closes the dialog with a true result; on any exception it unlocks
        /// the inputs and names the file in a message, leaving the dialog open.
        /// </summary>
        private void WriteProducts()
        {
            try
            {
                // Assigning the field lets every WriteField overload write to this stream. The
                // file is overwritten and encoded in Windows code page 1252.
                using (writer = new StreamWriter(filename, false, Encoding.GetEncoding(1252)))
                {
                    WriteHeader();
                    WriteProducts(rootFolder);
                    writer.Flush();
                    writer.Close();
                }

                Busy = false;
                DialogResult = true;
            }
            catch (Exception)
            {
                Busy = false;
                MessageBox.Show(string.Format((string)Resources["Error"], Path.GetFileName(filename)), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Writes the column captions, separated like data cells, so header and rows line up column
        /// for column.
        /// </summary>
        private void WriteHeader()
        {
            bool isFirstField = true;
            foreach (ProductExportDestField field in DestFields)
            {
                if(!isFirstField)
                {
                    WriteSeparator();
                }
                WriteField(field.Caption);
                isFirstField = false;
            }
            writer.WriteLine();
        }

        /// <summary>
        /// A value is quoted when it contains the field separator, a double quote or a line break,
        /// and inner quotes are doubled. With ";" as separator, a"b;c becomes "a""b;c".
        /// </summary>
        private void WriteField(string value)
        {
            if(value.Contains(separators[Separator]) || value.Contains("\"") || value.Contains("\r") || value.Contains("\n"))
            {
                writer.Write("\"");
                writer.Write(value.Replace("\"", "\"\""));
                writer.Write("\"");
            }
            else
            {
                writer.Write(value);
            }
        }

        /// <summary>
        /// DateTime.MinValue stands for no date and writes an empty cell.
        /// </summary>
        private void WriteField(DateTime value)
        {
            if(value != DateTime.MinValue)
            {
                WriteField(value.ToString());
            }
        }

        /// <summary>
        /// Uses the "G" format with the decimal separator set in Accept, e.g. 0.19 becomes "0,19".
        /// </summary>
        private void WriteField(double value)
        {
            WriteField(value.ToString("G", numberFormatInfoDouble));
        }

        private void WriteField(int value)
        {
            WriteField(value.ToString());
        }

        /// <summary>
        /// The colour is written in the web notation returned by NGColor.ConvertRGBToWebColor.
        /// </summary>
        private void WriteField(Color value)
        {
            WriteField(NGColor.ConvertRGBToWebColor(value));
        }

        /// <summary>
        /// Booleans are written as the localized Yes and No texts from the window resources.
        /// </summary>
        private void WriteField(bool value)
        {
            WriteField(value ? (string)Resources["Yes"] : (string)Resources["No"]);
        }

        /// <summary>
        /// A Keep amount gives an empty cell. Relative and RelativePercent values above zero get a
        /// leading '+', and RelativePercent adds '%'. For example, RelativePercent 5 becomes "+5%", Relative -2
        /// becomes "-2", and a plain 7.5 becomes "7,5" with "," chosen.
        /// </summary>
        private void WriteField(NGAmount value)
        {
            if(value.AmountType != NGAmount.AmountTypes.Keep)
            {
                StringBuilder sb = new StringBuilder();
                if(value.AmountType == NGAmount.AmountTypes.Relative || value.AmountType == NGAmount.AmountTypes.RelativePercent)
                {
                    if(value.Value > 0)
                    {
                        sb.Append('+');
                    }
                }
                sb.Append(value.Value.ToString("G", numberFormatInfoDouble));
                if(value.AmountType == NGAmount.AmountTypes.RelativePercent)
                {
                    sb.Append('%');
                }
                WriteField(sb.ToString());
            }
        }

        /// <summary>
        /// Joins the URLs of gallery pictures with ", ", in gallery order. Pictures with no loaded
        /// URL are left out; an empty join writes an empty cell.
        /// </summary>
        private void WriteField(NGBouquet value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in value.Items)
            {
                if(pictureUrls.ContainsKey(item.ObjectUID))
                {
                    if(sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(pictureUrls[item.ObjectUID]);
                }
            }
            WriteField(sb.ToString());
        }

        /// <summary>
        /// Backordered and OutOfStock get their own text; any other value is written as the
        /// in-stock text.
        /// </summary>
        private void WriteField(NGProduct.Availabilities value)
        {
            switch (value)
            {
                default:
                    WriteField((string)Resources["InStock"]);
                    break;
                case NGProduct.Availabilities.Backordered:
                    WriteField((string)Resources["Backordered"]);
                    break;
                case NGProduct.Availabilities.OutOfStock:
                    WriteField((string)Resources["OutOfStock"]);
                    break;
            }
        }

        /// <summary>
        /// Only Backordered, OutOfStock and None produce text; any other mode leaves the cell
        /// empty.
        /// </summary>
        private void WriteField(NGProduct.StockModes value)
        {
            switch (value)
            {
                default:
                    break;
                case NGProduct.StockModes.Backordered:
                    WriteField((string)Resources["Backordered"]);
                    break;
                case NGProduct.StockModes.OutOfStock:
                    WriteField((string)Resources["OutOfStock"]);
                    break;
                case NGProduct.StockModes.None:
                    WriteField((string)Resources["None"]);
                    break;
            }
        }

        /// <summary>
        /// countryData lists prohibited ISO2 codes separated by '|', but the cell lists the allowed
        /// ones. With shop countries DE, AT and CH and data "CH", the cell is "DE, AT". When no
        /// shop country is prohibited the cell stays empty.
        /// </summary>
        private void WriteFieldCountries(string countryData)
        {
            string[] ida = countryData.Split('|');
            bool isAll = true;
            StringBuilder sb = new StringBuilder();
            foreach (NGCountry country in Session.SettingsShopController.Settings.Countries)
            {
                // Commas inside a code are removed so they cannot be read as list separators.
                if(!ida.Contains(country.Iso2))
                {
                    if(sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(country.Iso2.Replace(",", ""));
                }
                else
                {
                    isAll = false;
                }
            }
            if(!isAll)
            {
                WriteField(sb.ToString());
            }
        }

        /// <summary>
        /// Same approach as the country list: shippingMethodsData holds prohibited method UIDs
        /// separated by '|'. The cell lists the captions of all other shop methods, commas removed,
        /// and stays empty when none of them is prohibited.
        /// </summary>
        private void WriteFieldShippingMethods(string shippingMethodsData)
        {
            string[] ida = shippingMethodsData.Split('|');
            bool isAll = true;
            StringBuilder sb = new StringBuilder();
            foreach (NGShippingMethod sm in Session.SettingsShopController.Settings.ShippingsMethods)
            {
                if (!ida.Contains(sm.ObjectUID))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(sm.Caption.Replace(",", ""));
                }
                else
                {
                    isAll = false;
                }
            }
            if (!isAll)
            {
                WriteField(sb.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the runtime type to the matching typed overload; a property of a type not
        /// listed here writes nothing.
        /// </summary>
        private void WriteField(NGAdvancedProperty property)
        {
            if (property is NGAdvancedPropertyString)
            {
                WriteField(((NGAdvancedPropertyString)property).Value);
            }
            if (property is NGAdvancedPropertyBool)
            {
                WriteField(((NGAdvancedPropertyBool)property).Value);
            }
            if (property is NGAdvancedPropertyColor)
            {
                WriteField(((NGAdvancedPropertyColor)property).Value);
            }
            if (property is NGAdvancedPropertyFloat)
            {
                WriteField(((NGAdvancedPropertyFloat)property).Value);
            }
            if (property is NGAdvancedPropertyInt)
            {
                WriteField(((NGAdvancedPropertyInt)property).Value);
            }
            if (property is NGAdvancedPropertySelect)
            {
                WriteField(((NGAdvancedPropertySelect)property).Value);
            }
        }

        /// <summary>
        /// The stored Separator is a display key; the dictionary turns "{Tab}" into a real tab
        /// character.
        /// </summary>
        private void WriteSeparator()
        {
            writer.Write(separators[Separator]);
        }


        /// <summary>
        /// Walks folders in the same depth-first order as EnumerateFolders and reads each folder's
        /// products through the product controller under the folder UID loaded earlier.
        /// </summary>
        private void WriteProducts(NGFolder folder)
        {
            foreach (NGProduct product in Session.ProductController[folder.ObjectUID].Items)
            {
                WriteProduct(product);
            }

            if(recursive)
            {
                foreach (NGFolder child in folder.Children)
                {
                    WriteProducts(child);
                }
            }
        }
        
        /// <summary>
        /// One CSV line per product; the separator goes before each cell but the first, so empty
        /// cells still keep their column.
        /// </summary>
        private void WriteProduct(NGProduct product)
        {
            bool first = true;
            foreach (ProductExportDestField field in DestFields)
            {
                if (!first)
                {
                    WriteSeparator();
                }
                WriteField(field.SourceField.Id, field.Value, product);
                first = false;
            }
            writer.WriteLine();
        }

        /// <summary>
        /// Writes one cell for the column id. The id tests are independent, and at most one of them
        /// matches a given id. An id that matches nothing, or whose condition fails, leaves an
        /// empty cell.
        /// </summary>
        private void WriteField(string id, string value, NGProduct product)
        {
            if (id == FieldObjectUID) WriteField(product.ObjectUID);
            if (id == FieldId) WriteField(product.Id);
            if (id == FieldCaption) WriteField(product.Caption);
            if (id == FieldSummary) WriteField(product.Summary);
            if (id == FieldName) WriteField(product.Name);
            if (id == FieldPrice) WriteField(product.Price);
            if (id == FieldVatRate) WriteField(product.VatRate);
            if (id == FieldWeight) WriteField(product.Weight);
            if (id == FieldSaleStart) WriteField(product.SaleStart);
            if (id == FieldSaleEnd) WriteField(product.SaleEnd);
            if (id == FieldSalePrice) WriteField(product.SalePrice);
            if (id == FieldAvailability) WriteField(product.Availability);
            if (id == FieldStockMode) WriteField(product.StockMode);
            if (id == FieldOrderOutOfStock) WriteField(product.OrderOutOfStock);
            if (id == FieldPackagingUnit) WriteField(product.PackagingUnit);
            // A minimum or maximum quantity of zero or less writes an empty cell instead of the
            // number.
            if (id == FieldMinQuantity && product.MinQuantity > 0) WriteField(product.MinQuantity);
            if (id == FieldMaxQuantity && product.MaxQuantity > 0) WriteField(product.MaxQuantity);
            // The folder column shows the caption of the product's parent folder.
            if (id == FieldFolder) WriteField(Session.FolderController.GetFolder(product.ParentUID).Caption);
            // The five base price columns stay empty when the product's base price is undefined.
            if (id == FieldBasePriceQuantity) { if (!product.BasePrice.IsUndefined) WriteField(product.BasePrice.Quantity); }
            if (id == FieldBasePriceUnit) { if (!product.BasePrice.IsUndefined) WriteField(product.BasePrice.Unit); }
            if (id == FieldBasePriceBaseQuantity) { if (!product.BasePrice.IsUndefined) WriteField(product.BasePrice.BaseQuantity); }
            if (id == FieldBasePriceBaseUnit) { if (!product.BasePrice.IsUndefined) WriteField(product.BasePrice.BaseUnit); }
            if (id == FieldBasePriceFactor) { if (!product.BasePrice.IsUndefined) WriteField(product.BasePrice.Factor); }
            if (id == FieldKeywords) WriteField(product.Keywords);
            if (id == FieldDescription) WriteField(product.Description);
            // The column says whether the product is excluded from discounts, so the Discountable
            // flag is inverted.
            if (id == FieldNonDiscountable) WriteField(!product.Discountable);
            if (id == FieldCountries) WriteFieldCountries(product.ProhibitedCountries);
            if (id == FieldShippingMethods) WriteFieldShippingMethods(product.ProhibitedShippingMethods);
            // Stock, picture and gallery cells depend on what LoadStocks and LoadUrls stored, so
            // they stay empty when those steps had nothing to store.
            if (id == FieldStock && stocks.ContainsKey(product.ObjectUID)) WriteField(stocks[product.ObjectUID]);
            if (id == FieldPicture && product.Picture != "" && pictureUrls.ContainsKey(product.Picture)) WriteField(pictureUrls[product.Picture]);
            if (id == FieldGallery && product.BouquetItems != "") WriteField(new NGBouquet() { ItemsXML = product.BouquetItems });
            // The User column writes the column's own fixed text, the same on every row.
            if (id == FieldUser) WriteField(value);
            // Prefers the URL of the product's own page. If there is none, it falls back to the
            // URL looked up under the product UID.
            if (id == FieldURL)
            {
                if (product.ProductPageUID != "" && pageUrls.ContainsKey(product.ProductPageUID))
                {
                    WriteField(pageUrls[product.ProductPageUID]);
                }
                else if (pageUrls.ContainsKey(product.ObjectUID))
                {
                    WriteField(pageUrls[product.ObjectUID]);
                }
            }

            // An advanced property column is matched by definition id. Create builds the typed
            // property from the product's stored value, or from null when the product has none.
            foreach (NGAdvancedPropertyDefinitionCategory def in Session.SettingsShopController.Settings.AdvancedProperties)
            {
                foreach (NGAdvancedPropertyDefinition p in def.Items)
                {
                    if (id == p.Id)
                    {
                        NGAdvancedProperty x = NGAdvancedProperty.Create(p, def.Caption, product.AdvancedProperties.ContainsKey(p.Id)? product.AdvancedProperties[p.Id]:null);
                        WriteField(x);
                    }
                }
            }
            // Bulk price ids carry the tier number from 1 to 10; "BulkPriceAmount3" writes
            // BulkPrices[2].Amount only if the product has at least 3 tiers.
            for (int index = 1; index <= 10; index++)
            {
                if (id == FieldBulkPriceQuantity + Convert.ToString(index) && product.BulkPrices.Count >= index) WriteField(product.BulkPrices[index - 1].Quantity);
                if (id == FieldBulkPriceAmount + Convert.ToString(index) && product.BulkPrices.Count >= index) WriteField(product.BulkPrices[index - 1].Amount);
            }
        }


        /// <summary>
        /// Handle Window.Loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        /// <summary>
        /// Returning early leaves CanExecute false, so Add is disabled when a list does not exist
        /// yet, nothing is selected in the source list, or an export is running.
        /// </summary>
        private void CommandBindingAdd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listBoxSource == null)
            {
                return;
            }
            if (listViewDest == null)
            {
                return;
            }
            if (listBoxSource.SelectedItems.Count == 0)
            {
                return;
            }
            if (Busy)
            {
                return;
            }
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItems();
        }

        /// <summary>
        /// Adds the selected source fields as columns. They are placed after the selected column,
        /// or at the end when none is selected. Any change switches the preset to custom and
        /// refreshes the used marks.
        /// </summary>
        private void AddItems()
        {
            if (Busy)
            {
                return;
            }
            List<ProductExportSourceField> sourceFields = NGUI.GetSelectedItems<ProductExportSourceField>(listBoxSource);
            if (sourceFields.Count == 0)
            {
                return;
            }
            // SelectedIndex is -1 with no selection, giving 0, which is then replaced by the end
            // position; a selection at 2 inserts at 3.
            int index = listViewDest.SelectedIndex + 1;
            if (index == 0)
            {
                index = DestFields.Count;
            }

            // A single user defined field always shows the edit dialog.
            if (sourceFields.Count == 1 && sourceFields[0].Id == FieldUser)
            {
                ProductExportDestField destField = new ProductExportDestField()
                {
                    SourceField = sourceFields[0],
                    Caption = "",
                };
                // If the edit dialog is cancelled, nothing is inserted and the preset and used
                // marks stay unchanged.
                if (WindowEditExportDestField.Show(destField, this))
                {
                    DestFields.Insert(index, destField);
                    listViewDest.SelectedItems.Clear();
                    listViewDest.SelectedItem = destField;
                    listViewDest.ScrollIntoView(destField);
                }
                else
                {
                    return;
                }
            }
            else
            {
                InsertNewFields(sourceFields, index);
            }

            SetCustomPreset();
            UpdateIsUsed();
        }

        /// <summary>
        /// Inserts one column per source field at index, in the order given, with the source
        /// caption as header.
        /// </summary>
        private void InsertNewFields(List<ProductExportSourceField> sourceFields, int index)
        {
            List<ProductExportDestField> newDestFields = new List<ProductExportDestField>();
            foreach (ProductExportSourceField sourceField in sourceFields)
            {
                newDestFields.Add(new ProductExportDestField()
                {
                    Caption = sourceField.Caption,
                    SourceField = sourceField,
                });
            }

            // Incrementing index keeps the new columns in their original order instead of
            // reversing them.
            foreach (ProductExportDestField item in newDestFields)
            {
                DestFields.Insert(index, item);
                index++;
            }

            // The last new column is made the selected item and scrolled into view, then all new
            // columns are added to the selection.
            listViewDest.SelectedItems.Clear();
            listViewDest.SelectedItem = newDestFields.Last();
            listViewDest.ScrollIntoView(newDestFields.Last());


            foreach (ProductExportDestField item in newDestFields)
            {
                listViewDest.SelectedItems.Add(item);
            }
        }

        /// <summary>
        /// Delete is enabled only with a column selected and no export running.
        /// </summary>
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listBoxSource == null)
            {
                return;
            }
            if (listViewDest == null)
            {
                return;
            }
            if (Busy)
            {
                return;
            }
            if (listViewDest.SelectedItem == null)
            {
                return;
            }
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            if (listViewDest.SelectedItems.Count > 0)
            {
                foreach (ProductExportDestField field in NGUI.GetSelectedItems<ProductExportDestField>(listViewDest))
                {
                    DestFields.Remove(field);
                }
                SetCustomPreset();
                UpdateIsUsed();
            }
        }

        /// <summary>
        /// Starts a drag from the source list carrying the selected fields; the destination list
        /// accepts this data as a link.
        /// </summary>
        private void listBoxSource_Drag(object sender, MouseEventArgs e)
        {
            if (listBoxSource.SelectedItems.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(List<ProductExportSourceField>), NGUI.GetSelectedItems<ProductExportSourceField>(listBoxSource));
                // DoDragDrop returns only after the drop ends, so the list's dragging state is
                // reset afterwards.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Link);
                listBoxSource.Dragging = false;
            }
        }

        /// <summary>
        /// Two kinds of drag are accepted: reordering columns that started in this list, and new
        /// fields from the source list. Anything else shows no drop effect.
        /// </summary>
        private void listViewDest_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataSortManual<ProductExportDestField>? dragDataSort = e.Data.GetData(typeof(DragDataSortManual<ProductExportDestField>)) as DragDataSortManual<ProductExportDestField>;
            // A reorder counts only when the drag started in this same list.
            if (dragDataSort != null && dragDataSort.InvokingControl == (ListViewDraggable)sender)
            {
                ListViewItem? item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // Dropping on a dragged, still selected row would change nothing, so it hides
                    // the marker and refuses the drop. Otherwise the marker goes below the target
                    // when it lies after the drag start and above it when it lies before.
                    if (!item.IsSelected)
                    {
                        int index = listViewDest.ItemContainerGenerator.IndexFromContainer(item);
                        NGUI.DrawDropMarker(listViewDest, item, index > dragDataSort.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(listViewDest, null, false);
                    }
                }
            }
            else if (e.Data.GetDataPresent(typeof(List<ProductExportSourceField>)))
            {
                // New fields may be dropped anywhere in the list; over an item the marker shows
                // where they go.
                e.Effects = DragDropEffects.Link;
                ListViewItem? item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    NGUI.DrawDropMarker(listViewDest, item);
                }
            }
        }

        /// <summary>
        /// A reorder moves the dragged columns to the target position; new fields go after the
        /// target row, or to the end when dropped outside a row. Either change switches to the
        /// custom preset.
        /// </summary>
        private void listViewDest_Drop(object sender, DragEventArgs e)
        {
            ListBoxItem? item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            DragDataSortManual<ProductExportDestField>? dragData = e.Data.GetData(typeof(DragDataSortManual<ProductExportDestField>)) as DragDataSortManual<ProductExportDestField>;
            List<ProductExportSourceField>? newFields = e.Data.GetData(typeof(List<ProductExportSourceField>)) as List<ProductExportSourceField>;

            if (dragData != null && dragData.InvokingControl == (ListViewDraggable)sender && item != null)
            {
                int index = listViewDest.ItemContainerGenerator.IndexFromContainer(item);
                NGUI.ApplyManualSort(DestFields, dragData.DraggedItems, index, index > dragData.DragIndex);
                SetCustomPreset();
            }
            if (newFields != null)
            {
                if (item != null)
                {
                    int index = listViewDest.ItemContainerGenerator.IndexFromContainer(item);
                    InsertNewFields(newFields, index + 1);
                }
                else
                {
                    InsertNewFields(newFields, DestFields.Count);
                }

                SetCustomPreset();
                UpdateIsUsed();
            }

            // The marker is removed whatever was dropped.
            NGUI.DrawDropMarker(listViewDest, null);
        }

        private void listViewDest_DragLeave(object sender, DragEventArgs e)
        {
            NGUI.DrawDropMarker(listViewDest, null);
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this);
        }

        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveSettings();
        }
        /// <summary>
        /// Saves the current column layout and separators as XML; the settings folder is remembered
        /// under its own key, apart from the CSV folder.
        /// </summary>
        private void SaveSettings()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog()
            {
                DefaultExt = (string)FindResource("extensionSettings"),
                Filter = (string)FindResource("filterSettings"),
                InitialDirectory = NGUserPaths.Instance["ngexportsettings"],
                Title = (string)FindResource("saveSettings"),
                FileName = (string)FindResource("filenameSettings"),
                ValidateNames = true,
            };

            if (dlg.ShowDialog() == true)
            {
                try
                {
                    SaveToXml().Save(dlg.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show((string)Resources["errorSave"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Format: an ExportSettings root with Separator and DecimalSeparator attributes, and one
        /// Field element per column in order. Each Field has the source id in an Id attribute, the
        /// caption as text, and a Value attribute only when the value is not empty.
        /// </summary>
        private XDocument SaveToXml()
        {
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));

            XElement rootElement = new XElement("ExportSettings",
                    new XAttribute("Separator", (string)comboBoxSeparator.SelectedValue),
                    new XAttribute("DecimalSeparator", (string)comboBoxDecimalSeparator.SelectedValue)
                );

            doc.Add(rootElement);

            foreach (ProductExportDestField field in DestFields)
            {
                // The attribute name is the FieldId constant, "Id", which LoadFromXml reads back
                // by the same name.
                XElement fieldElement = new XElement("Field", new XAttribute(FieldId, field.SourceField.Id), field.Caption);
                if(field.Value != "")
                {
                    fieldElement.Add(new XAttribute("Value", field.Value));
                }
                rootElement.Add(fieldElement);
            }

            return doc;
        }

        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenSettings();
        }

        /// <summary>
        /// A load that throws, for example on unreadable XML, is reported through the errorOpen
        /// message.
        /// </summary>
        private void OpenSettings()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog()
            {
                DefaultExt = (string)FindResource("extensionSettings"),
                Filter = (string)FindResource("filterSettings"),
                InitialDirectory = NGUserPaths.Instance["ngexportsettings"],
                Title = (string)FindResource("openSettings"),
                CheckFileExists = true,
            };

            if (dlg.ShowDialog() == true)
            {
                try
                {
                    LoadFromXml(XDocument.Load(dlg.FileName));
                }
                catch (Exception)
                {
                    MessageBox.Show((string)Resources["errorOpen"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Replaces all columns with those in the document and switches to the custom preset.
        /// </summary>
        private void LoadFromXml(XDocument doc)
        {
            ClearSettings();

            // Missing separator attributes fall back to "," for decimals and ";" for cells.
            comboBoxDecimalSeparator.SelectedValue = doc.Root.SafeAttribute("DecimalSeparator", ",");
            comboBoxSeparator.SelectedValue = doc.Root.SafeAttribute("Separator", ";");

            foreach (XElement xCustomField in doc.Root.Elements("Field"))
            {
                // A Field without an Id attribute throws here.
                string id = xCustomField.Attribute(FieldId).Value;
                string value = xCustomField.SafeAttribute("Value", "");
                string caption = xCustomField.Value;
                // Fields whose id is not in SourceFields, such as an advanced property no longer
                // defined, are skipped.
                ProductExportSourceField? sourceField = GetSourceFieldById(id);
                if (sourceField != null)
                {
                    DestFields.Add(
                        new ProductExportDestField()
                        {
                            Caption = caption,
                            SourceField = sourceField,
                            Value = value
                        });
                }
            }

            SetCustomPreset();
            UpdateIsUsed();
        }

        private ProductExportSourceField? GetSourceFieldByCaption(string caption)
        {
            foreach (ProductExportSourceField field in SourceFields)
            {
                if (field.Caption.Equals(caption, StringComparison.CurrentCultureIgnoreCase))
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by id; null when no source field has it.
        /// </summary>
        private ProductExportSourceField? GetSourceFieldById(string id)
        {
            foreach (ProductExportSourceField field in SourceFields)
            {
                if (field.Id == id)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears every column after confirmation, leaving an empty custom layout.
        /// </summary>
        private void CommandBindingNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show((string)Resources["DeleteAll"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                ClearSettings();
                SetCustomPreset();
                UpdateIsUsed();
            }
        }

        /// <summary>
        /// Index 0 is the custom entry. Setting it runs ComboBoxPresets_SelectionChanged, which
        /// does not clear columns for index 0.
        /// </summary>
        private void SetCustomPreset()
        {
            comboBoxPresets.SelectedIndex = 0;
        }

        private void ClearSettings()
        {
            DestFields.Clear();
        }

        /// <summary>
        /// A close during an export is refused and turned into a cancel request; the next async
        /// step ends the export and closes the dialog.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Busy)
            {
                e.Cancel = true;
                cancelPending = true;
            }
        }

        /// <summary>
        /// Save, Open and New are only blocked while the lists do not exist yet or an export runs.
        /// </summary>
        private void CommandBindingSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listBoxSource == null)
            {
                return;
            }
            if (listViewDest == null)
            {
                return;
            }
            if (Busy)
            {
                return;
            }
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CommandBindingOpen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listBoxSource == null)
            {
                return;
            }
            if (listViewDest == null)
            {
                return;
            }
            if (Busy)
            {
                return;
            }
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CommandBindingNew_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listBoxSource == null)
            {
                return;
            }
            if (listViewDest == null)
            {
                return;
            }
            if (Busy)
            {
                return;
            }
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Starts a reorder drag carrying the selected columns, this list as origin, and the start
        /// index that DragOver and Drop compare against.
        /// </summary>
        private void ListViewDest_Drag(object sender, MouseEventArgs e)
        {
            List<ProductExportDestField> selectedItems = NGUI.GetSelectedItems<ProductExportDestField>(listViewDest);
            if (selectedItems.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataSortManual<ProductExportDestField>), new DragDataSortManual<ProductExportDestField>(listViewDest, selectedItems, listViewDest.DragIndex));
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(listViewDest, null, false);
                listViewDest.Dragging = false;
            }
        }

        /// <summary>
        /// Move Up and Move Down are enabled by NGUI's check on the list. Every move handler below
        /// switches to the custom preset.
        /// </summary>
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(listViewDest);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ProductExportDestField>(listViewDest);
            SetCustomPreset();
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ProductExportDestField>(listViewDest);
            SetCustomPreset();
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(listViewDest);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ProductExportDestField>(listViewDest);
            SetCustomPreset();
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ProductExportDestField>(listViewDest);
            SetCustomPreset();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = listViewDest.SelectedItem != null;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        /// <summary>
        /// Opens the edit dialog for the selected column; only a confirmed edit switches to the
        /// custom preset.
        /// </summary>
        private void EditItem()
        {
            ProductExportDestField field = listViewDest.SelectedItem as ProductExportDestField;
            if (field != null && WindowEditExportDestField.Show(field, this))
            {
                SetCustomPreset();
            }
        }

        /// <summary>
        /// Double-clicks outside a row are ignored, and the same rule holds for the source list.
        /// </summary>
        private void ListViewDest_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                EditItem();
            }
        }

        private void ListBoxSource_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                AddItems();
            }
        }

        /// <summary>
        /// The preset index selected before the current change. It lets a cancelled switch away
        /// from the custom layout go back to it, and it tells whether custom columns are at risk.
        /// </summary>
        private int currentIndex = 1;

        /// <summary>
        /// Index 0 is custom and keeps the columns. Higher indexes rebuild them from a preset:
        /// SelectedIndex 1 to 4 map to preset levels 0 to 3. Each level adds columns to the one
        /// before: level 0 has Id, Caption, Price and VatRate; level 1 adds most product fields;
        /// level 2 adds ObjectUID, bulk prices and advanced properties; level 3 adds URL, Picture,
        /// Gallery and Stock.
        /// </summary>
        private void ComboBoxPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxPresets.SelectedIndex != 0)
            {
                // Leaving a non-empty custom layout for a preset asks first, because the preset
                // replaces the columns.
                if (DestFields.Count > 0 && currentIndex == 0)
                {
                    if (MessageBox.Show((string)Resources["looseCustom"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                    {
                        // Going back to the custom entry runs this handler again with index 0,
                        // which keeps the columns.
                        comboBoxPresets.SelectedIndex = currentIndex;
                        return;
                    }
                }
            }

            currentIndex = comboBoxPresets.SelectedIndex;
            int index = comboBoxPresets.SelectedIndex - 1;
            if (index >= 0)
            {
                DestFields.Clear();
                // ObjectUID is only in levels 2 and 3, where it is placed before Id as the first
                // column.
                if (index > 1)
                {
                    AddDestField(FieldObjectUID);
                }
                AddDestField(FieldId);
                AddDestField(FieldCaption);
                if (index > 0)
                {
                    AddDestField(FieldSummary);
                    AddDestField(FieldName);
                }
                AddDestField(FieldPrice);
                AddDestField(FieldVatRate);
                if (index > 0)
                {
                    AddDestField(FieldWeight);
                    AddDestField(FieldSaleStart);
                    AddDestField(FieldSaleEnd);
                    AddDestField(FieldSalePrice);
                    AddDestField(FieldAvailability);
                    AddDestField(FieldStockMode);
                    AddDestField(FieldOrderOutOfStock);
                    AddDestField(FieldPackagingUnit);
                    AddDestField(FieldMinQuantity);
                    AddDestField(FieldMaxQuantity);
                    AddDestField(FieldFolder);
                    AddDestField(FieldBasePriceQuantity);
                    AddDestField(FieldBasePriceUnit);
                    AddDestField(FieldBasePriceBaseQuantity);
                    AddDestField(FieldBasePriceBaseUnit);
                    AddDestField(FieldBasePriceFactor);
                    AddDestField(FieldKeywords);
                    AddDestField(FieldDescription);
                    AddDestField(FieldNonDiscountable);
                    AddDestField(FieldCountries);
                    AddDestField(FieldShippingMethods);
                }
                if (index > 1)
                {
                    for (int i = 1; i <= 10; i++)
                    {
                        AddDestField(FieldBulkPriceQuantity + Convert.ToString(i));
                        AddDestField(FieldBulkPriceAmount + Convert.ToString(i));
                    }

                    foreach(NGAdvancedPropertyDefinitionCategory cat in Session.SettingsShopController.Settings.AdvancedProperties)
                    {
                        foreach(NGAdvancedPropertyDefinition def in cat.Items)
                        {
                            // Definitions of unsupported types have no source field, and
                            // AddDestField skips them.
                            AddDestField(def.Id);
                        }
                    }
                }
                if (index > 2)
                {
                    AddDestField(FieldURL);
                    AddDestField(FieldPicture);
                    AddDestField(FieldGallery);
                    AddDestField(FieldStock);
                }
            }
            // Runs for every selection, including custom, so the used marks always match the
            // current columns.
            UpdateIsUsed();
        }

        /// <summary>
        /// Marks each source field that some column points to, by reference. The User field is
        /// never marked, so it stays available for more columns.
        /// </summary>
        private void UpdateIsUsed()
        {
            foreach (ProductExportSourceField field in SourceFields)
            {
                bool found = false;
                if (field.Id == FieldUser)
                {
                    field.IsUsed = false;
                }
                else
                {
                    foreach (ProductExportDestField item in DestFields)
                    {
                        if (item.SourceField == field)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                field.IsUsed = found;
            }
        }
        /// <summary>
        /// Appends a column for the id with the source caption; an id without a source field adds
        /// nothing.
        /// </summary>
        private void AddDestField(string id)
        {
            ProductExportSourceField? sourceField = GetSourceFieldById(id);
            if (sourceField != null)
            {
                DestFields.Add(new ProductExportDestField() { Caption = sourceField.Caption, SourceField = sourceField });
            }
        }

        /// <summary>
        /// Resets both separators to their defaults, "," for decimals and ";" between cells.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            comboBoxDecimalSeparator.SelectedValue = ",";
            comboBoxSeparator.SelectedValue = ";";
        }

        /// <summary>
        /// Its decimal separator is set at the start of each export; only double and amount values
        /// use it.
        /// </summary>
        private System.Globalization.NumberFormatInfo numberFormatInfoDouble = new System.Globalization.NumberFormatInfo();

        /// <summary>
        /// Maps the separator choices to the text written between cells, so the tab can be chosen
        /// as "{Tab}".
        /// </summary>
        Dictionary<string, string> separators = new Dictionary<string, string>()
        {
            { ";", ";" },
            { ",", "," },
            { "{Tab}", "\t" }
        };

        /// <summary>
        /// Static, so these choices carry over to the next time the dialog opens in the same
        /// process; WriteToControls reads them and ReadFromControls writes them.
        /// </summary>
        static bool recursive = true;
        static string rootUid = "w0000000000000000000000000000024";
        static int preset = 1;
        /// <summary>
        /// Holds the custom layout only while preset 0 is selected; WriteToControls loads it back
        /// into the columns.
        /// </summary>
        static XDocument? customDocument = null;
        static string Separator = ";";
        static string DecimalSeparator = ",";

        string filename = "";
        /// <summary>
        /// Open only inside the using block of WriteProducts; every WriteField overload writes
        /// through it.
        /// </summary>
        TextWriter? writer;
        NGFolder? rootFolder;
        /// <summary>
        /// Set by ReadFromControls before the folder walk and read by LoadUrls and LoadStocks for
        /// each folder.
        /// </summary>
        bool prepareUrls;
        bool prepareStock;

    }
}
