/*
 * Edits an existing author or creates a new one, then saves the whole author list through the
 * settings controller. Loaded copies the author into the controls. OK validates, copies the values
 * back, appends a new author to the list, serializes the list and queues a save. Show returns the
 * author only after a successful save, and null otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBlogHeadNS
{
	/// <summary>
	/// Interaction logic for WindowEditAuthor.xaml
	/// </summary>
	public partial class WindowEditAuthor : Window
	{
        private Author author;					 
        private Authors allauthors;					 
		private NGSettingsController<NGBlogHeadSettings> settingsController;				 
        private bool newAuthor;
		private bool busy;
		
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAuthor),
			new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

        /// <summary>
        /// A null author marks the dialog as creating one; newAuthor later decides whether
        /// ReadFromControls appends it.
        /// </summary>
        public WindowEditAuthor(NGSession session, Author author, Authors allauthors , NGSettingsController<NGBlogHeadSettings> settingsController)
		{
			this.Session = session;
            if (author == null)
            {
                this.author = new Author();
                newAuthor = true;
            }
            else
            {
                this.author = author;
            }
			this.allauthors = allauthors;
			this.settingsController = settingsController;
			this.InitializeComponent();			
		}

		public static Author Show(NGSession session, Author author, Authors allauthors, NGSettingsController<NGBlogHeadSettings> settingsController)
        {
			WindowEditAuthor dlg = new WindowEditAuthor(session, author, allauthors, settingsController);
			dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// For an existing author this returns the same instance the caller passed in, now
			// edited.
			return (dlg.ShowDialog() == true) ? dlg.author : null;
		}

		public static Author Show(NGSession session, Author author, Authors allauthors, NGSettingsController<NGBlogHeadSettings> settingsController, Window owner)
        {
			WindowEditAuthor dlg = new WindowEditAuthor(session, author, allauthors, settingsController);
			dlg.Owner = owner;
			dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (dlg.ShowDialog() == true) ? dlg.author : null;
		}

		public static Author Show(NGSession session, Author author, Authors allauthors, NGSettingsController<NGBlogHeadSettings> settingsController, Control owner)
        {
			return Show(session, author, allauthors, settingsController, NGUI.GetParentWindow(owner));
		}


		private bool Busy
		{
			get { return busy; }
			set 
			{
				busy = value;
				// Busy switches the load-state indicator between Saving and Normal, and
				// Window_Closing checks it.
				loadStateChrome.LoadState = busy ? NGObject.LoadStates.Saving : NGObject.LoadStates.Normal;
			}
		}

		/// <summary>
		/// Validation runs before anything changes, so an empty caption leaves the author and the
		/// list untouched. After a failed save, DialogResult stays unset and the dialog remains
		/// open.
		/// </summary>
		private void Accept()
		{
            if (!Validate()) return;
			Busy = true;
			ReadFromControls();
			settingsController.Settings.Authors = allauthors.ToString();
			settingsController.QueueSave(
				delegate(NGObjectChange r)
				{
					Busy = false;
					DialogResult = true;
				},
				delegate(Exception e)
				{
					Busy = false;
					NGUI.HandleException(e);
				}
				);
		}

		private void WriteToControls()
		{
			textBoxCaption.Text = author.Caption;
            pictureSelector.PictureUID = author.PictureUid;
            linkSelector.SelectedLink = new NGLink(author.PageUid);
		}

		private void ReadFromControls()
		{
			author.Caption = textBoxCaption.Text;
            author.PictureUid = pictureSelector.PictureUID;
			// The link is stored in its string form, matching the NGLink that WriteToControls
			// builds from PageUid.
			author.PageUid = linkSelector.SelectedLink.ToString();
            if (newAuthor)
            {
                allauthors.Add(author);
            }
        }

		/// <summary>
		/// Only an exactly empty caption is rejected, and whitespace passes. The warning text comes
		/// from the window resource emptyCaption, and focus goes back to the caption box.
		/// </summary>
		private bool Validate()
		{
			if (textBoxCaption.Text == "")
			{
				MessageBox.Show((string)Resources["emptyCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCaption.Focus();
				return false;
			}

			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (Busy)
			{
				e.Cancel = true;
			}
		}
	}
}
