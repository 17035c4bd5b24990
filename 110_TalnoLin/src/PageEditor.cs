/*
 * Hosts one editor control for the current page, made by that page's factory, and passes the
 * control's save, preview and go-to-paragraph events up as this editor's own bubbling routed
 * events. NavigateToPage first asks the old control to queue a save. Only in that save's success
 * callback does it switch CurrentPage, unhook the old control and create the new one. The new
 * control is filled, focused and hooked once its Loaded event fires. The CurrentPage change
 * callback and the Loaded and Unloaded handlers keep the session's LockedObjects holding the page
 * being edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using System.ComponentModel;

namespace TalnoLin
{
    public class PageEditor : Grid
    {
        /// <summary>
        /// Raised by CurrentPluginControl_GotoParagraph from the plugin control's own GotoParagraph
        /// event, carrying the same ObjectUID.
        /// </summary>
        public static readonly RoutedEvent GotoParagraphRoutedEvent = EventManager.RegisterRoutedEvent("GotoParagraph", RoutingStrategy.Bubble, typeof(GotoParagraphRoutedEventHandler), typeof(PageEditor));

        public delegate void GotoParagraphRoutedEventHandler(object sender, GotoParagraphEventArgs e);


        public event GotoParagraphRoutedEventHandler GotoParagraph
        {
            add { AddHandler(GotoParagraphRoutedEvent, value); }
            remove { RemoveHandler(GotoParagraphRoutedEvent, value); }
        }


        public static readonly RoutedEvent SaveAndPreviewEvent = EventManager.RegisterRoutedEvent("SaveAndPreview", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PageEditor));

        public event RoutedEventHandler SaveAndPreview
        {
            add { AddHandler(SaveAndPreviewEvent, value); }
            remove { RemoveHandler(SaveAndPreviewEvent, value); }
        }

        public static readonly RoutedEvent ViewInBrowserEvent = EventManager.RegisterRoutedEvent("ViewInBrowser", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PageEditor));

        public event RoutedEventHandler ViewInBrowser
        {
            add { AddHandler(ViewInBrowserEvent, value); }
            remove { RemoveHandler(ViewInBrowserEvent, value); }
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PageEditor),
            new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The change callback hands the new and old values to PageChanged, so the session lock
        /// follows CurrentPage however the property is set.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(NGPluginPage), typeof(PageEditor),
            new UIPropertyMetadata(null, (s, e) => ((PageEditor)s).PageChanged((NGPluginPage)e.NewValue, (NGPluginPage)e.OldValue)));

        [Category("Common Properties")]
        public NGPluginPage CurrentPage
        {
            get { return (NGPluginPage)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        /// <summary>
        /// Null until the first navigation; while it is null, QueueSave runs its success callback
        /// straight away.
        /// </summary>
        public static readonly DependencyProperty CurrentPluginControlProperty = DependencyProperty.Register("CurrentPluginControl", typeof(NGPluginPageEditorControl), typeof(PageEditor),
            new UIPropertyMetadata(null));

        public NGPluginPageEditorControl CurrentPluginControl
        {
            get { return (NGPluginPageEditorControl)GetValue(CurrentPluginControlProperty); }
            set { SetValue(CurrentPluginControlProperty, value); }
        }

        /// <summary>
        /// Loaded and Unloaded tie the page lock to whether this editor is in the visual tree.
        /// </summary>
        public PageEditor()
        {
            Unloaded += PageEditor_Unloaded;
            Loaded += PageEditor_Loaded;
        }

        public void NavigateToPage(NGPluginPage page, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // For the page already shown, nothing is saved or rebuilt; the control only gets focus
            // back and success runs.
            if (CurrentPage != page)
            {
                if (!page.Permissions[NGObject.GrantAction.View])
                {
                    // On denied View permission the method returns without calling success or
                    // error.
                    ZalvaRo.UI.NGUI.HandleAccessDenied(NGObject.GrantAction.View);
                    return;
                }

                // The page switch runs as the success callback of the old control's save, so the
                // old page's edits are queued for saving before its control is replaced.
                QueueSave(
                    () =>
                    {
                        // Setting CurrentPage fires PageChanged, which moves the session lock from
                        // the old page to the new one.
                        CurrentPage = page;

                        // Unhooking stops the discarded control from still raising events through
                        // this editor.
                        if (CurrentPluginControl != null)
                        {
                            CurrentPluginControl.SaveAndPreview -= CurrentPluginControl_SaveAndPreview;
                            CurrentPluginControl.SaveAndViewInBrowser -= CurrentPluginControl_SaveAndViewInBrowser;
                            CurrentPluginControl.GotoParagraph -= CurrentPluginControl_GotoParagraph;
                        }

                        CurrentPluginControl = CurrentPage.Factory.CreateEditorControl();

                        // The variable is declared first so the lambda can detach itself, which
                        // makes the setup run once. It waits for Loaded, which the Children.Add
                        // below leads to. Success is called last, so the caller gets a filled and
                        // focused editor.
                        RoutedEventHandler loaded = null;
                        CurrentPluginControl.Loaded += loaded = (s, e) =>
                            {
                                CurrentPluginControl.Loaded -= loaded;
                                CurrentPluginControl.WriteToControls(CurrentPage);
                                CurrentPluginControl.SetFocus();
                                CurrentPluginControl.SaveAndPreview += CurrentPluginControl_SaveAndPreview;
                                CurrentPluginControl.SaveAndViewInBrowser += CurrentPluginControl_SaveAndViewInBrowser;
                                CurrentPluginControl.GotoParagraph += CurrentPluginControl_GotoParagraph;
                                if (success != null) success();
                            };

                        // Clearing first leaves the grid holding only the new control.
                        Children.Clear();
                        Children.Add(CurrentPluginControl);
                    },
                    error);
            }
            else
            {
                if (CurrentPluginControl != null)
                    CurrentPluginControl.SetFocus();

                if (success != null) success();
            }
        }

        void CurrentPluginControl_GotoParagraph(object sender, GotoParagraphEventArgs e)
        {
            // Re-raised as this editor's routed event, so the event's source becomes this editor.
            RaiseEvent(new GotoParagraphEventArgs(GotoParagraphRoutedEvent, e.ObjectUID));
        }

        /// <summary>
        /// Does nothing without a Session. The Contains check keeps a page from being added to
        /// LockedObjects twice.
        /// </summary>
        void PageChanged(NGPluginPage newPage, NGPluginPage oldPage)
        {
            if (Session != null)
            {
                if (oldPage != null)
                    Session.LockedObjects.Remove(oldPage);

                if (newPage != null && !Session.LockedObjects.Contains(newPage))
                    Session.LockedObjects.Add(newPage);
            }
        }

        void CurrentPluginControl_SaveAndViewInBrowser(object sender, RoutedEventArgs e)
        {
            // The save is queued first and ViewInBrowser is raised only on success, with the
            // original event's source. Save errors go to NGUI.HandleException.
            QueueSave(
                () =>
                {
                    RaiseEvent(new RoutedEventArgs(ViewInBrowserEvent, e.Source));
                },
                ZalvaRo.UI.NGUI.HandleException);
        }

        void CurrentPluginControl_SaveAndPreview(object sender, RoutedEventArgs e)
        {
            // Unlike ViewInBrowser, no save is queued here; the event is only forwarded.
            RaiseEvent(new RoutedEventArgs(SaveAndPreviewEvent, e.Source));
        }

        /// <summary>
        /// Needs a control created by an earlier NavigateToPage.
        /// </summary>
        public void NavigateToParagraph(string uid, Action success)
        {
            CurrentPluginControl.EditParagraph(uid, success);
        }

        /// <summary>
        /// With no control, success runs at once and error is never used. Otherwise the control's
        /// own QueueSave decides when each callback runs.
        /// </summary>
        public void QueueSave(Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (CurrentPluginControl == null)
            {
                if (success != null)
                    success();
            }
            else
                CurrentPluginControl.QueueSave(success, error);
        }

        public void EditOrSelectProduct()
        {
            if (CurrentPluginControl != null)
            {
                CurrentPluginControl.EditOrSelectProduct();
            }
        }

        /// <summary>
        /// Like NavigateToParagraph, needs CurrentPluginControl to be set.
        /// </summary>
        internal void AddPararaph(string uid, string paragraphType)
        {
            CurrentPluginControl.AddParagraph(uid, paragraphType);
        }

        private void PageEditor_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Session != null && CurrentPage != null)
                Session.LockedObjects.Remove(CurrentPage);
        }

        /// <summary>
        /// If the editor is taken out of the tree and put back, this adds the lock that Unloaded
        /// removed.
        /// </summary>
        private void PageEditor_Loaded(object sender, RoutedEventArgs e)
        {
            if (Session != null && CurrentPage != null && !Session.LockedObjects.Contains(CurrentPage))
                Session.LockedObjects.Add(CurrentPage);
        }
    }
}
