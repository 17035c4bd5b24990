/*
 * An overlay that shows one panel per load state. Loading and Saving show the wait border, Error
 * shows the error border with its retry and detail buttons, and AccessDenied, NotFound and
 * NotInitialized each show their own label; Normal shows none. Setting LoadState runs
 * OnLoadStateChanged through the property callback, which hides every other panel and, while
 * MatteMode is on, sets or clears mainGrid's matte style. MatteMode itself restyles the wait and
 * error elements. RetryClicked and LoadExpection are read on entering Error and on clicking the
 * error button, so both must be set before then.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for LoadStateChrome.xaml
    /// </summary>
    public partial class LoadStateChrome : UserControl
    {
        #region RetryClicked

        /// <summary>RetryClicked</summary>
        public event Action RetryClicked;

        #endregion

        #region LoadExpection

        /// <summary>LoadExpection</summary>
        public Exception LoadExpection { get; set; }

        #endregion

        #region LoadState
        /// <summary>LoadState</summary>
        [Category("Common Properties")]
        public NGObject.LoadStates LoadState
        {
            get { return (NGObject.LoadStates)GetValue(LoadStateProperty); }
            set { SetValue(LoadStateProperty, value); }
        }
        /// <summary>
        /// The callback runs only when the value changes, so the default Normal never triggers it
        /// during construction, and the first look is whatever InitializeComponent builds.
        /// </summary>
        public static readonly DependencyProperty LoadStateProperty = DependencyProperty.Register(
            "LoadState",
            typeof(NGObject.LoadStates),
            typeof(LoadStateChrome),
            new UIPropertyMetadata(NGObject.LoadStates.Normal,
                new PropertyChangedCallback((s, e) => ((LoadStateChrome)s).OnLoadStateChanged((NGObject.LoadStates)e.NewValue))
                )
            );
        #endregion


        #region MatteMode
        /// <summary>MatteMode</summary>
        [Category("Common Properties")]
        public bool MatteMode
        {
            get { return (bool)GetValue(MatteModeProperty); }
            set { SetValue(MatteModeProperty, value); }
        }
        public static readonly DependencyProperty MatteModeProperty = DependencyProperty.Register(
            "MatteMode",
            typeof(bool),
            typeof(LoadStateChrome),
            new UIPropertyMetadata(false,
               new PropertyChangedCallback((s, e) => ((LoadStateChrome)s).OnMatteModeChanged((bool)e.NewValue))
                )
            );

        /// <summary>
        /// Only the wait and error elements change here; mainGrid's style is set only in
        /// OnLoadStateChanged, on the next state change.
        /// </summary>
        protected void OnMatteModeChanged(bool matteMode)
        {
            if (matteMode)
            {
                // FindResource throws when a key cannot be resolved, so all three matte style keys
                // must be reachable from this control.
                waitBorder.Style = (Style)FindResource("matteBorder");
                waitLabel.Style = (Style)FindResource("matteLabel");
                errorBorder.Style = (Style)FindResource("matteBorder");
                errorPanel.Style = (Style)FindResource("mattePanel");
            }
            else
            {
                // Null returns these elements to their default styles.
                waitBorder.Style = null;
                waitLabel.Style = null;
                errorBorder.Style = null;
                errorPanel.Style = null;
            }
        }

        #endregion

        #region TextNotInitialized
        /// <summary>TextNotInitialized</summary>
        [Category("Common Properties")]
        public string TextNotInitialized
        {
            get { return (string)GetValue(TextNotInitializedProperty); }
            set { SetValue(TextNotInitializedProperty, value); }
        }
        public static readonly DependencyProperty TextNotInitializedProperty = DependencyProperty.Register(
            "TextNotInitialized",
            typeof(string),
            typeof(LoadStateChrome),
            new UIPropertyMetadata("")
            );
        #endregion

        #region TextLoading
        /// <summary>TextLoading</summary>
        [Category("Common Properties")]
        public string TextLoading
        {
            get { return (string)GetValue(TextLoadingProperty); }
            set { SetValue(TextLoadingProperty, value); }
        }
        public static readonly DependencyProperty TextLoadingProperty = DependencyProperty.Register(
            "TextLoading",
            typeof(string),
            typeof(LoadStateChrome),
            new UIPropertyMetadata("")
            );
        #endregion

        #region TextSaving
        /// <summary>TextSaving</summary>
        [Category("Common Properties")]
        public string TextSaving
        {
            get { return (string)GetValue(TextSavingProperty); }
            set { SetValue(TextSavingProperty, value); }
        }
        public static readonly DependencyProperty TextSavingProperty = DependencyProperty.Register(
            "TextSaving",
            typeof(string),
            typeof(LoadStateChrome),
            new UIPropertyMetadata("")
            );
        #endregion

        /// <summary>
        /// Each case shows exactly one panel, or none for Normal, and hides the rest. Hidden rather
        /// than Collapsed keeps their layout space. A value outside the listed cases changes
        /// nothing.
        /// </summary>
        protected void OnLoadStateChanged(NGObject.LoadStates loadState)
        {
            switch (loadState)
            {
                case NGObject.LoadStates.Loading:
                    // An empty text keeps waitLabel's current content. For example, Loading with
                    // TextLoading set to Reading, followed by Saving with an empty TextSaving,
                    // still shows Reading.
                    if (TextLoading != string.Empty)
                    {
                        waitLabel.Content = TextLoading;
                    }
                    waitBorder.Visibility = Visibility.Visible;
                    errorBorder.Visibility = Visibility.Hidden;
                    accessDeniedLabel.Visibility = Visibility.Hidden;
                    notFoundLabel.Visibility = Visibility.Hidden;
                    notInitializedText.Visibility = Visibility.Hidden;
                    if (MatteMode)
                    {
                        mainGrid.Style = (Style)FindResource("matteGrid");
                    }
                    break;
                // Saving shares the wait border with Loading and differs only in which text it may
                // put on waitLabel.
                case NGObject.LoadStates.Saving:
                    if (TextSaving != string.Empty)
                    {
                        waitLabel.Content = TextSaving;
                    }
                    waitBorder.Visibility = Visibility.Visible;
                    errorBorder.Visibility = Visibility.Hidden;
                    accessDeniedLabel.Visibility = Visibility.Hidden;
                    notFoundLabel.Visibility = Visibility.Hidden;
                    notInitializedText.Visibility = Visibility.Hidden;
                    if (MatteMode)
                    {
                        mainGrid.Style = (Style)FindResource("matteGrid");
                    }
                    break;
                // Normal is the only state that clears the matte grid style, and only while
                // MatteMode is true.
                case NGObject.LoadStates.Normal:
                    waitBorder.Visibility = Visibility.Hidden;
                    errorBorder.Visibility = Visibility.Hidden;
                    accessDeniedLabel.Visibility = Visibility.Hidden;
                    notFoundLabel.Visibility = Visibility.Hidden;
                    notInitializedText.Visibility = Visibility.Hidden;
                    if (MatteMode)
                    {
                        mainGrid.Style = null;
                    }
                    break;
                case NGObject.LoadStates.Error:
                    waitBorder.Visibility = Visibility.Hidden;
                    errorBorder.Visibility = Visibility.Visible;
                    accessDeniedLabel.Visibility = Visibility.Hidden;
                    notFoundLabel.Visibility = Visibility.Hidden;
                    notInitializedText.Visibility = Visibility.Hidden;
                    // The retry button is enabled only if a RetryClicked handler exists when Error
                    // is entered; a handler added later leaves it disabled until Error is entered
                    // again.
                    imageButtonRetry.IsEnabled = (RetryClicked != null);
                    if (MatteMode)
                    {
                        mainGrid.Style = (Style)FindResource("matteGrid");
                    }
                    break;
                case NGObject.LoadStates.AccessDenied:
                    waitBorder.Visibility = Visibility.Hidden;
                    errorBorder.Visibility = Visibility.Hidden;
                    accessDeniedLabel.Visibility = Visibility.Visible;
                    notFoundLabel.Visibility = Visibility.Hidden;
                    notInitializedText.Visibility = Visibility.Hidden;
                    if (MatteMode)
                    {
                        mainGrid.Style = (Style)FindResource("matteGrid");
                    }
                    break;

                case NGObject.LoadStates.NotFound:
                    waitBorder.Visibility = Visibility.Hidden;
                    errorBorder.Visibility = Visibility.Hidden;
                    accessDeniedLabel.Visibility = Visibility.Hidden;
                    notFoundLabel.Visibility = Visibility.Visible;
                    notInitializedText.Visibility = Visibility.Hidden;
                    if (MatteMode)
                    {
                        mainGrid.Style = (Style)FindResource("matteGrid");
                    }
                    break;

                case NGObject.LoadStates.NotInitialized:
                    waitBorder.Visibility = Visibility.Hidden;
                    errorBorder.Visibility = Visibility.Hidden;
                    accessDeniedLabel.Visibility = Visibility.Hidden;
                    notFoundLabel.Visibility = Visibility.Hidden;
                    notInitializedText.Visibility = Visibility.Visible;
                    if (MatteMode)
                    {
                        mainGrid.Style = (Style)FindResource("matteGrid");
                    }
                    break;
            }
        }

        public LoadStateChrome()
        {
            InitializeComponent();
        }

        private void ErrorClick(object sender, RoutedEventArgs e)
        {
            // LoadExpection is passed on exactly as the owner set it; nothing in this class
            // assigns it.
            NGUI.HandleException(LoadExpection, this);
        }

        /// <summary>
        /// With no subscriber the click does nothing; the button is normally already disabled then,
        /// unless the handler was removed after Error was entered.
        /// </summary>
        private void RetryClick(object sender, RoutedEventArgs e)
        {
            if (RetryClicked != null)
            {
                RetryClicked();
            }
        }
    }
}
