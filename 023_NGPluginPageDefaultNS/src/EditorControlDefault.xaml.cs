/*
 * Edits a page's paragraphs and, in shop sessions, its linked product inside a page editor.
 * WriteToControls binds a page to the stream selector, revision label and product selector and
 * keeps it for later saving, so it must run before QueueSave. Saving chains three queued steps:
 * the open paragraph, then the paragraph list, then the page itself, which is queued only when the
 * product choice changed. Events from the paragraph editor and list either update the local
 * editing state or are raised again as the base control's routed events.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginPageDefaultNS
{
    public partial class EditorControlDefault : ZalvaRo.NGPluginPageEditorControl
    {
        #region Fields

        /// <summary>
        /// Page last passed to WriteToControls; QueueSavePage compares the product selection
        /// against it and writes the new product UID into this same object.
        /// </summary>
        private NGPluginPage originalPage;

        #endregion
        #region Constructors

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            // Outside shop sessions the product selector is removed from the grid and set to null,
            // and the write and save paths check it for null before use.
            if (!session.IsShop)
            {
                gridLeft.Children.Remove(productSelector);
                productSelector = null;
            }

            Session = session;
        }

        #endregion
        #region Methods

        public override void WriteToControls(NGPluginPage page)
        {
            paragraphStreamSelector.Page = page;

            // An empty revision UID hides the revision label; otherwise the localized "revision"
            // format string gets the revision name as its argument.
            if (page.RevisionUID == "")
            {
                labelRevision.Visibility = Visibility.Hidden;
            }
            else
            {
                textBlockRevision.Text = string.Format((string) FindResource("revision"), page.RevisionName);
                labelRevision.Visibility = Visibility.Visible;
            }

            if (productSelector != null)
            {
                // The product UID preselects the product, and the page's own ObjectUID is handed
                // to the selector as ProductPageUID.
                productSelector.SelectedUID = page.ProductUID;
                productSelector.ProductPageUID = page.ObjectUID;
            }

            originalPage = page;
        }

        public override void EditParagraph(string uid, System.Action finished)
        {
            // Loads the paragraph together with its ancestor chain, then opens the stream given by
            // the second-to-last ancestor (for a chain of four, index 2), selects the paragraph in
            // the list and focuses the editor; finished runs last, after the UI is updated, and no
            // error callback is passed.
            Session.ParagraphController.QueueLoadAncestorsAndItem(uid,
                (result)=>
                    {
                        paragraphStreamSelector.EditParagraphStreambyUID(result.Ancestors[result.Ancestors.Count - 2].ObjectUID);

                        listBoxParagraphs.innerListBox.SelectedItem = result.Item;
                        editorParagraph.Paragraph = result.Item;
                        editorParagraph.SetFocus();

                        if (finished != null)
                        {
                            finished();
                        }
                    },
                null);
        }

        public override void QueueSave(System.Action finished, NGQueuedTask.ErrorDelegate error)
        {
            // Order matters: the paragraph in the editor is saved first, the paragraph list next
            // and the page last, each later step starting only from the success callback of the
            // one before it.
            editorParagraph.QueueSave(
                ()=>
                    {
                        listBoxParagraphs.QueueSave( ()=>{ QueueSavePage(finished, error); }, error);
                    },
                error);
        }

        private void QueueSavePage(System.Action finished, NGQueuedTask.ErrorDelegate error)
        {
            if (productSelector != null)
            {
                // The page is saved only when the selection differs from the page's product UID;
                // with no change, finished is called at once and nothing is queued.
                if (productSelector.SelectedUID != originalPage.ProductUID)
                {
                    // Set on the in-memory page before queuing the save; the previous value is
                    // restored if the save fails.
                    var previousProductUID = originalPage.ProductUID;
                    originalPage.ProductUID = productSelector.SelectedUID;
                    Session.PageController.QueueSave(originalPage, true, false, false,
                        (e)=>
                            {
                                // After the page save succeeds, a selected product whose
                                // ProductPageUID is still empty is pointed at this page and saved
                                // too, and finished then waits for that second save.
                                if (productSelector.SelectedProduct != null)
                                {
                                    if (productSelector.SelectedProduct.ProductPageUID == "")
                                    {
                                        productSelector.SelectedProduct.ProductPageUID = originalPage.ObjectUID;
                                        Session.ProductController.QueueSave(productSelector.SelectedProduct, true, false, false,
                                            (se) =>
                                            {
                                                if (finished != null)
                                                { 
                                                    finished();
                                                }
                                            },
                                            (sx) =>
                                            {
                                                if (error != null)
                                                {
                                                    error(sx);
                                                }
                                            });
                                    }
                                    else
                                    {
                                        if (finished != null)
                                        {
                                            finished();
                                        }
                                    }
                                }
                                else
                                {
                                    if (finished != null)
                                    {
                                        finished();
                                    }
                                }
                            },
                        (x) =>
                            {
                                originalPage.ProductUID = previousProductUID;
                                if (error != null)
                                {
                                    error(x);
                                }
                            });
                }
                else
                {
                    if (finished != null)
                    {
                        finished();
                    }
                }
            }
            else
            {
                if (finished != null)
                {
                    finished();
                }
            }
        }

        public override void AddParagraph(string paragrahStreamUID, string paragraphType)
        {
            paragraphStreamSelector.EditParagraphStreambyUID(paragrahStreamUID);
            listBoxParagraphs.AddParagraph(paragraphType);
        }

        public override void SetFocus()
        {
            editorParagraph.SetFocus();
        }

        #endregion
        #region EventHandlers

        /// <summary>
        /// Re-raised as the base control's routed event, keeping the original source, so containers
        /// of this editor can handle it.
        /// </summary>
        private void editorParagraph_SaveAndPreview(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(NGPluginPageEditorControl.SaveAndPreviewEvent, e.Source));
        }

        private void editorParagraph_SaveAndViewInBrowser(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(NGPluginPageEditorControl.SaveAndViewInBrowserEvent, e.Source));
        }

        private void editorParagraph_ParagraphReplaced(object sender, ParagraphReplacedRoutedEventArgs e)
        {
            // Selection is captured before the swap, since replacing the list entry may drop it;
            // the new paragraph takes the old one's index (position 3 stays 3) and is reselected
            // only if the old one was selected.
            var paragraphs = paragraphStreamSelector.SelectedParagraphStream.AllParagraphs.Items;
            var selected = listBoxParagraphs.innerListBox.SelectedItem == e.OldParagraph;
            var index = paragraphs.IndexOf(e.OldParagraph);

            paragraphs[index] = e.NewParagraph;

            if (selected)
            {
                listBoxParagraphs.innerListBox.SelectedItem = e.NewParagraph;
            }
        }

        private void listBoxParagraphs_EditParagraph(object sender, NGObjectEventArgs e)
        {
            var paragraph = e.EventObject as NGPluginParagraph;

            if (paragraph != null)
            {
                // Only paragraphs the user may modify are opened in the editor; others trigger the
                // access-denied handling and leave the editor's current paragraph in place, and
                // events carrying other object types are ignored.
                if (paragraph.Permissions[NGObject.GrantAction.Modify])
                {
                    editorParagraph.Paragraph = paragraph;
                }
                else
                {
                    NGUI.HandleAccessDenied(NGObject.GrantAction.Modify);
                }
            }
        }

        private void listBoxParagraphs_NotificateDeleteParagraph(object sender, NGObjectEventArgs e)
        {
            var paragraph = e.EventObject as NGPluginParagraph;

            // Clears the editor only when the deleted paragraph is the one currently open there.
            if (paragraph != null
                && paragraph == editorParagraph.Paragraph)
            {
                editorParagraph.Paragraph = null;
            }
        }

        #endregion

        public override void EditOrSelectProduct()
        {
            productSelector.EditOrSelectProduct();
        }

        private void EditorParagraph_GotoParagraph(object sender, ZalvaRo.GotoParagraphEventArgs e)
        {
            // Forwards the target UID in a new event of the base control's GotoParagraph type.
            RaiseEvent(new ZalvaRo.GotoParagraphEventArgs(NGPluginPageEditorControl.GotoParagraphRoutedEvent, e.ObjectUID));
        }
    }
}
