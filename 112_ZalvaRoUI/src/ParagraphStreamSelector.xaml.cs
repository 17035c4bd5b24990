/*
 * A WPF user control for picking one paragraph stream of a page, through radio buttons in
 * innerGrid and matching context-menu items, each keyed by the stream name in its
 * CommandParameter. Setting Page clears the session's current paragraph, binds
 * HiddenParagraphStreams to the new page and queues a load of the page's streams; on success the
 * "content" stream is selected and the main grid is shown, and on failure or with no page the
 * no-page text is shown instead. Every selection path (command, UID or name) ends in setting
 * SelectedParagraphStream, whose change callback syncs the check marks. The hidden list collapses
 * buttons and menu items and resizes the layout grid. Radio buttons also accept dropped paragraphs
 * or containers and move them into that button's stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    ///     Interaktionslogik für ParagraphStreamSelector.xaml
    /// </summary>
    public partial class ParagraphStreamSelector : UserControl
    {

        public ParagraphStreamSelector()
        {
            this.InitializeComponent();

            // Until a page's streams have loaded, only the no-page text is shown.
            this.textBlockNoPage.Visibility = Visibility.Visible;
            this.mainGrid.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// A plain property with no change callback, but OnPageChanged and the visibility command
        /// read it, so it must be set before Page.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
            "Session", typeof(NGSession), typeof(ParagraphStreamSelector),
            new UIPropertyMetadata(null));
        public static readonly DependencyProperty PageProperty =
            DependencyProperty.Register(
            "Page", typeof(NGPluginPage), typeof(ParagraphStreamSelector),
            new UIPropertyMetadata((s, e) => ((ParagraphStreamSelector)s).OnPageChanged((NGPluginPage)e.NewValue, (NGPluginPage)e.OldValue)));
        public static readonly DependencyProperty SelectedParagraphStreamProperty =
            DependencyProperty.Register(
            "SelectedParagraphStream", typeof(NGParagraphStream), typeof(ParagraphStreamSelector),
            new UIPropertyMetadata((s, e) => ((ParagraphStreamSelector)s).OnSelectedParagraphStreamChanged((NGParagraphStream)e.NewValue, (NGParagraphStream)e.OldValue)));
        /// <summary>
        /// Defaults to true; the callback shows or hides the visibility button, its separator and
        /// its menu item together.
        /// </summary>
        public static readonly DependencyProperty ParagraphStreamVisibilityEditorVisibleProperty =
            DependencyProperty.Register(
            "ParagraphStreamVisibilityEditorVisible", typeof(bool), typeof(ParagraphStreamSelector),
            new UIPropertyMetadata(true,
                (s, e) =>
                {
                    // Collapsed rather than Hidden, so the three controls also give up their
                    // layout space.
                    Visibility v = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
                    ((ParagraphStreamSelector)s).buttonParagraphStreamVisibility.Visibility = v;
                    ((ParagraphStreamSelector)s).separatorParagraphStreamVisibility.Visibility = v;
                    ((ParagraphStreamSelector)s).menuItemParagraphStreamVisibility.Visibility = v;
                }));
        /// <summary>
        /// Normally bound to the current page's HiddenParagraphStreams by OnPageChanged; each new
        /// list reruns SetHiddenParagraphStreams.
        /// </summary>
        public static readonly DependencyProperty HiddenParagraphStreamsProperty =
            DependencyProperty.Register(
                "HiddenParagraphStreams", typeof(List<string>), typeof(ParagraphStreamSelector),
                new UIPropertyMetadata(null, (s, e) => ((ParagraphStreamSelector)s).SetHiddenParagraphStreams()));

        /// <summary>
        /// Stays null until the first QueueLoadChildren call succeeds, and is replaced on each page
        /// load; the name and UID lookups and the drag handlers all search it.
        /// </summary>
        private NGItemList<NGParagraphStream> paragraphStreams;


        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        [Category("Common Properties")]
        public NGPluginPage Page
        {
            get { return (NGPluginPage)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }
        [Category("Common Properties")]
        public NGParagraphStream SelectedParagraphStream
        {
            get { return (NGParagraphStream)GetValue(SelectedParagraphStreamProperty); }
            set { SetValue(SelectedParagraphStreamProperty, value); }
        }
        [Category("Common Properties")]
        public bool ParagraphStreamVisibilityEditorVisible
        {
            get { return (bool)GetValue(ParagraphStreamVisibilityEditorVisibleProperty); }
            set { SetValue(ParagraphStreamVisibilityEditorVisibleProperty, value); }
        }
        public List<string> HiddenParagraphStreams
        {
            get { return (List<string>)GetValue(HiddenParagraphStreamsProperty); }
            set { SetValue(HiddenParagraphStreamsProperty, value); }
        }

        /// <summary>
        /// Does nothing while the list is null. Otherwise it collapses every button and menu item
        /// whose name is in the list, then gives zero space to any collapsed region.
        /// </summary>
        private void SetHiddenParagraphStreams()
        {
            if (HiddenParagraphStreams != null)
            {

                // hide radio-buttons
                foreach (RadioButton rb in this.innerGrid.Children)
                {
                    // The explicit RadioButton type in the foreach casts each child, so innerGrid
                    // must hold only radio buttons, each with a non-null CommandParameter.
                    rb.Visibility = (this.HiddenParagraphStreams.Contains(rb.CommandParameter.ToString())) ? Visibility.Collapsed : Visibility.Visible;
                }

                // hide menu-items
                foreach (var item in this.mainGrid.ContextMenu.Items)
                {
                    MenuItem mi = item as MenuItem;
                    // Entries that are not MenuItems, or menu items without a CommandParameter,
                    // are left as they are.
                    if (mi != null && mi.CommandParameter != null)
                    {
                        mi.Visibility = (this.HiddenParagraphStreams.Contains(mi.CommandParameter.ToString())) ? Visibility.Collapsed : Visibility.Visible;
                    }
                }

                // update grid-layout
                if (radioButtonHeader.Visibility == Visibility.Collapsed)
                {
                    // A zero-star row takes no space. A visible header or footer gets one star,
                    // and each visible sidebar gets three, three times a one-star track.
                    rowDefinitionHeader.Height = new GridLength(0, GridUnitType.Star);
                }
                else
                {
                    rowDefinitionHeader.Height = new GridLength(1, GridUnitType.Star);
                }
                if (radioButtonFooter.Visibility == Visibility.Collapsed)
                {
                    rowDefinitionFooter.Height = new GridLength(0, GridUnitType.Star);
                }
                else
                {
                    rowDefinitionFooter.Height = new GridLength(1, GridUnitType.Star);
                }
                if (radioButtonSidebarLeft.Visibility == Visibility.Collapsed)
                {
                    columnDefinitionSidebarLeft.Width = new GridLength(0, GridUnitType.Star);
                }
                else
                {
                    columnDefinitionSidebarLeft.Width = new GridLength(3, GridUnitType.Star);
                }
                if (radioButtonSidebarRight.Visibility == Visibility.Collapsed)
                {
                    columnDefinitionSidebarRight.Width = new GridLength(0, GridUnitType.Star);
                }
                else
                {
                    columnDefinitionSidebarRight.Width = new GridLength(3, GridUnitType.Star);
                }

                // check if current paragraphstream is hidden
                if (this.SelectedParagraphStream != null && this.Page.HiddenParagraphStreams.Contains(this.SelectedParagraphStream.Name))
                {
                    this.EditParagraphStreambyName("content");
                }
            }
        }

        /// <summary>
        /// A null new stream leaves all check marks as they were. Otherwise the matching radio
        /// button is checked, and every menu item's IsChecked is set, which also unchecks the
        /// previous one.
        /// </summary>
        private void OnSelectedParagraphStreamChanged(NGParagraphStream newStream, NGParagraphStream oldStream)
        {
            if (newStream != null)
            {
                // check radio-button
                foreach (Control c in this.innerGrid.Children)
                {
                    RadioButton rb = c as RadioButton;
                    if (rb != null && rb.CommandParameter.ToString() == newStream.Name)
                    {
                        rb.IsChecked = true;
                    }
                }
                // check menu-item
                foreach (var item in this.mainGrid.ContextMenu.Items)
                {
                    MenuItem mi = item as MenuItem;
                    if (mi != null && mi.CommandParameter != null)
                    {
                        mi.IsChecked = (mi.CommandParameter.ToString() == newStream.Name);
                    }
                }
            }
        }

        /// <summary>
        /// A linear scan: if no stream has the UID, the selection is unchanged, and if several
        /// match, the last one wins. The streams must already be loaded.
        /// </summary>
        public void EditParagraphStreambyUID(string uid)
        {
            foreach (NGParagraphStream ps in this.paragraphStreams.Items)
            {
                if (ps.ObjectUID == uid)
                {
                    this.SelectedParagraphStream = ps;
                }
            }
        }
        private void OnPageChanged(NGPluginPage newPage, NGPluginPage oldPage)
        {
            // Cleared before anything else, so no paragraph of the previous page stays current
            // while the new page loads.
            this.Session.ParagraphController.Current = null;

            if (newPage != null)
            {
                // The binding's source is the page object, so later changes to the page's list
                // flow into this control and rerun SetHiddenParagraphStreams.
                System.Windows.Data.Binding b = new System.Windows.Data.Binding("HiddenParagraphStreams");
                b.Source = newPage;
                this.SetBinding(HiddenParagraphStreamsProperty, b);

                this.Session.ParagraphStreamController.QueueLoadChildren(newPage.ObjectUID, newPage.RevisionUID, 
                    (r) => {
                        this.paragraphStreams = r;
                        // Every page starts on the "content" stream once its streams arrive.
                        this.EditParagraphStreambyName("content");
                        textBlockNoPage.Visibility = Visibility.Hidden;
                        this.mainGrid.Visibility = Visibility.Visible;
                    }, 
                    (x) =>
                    {
                        // Error callback: the control falls back to the same state as having no
                        // page.
                        this.textBlockNoPage.Visibility = Visibility.Visible;
                        this.mainGrid.Visibility = Visibility.Hidden;
                    }, false, false);
            }
            else
            {
                // Removing the binding stops the old page from driving the hidden list after it is
                // deselected.
                System.Windows.Data.BindingOperations.ClearBinding(this, HiddenParagraphStreamsProperty);
                textBlockNoPage.Visibility = Visibility.Visible;
                this.mainGrid.Visibility = Visibility.Hidden;
                this.SelectedParagraphStream = null;
            }
        }

        /// <summary>
        /// Whatever FindItemByName returns is assigned as-is; a null result clears the selection
        /// without touching the check marks.
        /// </summary>
        private void EditParagraphStreambyName(string streamName)
        {
            var ps = this.paragraphStreams.FindItemByName(streamName);
            this.SelectedParagraphStream = ps;
        }
        private void CommandBindingSelectParagraphStream_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is the stream name; a non-string parameter becomes null
            // through the as cast.
            this.EditParagraphStreambyName(e.Parameter as string);
        }

        private void RadioButton_DragOver(object sender, DragEventArgs e)
        {
            // Starts out refusing the drop and marked handled, so only a matching payload upgrades
            // the effect below.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                NGParagraphStream stream = this.paragraphStreams.FindItemByName(rb.CommandParameter.ToString());
                if (stream != null)
                {
                    DragDataMovableParagraphsOrContainersMulti ddmpc = e.Data.GetData(typeof(DragDataMovableParagraphsOrContainersMulti)) as DragDataMovableParagraphsOrContainersMulti;
                    // Dropping into the stream the items came from is refused.
                    if (ddmpc != null && ddmpc.OriginalParent != stream)
                    {
                        // Marks the button as the current drop target; DragLeave and Drop reset
                        // the tag to null.
                        rb.Tag = "DropEffect";
                        // Holding Control offers Copy; otherwise Move.
                        e.Effects = Keyboard.Modifiers == ModifierKeys.Control ? DragDropEffects.Copy : DragDropEffects.Move;
                        e.Handled = true;
                    }
                }
            }
        }
        private void RadioButton_DragLeave(object sender, DragEventArgs e)
        {
            ((RadioButton)sender).Tag = null;
        }
        private void RadioButton_Drop(object sender, DragEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                NGParagraphStream stream = this.paragraphStreams.FindItemByName(rb.CommandParameter.ToString());
                if (stream != null)
                {
                    DragDataMovableParagraphsOrContainersMulti ddmpc = e.Data.GetData(typeof(DragDataMovableParagraphsOrContainersMulti)) as DragDataMovableParagraphsOrContainersMulti;
                    if (ddmpc != null)
                    {
                        // The control that started the drag performs the move, given the items,
                        // the target stream and the stream they came from.
                        ddmpc.InvokingControl.MoveMulti(ddmpc.MovedItems, stream, ddmpc.OriginalParent);
                    }
                }
                rb.Tag = null;
            }
        }

        private void CommandBindingSetParagraphStreamVisibility_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the page editor for the current page and session.
            WindowEditPage.EditPage(this.Page, 0, this.Session);
        }
    }
}
