/*
 * Runs a modal dialog that creates a shop product together with its product page. OK validates the
 * form, builds a fresh page and product from the controls, optionally checks the page limit, and
 * then runs a chain of queued saves, each started from the previous save's success callback:
 * product, page, product again, and finally a shop paragraph inside the page's "content" stream.
 * The product and the page each store the other's ObjectUID, which is why the product is saved
 * twice. Only the last success sets DialogResult, so AddPage returns the page only after every
 * save in the chain succeeded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;
namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowAddProductPage.xaml
    /// </summary>
    public partial class WindowAddProductPage : Window
    {
		#region Dependency properties

		/// <summary>
		/// Registered below as a dependency property with a null default; WriteToControls and every
		/// step of the save chain read it, so the constructor sets it before InitializeComponent.
		/// </summary>
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAddProductPage), new UIPropertyMetadata(null));

		#endregion
		
		#region Web status data

		/// <summary>
		/// Backing field for LoadState; Window_Closing reads it to refuse closing while a save is
		/// running.
		/// </summary>
		private NGObject.LoadStates loadState; // Page loading

		/// <summary>
		/// Write-only switch for the busy UI: Loading shows the spinner, disables OK and Cancel and
		/// sets the wait cursor; every other state, Normal or Error alike, undoes all of that so
		/// the user can retry or leave.
		/// </summary>
		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;
				switch (loadState)
				{
					case NGObject.LoadStates.Loading:
						waitSpinnerSave.Visibility = Visibility.Visible;
						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;
						Cursor = Cursors.Wait;
						break;
					default:
						waitSpinnerSave.Visibility = Visibility.Hidden;
						buttonOK.IsEnabled = true;
						buttonCancel.IsEnabled = true;
						Cursor = null;
						break;
				}
			}
		}

		#endregion

		#region Implementation data
		
		/// <summary>
		/// Replaced by ReadFromControls on each OK press; AddPage returns it once DialogResult is
		/// true.
		/// </summary>
		private NGPluginPage newPage;
		private NGProduct newProduct;
		/// <summary>
		/// Receives the new page after it is saved; its ParentUID also becomes the new page's
		/// parent.
		/// </summary>
		private NGItemList<NGPluginPage> parentItems; // For showing the new item afterwards
		/// <summary>
		/// Folder that WriteToControls preselects in the product folder selector.
		/// </summary>
		private string productFolderUID = "";
		
		#endregion

		#region Construction
		
		public WindowAddProductPage(NGSession session, NGItemList<NGPluginPage> parentItems, string productFolderUID)
		{
			this.Session = session;
			this.parentItems = parentItems;
			this.productFolderUID = productFolderUID;
			InitializeComponent();
		}

		#endregion

		#region Static UI (opening windows and matte)

		/// <summary>
		/// Shows the dialog centred on screen; returns the saved page, or null when the dialog
		/// closes without DialogResult true.
		/// </summary>
		public static NGPluginPage AddPage(NGSession session, NGItemList<NGPluginPage> parentItems, string productFolderUID)
		{
			WindowAddProductPage window = new WindowAddProductPage(session, parentItems, productFolderUID);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (window.ShowDialog() != true)
				return null;
			else
				return window.newPage;
		}

		public static NGPluginPage AddPage(NGSession session, NGItemList<NGPluginPage> parentItems, string productFolderUID, Window owner)
		{
			WindowAddProductPage window = new WindowAddProductPage(session, parentItems, productFolderUID);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (window.ShowDialog() != true)
				return null;
			else
				return window.newPage;
		}

		/// <summary>
		/// Resolves the window hosting owner and delegates to the Window overload.
		/// </summary>
		public static NGPluginPage AddPage(NGSession session, NGItemList<NGPluginPage> parentItems, string productFolderUID, Control owner)
		{
			return WindowAddProductPage.AddPage(session, parentItems, productFolderUID, NGUI.GetParentWindow(owner));
		}

		#endregion

		#region Editing logic
		
		/// <summary>
		/// Nothing is saved when Validate fails. A "unlimitedpages" permission of zero or less
		/// means page creation is capped by "maxpages", so the pages are counted first and
		/// HandleMaxPages decides whether to go on; otherwise the product save starts directly.
		/// </summary>
		private void Accept()
		{
			if (Validate())
			{ 
				ReadFromControls();
				if (Session.GetAppPermission("unlimitedpages") <= 0)
				{
					Session.PageController.QueueCountObjects(HandleMaxPages, OnSaveError);
				}
				else
					SaveProduct();
			}
		}

		private void SaveProduct()
		{
			Session.ProductController.QueueSave(newProduct, true, false, false, OnSaveProductSuccess, OnSaveProductError);
		}
		
		/// <summary>
		/// The product now has its ObjectUID, so the page can point to it. The product joins the
		/// selected folder's item list only when that folder is already cached.
		/// </summary>
		private void OnSaveProductSuccess(NGObjectChange oc)
		{
			if (Session.ProductController.IsUIDCached(folderSelectorProduct.SelectedUID))
				Session.ProductController[folderSelectorProduct.SelectedUID].Items.Add(newProduct);

			newPage.ProductUID = newProduct.ObjectUID;
			
			SavePage();
		}

		/// <summary>
		/// Example: with "maxpages" at 50, a count of 50 shows the warning and stops, leaving the
		/// dialog open; a count of 49 goes on to the product save.
		/// </summary>
		private void HandleMaxPages(int count)
		{
			if (count >= Session.GetAppPermission("maxpages"))
				MessageBox.Show(string.Format((string)Resources["maxPages"], Session.GetAppPermission("maxpages")), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			else
				SaveProduct();
		}
		
		/// <summary>
		/// Sets Loading before queuing, so the dialog cannot be closed or resubmitted until
		/// OnSaveParagraphSuccess or an error handler changes the state. OnSavePageError also calls
		/// this to retry.
		/// </summary>
		private void SavePage()
		{
			LoadState = NGObject.LoadStates.Loading;
			Session.PageController.QueueSave(newPage, true, false, false, OnSavePageSuccess, OnSavePageError);
		}
		
		/// <summary>
		/// The page now has its ObjectUID, so the product is saved a second time to record its
		/// page.
		/// </summary>
		private void OnSavePageSuccess(NGObjectChange oc)
		{
			parentItems.Items.Add(newPage);
			newProduct.ProductPageUID = newPage.ObjectUID; 
			
			Session.ProductController.QueueSave(newProduct, true, false, false, OnUpdateProductSuccess, OnSaveError);
		}

		/// <summary>
		/// Last step: adds a shop put paragraph to the page's "content" stream, which is looked up
		/// by the page's ObjectUID.
		/// </summary>
		private void OnUpdateProductSuccess(NGObjectChange oc)
		{
			NGParagraphStream stream = Session.ParagraphStreamController[newPage.ObjectUID].FindItemByName("content");
			
			NGPluginParagraph p;
			// Add shop put paragraph
			p = Session.ParagraphController.LoadedPlugins["NGPluginParagraphShopPut"].CreateNew(false);
			// The share flags are set by property name through reflection, so each name must be a
			// public property of the plugin's paragraph type; otherwise GetProperty returns null
			// and the SetValue call throws.
			if (checkBoxSocial.IsChecked.Value)
			{
				p.GetType().GetProperty("ShowTwitter").SetValue(p, true, null);
				p.GetType().GetProperty("ShowFacebook").SetValue(p, true, null);
				p.GetType().GetProperty("ShowPinterest").SetValue(p, true, null);
				p.GetType().GetProperty("ShowLinkedIn").SetValue(p, true, null);
				p.GetType().GetProperty("ShowXing").SetValue(p, true, null);
			}
			p.ParentUID = stream.ObjectUID;
			
			Session.ParagraphController.QueueSave(p, true, false, false, OnSaveParagraphSuccess, OnSaveError);
		}

		/// <summary>
		/// Reached only after every save in the chain succeeded; setting DialogResult closes the
		/// dialog and makes AddPage return newPage.
		/// </summary>
		private void OnSaveParagraphSuccess(NGObjectChange oc)
		{
			LoadState = NGObject.LoadStates.Normal;
			DialogResult = true;
		}

		/// <summary>
		/// Shared failure handler for the page count, the product update and the paragraph save;
		/// Error re-enables the buttons so the user can retry or cancel.
		/// </summary>
		private void OnSaveError(Exception ex)
		{
			LoadState = NGObject.LoadStates.Error;
			NGUI.HandleException(ex, this);
		}

		/// <summary>
		/// A duplicate value is retried, not reported. With exactly one collision on "name", the
		/// server's suggested alternative name is used; otherwise a short local UID replaces the
		/// name. The retry repeats for as long as the server keeps reporting duplicates.
		/// </summary>
		private void OnSavePageError(Exception ex)
		{
			var e = ex as NGRestDuplicateValueException;
			if (e != null)
			{ 
				if (e.Collisions.Count == 1 && e.Collisions[0].PropertyName == "name")
					newPage.Name = e.Collisions[0].PropertyValueAlternative;
                else
                    newPage.Name = NG.CreateLocalUIDShort();
                SavePage();
			}
			else
			{
				LoadState = NGObject.LoadStates.Error;
				NGUI.HandleException(ex, this);
			}
		}

		/// <summary>
		/// Same duplicate-name retry as OnSavePageError, applied to the product before the page
		/// exists.
		/// </summary>
		private void OnSaveProductError(Exception ex)
		{
			var e = ex as NGRestDuplicateValueException;
			if (e != null)
			{
				if (e.Collisions.Count == 1 && e.Collisions[0].PropertyName == "name")
					newProduct.Name = e.Collisions[0].PropertyValueAlternative;
                else
                    newProduct.Name = NG.CreateLocalUIDShort();
                SaveProduct();
			}
			else
			{
				LoadState = NGObject.LoadStates.Error;
				NGUI.HandleException(ex, this);
			}
		}

		/// <summary>
		/// Fills the form from user preferences and shop settings when the window loads. The price
		/// starts at 0, and the caption is focused and selected so typing replaces it.
		/// </summary>
		private void WriteToControls()
		{
			folderSelectorProduct.RootUID = "w0000000000000000000000000000024";
			checkBoxHide.IsChecked = NGUserPreferences.Instance.HideNewPages;
			paragraphStreamSelector.HiddenParagraphStreams = NGUserPreferences.Instance.HiddenParagraphStreams;
			textBlockCurrency.Text = Session.SettingsShopController.Settings.Currency;
			textBlockWeightUnit.Text = Session.SettingsShopController.Settings.WeightUnit;
			comboBoxVatRate.Value = Session.SettingsShopController.Settings.DefaultVatRate;
			comboBoxUnit.Text = Session.SettingsShopController.Settings.DefaultPackagingUnit;
			folderSelectorProduct.SelectedUID = productFolderUID;
			
			textBoxPrice.Value = 0;
			checkBoxSocial.IsChecked = NGUserPreferences.Instance.ShowSocial;

			textBoxCaption.Focus();
			textBoxCaption.SelectAll();
		}

		/// <summary>
		/// Reads values from this editing UI to
		/// the associated logical item.
		/// </summary>
		private void ReadFromControls()
		{
			// Creates new page and product objects on every call, so a second OK after an error
			// rebuilds both from the current controls. Validate has already trimmed the caption
			// and ruled out null numbers, which the double casts below rely on.
			IPluginPageFactory factory;

			// The page
			factory = Session.PageController.LoadedPlugins["NGPluginPageDefault"];
			newPage = factory.CreateNew();
			newPage.Caption = textBoxCaption.Text;
			newPage.Name = NG.SafeFilename(textBoxCaption.Text, false) + ".html";
			// XElement escapes the text and wraps it in an unindented p element, so "A & B"
			// becomes "<p>A &amp; B</p>". The product summary below keeps the raw text.
			newPage.Summary = new XElement("p", textBoxSummary.Text).ToString(SaveOptions.DisableFormatting);
			newPage.Picture = pictureSelectorProduct.PictureUID; 
			newPage.ParentUID = parentItems.ParentUID;
			newPage.Hide = checkBoxHide.IsChecked == true;
			newPage.HiddenParagraphStreams = paragraphStreamSelector.HiddenParagraphStreams;
			// Preferences are stored here, before any save runs, so they persist even if a later
			// save fails.
			NGUserPreferences.Instance.HiddenParagraphStreams = paragraphStreamSelector.HiddenParagraphStreams;
            
			// The product
			newProduct = new NGProduct();
			newProduct.Caption = textBoxCaption.Text;
            newProduct.Summary = textBoxSummary.Text;
			newProduct.Name = NG.SafeFilename(textBoxCaption.Text, false) + ".html";
			newProduct.Price = (double)textBoxPrice.Value;
			newProduct.VatRate = (double)comboBoxVatRate.Value;
			newProduct.Weight = (double)textBoxWeight.Value;
			newProduct.Picture = pictureSelectorProduct.PictureUID;
			newProduct.PackagingUnit = comboBoxUnit.Text;
			// The product goes into the folder chosen in the form, while the page goes under
			// parentItems' ParentUID.
			newProduct.ParentUID = folderSelectorProduct.SelectedUID;
			newProduct.Id = textBoxProductId.Text;

			NGUserPreferences.Instance.ShowSocial = checkBoxSocial.IsChecked == true;

		}

		/// <summary>
		/// Checks the fields in form order and stops at the first problem, focusing that control. A
		/// price or weight of 0 passes, and the VAT rate must lie between 0 and 100 inclusive.
		/// </summary>
		private bool Validate()
		{
			// The trimmed caption is written back so that ReadFromControls uses it.
			textBoxCaption.Text = textBoxCaption.Text.Trim();
			if (string.IsNullOrWhiteSpace(textBoxCaption.Text))
			{
				MessageBox.Show((string)Resources["illegalCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCaption.Focus();
				textBoxCaption.SelectAll();
				return false;
			}

			if (textBoxPrice.Value == null || textBoxPrice.Value < 0)
			{
				MessageBox.Show((string)Resources["illegalPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxPrice.Focus();
				textBoxPrice.SelectAll();
				return false;
			}

			if (comboBoxVatRate.Value == null || comboBoxVatRate.Value < 0 || comboBoxVatRate.Value > 100)
			{
				MessageBox.Show((string)Resources["illegalVatRate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				comboBoxVatRate.Focus();
				return false;
			}

			if (textBoxWeight.Value == null || textBoxWeight.Value < 0)
			{
				MessageBox.Show((string)Resources["illegalWeight"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxWeight.Focus();
				textBoxWeight.SelectAll();
				return false;
			}

			// When the Hide checkbox differs from the stored default, asks whether to adopt it:
			// Yes stores it as the new default, No keeps the default but still uses the checkbox
			// for this page, and Cancel aborts OK.
			if (checkBoxHide.IsChecked != NGUserPreferences.Instance.HideNewPages)
			{
				var r = MessageBox.Show((string)FindResource(checkBoxHide.IsChecked == true ? "hidePages" : "showPages"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
				switch (r)
				{
					case MessageBoxResult.Cancel:
						return false;
					case MessageBoxResult.No:
						break;
					case MessageBoxResult.Yes:
						NGUserPreferences.Instance.HideNewPages = checkBoxHide.IsChecked == true;
						break;
				}
			}

			return true;
		}

		#endregion

		#region UI handlers

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, true);
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		#endregion

		/// <summary>
		/// Cancels any close attempt while the state is Loading, so the dialog stays open until the
		/// save chain reports success or an error.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (loadState == NGObject.LoadStates.Loading)
				e.Cancel = true;
		}
	}
}
