/*
 * Shows a modal dialog for editing the crop settings of one picture through a crop tool control.
 * Loaded copies the picture's crops into the tool. On OK, a clone is first used to check whether
 * the tool changes anything, and the dialog closes with false if it does not. Otherwise the crop
 * dictionary is snapshotted, the tool's values are written into the live picture and a save is
 * queued. The success callback notifies the picture and closes with true, while the error callback
 * restores the snapshot. The static Show overloads report whether a save went through.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace ZalvaRo.UI
{
	public partial class WindowCrop : Window
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowCrop), new UIPropertyMetadata(null));
		public static readonly DependencyProperty PictureProperty = DependencyProperty.Register("Picture", typeof(NGPicture), typeof(WindowCrop), new UIPropertyMetadata(null));
		/// <summary>
		/// 4:3 is only the default; the constructor always overwrites CropRatio.
		/// </summary>
		public static readonly DependencyProperty CropRatioProperty = DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(WindowCrop), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio4by3));
        public static readonly DependencyProperty ShowAllRatiosProperty = DependencyProperty.Register("ShowAllRatios", typeof(bool), typeof(WindowCrop), new UIPropertyMetadata(true));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public NGPicture Picture
        {
            get { return (NGPicture)GetValue(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }

		public NGPicture.CropSetting.CropRatios CropRatio
		{
			get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); }
			set { SetValue(CropRatioProperty, value); }
		}

		private NGObject.LoadStates loadState;
		/// <summary>
		/// Snapshot taken just before each save; OnSaveError copies it back into
		/// Picture.CropSettings.
		/// </summary>
		private Dictionary<NGPicture.CropSetting.CropRatios, NGPicture.CropSetting> previousCropSettings;
		/// <summary>
		/// Besides toggling the controls, the stored state is what OnClosing checks to refuse
		/// closing during a save.
		/// </summary>
		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;

				switch (loadState)
				{
					case (NGObject.LoadStates.Saving):
						waitSpinnerSave.Visibility = Visibility.Visible;
						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;
						this.Cursor = System.Windows.Input.Cursors.Wait;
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

        public bool ShowAllRatios
        {
            get { return (bool)GetValue(ShowAllRatiosProperty); }
            set { SetValue(ShowAllRatiosProperty, value); }
        }

		public WindowCrop(NGSession session, NGPicture picture, NGPicture.CropSetting.CropRatios cropRatio, bool showAllRatios)
        {
            Session = session;
            Picture = picture;
			CropRatio = cropRatio;
            // All four values are set before InitializeComponent, so they already hold when the
            // markup's controls are built.
            ShowAllRatios = showAllRatios;

            InitializeComponent();
        }

        public static bool Show(NGSession session, NGPicture picture, NGPicture.CropSetting.CropRatios cropRatio, bool showAllRatios)
        {
			WindowCrop window = new WindowCrop(session, picture, cropRatio, showAllRatios);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// True only when a save succeeded; an unchanged crop or Cancel gives false.
			return (window.ShowDialog() == true);
		}

        public static bool Show(NGSession session, NGPicture picture, NGPicture.CropSetting.CropRatios cropRatio, bool showAllRatios, Window owner)
        {
			WindowCrop window = new WindowCrop(session, picture, cropRatio, showAllRatios);
            window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (window.ShowDialog() == true);
		}

		public static bool Show(NGSession session, NGPicture picture, NGPicture.CropSetting.CropRatios cropRatio, bool showAllRatios, System.Windows.Controls.Control owner)
		{
			// Looks up the control's window and defers to the owner overload, so the dialog is
			// centered on it.
			return Show(session, picture, cropRatio, showAllRatios, NGUI.GetParentWindow(owner));
		}

        private void Accept()
        {
            if (IsDirty())
            {
                // Copies the dictionary's entries before ReadFromControls overwrites them, so an
                // error can put them back.
                previousCropSettings = new Dictionary<NGPicture.CropSetting.CropRatios, NGPicture.CropSetting>(Picture.CropSettings);
                ReadFromControls();
                LoadState = NGObject.LoadStates.Saving;
				// The window stays locked until OnSaveSuccess or OnSaveError runs.
				Session.PictureController.QueueSave(Picture, true, false, false, OnSaveSuccess, OnSaveError);
			}
			else
            {
            	// Nothing changed, so no save is queued and Show returns false.
            	DialogResult = false;
            }
        }

        private void ReadFromControls()
        {
            // Writes straight into the live Picture's crop settings before the save is queued; a
            // failed save gives the Picture its previous crops back, so OK saves again.
            pictureCropTool.WriteToDictionary(Picture.CropSettings);
		}

        private bool IsDirty()
        {
            // The tool's values go into a clone, which is then compared with the live Picture;
            // equal properties mean not dirty.
            NGPicture picture = (NGPicture)Picture.Clone();
            pictureCropTool.WriteToDictionary(picture.CropSettings);
            return !picture.ComparePropertiesTo(Picture);
        }

		private void OnSaveError(System.Exception ex)
		{
			// Clearing and refilling keeps the same dictionary instance inside Picture, now
			// holding only the snapshot's entries.
			Picture.CropSettings.Clear();
			foreach (KeyValuePair<NGPicture.CropSetting.CropRatios, NGPicture.CropSetting> previous in previousCropSettings)
			{
				Picture.CropSettings.Add(previous.Key, previous.Value);
			}
			// Error unlocks the buttons through the setter's default branch.
			LoadState = NGObject.LoadStates.Error;
			NGUI.HandleException(ex, this);
		}

        private void OnSaveSuccess(NGObjectChange objectChange)
        {
            // OnCropChanged runs only once the save has succeeded.
            Picture.OnCropChanged();
            // Must leave the Saving state before DialogResult closes the window, otherwise
            // OnClosing would cancel the close.
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
		}

		private void WriteToControls()
        {
            // Fills the tool from the live crops, so it opens on the picture's current settings.
            pictureCropTool.ReadFromDictionary(Picture.CropSettings);
        }

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The title bar can close the window while a save is queued, and the save callback
			// still sets DialogResult on it.
			if (loadState == NGObject.LoadStates.Saving)
				e.Cancel = true;
			// base.OnClosing raises the Closing event with these arguments, so handlers see the
			// cancel flag.
			base.OnClosing(e);
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// Unlike the paragraph dialog, which builds a topic name, this passes the window
			// itself to choose the help topic.
			NGUI.ShowHelpForWindow(this, false);
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
