/*
 * A modal dialog lists the special page templates from a package file next to the assembly. On OK,
 * it makes sure the chosen template's picture exists on the server before closing. Window_Loaded
 * opens the package and binds it to the list, and Window_Unloaded closes it. OK starts a chain of
 * queued callbacks: load the ancestors of a fixed folder, load its child folders, find or create
 * the FolderName subfolder, load its pictures, then reuse a picture with the template's picture
 * name or import it from a temporary file. Every step ends in the next call or in HandleError. The
 * resulting UID is stored in selectedTemplate.PictureUid before Show returns the template.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace NGPluginUnderConstructionNS {
	/// <summary>
	/// Interaction logic for WindowSelectSpecialPageTemplate.xaml
	/// </summary>
	public partial class WindowSelectSpecialPageTemplate:Window {
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectSpecialPageTemplate), new UIPropertyMetadata(null));
		private NGSpecialPageTemplate selectedTemplate;
		private NGSpecialPageTemplates templates;


		public WindowSelectSpecialPageTemplate(NGSession session) {
			Session=session;
			InitializeComponent();
		}

		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		static public NGSpecialPageTemplate Show(NGSession session) {
			WindowSelectSpecialPageTemplate window = new WindowSelectSpecialPageTemplate(session);
			window.WindowStartupLocation=WindowStartupLocation.CenterScreen;

			// A closed or cancelled dialog yields null; a template is returned only after the
			// picture chain has set DialogResult to true.
			if (window.ShowDialog() != true) return null;
			return window.selectedTemplate;
		}

		static public NGSpecialPageTemplate Show(NGSession session, Window owner) {
			WindowSelectSpecialPageTemplate window = new WindowSelectSpecialPageTemplate(session);

			window.Owner=owner;
			window.WindowStartupLocation=WindowStartupLocation.CenterOwner;

			if (window.ShowDialog() != true) return null;
			return window.selectedTemplate;
		}

		static public NGSpecialPageTemplate Show(NGSession session, Control owner) {
			return Show(session, NGUI.GetParentWindow(owner));
		}

		private bool Accept() {
			if (Validate()) {
				ReadFromControls();
				return true;
			}
			return false;
		}


		private void WriteToControls() {
			templates=new NGSpecialPageTemplates();
			templates.OpenPackage(TemplatesFilename);
			listBoxTemplate.ItemsSource=templates;
		}


		/// <summary>
		/// The package path is built from the folder that holds the executing assembly.
		/// </summary>
		static internal string TemplatesFilename {
			get { return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
				"NGPluginUnderConstruction.ngtemplates"); }
		}

		private void ReadFromControls() {
			// A successful Validate has already ruled out an empty selection.
			selectedTemplate=listBoxTemplate.SelectedItem as NGSpecialPageTemplate;
		}

		private bool Validate() {
			if (listBoxTemplate.SelectedItem==null) {
				MessageBox.Show((string)Resources["nothingselected"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			return true;
		}
		private void buttonCancel_Click(object sender, RoutedEventArgs e) {
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			if (Accept()) {
				// Saving disables both buttons and blocks closing until HandleSucces or
				// HandleError resets the state. The success handler then reads the folder by the
				// same UID through GetFolder.
				LoadState=NGObject.LoadStates.Saving;
				Session.FolderController.QueueLoadAncestors("w0000000000000000000000000000022", HandleGetPicturesFolderSuccess, HandleError);
			}
		}

		/// <summary>
		/// Holds the last value set through LoadState; Window_Closing reads it.
		/// </summary>
		private NGObject.LoadStates loadState;
		private NGFolder folderLayoutPictures, folderForPictures;
		private const string FolderName = "underconstruction";
		/// <summary>
		/// Kept from the picture load and passed to QueueImportFiles.
		/// </summary>
		private NGItemList<NGPicture> existingPictures;

		private void HandleGetPicturesFolderSuccess(List<NGObject> list) {
			folderLayoutPictures=Session.FolderController.GetFolder("w0000000000000000000000000000022");

			QueueLoadLayoutPictureFolders();
		}

		private void QueueLoadLayoutPictureFolders() {
			Session.FolderController.QueueLoadChildren(folderLayoutPictures, HandleLoadLayoutPictureFoldersSuccess, HandleError, false);
		}

		private void HandleLoadLayoutPictureFoldersSuccess(NGFolder loadedFolder) {
			// The children have just been loaded. The first child whose Name equals FolderName is
			// reused, and no folder is created.
			foreach (NGFolder folder in folderLayoutPictures.Children) {
				if (folder.Name==FolderName) {
					folderForPictures=folder;
					HandleCreateFolderForPicturesSuccess();
					return;
				}
			}

			folderForPictures=new NGFolder();
			folderForPictures.ParentUID=folderLayoutPictures.ObjectUID;
			// The new folder copies the parent's view, admin, add, modify and delete permissions,
			// while owner and group come from the current session.
			folderForPictures.Permissions[NGObject.GrantAction.View]=folderLayoutPictures.Permissions[NGObject.GrantAction.View];
			folderForPictures.Permissions[NGObject.GrantAction.Admin]=folderLayoutPictures.Permissions[NGObject.GrantAction.Admin];
			folderForPictures.Permissions[NGObject.GrantAction.Add]=folderLayoutPictures.Permissions[NGObject.GrantAction.Add];
			folderForPictures.Permissions[NGObject.GrantAction.Modify]=folderLayoutPictures.Permissions[NGObject.GrantAction.Modify];
			folderForPictures.Permissions[NGObject.GrantAction.Delete]=folderLayoutPictures.Permissions[NGObject.GrantAction.Delete];
			folderForPictures.Owner=Session.UserUID;
			folderForPictures.OwnerGroup=Session.MainGroupUID;
			folderForPictures.Name=FolderName;
			folderForPictures.Caption=(string)Resources["foldercaption"];
			// Once saved, the new folder is added to the parent's Children list and the chain goes
			// on as if it had been found.
			Session.FolderController.QueueSave(folderForPictures, true, true, false, delegate(NGObjectChange result) {
				folderLayoutPictures.Children.Add(folderForPictures);
				HandleCreateFolderForPicturesSuccess();
			}, HandleError);
		}

		private void HandleCreateFolderForPicturesSuccess() {
			((NGItemListController<NGPicture>)Session.PictureController).QueueLoadChildren(folderForPictures.ObjectUID, HandleLoadPicturesSuccess, HandleError, false, false);
		}

		private void HandleLoadPicturesSuccess(NGItemList<NGPicture> loadedPictures) {
			existingPictures=loadedPictures;

			// A picture whose Name matches the template's picture name is reused, so a second use
			// of the same template skips the import.
			foreach (NGPicture picture in loadedPictures.Items) {
				if (picture.Name==this.selectedTemplate.Picture) {
					this.selectedTemplate.PictureUid=picture.ObjectUID;
					HandleSucces();
					return;
				}
			}

			List<NGFileImportData> filesToImport = new List<NGFileImportData>();
			// The file is written to a new directory under the system temp path, named by a fresh
			// local UID, so it keeps the template's picture name without clashing with other files
			// there.
			string tempFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), NG.CreateLocalUIDLong());
			Directory.CreateDirectory(tempFolder);
			string tempFilename =System.IO.Path.Combine(tempFolder, this.selectedTemplate.Picture);
			this.selectedTemplate.SavePicture(tempFilename);
			filesToImport.Add(new NGFileImportData(tempFilename));

			((NGFileController<NGPicture>)this.Session.PictureController).QueueImportFiles(filesToImport, existingPictures, HandleImportPicturesSuccess, HandleError, null, null, null);
		}

		private void HandleImportPicturesSuccess(List<NGPicture> importedPictures) {
			// Only one file was queued for import, so the first imported picture belongs to the
			// template.
			this.selectedTemplate.PictureUid=importedPictures[0].ObjectUID;

			HandleSucces();
		}

		/// <summary>
		/// The state must go back to Normal before DialogResult is set. Setting DialogResult closes
		/// the window, and Window_Closing would cancel that close while the state is still Saving.
		/// </summary>
		private void HandleSucces() {
			LoadState=NGObject.LoadStates.Normal;
			DialogResult=true;
		}

		/// <summary>
		/// Errors restore the Normal state so the buttons re-enable and the window can be closed or
		/// retried.
		/// </summary>
		private void HandleError(Exception ex) {
			LoadState=NGObject.LoadStates.Normal;
			NGUI.HandleException(ex);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e) {
			templates.ClosePackage();
		}

		/// <summary>
		/// Write-only. Any value other than Saving is shown as Normal: chrome hidden, buttons
		/// enabled, default cursor.
		/// </summary>
		private NGObject.LoadStates LoadState {
			set {
				loadState=value;
				switch (loadState) {
				case NGObject.LoadStates.Saving: {
					loadStateChrome.LoadState=NGObject.LoadStates.Saving;
					loadStateChrome.Visibility=Visibility.Visible;

					buttonOK.IsEnabled=false;
					buttonCancel.IsEnabled=false;
					this.Cursor=Cursors.Wait;
					break;
				}

				default: {
					loadStateChrome.LoadState=NGObject.LoadStates.Normal;
					loadStateChrome.Visibility=Visibility.Collapsed;

					buttonOK.IsEnabled=true;
					buttonCancel.IsEnabled=true;
					this.Cursor=null;
					break;
				}
				}
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e) {
			// Any close, including from the title bar, is refused while the queued chain is still
			// running.
			if (loadState==NGObject.LoadStates.Saving) {
				e.Cancel=true;
			}
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			// Opens the plugin's help file for this window.
			NGUI.ShowHelpForWindow(NGPluginUnderConstruction.HelpFile, this);
		}
	}
}
