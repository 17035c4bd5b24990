/*
 * Loads a list of pin image styles from an XML file on the server and shows them in a list box
 * whose selection stays in step with a filename property. ListBoxPinStyle asks a shared
 * PinStyleController to load once Session and StyleURL are both set. The controller runs the
 * download on the session's tertiary queue, caches the result and hands it, or the stored error,
 * to later callers. On success the list box refills its observable collection, restores the
 * earlier filename selection and hides its wait spinner.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
    public class ListBoxPinStyle : System.Windows.Controls.ListBox
    {
        /// <summary>
        /// Static, so the controller is created once from the first Session and StyleURL seen by
        /// any instance and is reused by every ListBoxPinStyle after that.
        /// </summary>
        private static PinStyleController styleController = null;

        public System.Collections.ObjectModel.ObservableCollection<PinStyle> PinStyles { get; private set; }

        /// <summary>
        /// A change to Session or StyleURL starts a load, but QueueLoadStyles does nothing until
        /// both are non-null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxPinStyle),
            new UIPropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) => ((ListBoxPinStyle)s).QueueLoadStyles()));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public static readonly DependencyProperty StyleURLProperty = DependencyProperty.Register("StyleURL", typeof(string), typeof(ListBoxPinStyle),
            new UIPropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) => ((ListBoxPinStyle)s).QueueLoadStyles()));
        [System.ComponentModel.Category("Common Properties")]
        public string StyleURL
        {
            get => (string)GetValue(StyleURLProperty);
            set => SetValue(StyleURLProperty, value);
        }

        /// <summary>
        /// Defaults to an empty string, which OnSelectionChanged also writes when nothing is
        /// selected; a change moves the list selection through UpdateSelectedFilename.
        /// </summary>
        public static readonly DependencyProperty SelectedFilenameProperty = DependencyProperty.Register("SelectedFilename", typeof(string), typeof(ListBoxPinStyle),
            new UIPropertyMetadata("",
                (DependencyObject s, DependencyPropertyChangedEventArgs e) => ((ListBoxPinStyle)s).UpdateSelectedFilename()));
        [System.ComponentModel.Category("Common Properties")]
        public string SelectedFilename
        {
            get => (string)GetValue(SelectedFilenameProperty);
            set => SetValue(SelectedFilenameProperty, value);
        }

        /// <summary>
        /// If several styles share the filename the last match is selected; if none match, the
        /// current selection is left as it is.
        /// </summary>
        private void UpdateSelectedFilename()
        {
            foreach (PinStyle s in PinStyles)
            {
                if (s.Filename == SelectedFilename)
                    SelectedItem = s;
                ScrollIntoView(SelectedItem);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // Writes the selection back into SelectedFilename, which makes filename and selection
            // a two-way pair with UpdateSelectedFilename.
            SelectedFilename = SelectedItem == null ? "" : ((PinStyle)SelectedItem).Filename;
        }

        /// <summary>
        /// Starts Hidden, becomes Visible while a load is queued and Collapsed once it succeeds or
        /// fails.
        /// </summary>
        public static readonly DependencyProperty ShowWaitSpinnerProperty = DependencyProperty.Register("ShowWaitSpinner", typeof(Visibility), typeof(ListBoxPinStyle), new UIPropertyMetadata(Visibility.Hidden));
        public Visibility ShowWaitSpinner
        {
            get => (Visibility)GetValue(ShowWaitSpinnerProperty);
            set => SetValue(ShowWaitSpinnerProperty, value);
        }

        static ListBoxPinStyle()
        {
            // Makes WPF look up the default template keyed by ListBoxPinStyle instead of the
            // ListBox one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxPinStyle), new FrameworkPropertyMetadata(typeof(ListBoxPinStyle)));
        }

        public ListBoxPinStyle()
        {
            PinStyles = new System.Collections.ObjectModel.ObservableCollection<PinStyle>();
            // Binding the observable collection once lets a reload refill it in place and update
            // the list without resetting ItemsSource.
            ItemsSource = PinStyles;
        }

        public void QueueLoadStyles()
        {
            if (Session != null && StyleURL != null)
            {
                if (styleController == null)
                    styleController = new PinStyleController(Session, StyleURL);
                ShowWaitSpinner = Visibility.Visible;
                styleController.QueueLoad(OnLoadStylesSuccess, OnLoadStylesError);
            }
        }

        private void OnLoadStylesSuccess(List<PinStyle> styles)
        {
            // The filename is saved first because Clear drops the selection, and
            // OnSelectionChanged would then overwrite SelectedFilename with an empty string.
            string selected = SelectedFilename;
            PinStyles.Clear();
            foreach (PinStyle ps in styles)
                PinStyles.Add(ps);
            SelectedFilename = selected;
            ShowWaitSpinner = Visibility.Collapsed;
            // Called directly because restoring an unchanged value may not raise the property
            // callback, and the new items still need to be matched to it.
            UpdateSelectedFilename();
        }

        private void OnLoadStylesError(Exception ex)
        {
            ShowWaitSpinner = Visibility.Collapsed;
        }
    }

    public class PinStyle
    {
        public string Filename { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int HotX { get; set; }
        public int HotY { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// Compared in lower case, so "Pin.SVG.PNG" counts as vector as well as "pin.svg.png".
        /// </summary>
        public bool IsVector => Filename.ToLower().EndsWith(".svg.png");
    }

    public class PinStyleController
    {
        private const string NodeItems = "items";
        private const string NodeItem = "item";
        private const string NodeStyles = "styles";
        private const string NodeCaption = "caption";
        private const string NodeUID = "uid";
        private const string NodeStyle = "style";
        private const string NodePreview = "preview";

        /// <summary>
        /// Drives QueueLoad: NotInitialized leads to one download, Loading defers callers, and
        /// Normal or Error answer at once from items or loadError.
        /// </summary>
        private NGObject.LoadStates loadState = NGObject.LoadStates.NotInitialized;
        private Exception loadError = null;
        private NGSession session;
        private List<PinStyle> items = null;
        protected string serverPath;

        #region Properties and Constructor

        public List<PinStyle> Items => items;
        public NGObject.LoadStates LoadState => loadState;
        public Exception LoadError => loadError;
        public string ServerPath => serverPath;

        public PinStyleController(NGSession session, string serverPath)
        {
            this.session = session;
            this.serverPath = serverPath;
        }

        #endregion

        #region Core Methods: QueueLoad

        public void QueueLoad(NGQueuedTask.SuccessDelegate<List<PinStyle>> success, NGQueuedTask.ErrorDelegate error)
        {
            // Only the first call in the NotInitialized state queues the download; every later
            // call is answered from the cached state, and an error is kept with no retry.
            switch (loadState)
            {
                case NGObject.LoadStates.NotInitialized:
                    loadState = NGObject.LoadStates.Loading;
                    session.TertiaryQueue.Add(new NGQueuedTask<string, string, List<PinStyle>>(Load, session.ServerURL, serverPath,
                    r =>
                    {
                        loadState = NGObject.LoadStates.Normal;
                        items = r;
                        success?.Invoke(r);
                    },
                    x =>
                    {
                        loadState = NGObject.LoadStates.Error;
                        loadError = x;
                        error?.Invoke(x);
                    }));
                    break;

                case NGObject.LoadStates.Loading:
                    // A caller that arrives while loading is queued behind the download on the
                    // same queue, so by the time ReQueueLoad runs the result is normally stored.
                    session.TertiaryQueue.Add(new NGSimpleQueuedTask<NGQueuedTask.SuccessDelegate<List<PinStyle>>, NGQueuedTask.ErrorDelegate>(ReQueueLoad, success, error));
                    break;

                case NGObject.LoadStates.Normal:
                    success?.Invoke(items);
                    break;

                case NGObject.LoadStates.Error:
                    error?.Invoke(loadError);
                    break;
            }
        }

        /// <summary>
        /// Repeats the cached answer of QueueLoad; if the state is still Loading when this runs,
        /// the callbacks are not called.
        /// </summary>
        private void ReQueueLoad(NGQueuedTask.SuccessDelegate<List<PinStyle>> success, NGQueuedTask.ErrorDelegate error)
        {
            switch (loadState)
            {
                case NGObject.LoadStates.Loading:
                    break;

                case NGObject.LoadStates.Normal:
                    success?.Invoke(items);
                    break;

                case NGObject.LoadStates.Error:
                    error?.Invoke(loadError);
                    break;
            }
        }

        #endregion

        #region Serialization/Deserialization
        private List<PinStyle> Load(string serverURL, string styleUrl)
        {
            var result = new List<PinStyle>();

            // The file is read from serverURL plus styleUrl, while each style's Path below is
            // relative to styleUrl alone.
            var document = System.Xml.Linq.XDocument.Load(NG.CombinePathsUnix(serverURL, styleUrl));
            foreach (var node in document.Root.Descendants(NodeStyle))
            {
                // The element text is the filename, and the width, height, hotx and hoty
                // attributes must all be present on every style element.
                PinStyle s = new PinStyle
                {
                    Filename = node.Value,
                    Path = NG.CombinePathsUnix(styleUrl, node.Value),
                    Width = NG.StringToInt(node.Attribute("width").Value),
                    Height = NG.StringToInt(node.Attribute("height").Value),
                    HotX = NG.StringToInt(node.Attribute("hotx").Value),
                    HotY = NG.StringToInt(node.Attribute("hoty").Value),
                };
                result.Add(s);
            }

            return result;
        }
        #endregion
    }
}
