/*
 * Dialog that searches a chosen stock photo service and imports the selected results into a
 * picture folder through the session's picture controller. The service list and the last used
 * service, query and orientation are static and shared by all instances: the constructor restores
 * them into the search box and Window_Closed saves them back. QueryPhotos runs on load and on each
 * search click, and fills the bound Result list. ImportPictures first requires the service
 * disclaimer and downloads each selected photo in turn. It then queues one import whose callbacks
 * report progress, resolve duplicate or unsupported files, and close or reset the window. The Busy
 * flag guards both operations against re-entry and closing, and the canceled flag carries a Cancel
 * click into the download loop and the import progress callback.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Mime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;

namespace NGPluginStockPhotoBrowserNS
{
    /// <summary>
    /// Interaction logic for WindowStockPhotoBrowser.xaml
    /// </summary>
    public partial class WindowStockPhotoBrowser : Window
    {
        #region Private Fields

        private NGSession session;
        private NGItemList<NGPicture> pictureFolder;
        /// <summary>
        /// Backing field for Busy; it is set through the property so that the cursor and the Close
        /// button follow it.
        /// </summary>
        private bool busy;
        /// <summary>
        /// Set by the Cancel button and reset to false when the download loop or the import's
        /// cancel callback handles it.
        /// </summary>
        private bool canceled;
        /// <summary>
        /// Built once by the static constructor and shared by every window. Its order is the order
        /// offered in the search box, and its first entry is the initial default.
        /// </summary>
        private static List<StockPhotoService> services { get; set; } 
        #endregion

        #region Private static fields to store last initialization values.

        /// <summary>
        /// These survive between windows, so reopening the browser shows the previous service,
        /// query and orientation.
        /// </summary>
        private static StockPhotoService lastService;
        private static string lastQuery;
        private static StockPhotoService.PhotoOrientation lastOrientation;
        #endregion

        #region public static CurrentService

        public static readonly DependencyProperty CurrentServiceProperty =
            DependencyProperty.Register("CurrentService",
            typeof(StockPhotoService), typeof(WindowStockPhotoBrowser),
            new PropertyMetadata(null));

        public StockPhotoService CurrentService
        {
            get { return (StockPhotoService)GetValue(CurrentServiceProperty); }
            set { SetValue(CurrentServiceProperty, value); }
        }

        #endregion

        #region public static Results

        /// <summary>
        /// Results shown in the list. This is null while a search runs, and the scroll handler
        /// reads it to load visible thumbnails.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register("Result",
            typeof(List<StockPhoto>), typeof(WindowStockPhotoBrowser),
            new PropertyMetadata(null));

        public List<StockPhoto> Result
        {
            get { return (List<StockPhoto>)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
        #endregion

        #region Static Constructor

        static WindowStockPhotoBrowser()
        {
            services = new List<StockPhotoService>() 
            { 
                new Pexels.StockPhotoServicePexels(),
                new Pixabay.StockPhotoServicePixabay(),
                new Unsplash.StockPhotoServiceUnsplash()
            };

            // Defaults for the first window are the first service, an empty query and all
            // orientations; an empty query means no search runs on load.
            lastService = services[0];
            lastQuery = "";
            lastOrientation = StockPhotoService.PhotoOrientation.All;
        }
        #endregion

        #region public constructor

        public WindowStockPhotoBrowser(NGItemList<NGPicture> pictureFolder, NGSession session)
        {
            this.pictureFolder = pictureFolder;
            this.session = session;
            InitializeComponent();

            CurrentService = lastService;
            searchBox.ItemsSourceService = services;
            searchBox.Query = lastQuery;
            searchBox.SelectedItemPhotoOrientation = lastOrientation;
            searchBox.SelectedItemService = CurrentService;
            // Nothing is selected yet, so this call hides the import button; Cancel stays hidden
            // until an import starts.
            UpdateButtonOK();
            buttonCancel.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Public static Show methods

        public static bool Show(NGItemList<NGPicture> pictureFolder, NGSession session)
        {
            WindowStockPhotoBrowser window = new WindowStockPhotoBrowser(pictureFolder, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (window.ShowDialog() == true);
        }

        public static bool Show(NGItemList<NGPicture> pictureFolder, NGSession session, Window owner)
        {
            WindowStockPhotoBrowser window = new WindowStockPhotoBrowser(pictureFolder, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return (window.ShowDialog() == true);
        }

        public static bool Show(NGItemList<NGPicture> pictureFolder, NGShopOrder order, NGSession session, Control owner)
        {
            // Resolves the control's parent window and delegates to the overload that takes an
            // owner window.
            return Show(pictureFolder, session, NGUI.GetParentWindow(owner));
        }
        #endregion

        private bool Busy
        {
            get
            {
                return busy;
            }
            set
            {
                busy = value;
                // The setter does not update the import button itself; callers run UpdateButtonOK
                // after changing Busy where it matters.
                this.Cursor = value ? Cursors.Wait : null;
                buttonClose.IsEnabled = !value;
            }
        }

        private void UpdateButtonOK()
        {
            // With zero selected the button is hidden. One selection uses the importone text, and
            // more use importmore with the count, e.g. 3 selected formats it with 3. The button is
            // hidden while busy.
            switch (listBoxResults.SelectedItems.Count)
            {
                case 0:
                    buttonImport.Visibility = Visibility.Collapsed;
                    break;

                case 1:
                    buttonImport.Content = this.Resources["importone"] as string;
                    buttonImport.Visibility = Busy ? Visibility.Collapsed : Visibility.Visible;
                    break;

                default:
                    buttonImport.Content = string.Format(this.Resources["importmore"] as string, listBoxResults.SelectedItems.Count);
                    buttonImport.Visibility = Busy ? Visibility.Collapsed : Visibility.Visible;
                    break;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            if(link != null)
            {
                //Open URL in default browser
                Process.Start(link.NavigateUri.ToString());
            }
        }

        #region Collision strategies
        private async Task ImportPictures()
        {
            // Re-entry guard, since both a double click and the import command can start an
            // import.
            if (Busy)
            {
                return;
            }

            //Show warning (if not acknowleded already)
            if (!WindowDisclaimer.Show(CurrentService, this))
            {
                return;
            }

            int picturesDownloaded = 0;
            int picturesImported = 0;
            Busy = true;
            textBlockServiceInfo.Visibility = Visibility.Collapsed;
            // Each picture advances the bar twice, once when downloaded and once when imported. So
            // 4 selected pictures give a maximum of 8, and the bar stands at 4 when all downloads
            // are done.
            progessBar.Maximum = listBoxResults.SelectedItems.Count * 2;
            textBoxProgress.Text = "";
            stackPanelProgress.Visibility = Visibility.Visible;
            buttonCancel.Visibility = Visibility.Visible;
            UpdateButtonOK();

            var filesToImport = new List<NGFileImportData>();
            var filesToDelete = new List<string>();


            //Download all pictures first.
            foreach (StockPhoto item in listBoxResults.SelectedItems)
            {
                // The pre-increment makes the first download show as 1 of the selected count.
                progessBar.Value = ++picturesDownloaded + picturesImported;
                textBoxProgress.Text = string.Format(this.Resources["downloading"] as string, picturesDownloaded, listBoxResults.SelectedItems.Count);
                string filename = "";
                try
                {
                    // A failed download aborts the whole import after restoring the search UI;
                    // nothing is queued.
                    filename = await CurrentService.DownloadStockPhoto(item);
                }
                catch (Exception ex)
                {
                    Busy = false;
                    NGUI.HandleException(ex, this);
                    textBlockServiceInfo.Visibility = Visibility.Visible;
                    stackPanelProgress.Visibility = Visibility.Collapsed;
                    buttonCancel.Visibility = Visibility.Collapsed;
                    return;
                }
                filesToImport.Add(new NGFileImportData(filename)
                {
                    Caption = item.Description,
                    Copyright = item.Author + " - " + item.CaptionPicture,
                    CopyrightUrl = item.UrlAuthor.ToString(),
                    Summary = CreateSummary(item)
                });
                filesToDelete.Add(filename);

                // Cancel is checked only after the current download has completed, so a Cancel
                // click takes effect between downloads.
                if(canceled)
                {
                    Busy = false;
                    canceled = false;
                    textBlockServiceInfo.Visibility = Visibility.Visible;
                    stackPanelProgress.Visibility = Visibility.Collapsed;
                    buttonCancel.Visibility = Visibility.Collapsed;
                    return;
                }
            }

            // These info objects are created once per import and passed to every problem dialog,
            // so whatever a dialog stores in them is still there for the next problem.
            NGDuplicateItemProblem.ResolveModes collisionStrategy = default(NGDuplicateItemProblem.ResolveModes);
            
            var resolveInfoCollision = new WindowResolveCollision.ResolveInfo();
            resolveInfoCollision.AlwaysThisWay = false;
            resolveInfoCollision.ResolveMode = collisionStrategy;

            var resolveInfoBadFormat = new WindowResolveBadFormat.ResolveInfo();
            resolveInfoBadFormat.KeepWarning = true;


            // Controller options are set before queueing so that they apply to this import.
            session.PictureController.ResizeLargeImages = true;
            session.PictureController.SetCaptionOnImport = false;
            session.PictureController.SetAltOnImport = false;


            // The callbacks handle, in order, completion, error, cancellation, progress and
            // per-file problems.
            session.PictureController.QueueImportFiles(filesToImport, pictureFolder,
            delegate (List<NGPicture> pictures)
            {
                Busy = false;
                // Success closes the dialog with DialogResult true.
                this.DialogResult = true;
            },
            delegate (Exception ex)
            {
                Busy = false;
                textBlockServiceInfo.Visibility = Visibility.Visible;
                stackPanelProgress.Visibility = Visibility.Collapsed;
                buttonCancel.Visibility = Visibility.Collapsed;

                //Exception has occured. Inform the user.
                NGUI.HandleException(ex, this);
            },
            delegate ()
            {
                // Cancellation restores the search view and clears the cancel flag so that a later
                // import starts fresh.
                Busy = false;
                canceled = false;
                textBlockServiceInfo.Visibility = Visibility.Visible;
                stackPanelProgress.Visibility = Visibility.Collapsed;
                buttonCancel.Visibility = Visibility.Collapsed;
            },
            delegate (int percent, object value, ref bool cancel)
            {
                //Update progress and check for cancel
                if (canceled)
                {
                    // Setting the ref flag asks the controller to stop; the progress display below
                    // is still updated for this call.
                    cancel = true;
                };
                // The value is downloads plus imports, which reaches twice the selection count
                // when the last picture is imported.
                progessBar.Value = picturesDownloaded + ++picturesImported;
                textBoxProgress.Text = string.Format(this.Resources["importing"] as string, picturesImported, listBoxResults.SelectedItems.Count);
            },
            delegate (ref object item, ref bool cancel)
            {
                //Problem handling
                NGDuplicateItemProblem duplicateItemProblem = item as NGDuplicateItemProblem;
                NGFormatNotSupportedProblem formatNotSupported = item as NGFormatNotSupportedProblem;
                progessBar.Value = picturesDownloaded + picturesImported;

                if (duplicateItemProblem != null)
                {
                    // The collision dialog gets the colliding item's display name. Confirming
                    // copies the chosen mode onto the problem, and dismissing cancels the import.
                    resolveInfoCollision.ObjectName = duplicateItemProblem.CollidingObject.DisplayName;

                    if (WindowResolveCollision.Show(resolveInfoCollision, this))
                    {
                        duplicateItemProblem.ResolveMode = resolveInfoCollision.ResolveMode;
                    }
                    else
                    {
                        cancel = true;
                    }
                };

                if (formatNotSupported != null)
                {
                    // A false result from the unsupported format dialog cancels the import;
                    // otherwise the problem object is left unchanged.
                    resolveInfoBadFormat.FileName = formatNotSupported.Filename;
                    if (WindowResolveBadFormat.Show(resolveInfoBadFormat, this) == false)
                    {
                        cancel = true;
                    }
                }
                ;

            });
        }

        private string CreateSummary(StockPhoto stockPhoto)
        {
            // Builds one unindented HTML paragraph from these parts: the summarya text, a link to
            // the author's page showing the author name, the summaryb text, a link to the picture
            // page showing CaptionPicture, and a closing period. XElement escapes the text
            // content.
            return (new XElement("p", 
                                this.Resources["summarya"] as string, 
                                new XElement("a", new XAttribute("href", stockPhoto.UrlAuthor), 
                                    stockPhoto.Author), 
                                this.Resources["summaryb"] as string,
                                new XElement("a", new XAttribute("href", stockPhoto.UrlPicture), stockPhoto.CaptionPicture), ".")).ToString(SaveOptions.DisableFormatting);
        }
        #endregion

        #region Event Handlers

        private async void SearchBox_Click(object sender, RoutedEventArgs e)
        {
            //A search is initiated
            await QueryPhotos();
        }

        private async Task QueryPhotos()
        {
            // An empty query does nothing, so the call at load time only searches when a previous
            // query was restored.
            if (searchBox.Query != "")
            {
                CurrentService = (StockPhotoService)searchBox.SelectedItemService;
                Busy = true;
                textBoxStatus.Visibility = Visibility.Visible;
                textBoxStatus.Text = this.Resources["searching"] as string;
                waitSpinner.Visibility = Visibility.Visible;

                //Signal that a search is going on.
                CurrentService = (StockPhotoService)searchBox.SelectedItemService;
                // Clearing Result before awaiting empties the list while the search runs.
                Result = null;

                try
                {
                    Result = await CurrentService.SearchStockPhotos(searchBox.Query, searchBox.SelectedItemPhotoOrientation);

                    // Scrolls the first result into view so that a new search starts at the top of
                    // the list.
                    if(Result.Count > 0)
                    {
                        //Scroll first result into view
                        listBoxResults.ScrollIntoView(Result[0]);
                        textBoxStatus.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        textBoxStatus.Visibility = Visibility.Visible;
                        textBoxStatus.Text = this.Resources["notfound"] as string;
                    }
                }
                catch (Exception ex)
                {
                    // The status text has been visible since the start of the search and now shows
                    // the formatted error message.
                    textBoxStatus.Text = string.Format(this.Resources["error"] as string, ex.Message);
                }
                finally
                {
                    Busy = false; 
                    UpdateButtonOK();
                    // Hidden, rather than Collapsed, keeps the spinner's layout space.
                    waitSpinner.Visibility = Visibility.Hidden;
                    textBlockServiceInfo.Visibility = Visibility.Visible;
                    searchBox.Focus();
                }
            }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while busy; the Busy setter also disables the Close button during that time.
            if (!Busy)
            {
                DialogResult = true;
            }
        }

        private void ListBoxResults_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtonOK();
        }

        void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            canceled = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (Busy)
            {
                // Blocks closing, including from the title bar, while a search or import is
                // running.
                e.Cancel = true;
            }
        }

        private async void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double clicking a result imports the whole current selection, not just that item.
            await ImportPictures();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await QueryPhotos();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stores the current choices in the static fields for the next window instance.
            lastQuery = searchBox.Query;
            lastOrientation = searchBox.SelectedItemPhotoOrientation;
            lastService = CurrentService;
        }

        /// <summary>
        /// Loads thumbnails lazily: only items whose container overlaps the visible list area get
        /// DisplayUrlThumbnail set. An item that has been loaded keeps its thumbnail after
        /// scrolling out of view.
        /// </summary>
        private void ListBoxResults_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if(Result != null)
            {
                foreach (var item in Result)
                {
                    //Find the container
                    UIElement element = listBoxResults.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                    //Get the bounding box
                    Rect bounds = element.TransformToAncestor(listBoxResults).TransformBounds(new Rect(0.0, 0.0, element.RenderSize.Width, element.RenderSize.Height));
                    //See if item is within bounds of the listbox
                    Rect rect = new Rect(0.0, 0.0, listBoxResults.ActualWidth, listBoxResults.ActualHeight);
                    if(rect.IntersectsWith(bounds))
                    {
                        item.DisplayUrlThumbnail = item.UrlThumbnail;
                    }
                };
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Import is available only while at least one result is selected.
            e.CanExecute = listBoxResults.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private async void CommandBindingImportPictures_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            await ImportPictures();
        }

        private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            listBoxResults.SelectAll();
        }
        #endregion


    }
}
