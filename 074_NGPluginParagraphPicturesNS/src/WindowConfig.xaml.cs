/*
 * Modal dialog that edits a settings object passed in by the caller. A Show overload builds the
 * window and runs ShowDialog, and Window_Loaded then copies the settings into the controls.
 * Pressing OK runs Accept, which writes the control values back into that same object and sets
 * DialogResult, so Show returns true. Any other close returns false and leaves the settings as
 * they were.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphPicturesNS
{
    public partial class WindowConfig : Window
    {

		#region Properties

		/// <summary>
		/// Dependency property so XAML can bind to the session; it stays null until the constructor
		/// assigns it.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register
        (
            "Session",
            typeof(ZalvaRo.NGSession),
            typeof(WindowConfig),
            new UIPropertyMetadata(null)
        );

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

		#endregion

		#region Methods

		/// <summary>
		/// The caller's settings object, which ReadFromControls writes into directly.
		/// </summary>
		private Settings settings;

		public WindowConfig(ZalvaRo.NGSession session, Settings settings)
        {
            this.Session = session;
            this.settings = settings;

			// Both fields are set before InitializeComponent, so they are in place for any binding
			// made while the XAML loads.
			this.InitializeComponent();
        }

		public static bool Show(ZalvaRo.NGSession session, Settings settings)
		{
			// ShowDialog returns a nullable bool; comparing with true turns both null and false
			// into false.
			return
			(
				new WindowConfig(session, settings)
				{
					WindowStartupLocation = WindowStartupLocation.CenterScreen

				}.ShowDialog() == true

			);
		}

		public static bool Show(ZalvaRo.NGSession session, Settings settings, Window owner)
		{
			return
			(
				new WindowConfig(session, settings)
				{
					Owner = owner,
					WindowStartupLocation = WindowStartupLocation.CenterOwner

				}.ShowDialog() == true

			);
		}

		public static bool Show(ZalvaRo.NGSession session, Settings settings, Control owner)
		{
			// Centers the dialog on the window that contains the given control.
			return Show(session, settings, NGUI.GetParentWindow(owner));
		}

		private bool Accept ()
		{
			// Validation runs before anything is copied, so a rejected dialog leaves the settings
			// untouched.
			if (this.Validate() == false) return false;

			this.ReadFromControls();

			return true;
		}

		private void WriteToControls()
		{
			this.comboBoxRatio.SelectedRatio = this.settings.PictureRatio;
			this.sliderMargin.Value = this.settings.PictureMargin;
			this.sliderPadding.Value = this.settings.PicturePadding;

			this.checkBoxUppercase.IsChecked = this.settings.CaptionUppercase;
			this.checkBoxBold.IsChecked = this.settings.CaptionBold;
			this.checkBoxItalic.IsChecked = this.settings.CaptionItalic;
			this.checkBoxWide.IsChecked = this.settings.CaptionWide;
			this.checkBoxShadow.IsChecked = this.settings.CaptionShadow;
			this.checkBoxAnimate.IsChecked = this.settings.Animate;
			this.checkBoxPanorama.IsChecked = this.settings.Panorama;

			// Combo indexes are zero-based and sizes are one-based: a CaptionSize of 3 selects
			// index 2.
			this.comboBoxSize.SelectedIndex = this.settings.CaptionSize - 1;
		}

		private void ReadFromControls()
		{
			this.settings.PictureRatio = this.comboBoxRatio.SelectedRatio;
			// Slider values are doubles and the cast truncates, so 12.7 is stored as 12.
			this.settings.PictureMargin = (int)this.sliderMargin.Value;
			this.settings.PicturePadding = (int)this.sliderPadding.Value;

			// A null (indeterminate) checkbox is stored as false.
			this.settings.CaptionUppercase = this.checkBoxUppercase.IsChecked == true;
			this.settings.CaptionBold = this.checkBoxBold.IsChecked == true;
			this.settings.CaptionItalic = this.checkBoxItalic.IsChecked == true;
			this.settings.CaptionWide = this.checkBoxWide.IsChecked == true;
			this.settings.CaptionShadow = this.checkBoxShadow.IsChecked == true;
			this.settings.Animate = this.checkBoxAnimate.IsChecked == true;
			this.settings.Panorama = this.checkBoxPanorama.IsChecked == true;

            // With no combo item selected, SelectedIndex is -1, which stores a size of 0.
            this.settings.CaptionSize = this.comboBoxSize.SelectedIndex + 1;
        }

        private bool Validate()
        {
			return true;
		}

		#endregion

		#region Events

		private void buttonCancel_Click(Object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(Object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the modal window and makes ShowDialog return true.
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
