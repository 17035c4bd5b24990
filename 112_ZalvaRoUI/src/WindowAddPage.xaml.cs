using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per WindowAddPage.xaml
	/// </summary>
	public partial class WindowAddPage : System.Windows.Window
	{
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAddPage), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		NGPluginPage newPage;
		NGItemList<NGPluginPage> parentItems;
		NGObject.LoadStates loadState;
		

		public WindowAddPage(NGSession session, NGItemList<NGPluginPage> parentItems)
		{
			Session = session;
			this.parentItems = parentItems;

			InitializeComponent();
		}

		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;

				switch (loadState)
				{
					case NGObject.LoadStates.Saving:
						waitSpinnerSave.Visibility = Visibility.Visible;
						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;
						Cursor = System.Windows.Input.Cursors.Wait;
						break;
					default:
						waitSpinnerSave.Visibility = Visibility.Hidden;
						buttonOK.IsEnabled = true;
						buttonCancel.IsEnabled = true;
						Cursor = null;
						break;
				}
			}
		}

		/// <summary>
		/// Adds a new page to a page manager
		/// </summary>
		/// <param name="session">the current session</param>
		/// <param name="parentItems">The page manager to which the page is added</param>
		/// <returns>The new page</returns>
		public static NGPluginPage AddPage(NGSession session, NGItemList<NGPluginPage> parentItems)
		{
			WindowAddPage window = new WindowAddPage(session, parentItems);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			bool? result = window.ShowDialog();
			if (result != true)
				return null;
			return window.newPage;
		}

		/// <summary>
		/// Adds a new page to a page manager
		/// </summary>
		/// <param name="session">the current session</param>
		/// <param name="parentItems">The page manager to which the page is added</param>
		/// <param name="owner">The owning window</param>
		/// <returns>The new page</returns>
		public static NGPluginPage AddPage(NGSession session, NGItemList<NGPluginPage> parentItems, Window owner)
		{
			WindowAddPage window = new WindowAddPage(session, parentItems);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			bool? result = window.ShowDialog();
			if (result != true)
				return null;
			return window.newPage;
		}

		/// <summary>
		/// Adds a new page to a page manager
		/// </summary>
		/// <param name="session">the current session</param>
		/// <param name="parentItems">The page manager to which the page is added</param>
		/// <param name="owner">The owning control</param>
		/// <returns>The new page</returns>
		public static NGPluginPage AddPage(NGSession session, NGItemList<NGPluginPage> parentItems, Control owner)
		{
			// Resolves the window that hosts the control and uses it as the owner.
			return AddPage(session, parentItems, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Check if all fields contain correct data. If so create the page and save it.
		/// </summary>
		private void Accept()
		{
			if (Validate())
			{
				ReadFromControls();

				// A permission value of zero or less means the page count is limited, so the
				// current count is fetched first; otherwise the page is saved at once.
				if (Session.GetAppPermission("unlimitedpages") <= 0)
				{
					// Check max. number of pages
					Session.PageController.QueueCountObjects(
						HandleMaxPages,
						OnSaveError);
				}
				else
					SavePage();
			}
		}

		/// <summary>
		/// Runs when the count arrives: at or above "maxpages" the save is refused with a warning,
		/// so with a limit of 10 and 10 existing pages no eleventh is created.
		/// </summary>
		private void HandleMaxPages(int count)
		{
			if (count >= Session.GetAppPermission("maxpages"))
			{
				string maxPages = string.Format((string)Resources["maxPages"], Session.GetAppPermission("maxpages"));
				MessageBox.Show(maxPages, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			SavePage();
		}


		/// <summary>
		/// Save the newly created page.
		/// </summary>
		private void SavePage()
		{
			// Disables OK and Cancel while saving, so no second save and no close can start during
			// the request.
			LoadState = NGObject.LoadStates.Saving;

			Session.PageController.QueueSave(
				newPage,
				true, // We are using auto-naming here.
				false,
				false,
				OnSavePageSuccess,
				OnSaveError);

		}

		/// <summary>
		/// The page joins the parent list only after the server accepts it, and setting
		/// DialogResult closes the dialog.
		/// </summary>
		private void OnSavePageSuccess(NGObjectChange oc)
		{
			parentItems.Items.Add(newPage);
			DialogResult = true;
		}

		/// <summary>
		/// Process errors from task.
		/// </summary>
		/// <param name="ex">The exception raised by the task</param>
		private void OnSaveError(Exception ex)
		{
			// Rename the page if the duplicate name reason allows it. 
			NGRestDuplicateValueException ex2 = ex as NGRestDuplicateValueException;
			// On a name collision the page is saved again under another name, and the retry
			// reports errors back to this method. A single collision on "name" takes the server's
			// suggested alternative; any other collision gets a generated short id as the name.
			if (ex2 != null)
			{
				if (ex2.Collisions.Count == 1 && ex2.Collisions[0].PropertyName == "name")
					newPage.Name = ex2.Collisions[0].PropertyValueAlternative;
				else
					newPage.Name = NG.CreateLocalUIDShort();

				Session.PageController.QueueSave(
					newPage,
					true, // We are using auto-naming here.
					false,
					false,
					OnSavePageSuccess,
					OnSaveError);
				return;
			}

			// Other errors re-enable the buttons so the user can retry or cancel.
			LoadState = NGObject.LoadStates.Error;
			NGUI.HandleException(ex, this);
		}


		/// <summary>
		/// Write the values to the controls
		/// </summary>
		private void WriteToControls()
		{
			checkBoxHide.IsChecked = NGUserPreferences.Instance.HideNewPages;
			paragraphStreamSelector.HiddenParagraphStreams = NGUserPreferences.Instance.HiddenParagraphStreams;

			textBoxCaption.Focus();
			textBoxCaption.SelectAll();
		}


		/// <summary>
		/// Read the values from the controls
		/// </summary>
		private void ReadFromControls()
		{
			// A new page object is built on every accept, so a rejected attempt leaves no state
			// behind. Its file name is the caption made file-safe plus ".html".
			IPluginPageFactory templateFactory = Session.PageController.LoadedPlugins["NGPluginPageDefault"];
			newPage = templateFactory.CreateNew();
			newPage.Caption = textBoxCaption.Text;
			newPage.Name = NG.SafeFilename(textBoxCaption.Text, false) + ".html";
			newPage.ParentUID = parentItems.ParentUID;
			newPage.Hide = checkBoxHide.IsChecked == true;
			newPage.HiddenParagraphStreams = paragraphStreamSelector.HiddenParagraphStreams;

			// Remembers the chosen hidden streams as the default for the next new page.
			NGUserPreferences.Instance.HiddenParagraphStreams = paragraphStreamSelector.HiddenParagraphStreams;
		}


		private bool Validate()
		{
			// The caption is trimmed in place, so a caption of only spaces counts as empty.
			textBoxCaption.Text = textBoxCaption.Text.Trim();
			if (textBoxCaption.Text == string.Empty)
			{
				MessageBox.Show((string)FindResource("MissingCaption"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxCaption.Focus();
				textBoxCaption.SelectAll();
				return false;
			}


			// When the hide choice differs from the stored default, asks whether to make it the
			// new default. Cancel aborts the accept, No keeps the old default but still saves the
			// page.
			if (checkBoxHide.IsChecked != NGUserPreferences.Instance.HideNewPages)
			{
				MessageBoxResult result = MessageBox.Show(
					(string)FindResource(checkBoxHide.IsChecked == true ? "hidePages" : "showPages"),
					Title, 
					MessageBoxButton.YesNoCancel, 
					MessageBoxImage.Question);

				if (result == MessageBoxResult.Cancel)
					return false;
				if (result == MessageBoxResult.Yes)
					NGUserPreferences.Instance.HideNewPages = checkBoxHide.IsChecked == true;
			}

			return true;
		}

		#region "Event handlers"


		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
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

		#endregion
	}
}
