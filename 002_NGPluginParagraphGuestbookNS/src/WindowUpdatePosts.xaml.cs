/*
 * A modal WPF dialog applies one action (delete, hide or show) to a queue of guestbook posts, one
 * post at a time. The caller passes the queue and the shared observable list of all posts, and
 * pressing OK sizes the progress bar and starts RunQueue. RunQueue dequeues a post and asks the
 * controller either to delete it, or to load it and then save it with a new visibility. Each
 * success callback updates allPosts and calls RunQueue again, so only one request is outstanding
 * at a time. An empty queue closes the dialog with true, and any error closes it with false.
 */
using NGPluginParagraphGuestbookNS;
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphGuestbookNS
{
    public partial class WindowUpdatePosts : Window
    {
        /// <summary>
        /// The queue is stored by reference and consumed by Dequeue, so the caller's own queue is
        /// emptied as posts are processed.
        /// </summary>
        public WindowUpdatePosts(NGSession session,
          Queue<NGGuestbookPost> postsToUpdate,
          ObservableCollection<NGGuestbookPost> allPosts,
          UpdateModes updateMode)
        {
            Session = session;
            this.postsToUpdate = postsToUpdate;
            this.updateMode = updateMode;
            this.allPosts = allPosts;
            // The controller is built from the same session and issues every delete, load and save
            // request made by this window.
            controller = new NGGuestbookPostController(session);
            InitializeComponent();
        }

        // Dependency properties
        public static readonly DependencyProperty SessionProperty =
          DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowUpdatePosts),
              new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        // Static method for modal invocation
        public static bool Show(NGSession session,
          Queue<NGGuestbookPost> postsToUpdate,
          ObservableCollection<NGGuestbookPost> allPosts,
          UpdateModes updateMode)
        {
            // This overload has no owner, so the window is centred on screen. The result is true
            // only when RunQueue set DialogResult to true after the queue ran empty.
            var window = new WindowUpdatePosts(session, postsToUpdate, allPosts, updateMode)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            return window.ShowDialog() == true;
        }

        // Static method for modal invocation with owner specified as a Window
        public static bool Show(NGSession session,
          Queue<NGGuestbookPost> postsToUpdate,
          ObservableCollection<NGGuestbookPost> allPosts,
          UpdateModes updateMode, Window owner)
        {
            var window = new WindowUpdatePosts(session, postsToUpdate, allPosts, updateMode)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            return window.ShowDialog() == true;
        }

        // Static method for modal invocation with owner specified as any control
        public static bool Show(NGSession session,
          Queue<NGGuestbookPost> postsToUpdate,
          ObservableCollection<NGGuestbookPost> allPosts,
          UpdateModes updateMode, Control owner)
        {
            // Finds the window that hosts the control and hands it to the Window overload.
            return Show(session, postsToUpdate, allPosts, updateMode, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Setting Busy shows or collapses the progress bar and its text, switches to the wait
        /// cursor and disables the command panel, so OK cannot restart the run while requests are
        /// pending.
        /// </summary>
        public bool Busy
        {
            get
            {
                return busy;
            }

            set
            {
                busy = value;
                progressBar.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
                textBlockProgress.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
                Cursor = busy ? System.Windows.Input.Cursors.Wait : null;
                stackPanelCommand.IsEnabled = !busy;
            }
        }

        public enum UpdateModes { Delete, Hide, View }

        private UpdateModes updateMode;
        private Queue<NGGuestbookPost> postsToUpdate;
        private ObservableCollection<NGGuestbookPost> allPosts;
        /// <summary>
        /// Holds the post most recently dequeued. The success handlers use its ObjectUID to find
        /// the matching entry in allPosts.
        /// </summary>
        private NGGuestbookPost currentPost;
        private bool busy;
        private NGGuestbookPostController controller;

        private void Accept()
        {
            // The maximum is the queue length before any processing, and RunQueue adds one per
            // dequeued post. For example, three posts give a maximum of 3 and a final value of 3,
            // even if some were skipped because they already had the wanted visibility.
            progressBar.Maximum = postsToUpdate.Count;
            progressBar.Value = 0;
            textBlockProgress.Text = "";
            Busy = true;
            RunQueue();
        }

        private void RunQueue()
        {
            // The run ends here, either when the last success callback calls back in or at once if
            // the queue was empty when OK was pressed.
            if (postsToUpdate.Count == 0)
            {
                // We are done
                Busy = false;
                DialogResult = true;
                return;
            }
            else
            {
                // currentPost has to be set before the request is queued, because every callback
                // reads it.
                currentPost = postsToUpdate.Dequeue();

                switch (updateMode)
                {
                    case UpdateModes.Delete:
                        textBlockProgress.Text = string.Format((string)Resources["ProgressDelete"], currentPost.Caption);
                        break;
                    case UpdateModes.Hide:
                        textBlockProgress.Text = string.Format((string)Resources["ProgressHide"], currentPost.Caption);
                        break;
                    case UpdateModes.View:
                        textBlockProgress.Text = string.Format((string)Resources["ProgressView"], currentPost.Caption);
                        break;
                }

                progressBar.Value += 1;

                // Run the next item in the queue
                switch (updateMode)
                {
                    case UpdateModes.Delete:
                        controller.QueueDelete(Session.PrimaryQueue, currentPost, HandleDeleteSuccess, HandleError);
                        break;
                    case UpdateModes.Hide:
                    case UpdateModes.View:
                        // A post that already has the target visibility is skipped without a
                        // request. The direct recursive call moves straight on, so a run of such
                        // posts is handled in nested calls.
                        if (currentPost.Visible != DesiredVisibility)
                        {
                            // The post is reloaded through the controller, and HandleLoadSuccess
                            // changes and saves that loaded copy rather than currentPost.
                            controller.QueueLoadPost(currentPost.ObjectUID, HandleLoadSuccess, HandleError);
                        }
                        else
                        {
                            RunQueue();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Removes the entry whose ObjectUID matches the deleted post, then continues with the next
        /// post in the queue.
        /// </summary>
        public void HandleDeleteSuccess(List<NGObjectChange> change)
        {
            // Remove the post from the list of posts
            allPosts.Remove(allPosts.FirstOrDefault(r => r.ObjectUID == currentPost.ObjectUID));

            // Run next item in the queue
            RunQueue();
        }

        /// <summary>
        /// Any failure stops the whole run. Posts still in the queue stay there, changes already
        /// applied to allPosts are kept, and setting DialogResult to false closes the dialog.
        /// </summary>
        public void HandleError(System.Exception ex)
        {
            Busy = false;
            NGUI.HandleException(ex);
            DialogResult = false;
        }

        /// <summary>
        /// True for View, which makes posts visible, and false for Hide. The Delete path never
        /// reads it.
        /// </summary>
        private bool DesiredVisibility
        {
            get
            {
                return updateMode == UpdateModes.View ? true : false;
            }
        }

        public void HandleLoadSuccess(NGGuestbookPost post)
        {
            // The visibility is set on the freshly loaded post so the save sends the rest of its
            // current server state unchanged.
            post.Visible = DesiredVisibility;
            controller.QueueSavePost(post, HandleSaveSuccess, HandleError);
        }

        /// <summary>
        /// Only the Visible flag of the matching entry in allPosts is changed, so the shared list
        /// shows the saved state without being reloaded.
        /// </summary>
        public void HandleSaveSuccess(NGObjectChange change)
        {
            // Update the post in the list of posts
            allPosts.FirstOrDefault(r => r.ObjectUID == currentPost.ObjectUID).Visible = DesiredVisibility;

            // Run next item in the queue
            RunQueue();
        }

        /// <summary>
        /// Picks singular or plural header and description texts from the window resources. With
        /// more than one post the description shows the count; with exactly one it shows the post's
        /// Caption through Peek, which leaves the queue intact.
        /// </summary>
        private void WriteToControls()
        {
            switch (updateMode)
            {
                case UpdateModes.Hide:
                    if (postsToUpdate.Count > 1)
                    {
                        textBlockHeader.Text = (string)Resources["HeaderHideMulti"];
                        textBlockDescription.Text = string.Format((string)Resources["DescriptionHideMulti"], postsToUpdate.Count);
                    }
                    else
                    {
                        textBlockHeader.Text = (string)Resources["HeaderHideOne"];
                        textBlockDescription.Text = string.Format((string)Resources["DescriptionHideOne"], postsToUpdate.Peek().Caption);
                    }
                    break;
                case UpdateModes.View:
                    if (postsToUpdate.Count > 1)
                    {
                        textBlockHeader.Text = (string)Resources["HeaderViewMulti"];
                        textBlockDescription.Text = string.Format((string)Resources["DescriptionViewMulti"], postsToUpdate.Count);
                    }
                    else
                    {
                        textBlockHeader.Text = (string)Resources["HeaderViewOne"];
                        textBlockDescription.Text = string.Format((string)Resources["DescriptionViewOne"], postsToUpdate.Peek().Caption);
                    }
                    break;
                case UpdateModes.Delete:
                    if (postsToUpdate.Count > 1)
                    {
                        textBlockHeader.Text = (string)Resources["HeaderDeleteMulti"];
                        textBlockDescription.Text = string.Format((string)Resources["DescriptionDeleteMulti"], postsToUpdate.Count);
                    }
                    else
                    {
                        textBlockHeader.Text = (string)Resources["HeaderDeleteOne"];
                        textBlockDescription.Text = string.Format((string)Resources["DescriptionDeleteOne"], postsToUpdate.Peek().Caption);
                    }
                    break;
            }
        }

        private void ReadFromControls()
        {
            // No control logic in this form
        }

        private bool Validate()
        {
            // No control logic in this form
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// The texts are written on Loaded, once the named controls exist and before the user can
        /// press OK.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
