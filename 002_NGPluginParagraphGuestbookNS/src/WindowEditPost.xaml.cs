/*
 * Modal dialog that loads one guestbook post and lets the user edit it or delete it. On load it
 * asks the controller for a fresh copy by ObjectUID and fills the controls. OK validates the
 * input, copies the controls into a clone of that copy, and queues a save only if some property
 * differs. A successful save copies the edits onto the post the caller passed in, while a
 * confirmed delete sets a flag that the static Show methods return. Each queued request sets Busy,
 * and its success or error callback clears it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphGuestbookNS
{
	/// <summary>
	/// Interaction logic for WindowEditPost.xaml
	/// </summary>
	public partial class WindowEditPost : Window
	{
		#region Data

		/// <summary>
		/// originalPost is the caller's object, loadedPost is the server copy shown in the
		/// controls, and editedPost is the clone holding the user's edits until the save completes.
		/// </summary>
		NGGuestbookPost originalPost;
		NGGuestbookPost loadedPost;
		NGGuestbookPost editedPost;
		NGGuestbookPostController controller;
		NGSession session;
		/// <summary>
		/// Set to true only after a successful delete; it is the value Show returns.
		/// </summary>
		bool delete;
		bool busy;
		#endregion
		#region Constructor
		public WindowEditPost(NGSession session, NGGuestbookPost post)
		{
			controller = new NGGuestbookPostController(session);
			originalPost = post;
			this.session = session;
			InitializeComponent();
		}
		#endregion
		#region Properties
		/// <summary>
		/// While true, a wait matte covers the window and the command panel is disabled, so no
		/// second OK or delete can start while a request is pending.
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

				waitMatte.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
				this.stackPanelCommand.IsEnabled = !busy;
				this.Cursor = busy ? Cursors.Wait : null;
			}
		}
		#endregion
		#region Static Methods
		/// <summary>
		/// Returns whether the post was deleted, not whether it was edited. Edits reach the caller
		/// through the post object itself.
		/// </summary>
		public static bool Show(NGSession session, NGGuestbookPost post)
		{
			WindowEditPost _window = new WindowEditPost(session, post);
			_window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			_window.ShowDialog();
			return _window.delete;
		}

		public static bool Show(NGSession session, NGGuestbookPost post, Window owner)
		{
			WindowEditPost _window = new WindowEditPost(session, post);
			_window.Owner = owner;
			_window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			_window.ShowDialog();
			return _window.delete;
		}

		/// <summary>
		/// Resolves the control's parent window and centers the dialog on it.
		/// </summary>
		public static bool Show(NGSession session, NGGuestbookPost post, System.Windows.Controls.Control owner)
		{
			return WindowEditPost.Show(session, post, owner.GetParentWindow());
		}
		#endregion
		#region Methods
		private void Accept()
		{
			if (Validate())
			{
				ReadFromControls();
			}
		}

		private void Delete()
		{
			// Nothing is queued unless the user confirms with OK.
			if (MessageBox.Show((string)this.Resources["confirmDelete"], this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
			{
				Busy = true;
				controller.QueueDelete(session.PrimaryQueue,originalPost, HandleDeleteSuccess, HandleError);
			}
		}

		private void HandleDeleteSuccess(System.Collections.Generic.List<NGObjectChange> change)
		{
			Busy = false;
			delete = true;
			// Setting DialogResult closes the window and ends ShowDialog, after which Show reads
			// the delete flag.
			this.DialogResult = true;
		}
		#endregion
		#region Private Methods
		private void WriteToControls()
		{
			Busy = true;
			delete = false;
			// Editing starts from a freshly loaded copy, not from the passed object. The controls
			// stay empty until HandleLoadSuccess runs.
			controller.QueueLoadPost(originalPost.ObjectUID, HandleLoadSuccess, HandleError);
			textBoxName.Focus();
		}
		private void HandleLoadSuccess(NGGuestbookPost post)
		{
			loadedPost = post;
			textBoxName.Text = loadedPost.Name;
			textBoxEmail.Text = loadedPost.EMail;
			textBoxLocation.Text = loadedPost.Location;
			textBoxCaption.Text = loadedPost.Caption;
			textBoxMessage.Text = loadedPost.Message;
			textBoxReply.Text = loadedPost.Reply;
			// Date and time are formatted with the current culture's long patterns.
			textBlockDate.Text = loadedPost.CreationDate.ToLongDateString() + " " + loadedPost.CreationDate.ToLongTimeString();
			stars.Value = loadedPost.Stars;
			checkBoxVisible.IsChecked = loadedPost.Visible;


			Busy = false;
		}

		/// <summary>
		/// Clears Busy so the user can retry or close, and hands the exception to the shared
		/// HandleException extension.
		/// </summary>
		private void HandleError(Exception ex)
		{
			Busy = false;
			ex.HandleException();
		}

		private void ReadFromControls()
		{
			// OK does nothing until a load has succeeded.
			if (loadedPost == null)
			{
				return;
			}
			editedPost = loadedPost.Clone() as NGGuestbookPost;

			editedPost.Name = textBoxName.Text;
			editedPost.EMail = textBoxEmail.Text;
			editedPost.Location = textBoxLocation.Text;
			editedPost.Caption = textBoxCaption.Text;
			editedPost.Message = textBoxMessage.Text;
			editedPost.Reply = textBoxReply.Text;
			// An indeterminate check box counts as not visible.
			editedPost.Visible = checkBoxVisible.IsChecked == true;
			editedPost.Stars = stars.Value;

			// When nothing changed, the dialog closes without sending a save request.
			if (editedPost.ComparePropertiesTo(loadedPost))
			{
				this.DialogResult = true;
				return;
			}

			Busy = true;
			
			controller.QueueSavePost(editedPost, HandleSaveSuccess, HandleError);
		}

		private void HandleSaveSuccess(NGObjectChange change)
		{
			Busy = false;
			// The edits are copied into the caller's object only after the save succeeded. An
			// error leaves that object as it was.
			editedPost.CloneTo(originalPost);
			this.DialogResult = true;
		}

		/// <summary>
		/// Checks the fields in this order and focuses the first bad one. Name, caption and message
		/// are required. The e-mail address may be empty, but if it is given it must pass
		/// CheckEmailAddress.
		/// </summary>
		private bool Validate()
		{
			if (textBoxName.Text == "")
			{
				MessageBox.Show((string)this.Resources["fillOutAll"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxName.Focus();
				return false;
			}

			if (textBoxCaption.Text == "")
			{
				MessageBox.Show((string)this.Resources["fillOutAll"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxCaption.Focus();
				return false;
			}
			
			if ((textBoxEmail.Text != "") && !NGUI.CheckEmailAddress(textBoxEmail.Text))
			{
				MessageBox.Show((string)this.Resources["validEmail"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxEmail.Focus();
				return false;
			}
			
			if (textBoxMessage.Text == "")
			{
				MessageBox.Show((string)this.Resources["fillOutAll"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxMessage.Focus();
				return false;
			}
			
			return true;
		}
		#endregion
		#region Event Handlers

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			// Closes dialog with result = false
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void buttonSendMail_Click(object sender, RoutedEventArgs e)
		{
			if (!NGUI.CheckEmailAddress(textBoxEmail.Text))
			{
				MessageBox.Show((string)this.Resources["validEmail"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxEmail.Focus();
				return;
			}

			try
			{
                // Hands a mailto URI to the shell. An exception from starting it is caught and
                // ignored, so the click then has no effect.
                System.Diagnostics.Process.Start("mailto:" + textBoxEmail.Text);
			}
			catch(Exception)
			{
			}
		}
		#endregion

		private void buttonDelete_Click(object sender, RoutedEventArgs e)
		{
			Delete();
		}
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryGuestbook.HelpFileHelper, this);
		}
}
}
