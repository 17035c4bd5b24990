/*
 * Runs a modal dialog that moves or copies a list of named items into a folder. The folder is
 * either passed in by the caller or picked by the user from a folder tree. The static MoveItems
 * helpers build the window, fill its fields and show it. Window_Loaded then fills the texts, and
 * OK picks a controller from the type of the first item and queues the work. Controller callbacks
 * drive the LoadState property, which swaps the tree for a progress bar, and set DialogResult to
 * close the window with success or failure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowMoveItems.xaml
    /// </summary>
    public partial class WindowMoveItems : Window
    {
        /// <summary>
        /// Items to move or copy; the code reads index 0 when loading and on OK, so the list needs
        /// at least one item.
        /// </summary>
        private List<NGObjectNamed> itemsToMove;
        /// <summary>
        /// Folder the queued run targets, fixed when OK is pressed: newParentFolder if set,
        /// otherwise the folder selected in the tree.
        /// </summary>
        private NGFolder parentFolder;
        /// <summary>
        /// Target given by the caller; null means the user chooses in the tree, which also selects
        /// the Select texts and the taller layout.
        /// </summary>
        private NGFolder newParentFolder;
        private string rootUID;
        private NGObject.LoadStates loadState;
        /// <summary>
        /// True copies instead of moving, and switches resource keys from the Move prefix to Copy
        /// or Duplicate.
        /// </summary>
        private bool copyMode;

        #region Static Methods

        /// <summary>
        /// The fields are set after the constructor but before ShowDialog, because Window_Loaded
        /// reads them to fill the texts. A dialog closed without a result gives null, which
        /// GetValueOrDefault turns into false.
        /// </summary>
        public static bool MoveItems(NGSession session, string rootUID, List<NGObjectNamed> itemsToMove, NGFolder newParentFolder, bool copyMode)
        {
            WindowMoveItems window = new WindowMoveItems(session, copyMode);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.rootUID = rootUID;
            window.itemsToMove = itemsToMove;
            window.newParentFolder = newParentFolder;
            return window.ShowDialog().GetValueOrDefault();
        }

        public static bool MoveItems(NGSession session, string rootUID, List<NGObjectNamed> itemsToMove, NGFolder newParentFolder, bool copyMode, Window owner)
        {
            WindowMoveItems window = new WindowMoveItems(session, copyMode);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.rootUID = rootUID;
            window.itemsToMove = itemsToMove;
            window.newParentFolder = newParentFolder;
            return window.ShowDialog().GetValueOrDefault();
        }

        public static bool MoveItems(NGSession session, string rootUID, List<NGObjectNamed> itemsToMove, NGFolder newParentFolder, bool copyMode, Control owner)
        {
            // Finds the window that holds the control and uses it as the owner.
            return MoveItems(session, rootUID, itemsToMove, newParentFolder, copyMode, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Private Properties

        private NGSession session
        {
            get;
            set;
        }

        private NGObject.LoadStates LoadState
        {
            get
            {
                return this.loadState;
            }
            set
            {
                this.loadState = value;

                // Moving shows progress with only Cancel usable; every other state that is not
                // Cancelled, including Normal and Error, restores the choosing layout.
                switch(this.loadState)
                {
                    case NGObject.LoadStates.Moving:
                        this.treeViewFolder.Visibility = Visibility.Collapsed;
                        this.progressbarProgress.Visibility = Visibility.Visible;
                        this.textBlockProgress.Visibility = Visibility.Visible;
                        this.buttonCancel.IsEnabled = true;
                        this.buttonOK.IsEnabled = false;
                        this.Height = 300;
                        break;
                    // Height is left unchanged here because Cancelled is only reached from
                    // Moving, which has already set it.
                    case NGObject.LoadStates.Cancelled:
                        this.treeViewFolder.Visibility = Visibility.Collapsed;
                        this.progressbarProgress.Visibility = Visibility.Visible;
                        this.textBlockProgress.Visibility = Visibility.Visible;
                        this.buttonCancel.IsEnabled = false;
                        this.buttonOK.IsEnabled = false;
                        break;
                    default:
                        this.treeViewFolder.Visibility = (this.newParentFolder == null ? Visibility.Visible : Visibility.Collapsed);
                        // With no fixed target the tree is shown and the window is 500 high; with
                        // one, only the confirm text remains, at 300.
                        this.Height = (this.newParentFolder == null ? 500 : 300);
                        this.progressbarProgress.Visibility = Visibility.Collapsed;
                        this.textBlockProgress.Visibility = Visibility.Collapsed;
                        this.buttonCancel.IsEnabled = true;
                        this.buttonOK.IsEnabled = true;
                        break;
                }
            }
        }

        #endregion

        #region Constructors

        public WindowMoveItems(NGSession session, bool copyMode)
        {
            this.session = session;
            this.copyMode = copyMode;
            this.InitializeComponent();
        }

        #endregion

        #region Private Functions

        private void HandleError(Exception error)
        {
            // Serves as the error callback of the page count query; the Error state lets
            // Window_Closing allow the close that DialogResult triggers.
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(error, this);
            this.DialogResult = false;
        }

        private void AcceptCopyPages()
        {
            // When the unlimited pages permission is zero or less, the current page count is
            // fetched first, and HandleMaxPages continues once it arrives.
            if (this.session.GetAppPermission("unlimitedpages") <= 0)
            {
                this.session.PageController.QueueCountObjects(this.HandleMaxPages, this.HandleError);
            }
            else
            {
                this.PerformCopyPages();
            }
        }

        private void HandleMaxPages(int count)
        {
            // The copy is refused when the new total would reach the limit: with maxpages 50, 45
            // pages and 5 items, 45 + 5 = 50 blocks it, while 4 items would pass. After the
            // warning the dialog stays open in its current state.
            if ((count + this.itemsToMove.Count) >= this.session.GetAppPermission("maxpages"))
            {
                MessageBox.Show(string.Format((string)this.Resources["maxPages"], this.session.GetAppPermission("maxpages")), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else
            {
                this.PerformCopyPages();
            }
        }

        private void PerformCopyPages()
        {
            if (this.newParentFolder != null)
            {
                this.parentFolder = this.newParentFolder;
            }
            else
            {
                this.parentFolder = (NGFolder)this.treeViewFolder.InnerTreeView.SelectedItem;
            }

            this.LoadState = NGObject.LoadStates.Moving;

            // Progress values are item indexes reported by the controller, so the bar's range is
            // the item count.
            this.progressbarProgress.Maximum = this.itemsToMove.Count;

            this.session.PageController.QueueCopyPages(itemsToMove, parentFolder, 
                delegate()
                {
                    // LoadState leaves Moving before DialogResult is set, because Window_Closing
                    // cancels any close while the state is Moving or Cancelled.
                    this.LoadState = NGObject.LoadStates.Normal;
                    this.DialogResult = true;
                }, 
                delegate(Exception e)
                {
                    this.LoadState = NGObject.LoadStates.Error;
                    NGUI.HandleException(e, this);
                    this.DialogResult = false;
                }, 
                delegate()
                {
                    // The third callback ends the run without success and closes the dialog with
                    // false.
                    this.LoadState = NGObject.LoadStates.Normal;
                    this.DialogResult = false;
                }, 
                delegate(int i, object o, ref bool c)
                {
                    this.progressbarProgress.Value = i;
                    this.textBlockProgress.Text = string.Format(this.GetResource("Running"), ((NGObjectNamed)o).DisplayName);
                    // The ref flag c is set once a Cancel press has moved the state to Cancelled,
                    // which passes the request on to the running operation.
                    if (this.LoadState == NGObject.LoadStates.Cancelled)
                    {
                        c = true;
                    }
                });
        }

        private void Accept<T>(NGItemListController<T> controller) where T : NGObjectNamed, new()
		{
			if(this.newParentFolder != null)
			{
				this.parentFolder = this.newParentFolder;
			}
			else
			{
				this.parentFolder = (NGFolder)this.treeViewFolder.InnerTreeView.SelectedItem;
			}
			
			this.LoadState = NGObject.LoadStates.Moving;
			
			this.progressbarProgress.Maximum = this.itemsToMove.Count;
			
			// One ResolveInfo serves every collision of this run. It starts at Keep, and the
			// collision dialog writes the user's choice back into it, so the next prompt
			// preselects that choice. Once AlwaysThisWay is ticked, later collisions reuse the
			// mode without a dialog.
			WindowResolveCollision.ResolveInfo resolveInfo = new WindowResolveCollision.ResolveInfo();
            resolveInfo.AlwaysThisWay = false;
            resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.Keep;
            
			controller.QueueMoveItems(itemsToMove, parentFolder, 
									  delegate(List<List<NGObjectChange>> r)
									  {
											this.LoadState = NGObject.LoadStates.Normal;
											this.DialogResult = true; 
									  }, 
									  delegate(Exception e)
									  {
											this.LoadState = NGObject.LoadStates.Error;
											NGUI.HandleException(e, this);
											this.DialogResult = false; 
									  },
                                      delegate()
									  {
											this.LoadState = NGObject.LoadStates.Normal;
											this.DialogResult = false; 
									  }, 
									  delegate(int i, object o, ref bool c)
									  {
											this.progressbarProgress.Value = i;
											this.textBlockProgress.Text = string.Format(GetResource("Running"), ((NGObjectNamed)o).DisplayName);
											if(this.LoadState == NGObject.LoadStates.Cancelled)
											{
												c = true;
											}
                                      },
                                      delegate(ref object o, ref bool c)
                                      {
                                          // Each collision arrives as an NGDuplicateItemProblem
                                          // and the chosen mode is stored on it; closing the
                                          // collision dialog without OK sets c instead and leaves
                                          // the problem's mode as it was.
                                          NGDuplicateItemProblem p = (NGDuplicateItemProblem)o;
                                          resolveInfo.ObjectName = p.CollidingObject.DisplayName;
                                          if (WindowResolveCollision.Show(resolveInfo, this))
										  {
                                              p.ResolveMode = resolveInfo.ResolveMode;
										  }
                                          else
                                          {
                                              c = true;
                                          }
                                      });
		}

		private void OnMoveSuccess(List<NGObjectChange> result)
		{
			this.LoadState = NGObject.LoadStates.Normal;
			this.DialogResult = true;
		}

		private void OnMoveError(Exception ex)
		{
			this.LoadState = NGObject.LoadStates.Error;
			NGUI.HandleException(ex);
		}
		
		private void WriteToControls()
		{
			this.treeViewFolder.Session = this.session;
			this.treeViewFolder.RootUID = this.rootUID;
			
			if(this.newParentFolder == null)
			{
				// The tree marks the folder that holds the first item as the starting point for
				// choosing.
				NGFolder folder = this.session.FolderController.GetFolder(this.itemsToMove[0].ParentUID);
				this.treeViewFolder.MarkItem(folder);
				
				if(this.itemsToMove.Count == 1)
				{
					this.textBlockDescription.Text = string.Format(GetResource("SelectOne"), this.itemsToMove[0].DisplayName);
				}
				else if(this.itemsToMove.Count == 2)
				{
					this.textBlockDescription.Text = string.Format(GetResource("SelectTwo"), this.itemsToMove[0].DisplayName, this.itemsToMove[1].DisplayName);
				}
				else
				{
					// For three or more items the text names the first item and counts the rest:
					// five items give the first name and 4.
					this.textBlockDescription.Text = string.Format(GetResource("SelectMore"), this.itemsToMove[0].DisplayName, (this.itemsToMove.Count - 1));
				}
			}
			else
			{
				if(this.itemsToMove.Count == 1)
				{
					this.textBlockDescription.Text = string.Format(GetResource("ConfirmOne"), itemsToMove[0].DisplayName, newParentFolder.DisplayName);
				}
				else if(this.itemsToMove.Count == 2)
				{
					this.textBlockDescription.Text = string.Format(GetResource("ConfirmTwo"), itemsToMove[0].DisplayName, itemsToMove[1].DisplayName, newParentFolder.DisplayName);
				}
				else
				{
					this.textBlockDescription.Text = string.Format(GetResource("ConfirmMore"), itemsToMove[0].DisplayName, (this.itemsToMove.Count - 1), this.newParentFolder.DisplayName);
				}
			}
			
			// Applying Normal here sets tree visibility and height now that newParentFolder is
			// known.
			this.LoadState = NGObject.LoadStates.Normal;
			
			this.Title = GetResource("Title");
			this.textBlockTitle.Text = this.GetResource("Title");
			this.textBlockProgress.Text = GetResource("PreRunning");
		}

        /// <summary>
        /// Builds the resource key from a prefix and the id: Move when not copying, Copy when
        /// copying, and Duplicate when copying into the folder that every item already sits in. For
        /// example, id Title with copyMode, a fixed target of UID A and all items under A gives
        /// DuplicateTitle, while a tree pick always gives Copy. FindResource throws when the key is
        /// missing.
        /// </summary>
        private string GetResource(string id)
        {
            string part;
            if (!copyMode)
            {
                part = "Move";
            }
            else
            {
                part = "Copy";
                if (newParentFolder != null)
                {
                    bool allEqualParents = true;
                    foreach (NGObjectNamed obj in itemsToMove)
                    {
                        if (obj.ParentUID != newParentFolder.ObjectUID)
                        {
                            allEqualParents = false;
                            break;
                        }
                    }

                    if (allEqualParents)
                    {
                        part = "Duplicate";
                    }
                }
            }
            return (string)FindResource(part + id);
        }
		
		#endregion
		
		#region Event Handlers

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}
		
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			// During a run, Cancel only records the request and the controller callbacks close the
			// window. A second press while cancelling does nothing, and outside a run Cancel
			// closes with false.
			switch(this.LoadState)
			{
				case NGObject.LoadStates.Moving:
					this.LoadState = NGObject.LoadStates.Cancelled;
					break;
				case NGObject.LoadStates.Cancelled:
					break;
				default:
					this.DialogResult = false;
					break;
			}
		}
		
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// The type of the first item picks the controller; products and pages take separate
			// copy paths when copyMode is set.
			if(this.itemsToMove[0] is NGDownload)
			{
				this.Accept(this.session.DownloadController);
			}
			
			if(this.itemsToMove[0] is NGPicture)
			{
				this.Accept(this.session.PictureController);
			}
			
			if(this.itemsToMove[0] is NGProduct)
			{
				if(this.copyMode)
				{
					this.AcceptCopyProducts();
				}
				else
				{
					this.Accept(this.session.ProductController);
				}
            }

            if (this.itemsToMove[0] is NGPluginPage)
            {
                if (this.copyMode)
                {
                    this.AcceptCopyPages();
                }
                else
                {
                    this.Accept(this.session.PageController);
                }
            }
        }
		
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.WriteToControls();
		}
		
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is blocked while a run is active or cancelling, so the window cannot close
			// before the callbacks set DialogResult.
			if(this.LoadState == NGObject.LoadStates.Moving || this.LoadState == NGObject.LoadStates.Cancelled)
			{
				e.Cancel = true;
			}
		}

        /// <summary>
        /// Follows the same steps as PerformCopyPages but through the product controller, and
        /// progress shows the product Caption rather than DisplayName.
        /// </summary>
        private void AcceptCopyProducts()
        {
            if (this.newParentFolder != null)
            {
                this.parentFolder = this.newParentFolder;
            }
            else
            {
                this.parentFolder = (NGFolder)this.treeViewFolder.InnerTreeView.SelectedItem;
            }

            this.LoadState = NGObject.LoadStates.Moving;

            this.progressbarProgress.Maximum = this.itemsToMove.Count;

            this.session.ProductController.QueueCopyProducts(itemsToMove, parentFolder,
                delegate()
                {
                    this.LoadState = NGObject.LoadStates.Normal;
                    this.DialogResult = true;
                },
                delegate(Exception e)
                {
                    this.LoadState = NGObject.LoadStates.Error;
                    NGUI.HandleException(e, this);
                    this.DialogResult = false;
                },
                delegate()
                {
                    this.LoadState = NGObject.LoadStates.Normal;
                    this.DialogResult = false;
                },
                delegate(int i, object o, ref bool c)
                {
                    this.progressbarProgress.Value = i;
                    this.textBlockProgress.Text = string.Format(this.GetResource("Running"), ((NGObjectNamed)o).Caption);
                    if (this.LoadState == NGObject.LoadStates.Cancelled)
                    {
                        c = true;
                    }
                });
        }
		
		#endregion
	}
}
