/*
 * Shows pages from the session's server in an embedded WebView2 browser and turns special in-page
 * links into routed events. The constructor points WebView2 at a fixed-version runtime beside the
 * assembly and at a per-bitness data folder before it starts initialization. UpdatePreview and
 * ViewInBrowser build page addresses through GetPreviewURI from Session, Mobile and the caller's
 * query and fragment. When the page navigates to an ng: address, previewBrowser_NavigationStarting
 * cancels it and raises the routed event named by the host, passing the path as a UID. DisplayMode
 * and DisplayZoom resize and zoom the browser through their change callbacks.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TalnoLin
{
    /// <summary>
    /// Interaktionslogik für WebPreview.xaml
    /// </summary>
    public partial class WebPreview : UserControl
    {
        /// <summary>
        /// All nine events bubble, so any ancestor element can handle them; each is raised only
        /// from previewBrowser_NavigationStarting when an ng: link's host matches.
        /// </summary>
        public static readonly RoutedEvent PageClickedRoutedEvent = EventManager.RegisterRoutedEvent("PageClicked", RoutingStrategy.Bubble, typeof(PageClickedRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent FolderClickedRoutedEvent = EventManager.RegisterRoutedEvent("FolderClicked", RoutingStrategy.Bubble, typeof(FolderClickedRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent ParagraphClickedRoutedEvent = EventManager.RegisterRoutedEvent("ParagraphClicked", RoutingStrategy.Bubble, typeof(ParagraphClickedRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent DownloadClickedRoutedEvent = EventManager.RegisterRoutedEvent("DownloadClicked", RoutingStrategy.Bubble, typeof(DownloadClickedRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent AddParagraphRoutedEvent = EventManager.RegisterRoutedEvent("AddParagraph", RoutingStrategy.Bubble, typeof(AddParagraphRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent EditParagraphRoutedEvent = EventManager.RegisterRoutedEvent("EditParagraph", RoutingStrategy.Bubble, typeof(EditParagraphRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent DeleteParagraphRoutedEvent = EventManager.RegisterRoutedEvent("DeleteParagraph", RoutingStrategy.Bubble, typeof(DeleteParagraphRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent AddParagraphTextRoutedEvent = EventManager.RegisterRoutedEvent("AddParagraphText", RoutingStrategy.Bubble, typeof(AddParagraphTextRoutedEventHandler), typeof(WebPreview));
        public static readonly RoutedEvent AddParagraphPictureRoutedEvent = EventManager.RegisterRoutedEvent("AddParagraphPicture", RoutingStrategy.Bubble, typeof(AddParagraphPictureRoutedEventHandler), typeof(WebPreview));

        /// <summary>
        /// Session must be set before any non-null page is passed to GetPreviewURI, because its
        /// ServerURL is read without a null check.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
                "Session",
                typeof(ZalvaRo.NGSession),
                typeof(WebPreview),
                new UIPropertyMetadata(null)
            );
        /// <summary>
        /// Has no change callback, so toggling Mobile only affects addresses built afterwards, not
        /// the page already shown.
        /// </summary>
        public static readonly DependencyProperty MobileProperty = DependencyProperty.Register(
                "Mobile",
                typeof(bool),
                typeof(WebPreview),
                new UIPropertyMetadata(false)
            );

        /// <summary>
        /// The callback fires only on change, so the Desktop default never runs SetDisplayMode; the
        /// border keeps whatever limits it starts with until another mode is set.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
                "DisplayMode",
                typeof(DisplayModes),
                typeof(WebPreview),
                new UIPropertyMetadata(
                    DisplayModes.Desktop,
                    new PropertyChangedCallback((s, e) => { ((WebPreview)s).SetDisplayMode(); })
                )
            );

        /// <summary>
        /// Percent value; the callback turns it into the browser's zoom factor, so 125 becomes
        /// 1.25.
        /// </summary>
        public static readonly DependencyProperty DisplayZoomProperty = DependencyProperty.Register(
                "DisplayZoom",
                typeof(int),
                typeof(WebPreview),
                new UIPropertyMetadata(
                    100,
                    new PropertyChangedCallback((s, e) => { ((WebPreview)s).SetDisplayZoom(); })
                )
            );

        public enum DisplayModes { Desktop, TabletLandscape, TabletPortrait, Smartphone }

        /// <summary>
        /// Page and folder events carry a UID plus the link's query and fragment; the other seven
        /// carry only a UID.
        /// </summary>
        public delegate void PageClickedRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDAndQueryEventArgs e);
        public delegate void FolderClickedRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDAndQueryEventArgs e);
        public delegate void ParagraphClickedRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
        public delegate void DownloadClickedRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
        public delegate void AddParagraphRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
        public delegate void EditParagraphRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
        public delegate void DeleteParagraphRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
        public delegate void AddParagraphTextRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);
        public delegate void AddParagraphPictureRoutedEventHandler(object sender, ZalvaRo.UI.NGUIDEventArgs e);

        /// <summary>
        /// Each accessor stores handlers in WPF's routed event system rather than a delegate field,
        /// which is what lets RaiseEvent reach them and handlers on ancestors.
        /// </summary>
        public event PageClickedRoutedEventHandler PageClicked
        {
            add { AddHandler(PageClickedRoutedEvent, value); }
            remove { RemoveHandler(PageClickedRoutedEvent, value); }
        }
        public event FolderClickedRoutedEventHandler FolderClicked
        {
            add { AddHandler(FolderClickedRoutedEvent, value); }
            remove { RemoveHandler(FolderClickedRoutedEvent, value); }
        }
        public event ParagraphClickedRoutedEventHandler ParagraphClicked
        {
            add { AddHandler(ParagraphClickedRoutedEvent, value); }
            remove { RemoveHandler(ParagraphClickedRoutedEvent, value); }
        }
        public event DownloadClickedRoutedEventHandler DownloadClicked
        {
            add { AddHandler(DownloadClickedRoutedEvent, value); }
            remove { RemoveHandler(DownloadClickedRoutedEvent, value); }
        }
        public event AddParagraphRoutedEventHandler AddParagraph
        {
            add { AddHandler(AddParagraphRoutedEvent, value); }
            remove { RemoveHandler(AddParagraphRoutedEvent, value); }
        }
        public event EditParagraphRoutedEventHandler EditParagraph
        {
            add { AddHandler(EditParagraphRoutedEvent, value); }
            remove { RemoveHandler(EditParagraphRoutedEvent, value); }
        }
        public event DeleteParagraphRoutedEventHandler DeleteParagraph
        {
            add { AddHandler(DeleteParagraphRoutedEvent, value); }
            remove { RemoveHandler(DeleteParagraphRoutedEvent, value); }
        }
        public event AddParagraphTextRoutedEventHandler AddParagraphText
        {
            add { AddHandler(AddParagraphTextRoutedEvent, value); }
            remove { RemoveHandler(AddParagraphTextRoutedEvent, value); }
        }
        public event AddParagraphPictureRoutedEventHandler AddParagraphPicture
        {
            add { AddHandler(AddParagraphPictureRoutedEvent, value); }
            remove { RemoveHandler(AddParagraphPictureRoutedEvent, value); }
        }

        public WebPreview()
        {
            InitializeComponent();

            // CreationProperties must be assigned before EnsureCoreWebView2Async, because WebView2
            // reads them when it creates the core.
            previewBrowser.CreationProperties = new CoreWebView2CreationProperties()
            {
                BrowserExecutableFolder = WebViewFolder(),
                UserDataFolder = DataFolder(),
                Language = "de"
            };
            // Not awaited: initialization finishes later, so CoreWebView2 can still be null when
            // other methods run, which Reset checks for.
            previewBrowser.EnsureCoreWebView2Async();
        }
        /// <summary>
        /// The folder name depends on process bitness, so an x64 process loads the x64 runtime and
        /// an x86 process the x86 one, both next to this assembly.
        /// </summary>
        private string WebViewFolder()
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), Environment.Is64BitProcess ? "Microsoft.WebView2.FixedVersionRuntime.106.0.1370.47.x64" : "Microsoft.WebView2.FixedVersionRuntime.106.0.1370.47.x86");
        }
        /// <summary>
        /// Bitness and runtime in the folder name keep x64 and x86 processes from sharing one user
        /// data folder.
        /// </summary>
        private string DataFolder()
        {
            return System.IO.Path.Combine(ZalvaRo.NGSessionController.CreateApplicationFolder(), Environment.Is64BitProcess ? "WebViewData.106.0.1370.47.x64" : "WebViewData.106.0.1370.47.x86");
        }

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session { get { return (ZalvaRo.NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        [System.ComponentModel.Category("Common Properties")]
        public bool Mobile { get { return (bool)GetValue(MobileProperty); } set { SetValue(MobileProperty, value); } }

        [System.ComponentModel.Category("Common Properties")]
        public DisplayModes DisplayMode { get { return (DisplayModes)GetValue(DisplayModeProperty); } set { SetValue(DisplayModeProperty, value); } }

        [System.ComponentModel.Category("Common Properties")]
        public int DisplayZoom { get { return (int)GetValue(DisplayZoomProperty); } set { SetValue(DisplayZoomProperty, value); } }

        private void SetDisplayZoom()
        {
            // The float cast comes before the division, so 50 gives 0.5; integer division would
            // give 0.
            previewBrowser.ZoomFactor = (float)DisplayZoom / 100;
        }

        /// <summary>
        /// Returns an empty string for a null page. Otherwise query, when non-empty, must start
        /// with one separator character, which is dropped, and neither query nor hash may be null.
        /// Example: preview true, query "?a=1", hash "top" and Mobile false give ServerURL +
        /// "?ngp=" + UID + "&amp;ngm=p&amp;a=1#top".
        /// </summary>
        private string GetPreviewURI(ZalvaRo.NGPluginPage page, bool preview, string query, string hash)
        {
            if (page == null) return "";

            string URI = Session.ServerURL + "?ngp=" + page.ObjectUID + (preview ? "&ngm=p" : "");
            // Substring(1) drops the leading character, which matches Uri.Query from the link
            // handler because that value starts with a question mark.
            if (query != "") URI += "&" + query.Substring(1);
            if (Mobile) URI += "&nglayout=mobile";
            if (hash != "") URI += "#" + hash;

            return URI;
        }
        private string GetPreviewURI(ZalvaRo.NGPluginPage page, bool preview)
        {
            return GetPreviewURI(page, preview, "", "");
        }

        public void Reload()
        {
            previewBrowser.Reload();
        }

        /// <summary>
        /// If the built address equals the current one, the page is reloaded instead of reassigned.
        /// A null page builds an empty string, which never equals AbsoluteUri, and the else branch
        /// then leaves Source untouched. AbsoluteUri is normalized, so an address that differs only
        /// in escaping or case counts as different and is assigned as a new Source.
        /// </summary>
        public void UpdatePreview(ZalvaRo.NGPluginPage page, string query, string hash)
        {
            if (previewBrowser.Source != null && GetPreviewURI(page, true, query, hash) == previewBrowser.Source.AbsoluteUri)
            {
                Reload();
            }
            else
            {
                if (page != null)
                    previewBrowser.Source = new System.Uri(GetPreviewURI(page, true, query, hash));
            }
        }
        public void UpdatePreview(ZalvaRo.NGPluginPage page)
        {
            UpdatePreview(page, "", "");
        }

        /// <summary>
        /// The control takes focus first, then the browser, so keyboard input ends up in the page.
        /// </summary>
        public void SetFocus()
        {
            this.Focus();
            previewBrowser.Focus();
        }
        /// <summary>
        /// Tablet and smartphone modes cap the border at fixed sizes and draw a 1-pixel frame;
        /// Desktop and any other value remove both limits and the frame.
        /// </summary>
        private void SetDisplayMode()
        {
            switch (DisplayMode)
            {
                case DisplayModes.TabletLandscape:
                    previewBorder.MaxWidth = 1044;
                    previewBorder.MaxHeight = 768;
                    previewBorder.BorderThickness = new Thickness(1);
                    break;
                case DisplayModes.TabletPortrait:
                    previewBorder.MaxWidth = 788;
                    previewBorder.MaxHeight = 1024;
                    previewBorder.BorderThickness = new Thickness(1);
                    break;
                case DisplayModes.Smartphone:
                    previewBorder.MaxWidth = 434;
                    previewBorder.MaxHeight = 736;
                    previewBorder.BorderThickness = new Thickness(1);
                    break;
                default:
                    previewBorder.MaxWidth = double.PositiveInfinity;
                    previewBorder.MaxHeight = double.PositiveInfinity;
                    previewBorder.BorderThickness = new Thickness(0);
                    break;
            }
        }

        /// <summary>
        /// Uses the non-preview address, without ngm=p, and hands it to NGUI.OpenUrl; a null page
        /// passes an empty string.
        /// </summary>
        public void ViewInBrowser(ZalvaRo.NGPluginPage page)
        {
            ZalvaRo.UI.NGUI.OpenUrl(GetPreviewURI(page, false));
        }

        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. It does nothing before
        /// the core exists; otherwise it clears the profile's browsing data and reloads only after
        /// clearing completes.
        /// </summary>
        public async void Reset()
        {
            if (previewBrowser.CoreWebView2 != null)
            {
                await previewBrowser.CoreWebView2.Profile.ClearBrowsingDataAsync();
                previewBrowser.Reload();
            }
        }

        private void previewBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Navigations to schemes other than ng are left to proceed normally.
            if (e.Uri != null)
            {
                Uri uri = new Uri(e.Uri);
                if (uri.Scheme == "ng")
                {
                    // Every ng: navigation is cancelled, including ones whose host matches no
                    // case, which then raise no event.
                    e.Cancel = true;

                    if (uri.Host == "page") this.RaiseEvent(new ZalvaRo.UI.NGUIDAndQueryEventArgs(PageClickedRoutedEvent, uri.LocalPath.ToString().Substring(1), uri.Query, uri.Fragment.TrimStart('#')));
                    if (uri.Host == "topic") this.RaiseEvent(new ZalvaRo.UI.NGUIDAndQueryEventArgs(FolderClickedRoutedEvent, uri.LocalPath.ToString().Substring(1), uri.Query, uri.Fragment.TrimStart('#')));
                    if (uri.Host == "paragraph") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(ParagraphClickedRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                    if (uri.Host == "editparagraph") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(EditParagraphRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                    if (uri.Host == "download") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(DownloadClickedRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                    if (uri.Host == "addparagraph") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(AddParagraphRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                    if (uri.Host == "deleteparagraph") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(DeleteParagraphRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                    if (uri.Host == "addparagraphtext") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(AddParagraphTextRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                    if (uri.Host == "addparagraphpicture") this.RaiseEvent(new ZalvaRo.UI.NGUIDEventArgs(AddParagraphPictureRoutedEvent, uri.LocalPath.ToString().Substring(1)));
                }
            }
        }

        private void PreviewBrowser_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // Turns off the browser's default right-click menu once CoreWebView2 exists; before
            // initialization completes that property is null.
            previewBrowser.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
        }
    }
}
