/*
 * Hosts the editor for one paragraph of a session. Setting Paragraph saves the previous
 * paragraph's edits through the session's paragraph controller and removes the old plugin editor.
 * It then loads the plugin asynchronously and inserts the editor control that the paragraph's
 * factory creates. Edits are read back into a clone, and the clone is saved only when it differs
 * from the paragraph. The dontSaveFlag field lets a type replacement skip the save that a change
 * of Paragraph would otherwise queue. Bubbling routed events carry navigation, replacement and
 * preview requests up to hosting elements.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for EditorParagraph.xaml
    /// </summary>
    public partial class EditorParagraph : UserControl
    {
        /// <summary>
        /// Signature for handlers of the GotoParagraph routed event, whose args carry the ObjectUID
        /// of the target paragraph.
        /// </summary>
        public delegate void GotoParagraphRoutedEventHandler(object sender, GotoParagraphEventArgs e);
        public delegate void ParagraphReplacedEventHandler(object sender, ParagraphReplacedRoutedEventArgs e);


        /// <summary>
        /// Bubbles from this control to its ancestors; it is raised when the inner editor asks to
        /// navigate, via CurrentEditControl_GotoParagraph.
        /// </summary>
        public static readonly RoutedEvent GotoParagraphRoutedEvent =
            EventManager.RegisterRoutedEvent("GotoParagraph", RoutingStrategy.Bubble, typeof(GotoParagraphRoutedEventHandler), typeof(EditorParagraph));
        public event GotoParagraphRoutedEventHandler GotoParagraph
        {
            add { AddHandler(GotoParagraphRoutedEvent, value); }
            remove { RemoveHandler(GotoParagraphRoutedEvent, value); }
        }

        /// <summary>
        /// Raised by pluginButton_Click after the converted paragraph has been saved, carrying both
        /// the old and the new paragraph.
        /// </summary>
        public static readonly RoutedEvent ParagraphReplacedEvent =
            EventManager.RegisterRoutedEvent("ParagraphReplaced", RoutingStrategy.Bubble, typeof(ParagraphReplacedEventHandler), typeof(EditorParagraph));
        public event ParagraphReplacedEventHandler ParagraphReplaced
        {
            add { AddHandler(ParagraphReplacedEvent, value); }
            remove { RemoveHandler(ParagraphReplacedEvent, value); }
        }

        /// <summary>
        /// The click handler only raises this event; any saving or previewing is left to whoever
        /// handles it up the tree.
        /// </summary>
        public static readonly RoutedEvent SaveAndPreviewEvent =
            EventManager.RegisterRoutedEvent("SaveAndPreview", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditorParagraph));
        public event RoutedEventHandler SaveAndPreview
        {
            add { AddHandler(SaveAndPreviewEvent, value); }
            remove { RemoveHandler(SaveAndPreviewEvent, value); }
        }

        public static readonly RoutedEvent SaveAndViewInBrowserEvent =
            EventManager.RegisterRoutedEvent("SaveAndViewInBrowser", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditorParagraph));
        public event RoutedEventHandler SaveAndViewInBrowser
        {
            add { AddHandler(SaveAndViewInBrowserEvent, value); }
            remove { RemoveHandler(SaveAndViewInBrowserEvent, value); }
        }

        /// <summary>
        /// The change callback moves the trash subscription from the old session to the new one and
        /// recomputes the border selector's visibility.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorParagraph), new UIPropertyMetadata(null, (s, e) =>
        {
            (s as EditorParagraph).OnSessionChanged(e.NewValue as NGSession, e.OldValue as NGSession);
        }));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        /// <summary>
        /// Every change runs OnParagraphChanged, which saves the previous paragraph and reloads the
        /// editor; setting null closes the editor.
        /// </summary>
        public static readonly DependencyProperty ParagraphProperty =
            DependencyProperty.Register("Paragraph", typeof(NGPluginParagraph), typeof(EditorParagraph), new UIPropertyMetadata(null, (s, e) =>
        {
            (s as EditorParagraph).OnParagraphChanged(e.NewValue as NGPluginParagraph, e.OldValue as NGPluginParagraph);
        }));
        [System.ComponentModel.Category("Common Properties")]
        public NGPluginParagraph Paragraph
        {
            get
            {
                return (NGPluginParagraph)GetValue(ParagraphProperty);
            }
            set
            {
                SetValue(ParagraphProperty, value);
            }
        }

        /// <summary>
        /// Forwards to loadStateChrome; this control sets Loading, Saving, Normal and Error.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            set
            {
                loadStateChrome.LoadState = value;
            }
        }

        /// <summary>
        /// Key passed to GetAppPermission; the border style selector is shown only when the
        /// permission value is greater than zero.
        /// </summary>
        const string AppPermissionParagraphFrame = "paragraphframe";
        /// <summary>
        /// Set to true in pluginButton_Click right before Paragraph is replaced, so
        /// OnParagraphChanged skips saving the old paragraph; OnParagraphChanged resets it to
        /// false.
        /// </summary>
        bool dontSaveFlag = false;
        /// <summary>
        /// Caption as loaded; ReadFromControls writes the text box back only when its text differs
        /// from this.
        /// </summary>
        string originalCaption;
        /// <summary>
        /// Working copy of the paragraph's panoramic background, edited through the dialog and
        /// written back by ReadFromControls.
        /// </summary>
        NGPanoramicBackground panoramicBackground;
        /// <summary>
        /// Editor created by the paragraph's factory and inserted into mainGrid; null when nothing
        /// is loaded or the factory returned no editor.
        /// </summary>
        NGPluginParagraphEditorControl currentEditControl;


        /// <summary>
        /// Moving the handler means only the current session's trash controller can clear
        /// Paragraph.
        /// </summary>
        void OnSessionChanged(NGSession newSession, NGSession oldSession)
        {
            if (oldSession != null)
            {
                oldSession.TrashController.ObjectRemoved -= this.TrashController_ObjectRemoved;
            }
            if (newSession != null)
            {
                newSession.TrashController.ObjectRemoved += this.TrashController_ObjectRemoved;
            }
            borderStyleSelector.Visibility = NGUI.BoolToVisibilty(newSession != null && newSession.GetAppPermission(AppPermissionParagraphFrame) > 0);
        }


        /// <summary>
        /// When the open paragraph is trashed (matched by ObjectUID), clearing Paragraph triggers a
        /// save of it; QueueSave treats the resulting NGRestInTrashException as finished, so the
        /// editor still closes.
        /// </summary>
        private void TrashController_ObjectRemoved(NGObjectNamed objectChanged)
        {
            if (Paragraph != null)
            {
                if (Paragraph.ObjectUID == objectChanged.ObjectUID)
                {
                    Paragraph = null;
                }
            }
        }


        /// <summary>
        /// For null, shows the no-paragraph info and calls success at once. Otherwise it shows the
        /// write-protected label when Modify is not granted, sets Loading, and builds the editor
        /// once the plugin load completes; success runs whether or not an editor could be created,
        /// and load errors go to error.
        /// </summary>
        private void WriteToControls(NGPluginParagraph newParagraph, Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (newParagraph != null)
            {
                labelWriteProtected.Visibility = newParagraph.Permissions[NGObject.GrantAction.Modify] ? Visibility.Collapsed : Visibility.Visible;
                LoadState = NGObject.LoadStates.Loading;
                Session.ParagraphController.QueueLoadPlugin(newParagraph, false, (s) =>
                {
                    currentEditControl = newParagraph.Factory.CreateEditorControl();
                    // The factory offers no editor: only the unknown-paragraph info is shown, and
                    // the caption, border and background fields keep their earlier values.
                    if (currentEditControl == null)
                    {
                        infoParagraphUnknown.Visibility = Visibility.Visible;
                        LoadState = NGObject.LoadStates.Normal;
                        infoNoParagraph.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        textBoxCaption.Text = newParagraph.Caption;
                        originalCaption = newParagraph.Caption;
                        // A clone, so changes in the selector reach the paragraph only when
                        // ReadFromControls copies them back.
                        borderStyleSelector.BorderSettings = (NGSettingsBorder)newParagraph.SettingsBorder.Clone();
                        panoramicBackground = newParagraph.PanoramicBackground;
                        currentEditControl.WriteToControls(newParagraph);
                        // Index 0 puts the editor first among the grid's children, so later
                        // children that share its cell draw on top of it.
                        mainGrid.Children.Insert(0, currentEditControl);
                        infoParagraphUnknown.Visibility = Visibility.Hidden;
                        LoadState = NGObject.LoadStates.Normal;
                        infoNoParagraph.Visibility = Visibility.Hidden;
                        // Paragraph already holds the new paragraph here, because
                        // OnParagraphChanged runs after the property is set.
                        UpdateRelated();

                        // The editor was just inserted and may not be loaded yet; SetFocus defers
                        // to its Loaded event in that case.
                        SetFocus();

                        // Removed again in OnParagraphChanged when the editor is torn down.
                        currentEditControl.GotoParagraph += this.CurrentEditControl_GotoParagraph;
                    }

                    if (success != null)
                        success();
                },
                (x) =>
                {
                    if (error != null)
                        error(x);
                });
            }
            else
            {
                infoNoParagraph.Visibility = Visibility.Visible;
                if (success != null)
                    success();
            }
        }


        /// <summary>
        /// Re-raises the editor's request as this control's own routed event with the same
        /// ObjectUID, so hosts only listen on EditorParagraph.
        /// </summary>
        private void CurrentEditControl_GotoParagraph(object sender, GotoParagraphEventArgs e)
        {
            RaiseEvent(new GotoParagraphEventArgs(GotoParagraphRoutedEvent, e.ObjectUID));
        }


        /// <summary>
        /// Rebuilds the related menu with one button for each drag-and-drop handler of the
        /// paragraph's related data, skipping factories that create the current paragraph's own
        /// type. If the controller returns two factories and one makes the current type, one button
        /// is added and the menu is enabled.
        /// </summary>
        private void UpdateRelated()
        {
            bool found = false;
            stackPanelRelated.Children.Clear();
            foreach (FactoryWithMerit factoryWithMerit in Session.ParagraphController.GetDragAndDropHandlers(Paragraph.GetRelatedData()))
            {
                if (factoryWithMerit.PluginFactory.TypeOfCreatedParagraphs != Paragraph.GetType())
                {
                    found = true;
                    System.Windows.Controls.Button button = new System.Windows.Controls.Button();
                    // The factory itself becomes the Content, rendered through dataTemplatePlugin;
                    // pluginButton_Click reads it back from the sender.
                    button.Content = factoryWithMerit.PluginFactory;
                    button.ContentTemplate = (DataTemplate)FindResource("dataTemplatePlugin");
                    button.Style = (Style)FindResource("flatButton");
                    button.Margin = new Thickness(6, 0, 6, 6);
                    button.Click += this.pluginButton_Click;
                    stackPanelRelated.Children.Add(button);
                }
            }
            dropDownButtonRelated.IsEnabled = found;
        }


        /// <summary>
        /// Converts the paragraph to the clicked factory's type. It first writes pending edits into
        /// Paragraph, then creates the new paragraph, copies shared data into it and applies the
        /// old related data. Only after the save succeeds does it switch Paragraph.
        /// </summary>
        private void pluginButton_Click(object sender, RoutedEventArgs e)
        {
            ReadFromControls(Paragraph);
            dropDownButtonRelated.IsOpen = false;
            IPluginParagraphFactory pluginParagraphFactory = ((System.Windows.Controls.Button)sender).Content as IPluginParagraphFactory;
            // Read after ReadFromControls, so the related data reflects the current edits.
            IDataObject dataOld = Paragraph.GetRelatedData();
            NGPluginParagraph newParagraph = pluginParagraphFactory.CreateNew(false);
            Paragraph.CloneParagraphTo(newParagraph);
            newParagraph.ApplyDraggedData(dataOld);
            this.Session.ParagraphController.QueueSave(newParagraph, true, false, false,
            (r) =>
            {
                // The old paragraph's edits were already read at the start of the click, so the
                // flag stops OnParagraphChanged from queueing another save of it.
                dontSaveFlag = true;
                // Raised before the reassignment, so Paragraph is still the old paragraph here.
                this.RaiseEvent(new ParagraphReplacedRoutedEventArgs(ParagraphReplacedEvent, Paragraph, newParagraph));
                Paragraph = newParagraph;
            },
            this.HandleException);
        }


        /// <summary>
        /// Copies editor state into the given paragraph: the editor's own fields, the caption only
        /// if changed, the background and the border settings. It does nothing unless both a
        /// paragraph and an editor exist.
        /// </summary>
        private void ReadFromControls(NGPluginParagraph oldParagraph)
        {
            if (oldParagraph != null && currentEditControl != null)
            {
                NGPluginParagraph oldClone = (NGPluginParagraph)oldParagraph.Clone();
                currentEditControl.ReadFromControls(oldParagraph);
                if (textBoxCaption.Text != originalCaption)
                    oldParagraph.Caption = textBoxCaption.Text;
                oldParagraph.PanoramicBackground = panoramicBackground;
                borderStyleSelector.BorderSettings.CloneTo(oldParagraph.SettingsBorder);
            }
        }


        /// <summary>
        /// Updates the session first: it sets the controller's Current, releases the old lock and
        /// locks the new paragraph unless it is already locked. Normally it then saves the old
        /// paragraph and reloads. Right after a replacement it reloads without saving.
        /// </summary>
        private void OnParagraphChanged(NGPluginParagraph newParagraph, NGPluginParagraph oldParagraph)
        {
            if (Session != null)
            {
                Session.ParagraphController.Current = newParagraph;
                if (oldParagraph != null)
                {
                    Session.LockedObjects.Remove(oldParagraph);
                }
                if (newParagraph != null && !Session.LockedObjects.Contains(newParagraph))
                {
                    Session.LockedObjects.Add(newParagraph);
                }
            }
            // With no Session this branch neither saves nor reloads.
            if (!dontSaveFlag)
            {
                if (Session != null)
                {
                    LoadState = NGObject.LoadStates.Saving;
                    QueueSave(oldParagraph, () =>
                    {
                        // The editor is torn down only after the save completes, because QueueSave
                        // reads the old paragraph's edits out of this editor.
                        if (currentEditControl != null)
                        {
                            currentEditControl.Session = null;
                            currentEditControl.GotoParagraph -= this.CurrentEditControl_GotoParagraph;
                            mainGrid.Children.Remove(currentEditControl);
                            currentEditControl = null;
                        }
                        WriteToControls(newParagraph, () =>
                        {
                            LoadState = NGObject.LoadStates.Normal;
                        }, this.HandleException);
                    }, this.HandleException);
                }
            }
            else
            {
                // Reset here so that only the single change following a replacement skips the
                // save.
                dontSaveFlag = false;
                if (currentEditControl != null)
                {
                    currentEditControl.Session = null;
                    currentEditControl.GotoParagraph -= this.CurrentEditControl_GotoParagraph;
                    mainGrid.Children.Remove(currentEditControl);
                    currentEditControl = null;
                }
                WriteToControls(newParagraph, () =>
                {
                    LoadState = NGObject.LoadStates.Normal;
                }, this.HandleException);
            }
        }


        /// <summary>
        /// Puts the chrome into the Error state and hands it the exception to display.
        /// </summary>
        private void HandleException(Exception ex)
        {
            LoadState = NGObject.LoadStates.Error;
            if (ex is NGRestException)
                loadStateChrome.LoadExpection = ex;
            else
                loadStateChrome.LoadExpection = ex;
        }


        /// <summary>
        /// Saves the current Paragraph, showing Saving and then Normal; a failure marks Error
        /// through HandleException before error is called.
        /// </summary>
        public void QueueSave(Action finished, NGQueuedTask.ErrorDelegate error)
        {
            LoadState = NGObject.LoadStates.Saving;
            QueueSave(Paragraph, () =>
            {
                LoadState = NGObject.LoadStates.Normal;
                if (finished != null)
                    finished();
            },
            (x) =>
            {
                HandleException(x);
                if (error != null)
                    error(x);
            });
        }


        /// <summary>
        /// Saves only when there is a paragraph, an editor and the Modify permission; every other
        /// case calls finished immediately. The editor's related data is saved first, and the
        /// paragraph is queued only if the edited clone differs from it.
        /// </summary>
        public void QueueSave(NGPluginParagraph paragraphToSave, Action finished, NGQueuedTask.ErrorDelegate error)
        {
            if (paragraphToSave != null)
            {
                if (currentEditControl != null)
                {
                    if (paragraphToSave.Permissions[NGObject.GrantAction.Modify])
                    {
                        // Reading into a clone lets ComparePropertiesTo detect changes without
                        // touching the paragraph, so an unchanged paragraph causes no request.
                        NGPluginParagraph editedParagraph = (NGPluginParagraph)paragraphToSave.Clone();
                        ReadFromControls(editedParagraph);
                        currentEditControl.QueueSaveRelated(() =>
                        {
                            if (!editedParagraph.ComparePropertiesTo(paragraphToSave))
                            {
                                editedParagraph.CloneTo(paragraphToSave);
                                this.Session.ParagraphController.QueueSave(paragraphToSave, true, false, false, (r) =>
                                {
                                    if (finished != null)
                                        finished();
                                },
                                (x) =>
                                {
                                    // A paragraph already in the trash counts as done, so callers
                                    // such as OnParagraphChanged still go on to load the next
                                    // paragraph.
                                    if (x is NGRestInTrashException)
                                    {
                                        if (finished != null)
                                        {
                                            finished();
                                        }
                                    }
                                    else if (error != null)
                                    {
                                        error(x);
                                    }
                                });
                            }
                            else
                            {
                                if (finished != null)
                                    finished();
                            }
                        }, (x) =>
                        {
                            if (error != null)
                                error(x);
                        });
                    }
                    else
                    {
                        if (finished != null)
                            finished();
                    }
                }
                else
                {
                    if (finished != null)
                        finished();
                }
            }
            else
            {
                if (finished != null)
                    finished();
            }
        }


        /// <summary>
        /// Focuses the editor now if it is loaded, otherwise once its Loaded event fires.
        /// </summary>
        public void SetFocus()
        {
            if (currentEditControl != null)
            {
                if (currentEditControl.IsLoaded)
                {
                    currentEditControl.SetFocus();
                }
                else
                {
                    currentEditControl.Loaded += currentEditControl_Loaded;
                }
            }
        }


        /// <summary>
        /// The handler detaches itself so each deferral sets focus only once.
        /// </summary>
        private void currentEditControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentEditControl.SetFocus();
            currentEditControl.Loaded -= currentEditControl_Loaded;
        }


        private void imageButtonSaveAndPreview_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(SaveAndPreviewEvent, this));
        }


        private void buttonViewInBrowser_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(SaveAndViewInBrowserEvent, this));
        }


        /// <summary>
        /// Saves everything pending in the session, not just this paragraph, with no callbacks.
        /// </summary>
        private void buttonSaveNow_Click(object sender, RoutedEventArgs e)
        {
            Session.QueueSaveAll(null, null);
        }


        public EditorParagraph()
        {
            InitializeComponent();
        }


        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            if (Paragraph != null)
            {
                // An empty HelpFile means the factory has no help to show.
                if (Paragraph.Factory.HelpFile != "")
                {
                    HTMLHelp.DisplayTOC(Paragraph.Factory.HelpFile);
                }
            }
        }


        /// <summary>
        /// Releases the lock taken in OnParagraphChanged; Paragraph itself stays set.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Session != null)
            {
                if (Paragraph != null)
                    Session.LockedObjects.Remove(Paragraph);
            }
        }


        /// <summary>
        /// Clearing Paragraph saves the edits and shows the no-paragraph info through
        /// OnParagraphChanged.
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Paragraph = null;
        }


        /// <summary>
        /// The dialog works on the working copy; a non-null result replaces it, and
        /// ReadFromControls writes it into the paragraph at the next save.
        /// </summary>
        private void buttonPanoramicBackground_Click(object sender, RoutedEventArgs e)
        {
            var result = WindowEditPanoramicBackground.Show(Session, panoramicBackground);
            if (result != null)
                panoramicBackground = (NGPanoramicBackground)result;
        }
    }


    /// <summary>
    /// Routed event args for ParagraphReplaced, holding the replaced paragraph and the paragraph
    /// that took its place.
    /// </summary>
    public class ParagraphReplacedRoutedEventArgs : RoutedEventArgs
    {
        public NGPluginParagraph OldParagraph { get; private set; }
        public NGPluginParagraph NewParagraph { get; private set; }


        public ParagraphReplacedRoutedEventArgs(RoutedEvent routedEvent, NGPluginParagraph oldParagraph, NGPluginParagraph newParagraph)
            : base(routedEvent)
        {
            this.OldParagraph = oldParagraph;
            this.NewParagraph = newParagraph;
        }
    }
}
