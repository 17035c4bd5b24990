using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace ZalvaRo.UI {
	public partial class WindowEditPicture : Window {

		/// <summary>
		/// The caller's picture; it is overwritten only in OnSaveSuccess, so cancelling or a failed
		/// save leaves it untouched.
		/// </summary>
		NGPicture originalPicture;
		/// <summary>
		/// Rebuilt from a fresh clone of originalPicture on every ReadFromControls call; it holds
		/// what the dirty checks and the save use.
		/// </summary>
		NGPicture editedPicture;

		NGObject.LoadStates loadState;

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditPicture), new UIPropertyMetadata(null));
		public NGSession Session {
			get { return (NGSession)GetValue(WindowEditPicture.SessionProperty); }
			set { SetValue(WindowEditPicture.SessionProperty, value); }
		}

		/// <summary>
		/// Session is assigned before the permission lookup below. The quality tab is visible only
		/// when the "prophoto" app permission is greater than zero.
		/// </summary>
		public WindowEditPicture( NGSession session, NGPicture picture ) {
			originalPicture = picture;
			Session = session;
			InitializeComponent();
			Visibility hasaccess = NGUI.BoolToVisibilty( Session.GetAppPermission( "prophoto" )>0 );
			tabItemQuality.Visibility = hasaccess;
		}

		/// <summary>
		/// Saving shows the spinner, disables both buttons and sets a wait cursor. Every other
		/// state, including Error, restores them, so OnSaveError leaves the dialog usable again.
		/// </summary>
		NGObject.LoadStates LoadState {
			set {
				loadState = value;

				switch( loadState ) {
				case NGObject.LoadStates.Saving:
					waitSpinnerSave.Visibility = Visibility.Visible;
					buttonOK.IsEnabled = false;
					buttonCancel.IsEnabled = false;
					this.Cursor = Cursors.Wait;
					break;

				default:
					waitSpinnerSave.Visibility = Visibility.Hidden;
					buttonOK.IsEnabled = true;
					buttonCancel.IsEnabled = true;
					this.Cursor = null;
					break;
				}
			}
		}

		void EditPicture() {
			WindowPictureEdit.Show( Session, originalPicture );
		}

		void WriteToControls() {

			// The grants tab is hidden when neither "maxusers" nor "unlimitedusers" is a positive
			// permission.
			if( (Session.GetAppPermission( "maxusers" )<=0) && ( Session.GetAppPermission( "unlimitedusers" )<=0 ) ) {
				tabItemGrants.Visibility = Visibility.Collapsed;
			}

			editorGrants.Grants = originalPicture.Grants;
			editorGrants.Owner = originalPicture.Owner;
			editorGrants.OwnerGroup = originalPicture.OwnerGroup;

			// The grants tab needs Admin permission, and each editable field below needs Modify,
			// so a read-only picture shows its values with the controls disabled.
			tabItemGrants.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Admin ];

			textBoxName.Text = originalPicture.Name;
			textBoxName.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			textBoxCopyright.Text = originalPicture.Copyright;
			textBoxCopyright.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			textBoxCopyrightUrl.Text = originalPicture.CopyrightUrl;
			textBoxCopyrightUrl.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			textBoxCaption.Text = originalPicture.Caption;
			textBoxCaption.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			htmlEditorSummary.HTML = originalPicture.Summary;
			htmlEditorSummary.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			htmlEditorLinkPreview.HTML = originalPicture.LinkPreview;
			htmlEditorLinkPreview.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];


			textBoxAlt.Text = originalPicture.Alt;
			textBoxAlt.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			textBoxTitle.Text = originalPicture.Title;
			textBoxTitle.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			textBlockSize.Text = originalPicture.DisplayFileSize;
			// The "dimensions" resource is a format string that takes the width and then the
			// height.
			textBlockDimensions.Text = string.Format( (string)FindResource( "dimensions" ), originalPicture.Width, originalPicture.Height );

			pictureViewer.Picture = originalPicture.FileWeb;
			pictureCropTool.Picture = originalPicture.FileWeb;
			pictureCropTool.ReadFromDictionary( originalPicture.CropSettings);

			// A JPEGQuality of -1 selects the global setting. The slider then starts at 75, so
			// switching to a local value begins from that number.
			if( originalPicture.JPEGQuality==-1 ) {
				radioboxQualityGlobal.IsChecked = true;
				sliderJPEGQuality.Value = 75.0;
			} else {
				radioboxQualityLocal.IsChecked = true;
				sliderJPEGQuality.Value = originalPicture.JPEGQuality;
			}

			radioboxQualityGlobal.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];
			radioboxQualityLocal.IsEnabled = originalPicture.Permissions[ NGObject.GrantAction.Modify ];

			// DateTime.MinValue counts as no date, and the text block is left as it is.
			if( originalPicture.ChangeDate!=DateTime.MinValue ) {
				textBlockChangeDate.Text = originalPicture.ChangeDate.ToLongDateString()+" "+originalPicture.ChangeDate.ToLongTimeString();
			}

			if( originalPicture.CreationDate!=DateTime.MinValue ) {
				textBlockCreationDate.Text = originalPicture.CreationDate.ToLongDateString()+" "+originalPicture.CreationDate.ToLongTimeString();
			}
		}

		/// <summary>
		/// If nothing differs from the original, the dialog closes with false and no save is
		/// queued. Otherwise the result is set later by the save callbacks, not here.
		/// </summary>
		void Accept() {
			if( Validate() ) {

				ReadFromControls();

				if( IsDirty() ) {
					ReadFromControls();
					LoadState = NGObject.LoadStates.Saving;
					// The three flags tell the controller which parts of the picture changed:
					// properties, grants and ownership.
					Session.PictureController.QueueSave( editedPicture, PropertiesDirty(), GrantsDirty(), OwnerDirty(), OnSaveSuccess, OnSaveError );
				} else {
					DialogResult = false;
				}
			}
		}

		/// <summary>
		/// A duplicate-name error switches to the common tab, shows the rejected name and selects
		/// the name box for correction. DialogResult is not set, so the dialog stays open.
		/// </summary>
		void OnSaveError( Exception ex ) {
			LoadState = NGObject.LoadStates.Error;
			if( ex is NGRestDuplicateValueException ) {
				tabItemCommon.IsSelected = true;
				MessageBox.Show( string.Format( (string)FindResource( "ErrorDuplicateName" ), editedPicture.Name ),
					Title, MessageBoxButton.OK, MessageBoxImage.Warning );
				textBoxName.Focus();
				textBoxName.SelectAll();
			} else {
				NGUI.HandleException( ex, this );
			}
		}

		void OnSaveSuccess( NGObjectChange objectChange ) {
			LoadState = NGObject.LoadStates.Normal;
			// Copying the saved clone into the caller's object makes the caller see the new
			// values. OnCropChanged is then raised on that original.
			editedPicture.CloneTo( originalPicture );
			originalPicture.OnCropChanged();
			DialogResult = true;
		}

		void ReadFromControls() {
			// Starting from a clone keeps every field this dialog does not edit at the original's
			// value.
			editedPicture = (NGPicture)originalPicture.Clone();

			editedPicture.Name = textBoxName.Text;
			editedPicture.Copyright = textBoxCopyright.Text;
			// The URL box is normalised before its text is read, so the saved value matches what
			// the lost-focus handler would produce.
			FixCopyrightUrl();
			editedPicture.CopyrightUrl = textBoxCopyrightUrl.Text;
			editedPicture.Caption = textBoxCaption.Text;
			editedPicture.Summary = htmlEditorSummary.HTML;
			editedPicture.LinkPreview = htmlEditorLinkPreview.HTML;
			editedPicture.Alt = textBoxAlt.Text;
			editedPicture.Title = textBoxTitle.Text;
			pictureCropTool.WriteToDictionary( editedPicture.CropSettings );

			// Without Admin permission, the clone keeps the original's grants and owner, so
			// GrantsDirty and OwnerDirty stay false.
			if( originalPicture.Permissions[ NGObject.GrantAction.Admin ] ) {
				editedPicture.Grants = editorGrants.Grants;
				editedPicture.Owner = editorGrants.Owner;
				editedPicture.OwnerGroup = editorGrants.OwnerGroup;
			}
			// The global option stores -1. Otherwise the slider value is truncated to an int, so
			// 82.7 becomes 82.
			if( radioboxQualityGlobal.IsChecked==true ) {
				editedPicture.JPEGQuality = -1;
			} else {
				editedPicture.JPEGQuality = (int)sliderJPEGQuality.Value;
			}
		}

		bool Validate() {
			textBoxName.NGSafeFilename( true );
			textBoxCopyright.Text = FixCopyright( textBoxCopyright.Text );

			if( textBoxName.Text==string.Empty ) {
				tabItemCommon.IsSelected = true;
				MessageBox.Show( (string)FindResource( "ErrorNoName" ), Title, MessageBoxButton.OK, MessageBoxImage.Warning );
				textBoxName.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// These comparisons read editedPicture, so they are only meaningful after ReadFromControls
		/// has run.
		/// </summary>
		bool GrantsDirty() {
			return originalPicture.Permissions[ NGObject.GrantAction.Admin ] && !originalPicture.CompareGrantsTo( editedPicture );
		}

		bool OwnerDirty() {
			return originalPicture.Permissions[ NGObject.GrantAction.Admin ] && !originalPicture.CompareOwnershipTo( editedPicture );
		}

		bool PropertiesDirty() {
			return !originalPicture.ComparePropertiesTo( editedPicture );
		}

		bool IsDirty() {
			return GrantsDirty() || OwnerDirty() || PropertiesDirty();
		}

		private void textBoxName_LostFocus( object sender, RoutedEventArgs e ) {
			textBoxName.NGSafeFilename( true );
		}

		/// <summary>
		/// Returns true only when OnSaveSuccess set DialogResult to true. A cancel, closing with
		/// nothing to save, or a failed save returns false.
		/// </summary>
		public static bool EditPicture( NGPicture picture, NGSession session ) {
			WindowEditPicture w;
			bool? r;

			w = new WindowEditPicture( session, picture ) {
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
			};
			r = w.ShowDialog();
			return r==true;
		}

		public static bool EditPicture( NGPicture picture, NGSession session, Window owner ) {
			WindowEditPicture w;
			bool? r;

			w = new WindowEditPicture( session, picture ) {
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				Owner = owner,
			};
			r = w.ShowDialog();
			return r==true;
		}

		public static bool EditPicture( NGPicture picture, NGSession session, Control ownerControl ) {
			// The control is resolved to its parent window, so the dialog centres on that window.
			return EditPicture( picture, session, ownerControl.GetParentWindow() );
		}

		private void CommandBindingHelp_Executed( object sender, ExecutedRoutedEventArgs e ) {
			NGUI.ShowHelpForWindow( this, false );
		}

		private void buttonPictureEdit_Click( object sender, RoutedEventArgs e ) {
			EditPicture();
		}

		private void textBoxName_GotFocus( object sender, RoutedEventArgs e ) {
			((TextBox)sender).SelectAll();
		}

		private void buttonOK_Click( object sender, RoutedEventArgs e ) {
			Accept();
		}

		private void Window_Loaded( object sender, RoutedEventArgs e ) {
			WriteToControls();
			textBoxCaption.Focus();
			textBoxCaption.SelectAll();
		}

		private void Hyperlink_Quality_Click( object sender, RoutedEventArgs e ) {
			sliderJPEGQuality.Value = 75.0;
		}

		private void buttonCopyURL_Click( object sender, RoutedEventArgs e ) {
			// The button stays disabled until the URL request succeeds or fails, so only one
			// request is pending at a time. On success the returned string goes to the clipboard.
			buttonCopyURL.IsEnabled = false;
			new NGGetURLController( Session ).QueueGetURL( NGRestGetURL.RequestItem.ObjectTypes.Picture, originalPicture.ObjectUID,
				s => {
				Clipboard.SetText( s );
				buttonCopyURL.IsEnabled = true;
			},
			x => {
				buttonCopyURL.IsEnabled = true;
				NGUI.HandleException( x );
			});
		}

		private void TextBoxCopyright_LostFocus( object sender, RoutedEventArgs e ) {
			textBoxCopyright.Text = FixCopyright( textBoxCopyright.Text );
		}

		private string FixCopyright( string copyright ) {
			// Removes every occurrence of these marks, not just a leading one, and then trims; for
			// example "(c) Example" becomes "Example".
			return copyright.Replace( "(c)", "" ).Replace( "(C)", "" ).Replace( "©", "" ).Trim();
		}

		private void TextBoxCopyrightUrl_LostFocus( object sender, RoutedEventArgs e ) {
			FixCopyrightUrl();
		}

		void FixCopyrightUrl() {
			textBoxCopyrightUrl.Text = NGUI.ValidateURL( textBoxCopyrightUrl.Text );
		}

		private void TextBoxCopyrightUrl_Click( object sender, RoutedEventArgs e ) {
			FixCopyrightUrl();
			// The link is opened only if the normalised URL is not empty.
			if( textBoxCopyrightUrl.Text!="" ) {
				NGUI.OpenUrl( textBoxCopyrightUrl.Text );
			}
		}

		private void ButtonApplySummary_Click( object sender, RoutedEventArgs e ) {
			// Overwrites the link preview with the current summary HTML.
			htmlEditorLinkPreview.HTML = htmlEditorSummary.HTML;
		}
	}
}
