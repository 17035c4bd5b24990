/*
 * Lets the user create one product page for each given product that has no product page yet. On
 * load the controls are filled from the products and the user preferences. OK validates, builds a
 * queue of product/page jobs, and either starts the queue at once or first asks the page
 * controller for a count to check against the "maxpages" permission. Each job runs as a chain of
 * asynchronous saves: the page, then a shop paragraph in the page's "content" section, then the
 * product now linked to the page, after which the next job is dequeued. The shared `job` field
 * carries the current pair through these callbacks, so only one job is in flight at a time. While
 * loading, the buttons are disabled and closing is blocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace ZalvaRo.UI {

    /// <summary>
    /// Window to create product pages for shop products.
    /// </summary>
    public partial class WindowCreateProductPages : Window {

        #region Dependency properties

        /// <summary>
        /// Backing store for Session, default null; the constructor sets it before
        /// InitializeComponent runs.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowCreateProductPages), new UIPropertyMetadata(null));
        #endregion

        #region Private members

        /// <summary>
        /// Folder preselected in the folder selector; new pages take whatever folder is selected
        /// when OK is pressed, not this value directly.
        /// </summary>
        private string parentFolderUID;
        /// <summary>
        /// Products the dialog was opened for; only those whose ProductPageUID is empty get a page,
        /// while the full count drives the description text, the progress bar maximum and its
        /// visibility.
        /// </summary>
        private List<NGProduct> products;
        /// <summary>
        /// Backing field of LoadState, also read by Window_Closing to block closing during saves.
        /// </summary>
        private NGObject.LoadStates loadState;
        /// <summary>
        /// Pairs a product with the page created for it, so every callback in the save chain can
        /// reach both.
        /// </summary>
        private class ProductAndProductPage {
            public NGProduct Product;
            public NGPluginPage Page;
        }
        /// <summary>
        /// Filled by ReadFromControls and drained one entry at a time by RunQueue.
        /// </summary>
        private Queue<ProductAndProductPage> jobs = new Queue<ProductAndProductPage>();
        /// <summary>
        /// Job currently being saved, set by RunQueue and read by every save callback until the
        /// next dequeue.
        /// </summary>
        private ProductAndProductPage job;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the window.
        /// </summary>
        public WindowCreateProductPages(string parentFolderUID, List<NGProduct> products, NGSession session) : base() {
            this.Session = session;
            this.parentFolderUID = parentFolderUID;
            this.products = products;
            InitializeComponent();
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")] 
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        #endregion

        #region Properties

        /// <summary>
        /// Write-only; Loading shows the spinner, disables both buttons and sets the wait cursor,
        /// and shows the progress bar only when more than one product was given. Any other state,
        /// such as Normal or Error, restores the idle look.
        /// </summary>
        private NGObject.LoadStates LoadState {
            set {
                loadState = value;
                switch(loadState) {
                    case NGObject.LoadStates.Loading:
                        this.waitSpinnerSave.Visibility = Visibility.Visible;
                        this.buttonOK.IsEnabled = false;
                        this.buttonCancel.IsEnabled = false;
                        this.Cursor = Cursors.Wait;
                        this.progressBar.Visibility = this.products.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
                        break;
                    default:
                        this.waitSpinnerSave.Visibility = Visibility.Hidden;
                        this.buttonOK.IsEnabled = true;
                        this.buttonCancel.IsEnabled = true;
                        this.Cursor = null;
                        this.progressBar.Visibility = Visibility.Hidden;
                        break;
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the dialog modally, centered on screen; returns true only when every queued job
        /// was saved and RunQueue set DialogResult.
        /// </summary>
        public static bool Show(string parentFolderUID, List<NGProduct> products, NGSession session) {
            WindowCreateProductPages w = new WindowCreateProductPages(parentFolderUID, products, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Same as above, but centered on and owned by the given window.
        /// </summary>
        public static bool Show(string parentFolderUID, List<NGProduct> products, NGSession session, Window owner) {
            WindowCreateProductPages w = new WindowCreateProductPages(parentFolderUID, products, session);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Uses the window that contains the given control as owner.
        /// </summary>
        public static bool Show(string parentFolderUID, List<NGProduct> products, NGSession session, Control owner) {
            return Show(parentFolderUID, products, session, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// If Validate returns false nothing changes. Otherwise the jobs are built, and when the
        /// "unlimitedpages" permission is zero or less the page count is fetched first and
        /// HandleMaxPages decides whether to start; otherwise saving starts here.
        /// </summary>
        private void Accept() {
            if(Validate()) {
                ReadFromControls();
                if(this.Session.GetAppPermission("unlimitedpages") <= 0) {
                    this.Session.PageController.QueueCountObjects(HandleMaxPages, OnSaveError);
                } else {
                    this.progressBar.Maximum = this.products.Count;
                    this.progressBar.Value = 0;
                    LoadState = NGObject.LoadStates.Loading;
                    RunQueue();
                }
            }
        }

        /// <summary>
        /// Takes the next job and advances the progress bar by one. With an empty queue, including
        /// one that was empty from the start because every product already had a page, the state
        /// returns to Normal before DialogResult closes the window, because Window_Closing would
        /// cancel the close while still Loading.
        /// </summary>
        private void RunQueue() {
            if(this.jobs.Count > 0) {
                this.job = this.jobs.Dequeue();
                this.progressBar.Value++;
                this.SavePage();
            } else {
                LoadState = NGObject.LoadStates.Normal;
                DialogResult = true;
            }         
        }

        /// <summary>
        /// Saves the current job's page; success continues the chain, and failure goes to
        /// OnSavePageError, which may retry.
        /// </summary>
        private void SavePage() {
            this.Session.PageController.QueueSave(this.job.Page, true, false, false, OnSavePageSuccess, OnSavePageError);
        }

        /// <summary>
        /// Adds the saved page to its parent's cached items when that parent is cached, and sets
        /// the product's ProductPageUID in memory; the product itself is saved two steps later.
        /// </summary>
        private void OnSavePageSuccess(NGObjectChange result) {
            if(Session.PageController.IsUIDCached(this.job.Page.ParentUID)) {
                this.Session.PageController[this.job.Page.ParentUID].Items.Add(this.job.Page);
            }
            this.job.Product.ProductPageUID = this.job.Page.ObjectUID;
            // Looks up the new page's section named "content" and creates a shop paragraph to put
            // into it.
            var paragraphStreamSection = this.Session.ParagraphStreamController[this.job.Page.ObjectUID].FindItemByName("content");
            var paragraph = this.Session.ParagraphController.LoadedPlugins["NGPluginParagraphShopPut"].CreateNew(false);
            if(this.checkBoxSocial.IsChecked == true) {
                // The social flags are set through reflection by property name; if the paragraph
                // type had no such property, GetProperty would return null and the SetValue call
                // would throw.
                paragraph.GetType().GetProperty("ShowTwitter").SetValue(paragraph, true);
                paragraph.GetType().GetProperty("ShowFacebook").SetValue(paragraph, true);
                paragraph.GetType().GetProperty("ShowPinterest").SetValue(paragraph, true);
                paragraph.GetType().GetProperty("ShowLinkedIn").SetValue(paragraph, true);
                paragraph.GetType().GetProperty("ShowXing").SetValue(paragraph, true);
            }
            // Puts the paragraph into the "content" section before saving it; success leads to the
            // product save.
            paragraph.ParentUID = paragraphStreamSection.ObjectUID;
            this.Session.ParagraphController.QueueSave(paragraph, true, false, false, OnSaveParagraphSuccess, OnSaveError);
        }

        /// <summary>
        /// Second step of the chain: the paragraph is stored, so the product can be saved now.
        /// </summary>
        private void OnSaveParagraphSuccess(NGObjectChange result) {
            this.SaveProduct();
        }

        private void SaveProduct() {
           this.Session.ProductController.QueueSave(this.job.Product, true, false, false, OnSaveProductSuccess, OnSaveError);
        }

        /// <summary>
        /// Last step of a job; RunQueue either starts the next job or finishes the dialog.
        /// </summary>
        private void OnSaveProductSuccess(NGObjectChange result) {
            RunQueue();
        }

        /// <summary>
        /// A duplicate value error retries the same page. With exactly one collision, on "name",
        /// the server's suggested alternative is used; with any other collision set, a short
        /// generated UID becomes the name. Every other error sets the Error state, which re-enables
        /// the buttons and stops the queue where it is.
        /// </summary>
        private void OnSavePageError(Exception ex) {
            NGRestDuplicateValueException nGRestDuplicateValueException = ex as NGRestDuplicateValueException;
            if(nGRestDuplicateValueException != null) {
                if(nGRestDuplicateValueException.Collisions.Count == 1 && nGRestDuplicateValueException.Collisions[0].PropertyName == "name") {
                    this.job.Page.Name = nGRestDuplicateValueException.Collisions[0].PropertyValueAlternative;
                } else {
                    this.job.Page.Name = NG.CreateLocalUIDShort();
                }
                SavePage();
            } else {
                LoadState = NGObject.LoadStates.Error;
                NGUI.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Compares the number returned by the count request with the "maxpages" permission. For
        /// example, with maxpages 50 and a count of 50 the limit message is shown and nothing is
        /// saved; with a count of 49 saving starts.
        /// </summary>
        private void HandleMaxPages(int count) {
            if(count >= this.Session.GetAppPermission("maxpages")) {
                System.Windows.MessageBox.Show(string.Format((string)this.Resources["maxPages"], this.Session.GetAppPermission("maxpages")), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            } else {
                this.progressBar.Maximum = this.products.Count;
                this.progressBar.Value = 0;
                LoadState = NGObject.LoadStates.Loading;
                RunQueue();
            }
        }

        /// <summary>
        /// Write project data to the controls.
        /// </summary>
        private void WriteToControls() {
            // The selector's root is fixed to this UID; its selection starts at the folder passed
            // to the constructor.
            this.folderSelectorTopic.RootUID = "w0000000000000000000000000000004";
            this.folderSelectorTopic.SelectedUID = this.parentFolderUID;
            // At least one product is expected. One or two products are named in full; for more,
            // the first caption and the number of the others are shown, so five products give the
            // first caption and 4.
            if(products.Count == 1) {
                this.textBlockDescription.Text = string.Format((string)this.Resources["messageOne"], products[0].Caption);
            } else if(products.Count == 2) {
                this.textBlockDescription.Text = string.Format((string)this.Resources["messageTwo"], products[0].Caption, products[1].Caption);
            } else {
                this.textBlockDescription.Text = string.Format((string)this.Resources["messageMore"], products[0].Caption, products.Count - 1);
            }
            // Validate compares this checkbox with the stored preference to decide whether to ask
            // about changing the default.
            this.checkBoxHide.IsChecked = NGUserPreferences.Instance.HideNewPages;
            this.paragraphStreamSelector.HiddenParagraphStreams = NGUserPreferences.Instance.HiddenParagraphStreams;
            this.checkBoxSocial.IsChecked = NGUserPreferences.Instance.ShowSocial;
        }

        /// <summary>
        /// Read the controls to the project.
        /// </summary>
        private void ReadFromControls() {
            // Saves the stream and social preferences right away; the hide preference is handled
            // only by the question in Validate.
            IPluginPageFactory pageFactory = this.Session.PageController.LoadedPlugins["NGPluginPageDefault"];
            NGUserPreferences.Instance.HiddenParagraphStreams = this.paragraphStreamSelector.HiddenParagraphStreams;
            NGUserPreferences.Instance.ShowSocial = this.checkBoxSocial.IsChecked == true;
            // Cleared first, so pressing OK again after an error does not add the same products
            // twice.
            jobs.Clear();
            // Matches only an exact empty string, so a product whose ProductPageUID is null gets
            // no page.
            foreach(NGProduct product in products.Where(p => p.ProductPageUID == "")) {
                NGPluginPage page = pageFactory.CreateNew();
                page.Caption = product.Caption;
                // The file name comes from the caption; a name already in use is resolved later by
                // OnSavePageError.
                page.Name = NG.SafeFilename(product.Caption, false) + ".html";
                // XElement escapes the text, so a summary "A & B" becomes "<p>A &amp; B</p>" on a
                // single line.
                page.Summary = new XElement("p", product.Summary).ToString(SaveOptions.DisableFormatting);
                page.Picture = product.Picture;
                page.ParentUID = this.folderSelectorTopic.SelectedUID;
                page.Hide = checkBoxHide.IsChecked == true;
                page.HiddenParagraphStreams = this.paragraphStreamSelector.HiddenParagraphStreams;
                // Links the page to its product; OnSavePageSuccess sets the link in the other
                // direction.
                page.ProductUID = product.ObjectUID;
                jobs.Enqueue(new ProductAndProductPage { Product = product, Page = page });
            }
        }

        /// <summary>
        /// Validate the user input.
        /// </summary>
        /// <returns><c>True</c> when the input is valid.</returns>
        private bool Validate() {
            // A prohibited parent folder only warns: OK continues with that folder, and Cancel
            // stops the accept.
            if(NG.ProhibitedParentsForProductPages.Contains(this.folderSelectorTopic.SelectedUID)) {
                if(System.Windows.MessageBox.Show(string.Format((string)this.Resources["prohibitedParent"], this.folderSelectorTopic.FolderCaption), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel) {
                    return false;
                }
            }
            // Asked only when the hide checkbox differs from the stored default. Yes stores the
            // new default, No keeps it and continues, and Cancel stops the accept.
            if(this.checkBoxHide.IsChecked != NGUserPreferences.Instance.HideNewPages) {
                var result = System.Windows.MessageBox.Show((string)this.FindResource(this.checkBoxHide.IsChecked == true ? "hidePages" : "showPages"), this.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                switch(result) {
                    case MessageBoxResult.Cancel:
                        return false;
                    case MessageBoxResult.Yes:
                        NGUserPreferences.Instance.HideNewPages = this.checkBoxHide.IsChecked == true;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared error handler for the count request and for the paragraph and product saves; the
        /// Error state re-enables the buttons so the user can retry or cancel.
        /// </summary>
        private void OnSaveError(Exception ex) {
            LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            Accept();
        }

        /// <summary>
        /// Controls are filled here, once the XAML elements exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

        /// <summary>
        /// Blocks every close attempt, including the title bar button, while a save chain is
        /// running.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if(loadState == NGObject.LoadStates.Loading) {
                e.Cancel = true;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, true);
        }

        #endregion

    }

}
