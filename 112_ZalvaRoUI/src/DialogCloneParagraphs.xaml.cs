using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI {
    public partial class WindowCloneParagraphs : Window {
        
        #region Dependency properties

        /// <summary>
        /// Registered as a dependency property so XAML bindings inside the window can reach the
        /// session; the default is null until the constructor sets it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowCloneParagraphs), new UIPropertyMetadata(null));
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion
        /// <summary>
        /// The paragraphs to duplicate
        /// </summary>
        private List<NGObjectNamed> paragraphsToDuplicate;
        /// <summary>
        /// The text stream
        /// </summary>
        private NGParagraphStream paragraphStream;
        /// <summary>
        /// Holds the current load state for this window
        /// </summary>
        private NGObject.LoadStates loadState;
        /// <summary>
        /// Gets or sets the window's state and controls accessibility accordingly.
        /// </summary>
        private NGObject.LoadStates LoadState {
            get { return loadState; }
            // Every state change rewrites the visibility and enabled flags of the progress
            // controls and both buttons, so the controls always match the last assigned state.
            set {
                loadState = value;
                switch (loadState) {
                    case NGObject.LoadStates.Loading:
                        progressbarProgress.Visibility = System.Windows.Visibility.Visible;
                        textBlockProgress.Visibility = System.Windows.Visibility.Visible;
                        buttonCancel.IsEnabled = true;
                        buttonOK.IsEnabled = false;
                        // The window grows to at least 300 pixels high while loading so the
                        // progress bar and text fit below the description.
                        MinHeight = 300;
                        Height = 300;
                        break;
                    case NGObject.LoadStates.Cancelled:
                        progressbarProgress.Visibility = System.Windows.Visibility.Visible;
                        textBlockProgress.Visibility = System.Windows.Visibility.Visible;
                        // Cancel is disabled once cancelling so a second press does nothing while
                        // the running copy waits for its next progress callback.
                        buttonCancel.IsEnabled = false;
                        buttonOK.IsEnabled = false;
                        break;
                    // Loaded, Error and any other state hide the progress controls and enable both
                    // buttons again.
                    default:
                        progressbarProgress.Visibility = System.Windows.Visibility.Collapsed;
                        textBlockProgress.Visibility = System.Windows.Visibility.Collapsed;
                        buttonCancel.IsEnabled = true;
                        buttonOK.IsEnabled = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Set the resolution for problems regarding duplicated names
        /// </summary>
        WindowResolveCollision.ResolveInfo resolveInfo = new WindowResolveCollision.ResolveInfo();
        /// <summary>
        /// Create a new instance
        /// </summary>
        public WindowCloneParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream paragraphStream) {
            this.Session = session;
            this.paragraphsToDuplicate = new List<NGObjectNamed>();
            this.paragraphStream = paragraphStream;
            // Selected objects may be single paragraphs or container groups. Groups are flattened
            // two levels deep, so one container holding two containers of three paragraphs each
            // adds six entries. Objects of any other type are skipped.
            foreach (object o in itemsToMove) {
                NGPluginParagraph paragraph = o as NGPluginParagraph;
                NGParagraphContainerContainer container = o as NGParagraphContainerContainer;
                if (paragraph != null) {
                    paragraphsToDuplicate.Add(paragraph);
                }
                if (container != null) {
                    foreach (NGParagraphContainer c in container.Items) {
                        foreach (NGPluginParagraph p in c.Items) {
                            paragraphsToDuplicate.Add(p);
                        }
                    }
                }
            }
            // The list is filled before InitializeComponent, so it is ready when the Loaded
            // handler reads its count.
            InitializeComponent();
        }

        #region Public static methods

        /// <summary>
        /// Opens a confirmation to clone the given paragraphs into a stream.
        /// </summary>
        public static bool CloneParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream paragraphStream) {
            WindowCloneParagraphs w = new WindowCloneParagraphs(session, itemsToMove, paragraphStream);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Opens a confirmation to clone the given paragraphs into a stream.
        /// </summary>
        public static bool CloneParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream paragraphStream, Window owner) {
            WindowCloneParagraphs w = new WindowCloneParagraphs(session, itemsToMove, paragraphStream);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Opens a confirmation to clone the given paragraphs into a stream.
        /// </summary>
        public static bool CloneParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream paragraphStream, Control owner) {
            // Resolves the control's parent window and reuses the owned overload, so the dialog
            // centres on that window.
            return CloneParagraphs(session, itemsToMove, paragraphStream, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Move engine

        /// <summary>
        /// An exception was thrown
        /// </summary>
        /// <param name="error"></param>
        private void HandleError(Exception error) {
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(error, this);
            // Closes the dialog with a false result after the error has been shown to the user.
            DialogResult = false;
        }

        /// <summary>
        /// The OK button was selected.
        /// Continue with the clone command.
        /// </summary>
        private void Accept() {
            this.LoadState = NGObject.LoadStates.Loading;
            // The maximum is the paragraph count; HandleProgress writes the number of finished
            // copies into Value, so the bar shows the right fill only when both use the same scale.
            progressbarProgress.Maximum = paragraphsToDuplicate.Count;
            Duplicate();
        }

        /// <summary>
        /// Duplicate all selected paragraphs
        /// </summary>
        private void Duplicate() {
            // All paragraphs of the target stream are loaded before anything is copied; the copy
            // starts only from the success callback.
            Session.ParagraphStreamController.QueueLoadAllParagraphs(paragraphStream, HandleLoadAllParagraphsSuccess, HandleError, false);
        }

        /// <summary>
        /// Load all paragraphs operation is successful.
        /// </summary>
        private void HandleLoadAllParagraphsSuccess(NGItemList<NGPluginParagraph> result) {
            // Collision handling restarts from Abort without "always this way" on every run, so a
            // choice from an earlier run is not reused.
            resolveInfo.AlwaysThisWay = false;
            resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.Keep;
            if (paragraphsToDuplicate.Count > 0) {
                Session.ParagraphController.QueueCopyParagraphs(paragraphsToDuplicate, paragraphStream, HandleCopySuccess, HandleError, HandleCancel, HandleProgress);
            } else {
                // With nothing to copy, the copy step is skipped and the stream is still saved.
                HandleCopySuccess(null);
            }
        }

        /// <summary>
        /// User cancelled the copy operation.
        /// </summary>
        private void HandleCancel() {
            this.LoadState = NGObject.LoadStates.Normal;
            DialogResult = false;
        }

        /// <summary>
        /// Copy is in progress.
        /// </summary>
        private void HandleProgress(int progressPercent, object progressObject, ref bool cancel) {
            NGObjectNamed movedItem = (NGObjectNamed)progressObject;
            progressbarProgress.Value = progressPercent;
            // Cancel is requested by setting the window state; the copy sees it only through this
            // ref flag on the next progress report.
            if (this.LoadState == NGObject.LoadStates.Cancelled) cancel = true;
        }

        /// <summary>
        /// Another item name is colliding with this one.
        /// Ask the user how to manage this problem.
        /// </summary>
        private void HandleProblem(ref object o, ref bool c) {
            NGDuplicateItemProblem p = (NGDuplicateItemProblem)o;
            // Blank names are passed through NGUI.Unnamed before the collision prompt shows them.
            resolveInfo.ObjectName = NGUI.Unnamed(p.CollidingObject.DisplayName);
            if (WindowResolveCollision.Show(resolveInfo, this)) {
                p.ResolveMode = resolveInfo.ResolveMode;
            } else {
                // Closing the collision prompt without a choice sets the cancel flag for the whole
                // operation.
                c = true;
            }
        }

        /// <summary>
        /// Paragraph copy operation is successful.
        /// </summary>
        private void HandleCopySuccess(List<NGObjectNamed> result) {
            // The target stream is saved after copying, and the dialog closes with true only once
            // that save succeeds.
            Session.ParagraphStreamController.QueueSave(paragraphStream, true, false, false, HandleSaveCurrentParagraphStream, HandleError);
        }

        /// <summary>
        /// Target stream save operation is successful.
        /// </summary>
        private void HandleSaveCurrentParagraphStream(NGObjectChange result) {
            this.LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        private void OnMoveSuccess(List<NGObjectChange> result) {
            this.LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        private void OnMoveError(Exception ex) {
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex);
        }

        #endregion

        /// <summary>
        /// Writes data to controls.
        /// </summary>
        private void WriteToControls() {
            // The message depends on the count. For five paragraphs, ConfirmMore gets the first
            // name and 4 as the number of the others.
            switch (paragraphsToDuplicate.Count) {
                case 0:
                    textBlockDescription.Text = (string)FindResource("ConfirmNone");
                    break;
                case 1:
                    textBlockDescription.Text = string.Format((string)FindResource("ConfirmOne"), NGUI.Unnamed(paragraphsToDuplicate[0].DisplayName));
                    break;
                case 2:
                    textBlockDescription.Text = string.Format((string)FindResource("ConfirmTwo"), NGUI.Unnamed(paragraphsToDuplicate[0].DisplayName), NGUI.Unnamed(paragraphsToDuplicate[1].DisplayName));
                    break;
                default:
                    textBlockDescription.Text = string.Format((string)FindResource("ConfirmMore"), NGUI.Unnamed(paragraphsToDuplicate[0].DisplayName), paragraphsToDuplicate.Count - 1);
                    break;
            }
            // Setting Loaded here applies the default control state once the window has loaded.
            this.LoadState = NGObject.LoadStates.Normal;
        }

        #region Control events

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape) {
                // Escape takes the same path as the Cancel button, so during a copy it requests
                // cancelling rather than closing.
                buttonCancel_Click(this, new RoutedEventArgs());
                e.Handled = true;
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
            switch (this.LoadState) {
                // While loading, Cancel only marks the request; the copy callbacks then end the
                // dialog.
                case NGObject.LoadStates.Loading:
                    this.LoadState = NGObject.LoadStates.Cancelled;
                    break;
                case NGObject.LoadStates.Cancelled:
                    break;
                default:
                    DialogResult = false;
                    break;
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // The window cannot be closed while a copy runs. Closing also stays blocked while
            // cancelling, until the copy callbacks end the dialog.
            if (this.LoadState == NGObject.LoadStates.Loading || this.LoadState == NGObject.LoadStates.Cancelled) e.Cancel = true;
        }

        #endregion
    }
}
