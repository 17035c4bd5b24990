/*
 * A modal dialog that lets the user pick a special page template from a package file, then makes
 * sure the template's picture exists before it closes. After OK confirms a selection, a chain of
 * queued calls runs, and each success handler starts the next one. The chain loads the ancestors
 * of the layout pictures folder, then its children, then finds or creates the subfolder named
 * FolderName. It then loads that subfolder's pictures and either reuses one with the template's
 * picture name or imports the picture from a temporary file, storing the uid in the template's
 * PictureUid. Any failing step goes to HandleError, while LoadState disables the buttons and
 * blocks closing for as long as the chain runs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections.Generic;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginErrorPageNS
{
    /// <summary>
    /// Interaction logic for WindowSelectSpecialPageTemplate.xaml
    /// </summary>
    public partial class WindowSelectSpecialPageTemplate : Window
    {
		// Properties

		// session is a required property.
		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectSpecialPageTemplate), new UIPropertyMetadata(null));

		// Public methods

		public static NGSpecialPageTemplate Show(NGSession session)
		{
			WindowSelectSpecialPageTemplate win = new WindowSelectSpecialPageTemplate(session);
			win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// A cancelled or closed dialog yields null instead of a template.
			return (win.ShowDialog() == true) ? win.selectedTemplate : null;
		}

		public static NGSpecialPageTemplate Show(NGSession session, Window owner)
		{
			WindowSelectSpecialPageTemplate win = new WindowSelectSpecialPageTemplate(session);
			win.Owner = owner;
			win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (win.ShowDialog() == true) ? win.selectedTemplate : null;
		}

		public static NGSpecialPageTemplate Show(NGSession session, Control owner)
		{
			return Show(session, NGUI.GetParentWindow(owner));
		}	

		// Private methods

		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}

			return false;
		}

		private void WriteToControls()
		{
			templates = new NGSpecialPageTemplates();
			// The package is opened when the window loads and closed in Window_Unloaded. The list
			// box shows the templates collection directly.
			templates.OpenPackage(TemplatesFilename);
			listBoxTemplate.ItemsSource = templates;
		}

		internal static string TemplatesFilename
		{
			// The package is looked up next to the executing assembly's file, not in the working
			// directory.
			get { return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "NGPluginErrorPage.ngtemplates"); }
		}

		private void ReadFromControls()
		{
			// Validate has already ensured there is a selection. The as-cast gives null only if
			// the item is not a template.
			selectedTemplate = listBoxTemplate.SelectedItem as NGSpecialPageTemplate;
		}

		private bool Validate()
		{
			if (listBoxTemplate.SelectedItem == null)
			{
				MessageBox.Show((string)Resources["nothingselected"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			return true;
		}

		// Private variables

		private NGSpecialPageTemplate selectedTemplate;
		private NGSpecialPageTemplates templates;

		private NGFolder folderLayoutPictures;
		private NGFolder folderForPictures;

		private NGObject.LoadStates loadState = NGObject.LoadStates.Normal;

		private const string FolderName = "errorpage";
		private const string LayoutPicturesFolderUid = "w0000000000000000000000000000022";
		private const int GrantActionCount = 5;
		private NGItemList<NGPicture> existingPictures;

		// Constructor

		public WindowSelectSpecialPageTemplate(NGSession session)
		{
			Session = session;

			InitializeComponent();
		}

		// Event handlers

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				// Entering Loading first disables OK and Cancel and makes Window_Closing refuse to
				// close, so the chain cannot be started twice or cut off partway.
				LoadState = NGObject.LoadStates.Loading;

				// Get the folder in which we'll save the picture
				Session.FolderController.QueueLoadAncestors(
					LayoutPicturesFolderUid,
					new NGQueuedTask.SuccessDelegate<List<NGObject>>(HandleGetPicturesFolderSuccess),
					new NGQueuedTask.ErrorDelegate(HandleError));
			}
		}

		#region Potentially need to save the picture

		private void HandleGetPicturesFolderSuccess(List<NGObject> list)
		{
			// This fills in all the ancestors for Pictures in Layout (all the way up through General)
			folderLayoutPictures = Session.FolderController.GetFolder(LayoutPicturesFolderUid);

			// Once its ancestors are loaded, the controller can resolve the folder by uid. Its
			// children are loaded next so that they can be searched by name.
			QueueLoadLayoutPictureFolders();
		}

		private void QueueLoadLayoutPictureFolders()
		{
			Session.FolderController.QueueLoadChildren(
					folderLayoutPictures,
					new NGQueuedTask.SuccessDelegate<NGFolder>(HandleLoadLayoutPictureFoldersSuccess),
				    new NGQueuedTask.ErrorDelegate(HandleError),
				    false);
		}

		private void HandleLoadLayoutPictureFoldersSuccess(NGFolder loadedFolder)
		{
			// The first child whose Name equals FolderName is reused. A new folder is created only
			// when no child matches.
			foreach (NGFolder folder in folderLayoutPictures.Children)
			{
				if (folder.Name == FolderName)
				{
					folderForPictures = folder;
					HandleCreateFolderForPicturesSuccess();
					return;
				}
			}

			// Need create a new folder here

			folderForPictures = new NGFolder();
			// The new folder takes its parent from the layout pictures folder. It copies the
			// parent's permission for each GrantAction value from 0 to GrantActionCount minus 1,
			// and its owner and group come from the session.
			folderForPictures.ParentUID = folderLayoutPictures.ObjectUID;

			for (int i = 0; i < GrantActionCount; ++i)
				folderForPictures.Permissions[(NGObject.GrantAction)i] = folderLayoutPictures.Permissions[(NGObject.GrantAction)i];

			folderForPictures.Owner = Session.UserUID;
			folderForPictures.OwnerGroup = Session.MainGroupUID;

			folderForPictures.Name = FolderName;
			folderForPictures.Caption = (string) Resources["foldercaption"];

			Session.FolderController.QueueSave(
				folderForPictures, 
				true, 
				true,
				false,
				delegate(NGObjectChange r)
				{
					// Adding the saved folder to the parent's Children keeps the local tree
					// matching the server, so a later run finds it by name.
					folderLayoutPictures.Children.Add(folderForPictures);
					HandleCreateFolderForPicturesSuccess();
				},
				new NGQueuedTask.ErrorDelegate(HandleError));
		}

		private void HandleCreateFolderForPicturesSuccess()
		{
			Session.PictureController.QueueLoadChildren(
				folderForPictures.ObjectUID,
				new NGQueuedTask.SuccessDelegate<NGItemList<NGPicture>>(HandleLoadPicturesSuccess),
			    new NGQueuedTask.ErrorDelegate(HandleError),
				false,
				false);
		}

		private void HandleLoadPicturesSuccess(NGItemList<NGPicture> loadedPictures)
		{
			// Stored because the import call below is given the folder's existing pictures.
			existingPictures = loadedPictures;

			// Determine if there already is a picture with the right name in there

			foreach (NGPicture picture in loadedPictures.Items)
			{
				// A picture is matched when its Name equals the template's Picture value. The
				// first match is used, and no import happens.
				if (picture.Name == selectedTemplate.Picture)
				{
					selectedTemplate.PictureUid = picture.ObjectUID;
					HandleSucces();
					return;
				}
			}

			// Need to import a new picture.

			List<NGFileImportData> list = new List<NGFileImportData>();

			// Create a temporary folder
			string tempFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), NG.CreateLocalUIDLong());
			// Each run writes into a new uniquely named temporary subfolder, so the file can keep
			// the template's picture name without clashing with earlier runs.
			Directory.CreateDirectory(tempFolder);

			string filePath = System.IO.Path.Combine(tempFolder, selectedTemplate.Picture);

			// Save the picture to tempFolder
			selectedTemplate.SavePicture(filePath);
			list.Add(new NGFileImportData(filePath));

			Session.PictureController.QueueImportFiles(
					list,
					existingPictures,
					new NGQueuedTask.SuccessDelegate<List<NGPicture>>(HandleImportPicturesSuccess),
					new NGQueuedTask.ErrorDelegate(HandleError),
					null,
					null,
					null
				);
		}

		private void HandleImportPicturesSuccess(List<NGPicture> importedPictures)
		{
			// One file was queued for import, so only the first returned picture is read for its
			// uid.
			selectedTemplate.PictureUid = importedPictures[0].ObjectUID;
			HandleSucces();
		}

		#endregion

		private void HandleSucces()
		{
			// Normal has to be restored before DialogResult is set. While the state is still
			// Loading, Window_Closing would cancel the close that setting DialogResult starts.
			LoadState = NGObject.LoadStates.Normal;
			DialogResult = true;
		}

		private void HandleError(Exception ex)
		{
			// The dialog stays open with its buttons enabled again, so the user can retry OK or
			// cancel after the error is shown.
			LoadState = NGObject.LoadStates.Normal;
			NGUI.HandleException(ex);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// Releases the package that WriteToControls opened.
			templates.ClosePackage();
		}

		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;

				// Any state other than Loading is shown as Normal, with the chrome hidden and the
				// buttons enabled.
				switch (loadState)
				{
					case NGObject.LoadStates.Loading:
						loadStateChrome.LoadState = NGObject.LoadStates.Loading;
						loadStateChrome.Visibility = Visibility.Visible;

						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;

						this.Cursor = Cursors.Wait;
						break;

					default:
						loadStateChrome.LoadState = NGObject.LoadStates.Normal;
						loadStateChrome.Visibility = Visibility.Hidden;

						buttonOK.IsEnabled = true;
						buttonCancel.IsEnabled = true;

						this.Cursor = null;
						break;
				}
			}
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Refuses every close request, including the title bar button, while the queued chain
			// is still running.
			if (loadState == NGObject.LoadStates.Loading) e.Cancel = true;
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginErrorPage.HelpFile, this);
		}
    }
}
