/*
 * A modal dialog that confirms and then runs an import of a list of files into a download list. On
 * load it shows a confirmation message for the files. OK passes the files to the session's
 * download controller, along with callbacks for success, error, cancellation, progress and
 * duplicate items. Pressing Cancel during the import only marks the state as Cancelled, and the
 * progress callback passes that request to the controller through its ref flag. Closing the window
 * is refused until a controller callback ends the run. The static Show overloads return true only
 * when the success callback fired.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.Collections.Generic;

namespace ZalvaRo.UI {

	public partial class WindowImportDownloads : Window {

		NGSession session;
		List<NGFileImportData> filesToImport;
		/// <summary>
		/// The list the files are imported into; it is passed on to the controller as is.
		/// </summary>
		NGItemList<NGDownload> fileList;

		NGObject.LoadStates loadState;

		public WindowImportDownloads( NGSession session, List<NGFileImportData> filesToImport, NGItemList<NGDownload> fileList ) {
			this.session = session;
			this.filesToImport = filesToImport;
			this.fileList = fileList;
			InitializeComponent();
		}

		/// <summary>
		/// While saving, Cancel stays enabled so the user can ask to stop. Once Cancelled, both
		/// buttons are disabled while the controller winds down.
		/// </summary>
		NGObject.LoadStates LoadState {

			get {
				return loadState;
			}

			set {
				loadState = value;

				switch( loadState ) {
				case NGObject.LoadStates.Saving:
					progressbarProgress.Visibility = Visibility.Visible;
					textBlockProgress.Visibility = Visibility.Visible;
					buttonOK.IsEnabled = false;
					buttonCancel.IsEnabled = true;
					break;
				case NGObject.LoadStates.Cancelled:
					progressbarProgress.Visibility = Visibility.Visible;
					textBlockProgress.Visibility = Visibility.Visible;
					buttonOK.IsEnabled = false;
					buttonCancel.IsEnabled = false;
					break;
				default:
					progressbarProgress.Visibility = Visibility.Hidden;
					textBlockProgress.Visibility = Visibility.Hidden;
					buttonOK.IsEnabled = true;
					buttonCancel.IsEnabled = true;
					break;
				}
			}
		}

		public static bool Show( NGSession session, List<NGFileImportData> filesToImport, NGItemList<NGDownload> fileList ) {
			WindowImportDownloads w;
			bool? r;

			w = new WindowImportDownloads( session, filesToImport, fileList ) {
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
			};
			r = w.ShowDialog();
			return r==true;
		}

		public static bool Show( NGSession session, List<NGFileImportData> filesToImport, NGItemList<NGDownload> fileList, Window owner ) {
			WindowImportDownloads w;
			bool? r;

			w = new WindowImportDownloads( session, filesToImport, fileList ) {
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
			};
			r = w.ShowDialog();
			return r==true;
		}

		public static bool Show( NGSession session, List<NGFileImportData> filesToImport, NGItemList<NGDownload> fileList, Control owner ) {
			return Show( session, filesToImport, fileList, owner.GetParentWindow() );
		}

		void Accept() {
			WindowResolveCollision.ResolveInfo resolveInfo;

			// Progress values reported by the controller are drawn against a maximum equal to the
			// number of files.
			progressbarProgress.Maximum = filesToImport.Count;
			LoadState = NGObject.LoadStates.Saving;
			SetDetails( "Progress" );
			// A single resolveInfo is shared by every collision callback of this run, so choices
			// made in one WindowResolveCollision prompt carry into the next. It starts as Keep,
			// without "always this way".
			resolveInfo = new WindowResolveCollision.ResolveInfo();
			resolveInfo.AlwaysThisWay = false;
			resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.Keep;
			session.DownloadController.QueueImportFiles( filesToImport, fileList,
				r => {
				LoadState = NGObject.LoadStates.Normal;
				DialogResult = true;
			},
			e => {
				LoadState = NGObject.LoadStates.Error;
				NGUI.HandleException( e, this );
				DialogResult = false;
			},
			() => {
				LoadState = NGObject.LoadStates.Normal;
				DialogResult = false;
			},
			(int p, object o, ref bool c) => {
				progressbarProgress.Value = (double)p;
				textBlockProgress.Text = string.Format( (string)FindResource( "Progress" ), ((NGObjectController<NGDownload>.ProgressAdditionalInformationSave)o).ngObject.DisplayName );
				if( LoadState==NGObject.LoadStates.Cancelled ) {
					c = true;
				}
			},
			(ref object o,ref bool c) =>
			{
				// Each duplicate opens a resolve dialog. A confirmed answer is copied into the
				// problem, and declining sets c to abort the import.
				NGDuplicateItemProblem problem = (NGDuplicateItemProblem)o;
				resolveInfo.ObjectName = problem.CollidingObject.DisplayName;
				if( WindowResolveCollision.Show( resolveInfo, this ) ) {
					problem.ResolveMode = resolveInfo.ResolveMode;
				} else {
					c = true;
				}
			});
		}

		void WriteToControls() {
			// NotInitialized falls into the default branch: progress is hidden and both buttons
			// are enabled.
			LoadState = NGObject.LoadStates.NotInitialized;
			SetDetails( "Confirm" );
		}

		void SetDetails( string prefix ) {
			// The resource key is the prefix plus One, Two or More. For example, five files with
			// "Confirm" use "ConfirmMore" with the first file name and the number 4.
			switch( filesToImport.Count ) {
			case 1:
				textBlockDetails.Text = string.Format( (string)FindResource( prefix+"One" ),
					Path.GetFileName( filesToImport[0].Filename ) );
				break;
			case 2:
				textBlockDetails.Text = string.Format( (string)FindResource( prefix+"Two" ),
					Path.GetFileName( filesToImport[0].Filename ), Path.GetFileName( filesToImport[1].Filename ) );
				break;
			default:
				textBlockDetails.Text = string.Format( (string)FindResource( prefix+"More" ),
					Path.GetFileName( filesToImport[0].Filename ), filesToImport.Count-1 );
				break;
			}
		}

		private void CommandBindingHelp_Executed( object sender, ExecutedRoutedEventArgs e ) {
			NGUI.ShowHelpForWindow( this, false );
		}

		private void buttonCancel_Click( object sender, RoutedEventArgs e ) {
			// During a save, Cancel only requests cancellation, and a second press does nothing.
			// In any other state it closes the dialog with false.
			switch( LoadState ) {
			case NGObject.LoadStates.Saving:
				LoadState = NGObject.LoadStates.Cancelled;
				break;
			case NGObject.LoadStates.Cancelled:
				break;
			default:
				DialogResult = false;
				break;
			}
		}

		private void buttonOK_Click( object sender, RoutedEventArgs e ) {
			Accept();
		}

		private void Window_Loaded( object sender, RoutedEventArgs e ) {
			WriteToControls();
		}

		private void Window_Closing( object sender, System.ComponentModel.CancelEventArgs e ) {
			// Closing is refused while in Saving or Cancelled. The controller's callbacks still need
			// the window to set DialogResult.
			if( LoadState==NGObject.LoadStates.Saving || LoadState==NGObject.LoadStates.Cancelled ) {
				e.Cancel = true;
			}
		}
	}
}
