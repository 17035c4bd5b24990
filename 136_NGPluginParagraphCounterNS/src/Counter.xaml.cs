/*
 * Shows a stored view count plus an editable offset, and offers reset, refresh and copy commands
 * for it. Setting Session or ObjectUID calls LoadCounter, which queues a load through an
 * NGObjectController; the controller's LoadSuccess or LoadError callback then updates the text
 * block. The LoadState field is shared by all of these steps. It blocks a second load while one is
 * running, and it decides which commands are enabled. Reset zeroes the loaded object, queues a
 * save of it and redraws the count when the save succeeds.
 */
using ZalvaRo;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphCounterNS
{
    /// <summary>
    /// Interaktionslogik für Counter.xaml
    /// </summary>
    public partial class Counter : UserControl
    {
        /// <summary>
        /// A change of Session starts a load, but LoadCounter also needs a non-empty ObjectUID, so
        /// Session and ObjectUID can be set in either order.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(Counter), new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((Counter)s).LoadCounter(); }));
        /// <summary>
        /// Offset has no change callback, so it reaches the text block only on the next
        /// UpdateCounter call.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(int), typeof(Counter), new UIPropertyMetadata(0));
        /// <summary>
        /// Like Session, a change here calls LoadCounter.
        /// </summary>
        public static readonly DependencyProperty ObjectUIDProperty = DependencyProperty.Register("ObjectUID", typeof(string), typeof(Counter), new UIPropertyMetadata("", (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((Counter)s).LoadCounter(); }));

        /// <summary>
        /// Holds the last loaded views object and is null until the first LoadSuccess. Reset
        /// changes and saves this same instance.
        /// </summary>
        NGPluginParagraphCounterViews result = null;

        public Counter()
        {
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [Category("Common Properties")]
        public int Offset
        {
            get { return (int)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        [Category("Common Properties")]
        public string ObjectUID
        {
            get { return (string)GetValue(ObjectUIDProperty); }
            set { SetValue(ObjectUIDProperty, value); }
        }

        /// <summary>
        /// Repeated property changes during a load do not queue a second load, because LoadCounter
        /// skips both the Loading and the Saving states.
        /// </summary>
        NGObject.LoadStates LoadState;

        private void LoadCounter()
        {
            if (Session != null && !string.IsNullOrEmpty(ObjectUID) && LoadState != NGObject.LoadStates.Loading && LoadState != NGObject.LoadStates.Saving)
            {
                LoadState = NGObject.LoadStates.Loading;

                NGObjectController<NGPluginParagraphCounterViews> co = new NGObjectController<NGPluginParagraphCounterViews>(Session);
                // The controller reports the outcome through the LoadSuccess or LoadError callback
                // passed here.
                co.QueueLoad(Session.PrimaryQueue, ObjectUID, "", true, true, true, LoadSuccess, LoadError);
            }
        }

        public void LoadSuccess(NGPluginParagraphCounterViews result)
        {
            LoadState = NGObject.LoadStates.Normal;

            this.result = result;

            UpdateCounter();
        }

        void UpdateCounter()
        {
            // The number shown is Views plus Offset. For example, Views 120 and Offset 5 show
            // "125", and the "d" format writes a leading minus for a negative sum.
            textBlockResult.Text = (result.Views + Offset).ToString("d");
            // WPF re-queries every CanExecute handler, so the buttons follow the new LoadState.
            CommandManager.InvalidateRequerySuggested();
        } 

        public void LoadError(Exception ex)
        {
            LoadState = NGObject.LoadStates.Error;
            CommandManager.InvalidateRequerySuggested();

            // Only the text changes to the "error" resource. The field result keeps any earlier
            // loaded object.
            textBlockResult.Text = (string)FindResource("error");
        }

        private void ResetCounter()
        {
            // A reset needs three things: the Normal state, a loaded result, and OK in the
            // confirmation box.
            if (LoadState == NGObject.LoadStates.Normal && result != null && MessageBox.Show((string)FindResource("confirmReset"),(string)FindResource("counter"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                LoadState = NGObject.LoadStates.Saving;
                // Views becomes zero on the local object before the save. The display changes only
                // in SaveSuccess.
                result.Views = 0;

                NGObjectController<NGPluginParagraphCounterViews> co = new NGObjectController<NGPluginParagraphCounterViews>(Session);
                // A failed save also ends in LoadError, which sets the Error state.
                co.QueueSave(Session.PrimaryQueue, result, true, false, false, false, SaveSuccess, LoadError);

            }
        }

        public void SaveSuccess(NGObjectChange change)
        {
            LoadState = NGObject.LoadStates.Normal;
            // After a reset the display shows 0 plus Offset.
            UpdateCounter();
        }


        private void CommandBindingReset_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the event handled stops it from bubbling to outer command bindings.
            e.Handled = true;
            e.CanExecute = LoadState == NGObject.LoadStates.Normal;
        }

        private void CommandBindingReset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ResetCounter();
        }

        private void CommandBindingRefresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Refresh is also allowed in the Error state, so the user can retry after a failed
            // load or save.
            e.CanExecute = LoadState != NGObject.LoadStates.Loading && LoadState != NGObject.LoadStates.Saving;
        }

        private void CommandBindingRefresh_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LoadCounter();
        }

        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = LoadState == NGObject.LoadStates.Normal;
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The copied text uses the same sum and format as UpdateCounter.
            Clipboard.SetText((result.Views + Offset).ToString("d"));
        }
    }
}
