/*
 * Imports products from a semicolon-separated text file into the shop's product folders. A static
 * Show opens a file dialog and parses the file into a header row and a queue of data rows, then
 * shows the window modally. On load the window lists the header columns and the product fields,
 * pre-maps fields to columns by matching captions, and starts an asynchronous walk of the product
 * and picture folder trees. The user maps columns to fields by command or drag and drop, and can
 * save or load the mappings as XML. On OK each row in turn is matched or created, updated, saved
 * and given a stock change, while BusyMode, acceptPending and cancelPending tie the callback
 * chains to the OK button and to closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

using Microsoft.Win32;

using ZalvaRo;

namespace ZalvaRo.UI {
	/// <summary>
	/// Interaction logic for WindowImportProducts.xaml
	/// </summary>
	public partial class WindowImportProducts : Window {
		
		/// <summary>
		/// Registered as dependency properties, so replacing a whole list, as WriteToControls does,
		/// notifies anything bound to the property.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowImportProducts), new UIPropertyMetadata(null));
		public static readonly DependencyProperty SourceFieldsProperty = DependencyProperty.Register("SourceFields", typeof(List<ProductImportSourceField>), typeof(WindowImportProducts), new UIPropertyMetadata(null));
		public static readonly DependencyProperty DestFieldsProperty = DependencyProperty.Register("DestFields", typeof(List<ProductImportDestField>), typeof(WindowImportProducts), new UIPropertyMetadata(null));
		
		/// <summary>
		/// One column of the file: Caption is the header text and Index is its position in every
		/// parsed row, so line[Index] reads this column's cell.
		/// </summary>
		public class ProductImportSourceField : INotifyPropertyChanged {
			String caption = "";
			int index = -1;
			/// <summary>
			/// Shared marker meaning that no column is mapped. Every mapping check compares against
			/// this instance by reference, so clear a mapping by assigning Undefined itself, not a
			/// new object with the same caption.
			/// </summary>
			public static ProductImportSourceField Undefined = new ProductImportSourceField() { Caption = "-", index = -1 };
			public event PropertyChangedEventHandler PropertyChanged;
			
			public String Caption {
				get { return caption; }
				set {
					if (caption != value) {
						caption = value;
						// Passes the outer class's constant, whose value is "Caption".
						OnProperyChanged(FieldCaption);
					}
				}
			}
			public int Index {
				get { return index; }
				set {
					if (index != value) {
						index = value;
						OnProperyChanged("Index");
					}
				}
			}
			
			private void OnProperyChanged(String name) {
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
	
		/// <summary>
		/// A product property that can receive a column. Built-in properties have a fixed Id and no
		/// AdvancedPropertyDefinition, while advanced properties carry their definition. That
		/// difference is how GetDestFieldById and GetAdvancedDestFieldById tell the two kinds apart
		/// when Ids coincide.
		/// </summary>
		public class ProductImportDestField : INotifyPropertyChanged {
			String caption = "";
			String id = "";
			NGAdvancedPropertyDefinition advancedPropertyDefinition = null;
			/// <summary>
			/// Starts unmapped, so every updater ignores a freshly built field until a column is
			/// assigned to it.
			/// </summary>
			ProductImportSourceField sourcefield = ProductImportSourceField.Undefined;
			public event PropertyChangedEventHandler PropertyChanged;
			
			
			public String Caption {
				get { return caption; }
				set {
					if (caption != value) {
						caption = value;
						OnProperyChanged(FieldCaption);
					}
				}
			}
			public String Id {
				get { return id; }
				set {
					if (id != value) {
						id = value;
						OnProperyChanged(FieldId);
					}
				}
			}
			public NGAdvancedPropertyDefinition AdvancedPropertyDefinition {
				get { return advancedPropertyDefinition; }
				set {
					if (advancedPropertyDefinition != value) {
						advancedPropertyDefinition = value;
						OnProperyChanged("AdvancedPropertyDefinition");
					}
				}
			}
			public ProductImportSourceField SourceField {
				get { return sourcefield; }
				set {
					if (sourcefield != value) {
						sourcefield = value;
						OnProperyChanged("SourceField");
					}
				}
			}
			
			private void OnProperyChanged(String name) {
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
	
		/// <summary>
		/// In Idle the import can start at once. LoadProducts covers both folder walks, and
		/// ImportProducts covers the row-by-row save chain.
		/// </summary>
		enum BusyModes { Idle, LoadProducts, ImportProducts };
		
		/// <summary>
		/// Ids of the built-in destination fields. WriteToControls also uses each one as the
		/// resource key for the field's caption, and FieldId doubles as the attribute name in saved
		/// settings files.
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
		const string FieldGallery = "Gallery";
		const string FieldCountries = "Countries";
		const string FieldShippingMethods = "ShippingMethods";
		const string FieldNonDiscountable = "NonDiscountable";
		/// <summary>
		/// These two are prefixes: WriteToControls appends 1 to 10, for example
		/// "BulkPriceQuantity3", and their resources are format strings that take that number.
		/// </summary>
		const string FieldBulkPriceQuantity = "BulkPriceQuantity";
		const string FieldBulkPriceAmount = "BulkPriceAmount";
		
		/// <summary>
		/// Set when OK is pressed while the folder walks are still running; EnumeratePictureFolders
		/// starts the import once the walk ends.
		/// </summary>
		bool acceptPending = false;
		/// <summary>
		/// Set by Window_Closing while the window is busy. Each asynchronous step checks it and
		/// ends the dialog with DialogResult false instead of going on.
		/// </summary>
		bool cancelPending = false;
		BusyModes busyMode = BusyModes.Idle;
		/// <summary>
		/// Setting the mode updates the progress display and the cursor. It also calls
		/// CommandManager.InvalidateRequerySuggested, so the CanExecute handlers, which refuse
		/// while an import runs, are evaluated again.
		/// </summary>
		BusyModes BusyMode {
			get { return busyMode; }
			set {
				busyMode = value;
				switch (busyMode) {
				case BusyModes.Idle:
					progress.Visibility = Visibility.Hidden;
					textBlockProgress.Visibility = Visibility.Hidden;
					CommandManager.InvalidateRequerySuggested();
					Cursor = null;
					break;
				// The target folder picker stays usable while products load, and the progress bar
				// spins because the total is not known.
				case BusyModes.LoadProducts:
					folderProducts.IsEnabled = true;
					progress.Visibility = Visibility.Visible;
					progress.IsIndeterminate = true;
					textBlockProgress.Visibility = Visibility.Visible;
					textBlockProgress.Text = (String)Resources["LoadProducts"];
					CommandManager.InvalidateRequerySuggested();
					Cursor = Cursors.AppStarting;
					break;
				// During the import the folder cannot change, because new products take
				// folderProducts.SelectedUID as their parent. Progress counts rows against the
				// Maximum set in ImportProducts.
				case BusyModes.ImportProducts:
					folderProducts.IsEnabled = false;
					progress.Visibility = Visibility.Visible;
					progress.IsIndeterminate = false;
					textBlockProgress.Visibility = Visibility.Visible;
					textBlockProgress.Text = (String)Resources["ImportProducts"];
					CommandManager.InvalidateRequerySuggested();
					Cursor = Cursors.AppStarting;
					break;
				}
			}
		}
		
		/// <summary>
		/// Both are created at the first stock change in UpdateStock and reused for every later
		/// row.
		/// </summary>
		NGRestShopLoadStock restLoadStock;
		NGRestShopSaveStock restSaveStock;
		
		/// <summary>
		/// Data rows still to import. ImportNextProduct dequeues from the front, so rows are
		/// processed in file order.
		/// </summary>
		Queue<List<string>> lines;
		List<String> headers;
		/// <summary>
		/// Holds the reader only while the using block in LoadFile runs.
		/// </summary>
		TextReader reader;
		String filename;
		/// <summary>
		/// Every product found under the product root folder. EnumerateProductFolders fills it, and
		/// it is searched linearly when rows are matched by ObjectUID or Id.
		/// </summary>
		List<NGProduct> allProducts;
		
		/// <summary>
		/// Session is assigned before InitializeComponent, so it already holds its value while the
		/// markup is built.
		/// </summary>
		public WindowImportProducts(NGSession session) {
			Session = session;
			InitializeComponent();
		}
		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		public List<ProductImportSourceField> SourceFields {
			get { return (List<ProductImportSourceField>)GetValue(SourceFieldsProperty); }
			set { SetValue(SourceFieldsProperty, value); }
		}
		public List<ProductImportDestField> DestFields {
			get { return (List<ProductImportDestField>)GetValue(DestFieldsProperty); }
			set { SetValue(DestFieldsProperty, value); }
		}
		/// <summary>
		/// Shows the open dialog, starting in the user's stored CSV folder. Returns false when the
		/// user cancels, and otherwise whatever LoadFile reports about the chosen file.
		/// </summary>
		bool SelectFile() {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = (string)FindResource("extensionCSV");
			dlg.Filter = (string)FindResource("filterCSV");
			dlg.InitialDirectory = NGUserPaths.Instance["csv"];
			dlg.Title = (String)FindResource("importCSV");
			dlg.ValidateNames = true;
			dlg.CheckFileExists = true;
			if (dlg.ShowDialog(NGUI.GetParentWindow(this)) == true) {
				filename = dlg.FileName;
				return LoadFile();
			}
			return false;
		}
		
		/// <summary>
		/// Reads the file as Windows-1252 text, one physical line at a time, and parses each line
		/// on its own, so a quoted cell cannot span lines. The first line becomes the headers. A
		/// later line is queued only if it has exactly as many cells as the header, so shorter or
		/// longer rows are dropped without notice.
		/// </summary>
		bool LoadFile() {
			try {
				using (reader = new StreamReader(filename, Encoding.GetEncoding(1252))) {
					lines = new Queue<List<string>>();
					headers = null;
					String line = reader.ReadLine();
					while (line != null) {
						List<String> fields = ParseCsvLine(line);
						if (headers == null) {
							headers = fields;
						}
						else {
							if (fields.Count == headers.Count) {
								lines.Enqueue(fields);
							}
							// else: ignore line
						}
						line = reader.ReadLine();
					}
				}
				// A usable file needs a header of at least two columns and at least one data row
				// of the same width. Otherwise the user is told and may open help, and the window
				// is not shown.
				if ((headers == null) || (lines.Count == 0) || (headers.Count <= 1)) {
					if (MessageBox.Show(String.Format((String)Resources["errorFormat"], Path.GetFileName(filename)), Title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes) {
						NGUI.ShowHelpForWindow(this);
					}
					return false;
				}
				return true;
			}
			catch (Exception) {
				// Any read error, such as a missing or locked file, ends here with a message, and
				// the window is not shown.
				MessageBox.Show(String.Format((String)Resources["errorImport"], Path.GetFileName(filename)), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
		}
		/// <summary>
		/// Splits one line on semicolons and honours double quotes: inside quotes a semicolon is
		/// kept and a doubled quote becomes one quote. For example, a;"b;c";"say ""hi""" gives the
		/// three cells a, b;c and say "hi".
		/// </summary>
		List<String> ParseCsvLine(String line) {
			List<String> result = new List<String>();
			StringBuilder nextField = new StringBuilder();
			bool isQuoted = false;
			for (int i = 0; i < line.Length; i++) {
				if (isQuoted) {
					if ((i < (line.Length - 1)) && (line[i] == '"') && (line[i + 1] == '"')) {
						++i;
						nextField.Append('"');
					}
					else if (line[i] == '\"') {
						isQuoted = false;
					}
					else {
						nextField.Append(line[i]);
					}
				}
				else {
					if (line[i] == '"') {
						isQuoted = true;
					}
					else if (line[i] == ';') {
						result.Add(nextField.ToString());
						nextField.Clear();
					}
					else {
						nextField.Append(line[i]);
					}
				}
			}
			// The last cell is added only if it holds text or the line ends with a separator. So
			// "a;b" gives a and b, and "a;" gives a and an empty cell. An empty last cell written
			// as two quotes is not added, which leaves that row one cell short.
			if ((nextField.Length > 0) || ((line.Length > 0) && (line[line.Length - 1] == ';'))) {
				result.Add(nextField.ToString());
			}
			return result;
		}

		/// <summary>
		/// Opens the file dialog first and shows the window only after a file has loaded. Returns
		/// true only when the import ran to the end, because only ImportNextProduct sets
		/// DialogResult to true.
		/// </summary>
		public static bool Show(NGSession session) {
			WindowImportProducts win = new WindowImportProducts(session);
			win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			try {
				if (win.SelectFile()) {
					if (win.ShowDialog() == true) {
						return true;
					}
				}
			}
			catch (Exception) {
				// If the failure came before a file was chosen, filename is still null and
				// Path.GetFileName returns null.
				MessageBox.Show(String.Format((String)win.Resources["errorLoad"], Path.GetFileName(win.filename)), win.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			return false;
		}

		/// <summary>
		/// Works like the other overload, but the window is owned by and centred on the given
		/// window.
		/// </summary>
		public static bool Show(NGSession session, Window owner) {
			WindowImportProducts win = new WindowImportProducts(session);
			win.Owner = owner;
			win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			try {
				if (win.SelectFile()) {
					if (win.ShowDialog() == true) {
						return true;
					}
				}
			}
			catch (Exception) {
				MessageBox.Show(String.Format((String)win.Resources["errorLoad"], Path.GetFileName(win.filename)), win.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			return false;
		}
		
		/// <summary>
		/// Uses the window that contains the control as the owner.
		/// </summary>
		public static bool Show(NGSession session, Control owner) {
			return Show(session, NGUI.GetParentWindow(owner));
		}
		
		/// <summary>
		/// Runs once, from Window_Loaded. It builds one source entry per header and the destination
		/// list in a fixed order. It then maps each destination to the first header whose text
		/// equals the destination's caption, ignoring case, and starts loading the existing
		/// products.
		/// </summary>
		void WriteToControls() {
			// Preselects a fixed folder UID as the import target; the user can change it while
			// products load.
			folderProducts.SelectedUID = "w0000000000000000000000000000024";
			List<ProductImportSourceField> sourcefields = new List<ProductImportSourceField>();
			for (int i = 0; i < headers.Count; ++i) {
				sourcefields.Add(new ProductImportSourceField() { Caption = headers[i], Index = i });
			}
			SourceFields = sourcefields;
			
			List<ProductImportDestField> destfields = new List<ProductImportDestField>();
			foreach (String fieldId in new String[] { 
				FieldObjectUID,
				FieldId, FieldCaption, FieldSummary, FieldName,
				FieldPrice, FieldVatRate, FieldWeight, FieldSaleStart, FieldSaleEnd, FieldSalePrice, FieldPackagingUnit, FieldMinQuantity, FieldMaxQuantity, FieldAvailability, FieldStockMode, FieldOrderOutOfStock, 
				FieldBasePriceQuantity, FieldBasePriceUnit, FieldBasePriceBaseQuantity, FieldBasePriceBaseUnit, FieldBasePriceFactor,
				FieldPicture, FieldGallery, FieldStock, 
				FieldKeywords, FieldDescription, FieldCountries, FieldShippingMethods, FieldNonDiscountable
			}) {
				destfields.Add(new ProductImportDestField() { Caption = (String)Resources[fieldId], Id = fieldId });
			}
			// Ten numbered pairs, giving the Ids BulkPriceQuantity1 through BulkPriceAmount10,
			// which UpdateProductBulkPrices looks up with the same pattern.
			for (int i = 1; i <= 10; ++i) {
				destfields.Add(new ProductImportDestField() { Caption = String.Format((String)Resources[FieldBulkPriceQuantity], i), Id = FieldBulkPriceQuantity + Convert.ToString(i) });
				destfields.Add(new ProductImportDestField() { Caption = String.Format((String)Resources[FieldBulkPriceAmount], i), Id = FieldBulkPriceAmount + Convert.ToString(i) });
			}
			foreach (NGAdvancedPropertyDefinitionCategory category in Session.SettingsShopController.Settings.AdvancedProperties) {
				foreach (NGAdvancedPropertyDefinition d in category.Items) {
					// Only these six definition types have an updater in
					// UpdateProductAdvancedProperties, so other kinds of advanced property are not
					// offered.
					if ((d is NGAdvancedPropertyDefinitionBool) || (d is NGAdvancedPropertyDefinitionColor) || 
						(d is NGAdvancedPropertyDefinitionFloat) || (d is NGAdvancedPropertyDefinitionInt) || 
						(d is NGAdvancedPropertyDefinitionSelect) || (d is NGAdvancedPropertyDefinitionString)) {
						// The caption reads "Category: Property", and a header must read the same
						// for the column to be pre-mapped.
						destfields.Add(new ProductImportDestField() { Caption = String.Format("{0}: {1}", category.Caption, d.Caption), Id = d.Id, AdvancedPropertyDefinition = d });
					}
				}
			}
			DestFields = destfields;
			// Several destinations can take the same column; the break only stops the search at
			// the first matching header for each destination.
			foreach (ProductImportDestField d in DestFields) {
				foreach (ProductImportSourceField s in SourceFields) {
					if (d.Caption.Equals(s.Caption, StringComparison.InvariantCultureIgnoreCase)) {
						d.SourceField = s;
						break;
					}
				}
			}
			
			LoadProducts();
		}
		
		/// <summary>
		/// Finds a built-in destination. Advanced ones are skipped, so an advanced property whose
		/// Id equals a built-in Id cannot shadow it. Callers that pass the built-in constants
		/// always get a field, because WriteToControls adds each of them. OpenSettings handles the
		/// null returned for any other Id.
		/// </summary>
		ProductImportDestField GetDestFieldById(String id) {
			foreach (ProductImportDestField d in DestFields) {
				if ((d.Id == id) && (d.AdvancedPropertyDefinition == null)) {
					return d;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Starts the product-tree walk. It loads the root's children, then seeds the stack with an
		/// enumerator over a one-element list holding the root, so EnumerateProductFolders visits
		/// the root first.
		/// </summary>
		void LoadProducts() {
			BusyMode = BusyModes.LoadProducts;
			allProducts = new List<NGProduct>();
			Session.FolderController.QueueLoadChildren(Session.FolderController.GetFolder("w0000000000000000000000000000024"), delegate(NGFolder folder) {
				List<NGFolder> folders = new List<NGFolder>();
				folders.Add(folder);
				Stack<IEnumerator<NGFolder>> stack = new Stack<IEnumerator<NGFolder>>();
				stack.Push(folders.GetEnumerator());
				EnumerateProductFolders(stack);
			}, OnError, false);
		}
		
		/// <summary>
		/// The second walk, over the picture tree, runs after the product walk. BusyMode stays
		/// LoadProducts, so an OK press is still deferred.
		/// </summary>
		void LoadPictures() {
			BusyMode = BusyModes.LoadProducts;
			Session.FolderController.QueueLoadChildren(Session.FolderController.GetFolder("w0000000000000000000000000000005"), delegate(NGFolder folder) {
				List<NGFolder> folders = new List<NGFolder>();
				folders.Add(folder);
				Stack<IEnumerator<NGFolder>> stack = new Stack<IEnumerator<NGFolder>>();
				stack.Push(folders.GetEnumerator());
				EnumeratePictureFolders(stack);
			}, OnError, false);
		}
		
		/// <summary>
		/// Walks the tree depth-first through callbacks, with one enumerator on the stack per open
		/// folder level. For the next folder at the top level it loads that folder's products, then
		/// loads its subfolders and pushes an enumerator over them; an exhausted enumerator is
		/// popped. For a root R with children A and B, where A holds C, the visiting order is R, A,
		/// C, B. An empty stack starts the picture walk.
		/// </summary>
		void EnumerateProductFolders(Stack<IEnumerator<NGFolder>> stack) {
			// A close request made while busy is honoured here. BusyMode goes to Idle before
			// DialogResult is set, so the Closing event raised by setting DialogResult is no
			// longer cancelled.
			if (cancelPending) {
				if (!DialogResult.HasValue) {
					BusyMode = BusyModes.Idle;
					DialogResult = false;
				}
				return;
			}
			if (stack.Count > 0) {
				IEnumerator<NGFolder> iter = stack.Peek();
				if (iter.MoveNext()) {
					NGFolder current = iter.Current;
					// Product loading and subfolder loading are chained, so each folder's products
					// are added before its children are walked.
					Session.ProductController.QueueLoadChildren(current.ObjectUID, delegate(NGItemList<NGProduct> products) {
						allProducts.AddRange(products.Items);
						Session.FolderController.QueueLoadChildren(current, delegate(NGFolder folder) {
							stack.Push(folder.Children.GetEnumerator());
							EnumerateProductFolders(stack);
						}, OnError, false);
					}, OnError, false, false);
				}
				else {
					stack.Pop();
					EnumerateProductFolders(stack);
				}
			}
			else {
				LoadPictures();
			}
		}
		/// <summary>
		/// The same walk as EnumerateProductFolders, over the picture root. The loaded picture
		/// lists are discarded here; FindPicture later reads pictures through
		/// Session.PictureController by folder UID.
		/// </summary>
		void EnumeratePictureFolders(Stack<IEnumerator<NGFolder>> stack) {
			if (cancelPending) {
				if (!DialogResult.HasValue) {
					BusyMode = BusyModes.Idle;
					DialogResult = false;
				}
				return;
			}
			if (stack.Count > 0) {
				IEnumerator<NGFolder> iter = stack.Peek();
				if (iter.MoveNext()) {
					NGFolder current = iter.Current;
					Session.PictureController.QueueLoadChildren(current.ObjectUID, delegate(NGItemList<NGPicture> pictures) {
						Session.FolderController.QueueLoadChildren(current, delegate(NGFolder folder) {
							stack.Push(folder.Children.GetEnumerator());
							EnumeratePictureFolders(stack);
						}, OnError, false);
					}, OnError, false, false);
				}
				else {
					stack.Pop();
					EnumeratePictureFolders(stack);
				}
			}
			else {
				// Both walks are finished, so an OK press that buttonOK_Click deferred now starts
				// the import.
				BusyMode = BusyModes.Idle;
				if (acceptPending) {
					ImportProducts();
				}
			}
		}
		
		/// <summary>
		/// Any failure in loading, saving or changing stock lands here. OnError does not continue
		/// the chain, so the remaining rows stay queued and the window stays open.
		/// </summary>
		void OnError(Exception ex) {
			BusyMode = BusyModes.Idle;
			NGUI.HandleException(ex);
		}

		void ReadFromControls() {
		}
		
		/// <summary>
		/// Before importing it checks for a target folder, at least one mapped field, and a way to
		/// identify existing products.
		/// </summary>
		bool Validate() {
			if (folderProducts.SelectedUID == "") {
				MessageBox.Show((String)Resources["noFolder"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			if (DestFields.FindAll(delegate(ProductImportDestField s) { return s.SourceField != ProductImportSourceField.Undefined; }).Count == 0) {
				MessageBox.Show((String)Resources["noFields"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			// With neither ObjectUID nor Id mapped, no row can match an existing product, so every
			// row creates one. New products then need Price, Caption and VatRate mapped, and the
			// user must confirm the OnlyNew warning.
			if ((GetDestFieldById(FieldObjectUID).SourceField == ProductImportSourceField.Undefined) && (GetDestFieldById(FieldId).SourceField == ProductImportSourceField.Undefined)) {
				if ((GetDestFieldById(FieldPrice).SourceField == ProductImportSourceField.Undefined) ||
					(GetDestFieldById(FieldCaption).SourceField == ProductImportSourceField.Undefined) ||
					(GetDestFieldById(FieldVatRate).SourceField == ProductImportSourceField.Undefined)) {
					MessageBox.Show((String)Resources["NoCaptionNoPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return false;
				}
				if (MessageBox.Show((String)Resources["OnlyNew"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel) {
					return false;
				}
			}
			return true;
		}

		void buttonCancel_Click(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// The button is disabled at once so the import cannot start twice. If the folder walks are
		/// still running, the request is parked in acceptPending.
		/// </summary>
		void buttonOK_Click(object sender, RoutedEventArgs e) {
			if (Validate()) {
				buttonOK.IsEnabled = false;
				if (BusyMode == BusyModes.Idle) {
					ImportProducts();
				}
				else {
					acceptPending = true;
				}
			}
		}

		/// <summary>
		/// For example, 120 queued rows give a progress range of 0 to 120, and each dequeued row
		/// advances it by one.
		/// </summary>
		void ImportProducts() {
			progress.Maximum = lines.Count;
			progress.Value = 0;
			BusyMode = BusyModes.ImportProducts;
			ImportNextProduct();
		}
		
		NGProduct GetProductByObjectUID(String objectUID) {
			foreach (NGProduct p in allProducts) {
				if (p.ObjectUID == objectUID) {
					return p;
				}
			}
			return null;
		}
		
		NGProduct GetProductById(String id) {
			foreach (NGProduct p in allProducts) {
				if (p.Id == id) {
					return p;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Handles one row per call and continues through callbacks. The product save callbacks
		/// call UpdateStock, which calls back here either directly or after its queued stock task.
		/// An empty queue ends the dialog with DialogResult true.
		/// </summary>
		void ImportNextProduct() {
			if (cancelPending) {
				if (!DialogResult.HasValue) {
					BusyMode = BusyModes.Idle;
					DialogResult = false;
				}
				return;
			}
			if (lines.Count > 0) {
				List<String> line = lines.Dequeue();
				progress.Value++;
				// Shows the progress, for example row 3 of 120, through the ImportProductsEnum
				// format string.
				textBlockProgress.Text = String.Format((String)Resources["ImportProductsEnum"], (int)(progress.Value), (int)(progress.Maximum));
				
				NGProduct product = null;
				
				// Matches by ObjectUID first and falls back to Id. An empty cell skips that key,
				// and the first product in allProducts with an equal value wins.
				ProductImportDestField field = GetDestFieldById(FieldObjectUID);
				if (field.SourceField != ProductImportSourceField.Undefined) {
					String value = line[field.SourceField.Index];
					if (value != "") {
						product = GetProductByObjectUID(value);
					}
				}
				if (product == null) {
					field = GetDestFieldById(FieldId);
					if (field.SourceField != ProductImportSourceField.Undefined) {
						String value = line[field.SourceField.Index];
						if (value != "") {
							product = GetProductById(value);
						}
					}
				}
				
				// A row that matches nothing becomes a new product in the folder selected in the
				// window.
				bool create = false;
				if (product == null) {
					product = new NGProduct() {
						ParentUID = folderProducts.SelectedUID
					};
					create = true;
				}
				
				// New products are saved even if no mapped cell changed them; existing products
				// are saved only when UpdateProduct reports a change.
				bool change = UpdateProduct(product, line);
				
				field = GetDestFieldById(FieldStock);
				
				if (change || create) {
					Session.ProductController.QueueSave(product, true, false, false, 
						delegate(NGObjectChange result) {
							// The returned ObjectUID is written back before UpdateStock runs,
							// because UpdateStock needs it for a product that was just created.
							product.ObjectUID = result.ObjectUID;
							product.ChangeDate = result.ChangeDate;
							if (create) {
								// Adds the new product to the controller's cached item list for
								// the target folder, but only when that folder's list is cached.
								if (Session.ProductController.IsUIDCached(folderProducts.SelectedUID)) {
									Session.ProductController[folderProducts.SelectedUID].Items.Add(product);
								}
							}
							UpdateStock(product, line);
						}, delegate(Exception ex) {
							// Only a clash reported on the "name" property alone is retried, once,
							// with the alternative name that the exception offers. Any other
							// failure, or a second failure, goes to OnError.
							NGRestDuplicateValueException dupEx = ex as NGRestDuplicateValueException;
							if ((dupEx != null) && (dupEx.Collisions.Count == 1) && (dupEx.Collisions[0].PropertyName == "name")) {
								product.Name = dupEx.Collisions[0].PropertyValueAlternative;
								Session.ProductController.QueueSave(product, true, false, false, 
									delegate(NGObjectChange result) {
										product.ObjectUID = result.ObjectUID;
										product.ChangeDate = result.ChangeDate;
										if (create) {
											if (Session.ProductController.IsUIDCached(folderProducts.SelectedUID)) {
												Session.ProductController[folderProducts.SelectedUID].Items.Add(product);
											}
										}
										UpdateStock(product, line);
									}, OnError
								);
							}
							else {
								OnError(ex);
							}
						}
					);
				}
				else {
					UpdateStock(product, line);
				}
			}
			else {
				BusyMode = BusyModes.Idle;
				DialogResult = true;
			}
		}
		
		/// <summary>
		/// A leading plus or minus on the stock cell makes the change relative to the current
		/// stock; otherwise the cell sets the stock outright. "+5" becomes a relative 5, "-3" a
		/// relative -3 (the minus is kept for parsing), and "7" an absolute 7. A non-integer cell,
		/// or no mapped stock column, skips straight to the next row.
		/// </summary>
		void UpdateStock(NGProduct product, List<String> line) {
			ProductImportDestField stockfield = GetDestFieldById(FieldStock);
			if (stockfield.SourceField != ProductImportSourceField.Undefined) {
				String value = line[stockfield.SourceField.Index].Trim();
				bool relative = false;
				if (value.StartsWith("+")) {
					relative = true;
					value = value.Substring(1).Trim();
				}
				else if (value.StartsWith("-")) {
					relative = true;
				}
				int stockchange = 0;
				if (int.TryParse(value, out stockchange)) {
					if (restLoadStock == null) {
						restLoadStock = new NGRestShopLoadStock() { Session = Session };
					}
					if (restSaveStock == null) {
						restSaveStock = new NGRestShopSaveStock() { Session = Session };
					}
					// The read and the save run as a task queued on Session.PrimaryQueue with
					// these three arguments. OnUpdateStockSuccess then continues with the next
					// row.
					Session.PrimaryQueue.Add(
						new NGQueuedTask<String, bool, int, NGShopStock>(
							SaveStockChange, product.ObjectUID, relative, stockchange,
							OnUpdateStockSuccess,
							OnError
						)
					);
					return;
				}
			}
			ImportNextProduct();
		}

		/// <summary>
		/// A relative change adds to the stock read from the shop, counting a missing value as 0.
		/// With a current stock of 10, "+5" saves 15 and "-3" saves 7, while "7" saves 7 whatever
		/// the current stock is.
		/// </summary>
		NGShopStock SaveStockChange(String objectUID, bool relative, int stockChange) {
			int stock = 0;
			if (relative) {
				int? currentstock = restLoadStock.GetStock(objectUID);
				if (currentstock.HasValue) {
					stock += currentstock.Value;
				}
			}
			NGShopStock stockObj = new NGShopStock();
			stockObj.ObjectUID = objectUID;
			stockObj.Stock = stock + stockChange;
			restSaveStock.SaveStock(stockObj);
			return stockObj;
		}

		void OnUpdateStockSuccess(NGShopStock result) {
			ImportNextProduct();
		}
		
		/// <summary>
		/// Runs every field updater without short-circuiting, so all mapped cells are applied, and
		/// returns true if any of them changed the product. Caption runs before Name because Name
		/// can fall back to the new caption.
		/// </summary>
		bool UpdateProduct(NGProduct product, List<String> line) {
			bool change = false;
			if (UpdateProductId(product, line)) {
				change = true;
			}
			if (UpdateProductCaption(product, line)) {
				change = true;
			}
			if (UpdateProductName(product, line)) {
				change = true;
			}
			if (UpdateProductSummary(product, line)) {
				change = true;
			}
			if (UpdateProductPrice(product, line)) {
				change = true;
			}
			if (UpdateProductVatRate(product, line)) {
				change = true;
			}
			if (UpdateProductWeight(product, line)) {
				change = true;
			}
			if (UpdateProductSaleStart(product, line)) {
				change = true;
			}
			if (UpdateProductSaleEnd(product, line)) {
				change = true;
			}
			if (UpdateProductSalePrice(product, line)) {
				change = true;
			}
			if (UpdateProductPackagingUnit(product, line)) {
				change = true;
			}
			if (UpdateProductMinQuantity(product, line)) {
				change = true;
			}
			if (UpdateProductMaxQuantity(product, line)) {
				change = true;
			}
			if (UpdateProductAvailability(product, line)) {
				change = true;
			}
			if (UpdateProductStockMode(product, line)) {
				change = true;
			}
			if (UpdateProductOrderOutOfStock(product, line)) {
				change = true;
			}
			if (UpdateProductAdvancedProperties(product, line)) {
				change = true;
			}
			if (UpdateProductBasePrice(product, line)) {
				change = true;
			}
			if (UpdateProductPicture(product, line)) {
				change = true;
			}
			if (UpdateProductGallery(product, line)) {
				change = true;
			}
			if (UpdateProductKeywords(product, line)) {
				change = true;
			}
			if (UpdateProductDescription(product, line)) {
				change = true;
			}
			if (UpdateProductShippingMethods(product, line)) {
				change = true;
			}
			if (UpdateProductCountries(product, line)) {
				change = true;
			}
			if (UpdateProductNonDiscountable(product, line)) {
				change = true;
			}
			if (UpdateProductBulkPrices(product, line)) {
				change = true;
			}
			return change;
		}

		/// <summary>
		/// The cell lists shipping methods by caption, separated by commas, and the product stores
		/// the UIDs of the methods that are not listed, joined by '|'. With methods A, B and C and
		/// the cell "a, C", only B's UID is stored. An empty cell clears the stored list.
		/// </summary>
		bool UpdateProductShippingMethods(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldShippingMethods);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				if (line[field.SourceField.Index] == "") {
					if (product.ProhibitedShippingMethods != "") {
						product.ProhibitedShippingMethods = "";
						return true;
					}
				}
				else {
					String[] prohibited = line[field.SourceField.Index].Split(new char[] { ',' });
					StringBuilder builder = new StringBuilder();
					foreach (NGShippingMethod m in Session.SettingsShopController.Settings.ShippingsMethods) {
						bool found = false;
						foreach (String s in prohibited) {
							// Commas are removed from the captions because the cell itself is
							// split on commas.
							if (s.Trim().Equals(m.Caption.Replace(",", ""), StringComparison.InvariantCultureIgnoreCase)) {
								found = true;
								break;
							}
						}
						if (!found) {
							if (builder.Length > 0) {
								builder.Append('|');
							}
							builder.Append(m.ObjectUID);
						}
					}
					String newvalue = builder.ToString();
					if (product.ProhibitedShippingMethods != newvalue) {
						product.ProhibitedShippingMethods = newvalue;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Uses the same scheme as shipping methods. Listed countries are matched by Caption, Iso2,
		/// Iso3 or IsoNum, ignoring case, and the Iso2 codes of the unlisted countries are stored,
		/// joined by '|'.
		/// </summary>
		bool UpdateProductCountries(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldCountries);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				if (line[field.SourceField.Index] == "") {
					if (product.ProhibitedCountries != "") {
						product.ProhibitedCountries = "";
						return true;
					}
				}
				else {
					String[] countries = line[field.SourceField.Index].Split(new char[] { ',' });
					StringBuilder builder = new StringBuilder();
					foreach (NGCountry c in Session.SettingsShopController.Settings.Countries) {
						bool found = false;
						foreach (String s in countries) {
							if (s.Trim().Equals(c.Caption.Replace(",", ""), StringComparison.InvariantCultureIgnoreCase) ||
								s.Trim().Equals(c.Iso2.Replace(",", ""), StringComparison.InvariantCultureIgnoreCase) ||
								s.Trim().Equals(c.Iso3.Replace(",", ""), StringComparison.InvariantCultureIgnoreCase) ||
								s.Trim().Equals(c.IsoNum.Replace(",", ""), StringComparison.InvariantCultureIgnoreCase)
							) {
								found = true;
								break;
							}
						}
						if (!found) {
							if (builder.Length > 0) {
								builder.Append('|');
							}
							builder.Append(c.Iso2);
						}
					}
					String newvalue = builder.ToString();
					if (product.ProhibitedCountries != newvalue) {
						product.ProhibitedCountries = newvalue;
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Applies each mapped advanced property through the updater for its definition type; a
		/// definition matches one of the six type checks.
		/// </summary>
		bool UpdateProductAdvancedProperties(NGProduct product, List<String> line) {
			bool change = false;
			foreach (ProductImportDestField d in DestFields) {
				if ((d.AdvancedPropertyDefinition != null) && (d.SourceField != ProductImportSourceField.Undefined)) {
					if ((d.AdvancedPropertyDefinition is NGAdvancedPropertyDefinitionString) && UpdateProductAdvancedPropertyString(product, d, line)) {
						change = true;
					}
					if ((d.AdvancedPropertyDefinition is NGAdvancedPropertyDefinitionSelect) && UpdateProductAdvancedPropertySelect(product, d, line)) {
						change = true;
					}
					if ((d.AdvancedPropertyDefinition is NGAdvancedPropertyDefinitionInt) && UpdateProductAdvancedPropertyInt(product, d, line)) {
						change = true;
					}
					if ((d.AdvancedPropertyDefinition is NGAdvancedPropertyDefinitionFloat) && UpdateProductAdvancedPropertyFloat(product, d, line)) {
						change = true;
					}
					if ((d.AdvancedPropertyDefinition is NGAdvancedPropertyDefinitionBool) && UpdateProductAdvancedPropertyBool(product, d, line)) {
						change = true;
					}
					if ((d.AdvancedPropertyDefinition is NGAdvancedPropertyDefinitionColor) && UpdateProductAdvancedPropertyColor(product, d, line)) {
						change = true;
					}
				}
			}
			return change;
		}

		/// <summary>
		/// Pattern shared by the advanced property updaters. A cell that is not recognised changes
		/// nothing. A value equal to the definition's default removes the key, so only non-default
		/// values are stored. Any other value adds the key, or rewrites it when it differs.
		/// </summary>
		bool UpdateProductAdvancedPropertyBool(NGProduct product, ProductImportDestField destField, List<String> line) {
			NGAdvancedPropertyDefinitionBool definition = destField.AdvancedPropertyDefinition as NGAdvancedPropertyDefinitionBool;
			bool value = false;
			// Accepts the localized Yes, the invariant Yes or True, and the matching words for No,
			// ignoring case under the current culture.
			if (line[destField.SourceField.Index].Equals((String)Resources["Yes"], StringComparison.CurrentCultureIgnoreCase) || line[destField.SourceField.Index].Equals((String)Resources["YesInvariant"], StringComparison.CurrentCultureIgnoreCase) || line[destField.SourceField.Index].Equals((String)Resources["True"], StringComparison.CurrentCultureIgnoreCase)) {
				value = true;
			}
			else if (line[destField.SourceField.Index].Equals((String)Resources["No"], StringComparison.CurrentCultureIgnoreCase) || line[destField.SourceField.Index].Equals((String)Resources["NoInvariant"], StringComparison.CurrentCultureIgnoreCase) || line[destField.SourceField.Index].Equals((String)Resources["False"], StringComparison.CurrentCultureIgnoreCase)) {
				value = false;
			}
			else {
				return false;
			}
			if (value == definition.DefaultValue) {
				if (product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties.Remove(definition.Id);
					return true;
				}
			}
			else {
				if (!product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties[definition.Id] = NG.BoolToString(value);
					return true;
				}
				if (NG.StringToBool(product.AdvancedProperties[definition.Id]) != value) {
					product.AdvancedProperties[definition.Id] = NG.BoolToString(value);
					return true;
				}
			}
			return false;
		}

		bool UpdateProductAdvancedPropertyColor(NGProduct product, ProductImportDestField destField, List<String> line) {
			NGAdvancedPropertyDefinitionColor definition = destField.AdvancedPropertyDefinition as NGAdvancedPropertyDefinitionColor;
			// Transparent is the fallback when the cell does not parse, so a cell that yields
			// Transparent is treated as unrecognised and leaves the property alone.
			Color value = NGColor.ConvertWebColorToRGB(line[destField.SourceField.Index], Colors.Transparent);
			if (value == Colors.Transparent) {
				return false;
			}
			if (value == definition.DefaultValue) {
				if (product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties.Remove(definition.Id);
					return true;
				}
			}
			else {
				if (!product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties[definition.Id] = NGColor.ConvertRGBToWebColor(value);
					return true;
				}
				// The stored value is parsed back before comparing, so a different spelling of the
				// same colour does not count as a change.
				if (NGColor.ConvertWebColorToRGB(product.AdvancedProperties[definition.Id], Colors.Transparent) != value) {
					product.AdvancedProperties[definition.Id] = NGColor.ConvertRGBToWebColor(value);
					return true;
				}
			}
			return false;
		}

		bool UpdateProductAdvancedPropertyFloat(NGProduct product, ProductImportDestField destField, List<String> line) {
			NGAdvancedPropertyDefinitionFloat definition = destField.AdvancedPropertyDefinition as NGAdvancedPropertyDefinitionFloat;
			// Parsed with the definition's precision. Values outside MinValue or MaxValue, where
			// these are set, are ignored rather than clamped.
			double? value = NGUI.StringToDoubleUI(line[destField.SourceField.Index], definition.Precision);
			if (!value.HasValue) {
				return false;
			}
			if ((definition.MaxValue != null) && (value > definition.MaxValue)) {
				return false;
			}
			if ((definition.MinValue != null) && (value < definition.MinValue)) {
				return false;
			}
			if (value.Value == definition.DefaultValue) {
				if (product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties.Remove(definition.Id);
					return true;
				}
			}
			else {
				if (!product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties[definition.Id] = NG.FloatToString(value.Value);
					return true;
				}
				if (NG.StringToFloat(product.AdvancedProperties[definition.Id]) != value) {
					product.AdvancedProperties[definition.Id] = NG.FloatToString(value.Value);
					return true;
				}
			}
			return false;
		}

		bool UpdateProductAdvancedPropertyInt(NGProduct product, ProductImportDestField destField, List<String> line) {
			NGAdvancedPropertyDefinitionInt definition = destField.AdvancedPropertyDefinition as NGAdvancedPropertyDefinitionInt;
			// Follows the float case, with integer parsing and the same bounds checks.
			int? value = NGUI.StringToIntUI(line[destField.SourceField.Index]);
			if (!value.HasValue) {
				return false;
			}
			if ((definition.MaxValue != null) && (value > definition.MaxValue)) {
				return false;
			}
			if ((definition.MinValue != null) && (value < definition.MinValue)) {
				return false;
			}
			if (value.Value == definition.DefaultValue) {
				if (product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties.Remove(definition.Id);
					return true;
				}
			}
			else {
				if (!product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties[definition.Id] = NG.IntToString(value.Value);
					return true;
				}
				if (NG.StringToInt(product.AdvancedProperties[definition.Id]) != value) {
					product.AdvancedProperties[definition.Id] = NG.IntToString(value.Value);
					return true;
				}
			}
			return false;
		}

		bool UpdateProductAdvancedPropertyString(NGProduct product, ProductImportDestField destField, List<String> line) {
			NGAdvancedPropertyDefinitionString definition = destField.AdvancedPropertyDefinition as NGAdvancedPropertyDefinitionString;
			// Any text is accepted, an empty cell included, and is stored unless it equals the
			// default.
			String value = line[destField.SourceField.Index];
			if (value == definition.DefaultValue) {
				if (product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties.Remove(definition.Id);
					return true;
				}
			}
			else {
				if (!product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties[definition.Id] = value;
					return true;
				}
				if (product.AdvancedProperties[definition.Id] != value) {
					product.AdvancedProperties[definition.Id] = value;
					return true;
				}
			}
			return false;
		}

		bool UpdateProductAdvancedPropertySelect(NGProduct product, ProductImportDestField destField, List<String> line) {
			NGAdvancedPropertyDefinitionSelect definition = destField.AdvancedPropertyDefinition as NGAdvancedPropertyDefinitionSelect;
			String value = line[destField.SourceField.Index];
			// Only a cell that is one of the definition's Values is applied; any other text
			// changes nothing.
			if (!definition.Values.Contains(value)) {
				return false;
			}
			if (value == definition.DefaultValue) {
				if (product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties.Remove(definition.Id);
					return true;
				}
			}
			else {
				if (!product.AdvancedProperties.ContainsKey(definition.Id)) {
					product.AdvancedProperties[definition.Id] = value;
					return true;
				}
				if (product.AdvancedProperties[definition.Id] != value) {
					product.AdvancedProperties[definition.Id] = value;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductCaption(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldCaption);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String caption = line[field.SourceField.Index];
				// The caption is cut to 250 characters before comparing, so an overlong cell whose
				// first 250 characters match the current caption counts as unchanged.
				if (caption.Length > 250) {
					caption = caption.Substring(0, 250);
				}
				if (caption != product.Caption) {
					product.Caption = caption;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Uses the mapped Name cell or, when no Name column is mapped, the caption of a product
		/// that has no name yet. The value goes through NG.SafeFilename and gets ".html" appended
		/// unless it already ends in .html, .htm or .php, ignoring case; an empty result gets no
		/// suffix.
		/// </summary>
		bool UpdateProductName(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldName);
			String value = null;
			if (field.SourceField != ProductImportSourceField.Undefined) {
				value = line[field.SourceField.Index];
			}
			else if ((product.Name == "") && (product.Caption != "")) {
				value = product.Caption;
			}
			if (value != null) {
				value = NG.SafeFilename(value, true);
				if ((value != "") && !value.EndsWith(".html", StringComparison.InvariantCultureIgnoreCase) && !value.EndsWith(".htm", StringComparison.InvariantCultureIgnoreCase) && !value.EndsWith(".php", StringComparison.InvariantCultureIgnoreCase)) {
					value = value + ".html";
				}
				if (value != product.Name) {
					product.Name = value;
					return true;
				}
			}
			return false;
		}

		bool UpdateProductId(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldId);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String id = line[field.SourceField.Index];
				// The Id is cut to 250 characters, as the caption is.
				if (id.Length > 250) {
					id = id.Substring(0, 250);
				}
				if (id != product.Id) {
					product.Id = id;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An empty cell or a picture that cannot be found leaves the current picture untouched. A
		/// found picture is assigned and reported as a change.
		/// </summary>
		bool UpdateProductPicture(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldPicture);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String value = GetPictureUid(line[field.SourceField.Index]);
				if (value != "") {
					product.Picture = value;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The cell holds comma-separated picture references, and those that cannot be found are
		/// skipped. The gallery is replaced only if at least one picture was found and the new XML
		/// differs from the current XML.
		/// </summary>
		bool UpdateProductGallery(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldGallery);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String value = line[field.SourceField.Index];
				if (value != "") {
					String[] filenames = value.Split(new char[] { ',' });
					NGBouquet bouquet = new NGBouquet();
					foreach (String filename in filenames) {
						String picture = GetPictureUid(filename.Trim());
						if (picture != "") {
							bouquet.Items.Add(new NGBouquetItem(picture, "", "NGPicture"));
						}
					}
					if ((bouquet.Items.Count > 0) && (product.BouquetItems != bouquet.ItemsXML)) {
						product.BouquetItems = bouquet.ItemsXML;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Resolves a picture reference to a UID, or to "" if none is found. Backslashes become
		/// slashes. A reference with a slash is a path under the picture root, after any leading
		/// server URL for the root's images path is removed. The first segment is dropped when it
		/// is empty or names the root: "/sub/a.jpg" looks for a.jpg in folder sub. A bare name is
		/// searched through the whole tree.
		/// </summary>
		String GetPictureUid(String value) {
			if (value == "") {
				return "";
			}
			value = value.Replace('\\', '/');
			if (value.Contains("/")) {
				// Built Unix-style from ServerURL, "images" and the picture root folder's name.
				String serverUrl = NG.CombinePathsUnix(Session.ServerURL, "images", Session.FolderController.GetFolder("w0000000000000000000000000000005").Name);
				if (value.StartsWith(serverUrl, StringComparison.InvariantCultureIgnoreCase)) {
					value = value.Substring(serverUrl.Length);
				}
				String[] path = value.Split('/');
				Queue<String> parts = new Queue<string>(path);
				if ((parts.Peek().Equals(Session.FolderController.GetFolder("w0000000000000000000000000000005").Name, StringComparison.InvariantCultureIgnoreCase)) ||
						((Session.FolderController.GetFolder("w0000000000000000000000000000005").Caption != "") && parts.Peek().Equals(Session.FolderController.GetFolder("w0000000000000000000000000000005").Caption, StringComparison.InvariantCultureIgnoreCase)) ||
						(parts.Peek() == "")) {
					parts.Dequeue();
				}
				return FindPicture(Session.FolderController.GetFolder("w0000000000000000000000000000005"), parts);
			}
			return FindPicture(Session.FolderController.GetFolder("w0000000000000000000000000000005"), value);
		}
		
		/// <summary>
		/// Follows the queued path: each part except the last names a subfolder, by name or caption
		/// ignoring case, and the last part names a picture in the folder reached. The first folder
		/// that matches is followed, with no backtracking to a sibling of the same name.
		/// </summary>
		String FindPicture(NGFolder folder, Queue<String> parts) {
			if (parts.Count == 0) {
				return "";
			}
			String part = parts.Dequeue();
			if (parts.Count == 0) {
				foreach (NGPicture p in Session.PictureController[folder.ObjectUID].Items) {
					if ((p.Name.Equals(part, StringComparison.InvariantCultureIgnoreCase)) || ((p.Caption != "") && p.Caption.Equals(part, StringComparison.InvariantCultureIgnoreCase))) {
						return p.ObjectUID;
					}
				}
			}
			else {
				foreach (NGFolder f in folder.Children) {
					if ((f.Name.Equals(part, StringComparison.InvariantCultureIgnoreCase)) || ((f.Caption != "") && f.Caption.Equals(part, StringComparison.InvariantCultureIgnoreCase))) {
						return FindPicture(f, parts);
					}
				}
			}
			return "";
		}

		/// <summary>
		/// Searches depth-first by name or caption. A folder's own pictures are checked before its
		/// subfolders, and the first match wins.
		/// </summary>
		String FindPicture(NGFolder folder, String value) {
			foreach (NGPicture p in Session.PictureController[folder.ObjectUID].Items) {
				if ((p.Name.Equals(value, StringComparison.InvariantCultureIgnoreCase)) || ((p.Caption != "") && p.Caption.Equals(value, StringComparison.InvariantCultureIgnoreCase))) {
					return p.ObjectUID;
				}
			}
			foreach (NGFolder f in folder.Children) {
				String p = FindPicture(f, value);
				if (p != "") {
					return p;
				}
			}
			return "";
		}

		bool UpdateProductKeywords(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldKeywords);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// The cell is cleaned through NGUI.CleanupKeywords before it is compared.
				String value = NGUI.CleanupKeywords(line[field.SourceField.Index]);
				if (value != product.Keywords) {
					product.Keywords = value;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductDescription(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldDescription);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String description = line[field.SourceField.Index];
				if (description != product.Description) {
					product.Description = description;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductSummary(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldSummary);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String summary = line[field.SourceField.Index];
				if (summary != product.Summary) {
					product.Summary = summary;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A tier counts only when both its quantity and amount columns are mapped, and a tier
		/// whose quantity does not parse is left out. If no tier is mapped, the bulk prices stay
		/// untouched. If tiers are mapped but all are empty, the string of the empty list is
		/// compared and written.
		/// </summary>
		bool UpdateProductBulkPrices(NGProduct product, List<String> line) {
			NGBulkPrices prices = null;
			for (int i = 1; i <= 10; ++i) {
				ProductImportDestField fieldAmount = GetDestFieldById(FieldBulkPriceAmount + Convert.ToString(i));
				ProductImportDestField fieldQuantity = GetDestFieldById(FieldBulkPriceQuantity + Convert.ToString(i));
				if ((fieldAmount.SourceField != ProductImportSourceField.Undefined) && (fieldQuantity.SourceField != ProductImportSourceField.Undefined)) {
					if (prices == null) {
						prices = new NGBulkPrices();
					}
					NGAmount amount = NGUI.StringToAmount(line[fieldAmount.SourceField.Index]);
					int? quantity = NGUI.StringToIntUI(line[fieldQuantity.SourceField.Index]);
					if (quantity != null) {
						prices.Add(new NGBulkPrice() { Quantity = (int)quantity, Amount = amount });
					}
				}
			}
			if (prices != null) {
				String value = prices.ToString();
				if (value != product.BulkPricesVerbose) {
					product.BulkPricesVerbose = prices.ToString();
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductPrice(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldPrice);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// Parsed with two decimal places; a cell that does not parse leaves the price
				// unchanged.
				double? price = NGUI.StringToDoubleUI(line[field.SourceField.Index], 2);
				if (price != null) {
					if (price != product.Price) {
						product.Price = (double)price;
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// The column states that a product is not discountable, so the product flag is the
		/// inverse. Yes or True sets Discountable to false, No or False sets it to true, and any
		/// other text changes nothing.
		/// </summary>
		bool UpdateProductNonDiscountable(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldNonDiscountable);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				bool value = false;
				if (line[field.SourceField.Index].Equals((String)Resources["Yes"], StringComparison.CurrentCultureIgnoreCase) || line[field.SourceField.Index].Equals((String)Resources["YesInvariant"], StringComparison.CurrentCultureIgnoreCase) || line[field.SourceField.Index].Equals((String)Resources["True"], StringComparison.CurrentCultureIgnoreCase)) {
					value = false;
				}
				else if (line[field.SourceField.Index].Equals((String)Resources["No"], StringComparison.CurrentCultureIgnoreCase) || line[field.SourceField.Index].Equals((String)Resources["NoInvariant"], StringComparison.CurrentCultureIgnoreCase) || line[field.SourceField.Index].Equals((String)Resources["False"], StringComparison.CurrentCultureIgnoreCase)) {
					value = true;
				}
				else {
					return false;
				}
				if (value != product.Discountable) {
					product.Discountable = value;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductVatRate(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldVatRate);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				double? vatrate = NGUI.StringToDoubleUI(line[field.SourceField.Index], 2);
				if (vatrate != null) {
					// Rates outside 0 to 100 are ignored.
					if ((vatrate >= 0) && (vatrate <= 100) && (vatrate != product.VatRate)) {
						product.VatRate = (double)vatrate;
						return true;
					}
				}
			}
			return false;
		}
		
		bool UpdateProductWeight(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldWeight);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// Parsed with three decimal places; negative weights are ignored.
				double? weight = NGUI.StringToDoubleUI(line[field.SourceField.Index], 3);
				if (weight != null) {
					if ((weight >= 0) && (weight != product.Weight)) {
						product.Weight = (double)weight;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// An empty cell clears the sale start to DateTime.MinValue. Other text is parsed under the
		/// current culture and ignored if it does not parse. SaleEnd follows the same rule.
		/// </summary>
		bool UpdateProductSaleStart(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldSaleStart);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				if (line[field.SourceField.Index] == "") {
					if (product.SaleStart != DateTime.MinValue) {
						product.SaleStart = DateTime.MinValue;
						return true;
					}
				}
				else {
					DateTime value;
					if (DateTime.TryParse(line[field.SourceField.Index], CultureInfo.CurrentCulture, DateTimeStyles.None, out value)) {
						if (value != product.SaleStart) {
							product.SaleStart = value;
							return true;
						}
					}
				}
			}
			return false;
		}
		
		bool UpdateProductSaleEnd(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldSaleEnd);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				if (line[field.SourceField.Index] == "") {
					if (product.SaleEnd != DateTime.MinValue) {
						product.SaleEnd = DateTime.MinValue;
						return true;
					}
				}
				else {
					DateTime value;
					if (DateTime.TryParse(line[field.SourceField.Index], CultureInfo.CurrentCulture, DateTimeStyles.None, out value)) {
						if (value != product.SaleEnd) {
							product.SaleEnd = value;
							return true;
						}
					}
				}
			}
			return false;
		}
		
		bool UpdateProductSalePrice(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldSalePrice);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// Every cell, an empty one included, is converted with NGUI.StringToAmount and
				// compared using Equals.
				NGAmount saleprice = NGUI.StringToAmount(line[field.SourceField.Index]);
				if (!saleprice.Equals(product.SalePrice)) {
					product.SalePrice = saleprice;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductPackagingUnit(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldPackagingUnit);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				String unit = line[field.SourceField.Index];
				if (unit.Length > 250) {
					unit = unit.Substring(0, 250);
				}
				if (unit != product.PackagingUnit) {
					product.PackagingUnit = unit;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// An empty cell means 0, and text that is not an integer leaves the value unchanged.
		/// MaxQuantity follows the same rule.
		/// </summary>
		bool UpdateProductMinQuantity(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldMinQuantity);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				if (line[field.SourceField.Index] == "") {
					if (product.MinQuantity != 0) {
						product.MinQuantity = 0;
						return true;
					}
				}
				else {
					int? quantity = NGUI.StringToIntUI(line[field.SourceField.Index]);
					if (quantity != null) {
						if (quantity != product.MinQuantity) {
							product.MinQuantity = (int)quantity;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Applies only when all five base-price columns are mapped. When both quantities and the
		/// factor parse as positive numbers, the new base price replaces the old one if they
		/// differ. Any other combination, such as an empty factor, resets the base price to
		/// NGBasePrice.Undefined.
		/// </summary>
		bool UpdateProductBasePrice(NGProduct product, List<String> line) {
			ProductImportDestField fieldQuantity = GetDestFieldById(FieldBasePriceQuantity);
			ProductImportDestField fieldUnit = GetDestFieldById(FieldBasePriceUnit);
			ProductImportDestField fieldBaseQuantity = GetDestFieldById(FieldBasePriceBaseQuantity);
			ProductImportDestField fieldBaseUnit = GetDestFieldById(FieldBasePriceBaseUnit);
			ProductImportDestField fieldFactor = GetDestFieldById(FieldBasePriceFactor);
			
			if ((fieldQuantity.SourceField != ProductImportSourceField.Undefined) && (fieldUnit.SourceField != ProductImportSourceField.Undefined) && 
				(fieldBaseQuantity.SourceField != ProductImportSourceField.Undefined) && (fieldBaseUnit.SourceField != ProductImportSourceField.Undefined) 
				&& (fieldFactor.SourceField != ProductImportSourceField.Undefined)) {
				
				double? quantity = NGUI.StringToDoubleUI(line[fieldQuantity.SourceField.Index], 2);
				String unit = line[fieldUnit.SourceField.Index];
				double? baseQuantity = NGUI.StringToDoubleUI(line[fieldBaseQuantity.SourceField.Index], 2);
				String baseUnit = line[fieldBaseUnit.SourceField.Index];
				double? factor = NGUI.StringToDoubleUI(line[fieldFactor.SourceField.Index], 2);
				if ((quantity != null) && (baseQuantity != null) && (factor != null) && (quantity > 0) && (baseQuantity > 0) && (factor > 0)) {
					NGBasePrice basePrice = new NGBasePrice() {
						Quantity = (double)quantity, Unit = unit, 
						BaseQuantity = (double)baseQuantity, BaseUnit = baseUnit, 
						Factor = (double)factor
					};
					if (!product.BasePrice.Equals(basePrice)) {
						product.BasePrice = basePrice;
						return true;
					}
				}
				else if (!product.BasePrice.Equals(NGBasePrice.Undefined)) {
					product.BasePrice = NGBasePrice.Undefined;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductMaxQuantity(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldMaxQuantity);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				if (line[field.SourceField.Index] == "") {
					if (product.MaxQuantity != 0) {
						product.MaxQuantity = 0;
						return true;
					}
				}
				else {
					int? quantity = NGUI.StringToIntUI(line[field.SourceField.Index]);
					if (quantity != null) {
						if (quantity != product.MaxQuantity) {
							product.MaxQuantity = (int)quantity;
							return true;
						}
					}
				}
			}
			return false;
		}
		
		bool UpdateProductAvailability(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldAvailability);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// The cell must equal the localized InStock, OutOfStock or Backordered word,
				// ignoring case; any other text changes nothing.
				if (line[field.SourceField.Index].Equals((String)Resources["InStock"], StringComparison.CurrentCultureIgnoreCase) && (product.Availability != NGProduct.Availabilities.InStock)) {
					product.Availability = NGProduct.Availabilities.InStock;
					return true;
				}
				else if (line[field.SourceField.Index].Equals((String)Resources["OutOfStock"], StringComparison.CurrentCultureIgnoreCase) && (product.Availability != NGProduct.Availabilities.OutOfStock)) {
					product.Availability = NGProduct.Availabilities.OutOfStock;
					return true;
				}
				else if (line[field.SourceField.Index].Equals((String)Resources["Backordered"], StringComparison.CurrentCultureIgnoreCase) && (product.Availability != NGProduct.Availabilities.Backordered)) {
					product.Availability = NGProduct.Availabilities.Backordered;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductStockMode(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldStockMode);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// Works like Availability, with the localized None, OutOfStock and Backordered
				// words.
				if (line[field.SourceField.Index].Equals((String)Resources["None"], StringComparison.CurrentCultureIgnoreCase) && (product.StockMode != NGProduct.StockModes.None)) {
					product.StockMode = NGProduct.StockModes.None;
					return true;
				}
				else if (line[field.SourceField.Index].Equals((String)Resources["OutOfStock"], StringComparison.CurrentCultureIgnoreCase) && (product.StockMode != NGProduct.StockModes.OutOfStock)) {
					product.StockMode = NGProduct.StockModes.OutOfStock;
					return true;
				}
				else if (line[field.SourceField.Index].Equals((String)Resources["Backordered"], StringComparison.CurrentCultureIgnoreCase) && (product.StockMode != NGProduct.StockModes.Backordered)) {
					product.StockMode = NGProduct.StockModes.Backordered;
					return true;
				}
			}
			return false;
		}
		
		bool UpdateProductOrderOutOfStock(NGProduct product, List<String> line) {
			ProductImportDestField field = GetDestFieldById(FieldOrderOutOfStock);
			if (field.SourceField != ProductImportSourceField.Undefined) {
				// Only the localized Yes and No words are recognised here, not the invariant or
				// True/False variants used by other updaters.
				if (line[field.SourceField.Index].Equals((String)Resources["Yes"], StringComparison.CurrentCultureIgnoreCase) && !product.OrderOutOfStock) {
					product.OrderOutOfStock = true;
					return true;
				}
				else if (line[field.SourceField.Index].Equals((String)Resources["No"], StringComparison.CurrentCultureIgnoreCase) && product.OrderOutOfStock) {
					product.OrderOutOfStock = false;
					return true;
				}
			}
			return false;
		}
		
		void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

		/// <summary>
		/// Add is enabled only when both lists exist, each has a selection, and no import is
		/// running; leaving CanExecute unset keeps the command disabled. The null checks cover the
		/// case where the named controls do not exist yet.
		/// </summary>
		void CommandBindingAdd_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (listBoxSource == null) {
				return;
			}
			if (listViewDest == null) {
				return;
			}
			if (listBoxSource.SelectedItem == null) {
				return;
			}
			if (listViewDest.SelectedItem == null) {
				return;
			}
			if (BusyMode == BusyModes.ImportProducts) {
				return;
			}
			e.CanExecute = true;
			e.Handled = true;
		}

		void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e) {
			if (listViewDest.SelectedItem == null) {
				return;
			}
			if (listBoxSource.SelectedItem == null) {
				return;
			}
			if (BusyMode == BusyModes.ImportProducts) {
				return;
			}
			((ProductImportDestField)listViewDest.SelectedItem).SourceField = (ProductImportSourceField)listBoxSource.SelectedItem;
		}

		void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (listBoxSource == null) {
				return;
			}
			if (listViewDest == null) {
				return;
			}
			if (BusyMode == BusyModes.ImportProducts) {
				return;
			}
			if (listViewDest.SelectedItem == null) {
				return;
			}
			// Delete is disabled when the selected destination has no column mapped.
			if (((ProductImportDestField)listViewDest.SelectedItem).SourceField == ProductImportSourceField.Undefined) {
				return;
			}
			e.CanExecute = true;
			e.Handled = true;
		}

		/// <summary>
		/// Clears every selected destination, although CanExecute looked only at the primary
		/// selection.
		/// </summary>
		void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e) {
			foreach (ProductImportDestField f in NGUI.GetSelectedItems<ProductImportDestField>(listViewDest)) {
				f.SourceField = ProductImportSourceField.Undefined;
			}
		}

		void listBoxSource_Drag(object sender, MouseEventArgs e) {
			ProductImportSourceField field = listBoxSource.SelectedItem as ProductImportSourceField;
			if (field != null) {
				DataObject data = new DataObject();
				data.SetData(typeof(ProductImportSourceField), field);
				// DoDragDrop blocks until the drop ends, and the list's drag state is reset
				// afterwards.
				DragDrop.DoDragDrop(this, data, DragDropEffects.Link);
				listBoxSource.Dragging = false;
			}
		}

		/// <summary>
		/// Link is offered only over a destination row that is not selected, and the drop marker
		/// shows where the column will land.
		/// </summary>
		void listViewDest_DragOver(object sender, DragEventArgs e) {
			e.Effects = DragDropEffects.None;
			if (e.Data.GetDataPresent(typeof(ProductImportSourceField))) {
				ListViewItem item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
				if ((item != null) && !item.IsSelected) {
					NGUI.DrawDropMarker(listViewDest, item);
					e.Effects = DragDropEffects.Link;
				}
			}
			e.Handled = true;
		}

		/// <summary>
		/// Assigns the dragged column to the destination row under the cursor, and removes the
		/// marker whatever happens.
		/// </summary>
		void listViewDest_Drop(object sender, DragEventArgs e) {
			if (e.Data.GetDataPresent(typeof(ProductImportSourceField))) {
				ListViewItem item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
				if (item != null) {
					ProductImportDestField field = listViewDest.ItemContainerGenerator.ItemFromContainer(item) as ProductImportDestField;
					if (field != null) {
						field.SourceField = (ProductImportSourceField)e.Data.GetData(typeof(ProductImportSourceField));
					}
				}
			}
			NGUI.DrawDropMarker(listViewDest, null);
		}

		void listViewDest_DragLeave(object sender, DragEventArgs e) {
			NGUI.DrawDropMarker(listViewDest, null);
		}

		void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(this);
		}
		
		void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e) {
			SaveSettings();
		}
		
		/// <summary>
		/// Writes the current mappings as XML: one Field element per mapped destination, holding
		/// the destination Id in an "Id" attribute and the header text as its content. Because
		/// header text is stored rather than the index, the settings also apply to a file whose
		/// columns are in a different order.
		/// </summary>
		void SaveSettings() {
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.DefaultExt = (string)FindResource("extensionSettings");
			dlg.Filter = (string)FindResource("filterSettings");
			dlg.InitialDirectory = NGUserPaths.Instance["ngexportsettings"];
			dlg.Title = (String)FindResource("saveSettings");
			dlg.FileName = (String)FindResource("filenameSettings");
			dlg.ValidateNames = true;
			if (dlg.ShowDialog() == true) {
				try {
					XDocument xd = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
					XElement root = new XElement("ImportSettings");
					xd.Add(root);
					foreach (ProductImportDestField f in DestFields) {
						if (f.SourceField != ProductImportSourceField.Undefined) {
							root.Add(new XElement("Field", new XAttribute(FieldId, f.Id), f.SourceField.Caption));
						}
					}
					xd.Save(dlg.FileName);
				}
				catch (Exception) {
					MessageBox.Show((String)Resources["errorSave"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}

		void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e) {
			OpenSettings();
		}
		
		/// <summary>
		/// Clears all mappings, then restores each saved one whose destination Id and header text
		/// both still exist; the rest are skipped. If the file is malformed, the error comes part
		/// way through, and the mappings applied so far stay in place.
		/// </summary>
		void OpenSettings() {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = (string)FindResource("extensionSettings");
			dlg.Filter = (string)FindResource("filterSettings");
			dlg.InitialDirectory = NGUserPaths.Instance["ngexportsettings"];
			dlg.Title = (String)FindResource("openSettings");
			dlg.CheckFileExists = true;
			if (dlg.ShowDialog() == true) {
				try {
					ClearSettings();
					XDocument xd = XDocument.Load(dlg.FileName);
					foreach (XElement el in xd.Root.Elements("Field")) {
						// A Field element without the attribute throws here and is handled by the
						// catch below.
						String destId = el.Attribute(FieldId).Value;
						String sourceCaption = el.Value;
						ProductImportDestField destField = GetDestFieldById(destId);
						if (destField == null) {
							destField = GetAdvancedDestFieldById(destId);
						}
						ProductImportSourceField sourceField = GetSourceFieldByCaption(sourceCaption);
						if ((destField != null) && (sourceField != null)) {
							destField.SourceField = sourceField;
						}
					}
				}
				catch (Exception) {
					MessageBox.Show((String)Resources["errorOpen"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}
		
		/// <summary>
		/// The counterpart of GetDestFieldById for advanced properties, tried only when no built-in
		/// field has the Id.
		/// </summary>
		ProductImportDestField GetAdvancedDestFieldById(String id) {
			foreach (ProductImportDestField d in DestFields) {
				if ((d.Id == id) && (d.AdvancedPropertyDefinition != null)) {
					return d;
				}
			}
			return null;
		}
		
		/// <summary>
		/// The header match ignores case under the current culture, and the first equal header wins
		/// when headers repeat.
		/// </summary>
		ProductImportSourceField GetSourceFieldByCaption(String caption) {
			foreach (ProductImportSourceField field in SourceFields) {
				if (field.Caption.Equals(caption, StringComparison.CurrentCultureIgnoreCase)) {
					return field;
				}
			}
			return null;
		}

		void CommandBindingNew_Executed(object sender, ExecutedRoutedEventArgs e) {
			if (MessageBox.Show((String)Resources["DeleteAll"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK) {
				ClearSettings();
			}
		}
		
		void ClearSettings() {
			foreach (ProductImportDestField field in DestFields) {
				field.SourceField = ProductImportSourceField.Undefined;
			}
		}

		/// <summary>
		/// While a walk or an import is running, the close is refused and cancelPending is set. The
		/// running chain sees the flag at its next step and closes the dialog with DialogResult
		/// false.
		/// </summary>
		void Window_Closing(object sender, CancelEventArgs e) {
			if (BusyMode != BusyModes.Idle) {
				e.Cancel = true;
				cancelPending = true;
			}
		}

		/// <summary>
		/// Save, Open and New share one rule: each is available unless an import is running.
		/// </summary>
		void CommandBindingSave_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (listBoxSource == null) {
				return;
			}
			if (listViewDest == null) {
				return;
			}
			if (BusyMode == BusyModes.ImportProducts) {
				return;
			}
			e.CanExecute = true;
			e.Handled = true;
		}
		
		void CommandBindingOpen_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (listBoxSource == null) {
				return;
			}
			if (listViewDest == null) {
				return;
			}
			if (BusyMode == BusyModes.ImportProducts) {
				return;
			}
			e.CanExecute = true;
			e.Handled = true;
		}
		
		void CommandBindingNew_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (listBoxSource == null) {
				return;
			}
			if (listViewDest == null) {
				return;
			}
			if (BusyMode == BusyModes.ImportProducts) {
				return;
			}
			e.CanExecute = true;
			e.Handled = true;
		}
	}
}
