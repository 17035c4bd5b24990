/*
 * Modal dialog that confirms assigning a picture to either a topic or a page and then saves that
 * change. Each constructor sets exactly one of Topic and Page, and Accept and WriteToControls act
 * on whichever is non-null, checking Topic first. OK sets the owner's Picture to the picture's
 * ObjectUID and queues a save on the matching controller. Busy shows a saving indicator, disables
 * the accept panel and blocks closing until the success or error callback clears it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace ZalvaRo.UI
{
	public partial class WindowSetPicture : Window
	{
		/// <summary>
		/// DataContext is set to this window so the markup bindings resolve against its properties.
		/// </summary>
		public WindowSetPicture(NGSession session, NGTopic topic, NGPicture picture)
		{
			Session = session;
			Topic = topic;
			Page = null;
			Picture = picture;

			this.DataContext = this;
			InitializeComponent();
		}

		public WindowSetPicture(NGSession session, NGPluginPage page, NGPicture picture)
		{
			Session = session;
			Topic = null;
			Page = page;
			Picture = picture;

			this.DataContext = this;
			InitializeComponent();
		}

		public NGSession Session { get; private set; }

		public NGTopic Topic { get; private set; }

		public NGPluginPage Page { get; private set; }

		public NGPicture Picture { get; private set; }

		private bool busy;

		/// <summary>
		/// The setter drives the UI. True shows the chrome in the Saving state, disables
		/// stackPanelAccept and sets the wait cursor. False collapses the chrome, resets it to
		/// Normal, re-enables the panel and clears the cursor.
		/// </summary>
		public bool Busy
		{
			get { return busy; }
			set
			{
				busy = value;
				if (busy)
				{
					loadStateChrome.Visibility = Visibility.Visible;
					loadStateChrome.LoadState = NGObject.LoadStates.Saving;
					stackPanelAccept.IsEnabled = false;
					this.Cursor = Cursors.Wait;
				}
				else
				{
					loadStateChrome.Visibility = Visibility.Collapsed;
					loadStateChrome.LoadState = NGObject.LoadStates.Normal;
					stackPanelAccept.IsEnabled = true;
					this.Cursor = null;
				}
			}
		}

		/// <summary>
		/// Returns true only when the save succeeded, since HandleSuccess is where DialogResult
		/// becomes true.
		/// </summary>
		public static bool Show(NGSession session, NGTopic topic, NGPicture picture)
		{
			WindowSetPicture myWindow = new WindowSetPicture(session, topic, picture);
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return (myWindow.ShowDialog() == true);
		}

		public static bool Show(NGSession session, NGTopic topic, NGPicture picture, Window owner)
		{
			WindowSetPicture myWindow = new WindowSetPicture(session, topic, picture);
			myWindow.Owner = owner;
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (myWindow.ShowDialog() == true);
		}

		public static bool Show(NGSession session, NGTopic topic, NGPicture picture, Control owner)
		{
			return Show(session, topic, picture, NGUI.GetParentWindow(owner));
		}

		public static bool Show(NGSession session, NGPluginPage page, NGPicture picture)
		{
			WindowSetPicture myWindow = new WindowSetPicture(session, page, picture);
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return (myWindow.ShowDialog() == true);
		}

		public static bool Show(NGSession session, NGPluginPage page, NGPicture picture, Window owner)
		{
			WindowSetPicture myWindow = new WindowSetPicture(session, page, picture);
			myWindow.Owner = owner;
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (myWindow.ShowDialog() == true);
		}

		public static bool Show(NGSession session, NGPluginPage page, NGPicture picture, Control owner)
		{
			return Show(session, page, picture, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Busy is raised before the save is queued, so the window cannot close and OK cannot be
		/// pressed again while the save is pending. The Picture property of the topic or page is
		/// changed in memory before the save is queued.
		/// </summary>
		private void Accept()
		{
			Busy = true;

			if (Topic != null)
			{
				Topic.Picture = Picture.ObjectUID;
				Session.FolderController.QueueSave(Topic, true, false, false, HandleSuccess, HandleError);
			}
			else if (Page != null)
			{
				Page.Picture = Picture.ObjectUID;
				Session.PageController.QueueSave(Page, true, false, false, HandleSuccess, HandleError);
			}
		}

		/// <summary>
		/// Busy must be cleared before DialogResult is set. Setting DialogResult closes the window,
		/// and Window_Closing would cancel that close while Busy is still true.
		/// </summary>
		private void HandleSuccess(NGObjectChange change)
		{
			Busy = false;
			DialogResult = true;
		}

		/// <summary>
		/// Clears Busy and reports the exception; the dialog stays open, so OK can be pressed
		/// again.
		/// </summary>
		private void HandleError(Exception ex)
		{
			Busy = false;
			NGUI.HandleException(ex);
		}

		private void WriteToControls()
		{
			pictureViewer.PictureInfo = Picture;

			// Each format resource gets the owner's display name as argument 0 and the picture's
			// display name as argument 1; FindResource throws if a key is missing.
			if (Topic != null)
				textBlockInfo.Text = string.Format((string)this.FindResource("topic"), Topic.DisplayName, Picture.DisplayName);
			else if (Page != null)
				textBlockInfo.Text = string.Format((string)this.FindResource("page"), Page.DisplayName, Picture.DisplayName);
		}

		void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Blocks every close, including the title bar and Cancel, while a save is pending.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (Busy)
				e.Cancel = true;
		}

		void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}
	}
}
