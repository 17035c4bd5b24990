/*
 * Modal dialog that edits one picture item in place: its picture, caption, color, position and
 * link. A Show overload opens it, and Window_Loaded copies the item's fields into the controls and
 * sets the crop ratio from the settings. OK runs Accept, which first checks that a picture is
 * chosen. Only then does it write the controls back into the item and set DialogResult, so Show
 * returns true. Cancelling leaves the item unchanged.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphPicturesNS
{
    public partial class WindowEditPictureItem : Window
    {

		#region Properties

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register
        (
            "Session",
            typeof(ZalvaRo.NGSession),
            typeof(WindowEditPictureItem),
            new UIPropertyMetadata(null)
        );

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

		/// <summary>
		/// Registered as a dependency property so XAML can bind to the settings; the code here
		/// reads only PictureRatio.
		/// </summary>
		public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register
        (
            "Settings",
            typeof(Settings),
            typeof(WindowEditPictureItem),
            new UIPropertyMetadata(null)
        );

        public Settings Settings
        {
            get { return (Settings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

		#endregion

		#region Methods

		/// <summary>
		/// The item being edited; ReadFromControls overwrites its fields.
		/// </summary>
		private ListItemPicture picture;

		public WindowEditPictureItem(ZalvaRo.NGSession session, Settings settings, ListItemPicture picture)
        {
            this.Session = session;
			this.Settings = settings;
			this.picture = picture;

			this.InitializeComponent();
        }

		public static bool Show(ZalvaRo.NGSession session, Settings settings, ListItemPicture picture)
		{
			return
			(
				new WindowEditPictureItem(session, settings, picture)
				{
					WindowStartupLocation = WindowStartupLocation.CenterScreen

				}.ShowDialog() == true

			);
		}

		public static bool Show(ZalvaRo.NGSession session, Settings settings, ListItemPicture picture, Window owner)
		{
			return
			(
				new WindowEditPictureItem(session, settings, picture)
				{
					Owner = owner,
					WindowStartupLocation = WindowStartupLocation.CenterOwner

				}.ShowDialog() == true

			);
		}

		public static bool Show(ZalvaRo.NGSession session, Settings settings, ListItemPicture picture, Control owner)
		{
			return Show(session, settings, picture, NGUI.GetParentWindow(owner));
		}

		private bool Accept ()
		{
			if (this.Validate() == false) return false;

			this.ReadFromControls();

			return true;
		}

		private void WriteToControls()
		{
			// Crops with the same PictureRatio that the config dialog edits.
			this.pictureSelector.CropRatio = this.Settings.PictureRatio;
			

			this.pictureSelector.PictureUID = this.picture.PictureUid;
			this.textBoxCaption.Text = this.picture.Caption;

			this.colorSelector.SelectedColor = this.picture.PictureColor;

			// Each child of stackPanelPosition must be a RadioButton whose Tag holds a
			// PicturePositions value, or the casts throw. The button that matches the item's
			// position is checked.
			foreach (RadioButton child in this.stackPanelPosition.Children)
			{
				if ((PicturePositions)child.Tag == this.picture.PicturePosition) child.IsChecked = true;
			}

			// The stored link string is wrapped in an NGLink for the selector, and
			// ReadFromControls stores it back with ToString.
			this.linkSelector.SelectedLink = new ZalvaRo.NGLink(this.picture.Link);
		}

		private void ReadFromControls()
		{
			this.picture.PictureUid = this.pictureSelector.PictureUID;
			this.picture.Caption = this.textBoxCaption.Text;

			this.picture.PictureColor = this.colorSelector.SelectedColor;

			// If no button is checked, the item keeps its previous position.
			foreach (RadioButton child in this.stackPanelPosition.Children)
			{
				if (child.IsChecked == true) this.picture.PicturePosition = (PicturePositions)child.Tag;
			}

			this.picture.Link = this.linkSelector.SelectedLink.ToString();
		}

		private bool Validate()
        {
			// When PictureUID equals "", the window's errorNoPicture resource is shown as a
			// warning and Accept stops, so the dialog stays open and the item is not changed.
			if (this.pictureSelector.PictureUID == "")
			{
				MessageBox.Show((string)this.Resources["errorNoPicture"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);

				return false;
			}

			return true;
		}

		#endregion

		#region Events

		private void buttonCancel_Click(Object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(Object sender, RoutedEventArgs e)
		{
			// DialogResult is set only after validation and copying succeed, and setting it closes
			// the window.
			if (this.Accept() == true) this.DialogResult = true;
		}

		private void Window_Loaded(Object sender, RoutedEventArgs e)
		{
			this.WriteToControls();
		}

		private void CommandBindingHelp_Executed(Object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryPictures.HelpFileHelper, this);
        }

		#endregion
	}
}
