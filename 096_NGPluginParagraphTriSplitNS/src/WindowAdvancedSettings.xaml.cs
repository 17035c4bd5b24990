/*
 * Shows a modal dialog for editing a caller-owned Settings object of caption, summary and link
 * styles, panorama, sticky, fade mode, boxed ratio and background options. A static Show overload
 * builds the window and runs ShowDialog. On Loaded, WriteToControls copies the settings into the
 * controls. On OK, Accept copies the controls back into the same object, so the caller sees
 * changes only when Show returns true. UpdateSticky keeps the sticky checkbox and the ratio radio
 * buttons consistent with the panorama checkbox.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTriSplitNS
{
    /// <summary>
    /// Interaktionslogik für WindowAdvancedSettings.xaml
    /// </summary>
    public partial class WindowAdvancedSettings : Window
    {
	    #region settings access class

	    /// <summary>
	    /// Plain field holder that the dialog edits in place. The field initializers give a new
	    /// instance its starting values, for example caption size 28, summary size 17 and link size
	    /// 14.
	    /// </summary>
	    public class Settings
	    {
		    public Color CaptionColor = Colors.White;
		    public bool CaptionUppercase;
		    public int CaptionSize = 28;
		    public bool CaptionBold = true;
		    public Color SummaryColor = Colors.White;
		    public bool SummaryBold;
		    public bool SummaryUppercase;
		    public int SummarySize = 17;
		    public Color LinkColor = Color.FromRgb(0x44, 0x44, 0x44);
		    public Color LinkBackground = Colors.White;
		    public bool LinkBold;
		    public int LinkSize = 14;
		    public bool LinkUppercase = true;
		    public bool Panorama = true;
		    public bool Sticky;
		    public NGPluginParagraphTriSplit.FadeModes FadeMode;
		    public Color BackgroundColor = Colors.Transparent;
            /// <summary>
            /// Used only when panorama is off, because UpdateSticky disables the ratio radio
            /// buttons while panorama is checked.
            /// </summary>
            public NGPicture.CropSetting.CropRatios BoxedRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
        }

        #endregion

        /// <summary>
        /// Dependency property holding the session passed to the constructor.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private Settings settings;

		/// <summary>
		/// Stores the session and settings and fills the three size combo boxes from
		/// HTMLSerializer.FontSizes. Controls are written later, in Window_Loaded, not here.
		/// </summary>
		public WindowAdvancedSettings(NGSession session, Settings settings, int cols)
        {
	        Session = session;
			this.settings = settings;
			InitializeComponent();

			comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;
			comboBoxSizeLink.ItemsSource = HTMLSerializer.FontSizes;
			comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;
		}

		public static bool Show(NGSession session, Settings settings, int cols)
		{
			var window = new WindowAdvancedSettings(session, settings, cols)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};
			// ShowDialog returns a nullable bool, so a closed or cancelled dialog (null or false)
			// maps to false.
			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, Settings settings, int cols, Window owner)
		{
			var window = new WindowAdvancedSettings(session, settings, cols)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, Settings settings, int cols, Control owner)
		{
			// Resolves the control's parent window and delegates to the overload that centers on
			// an owner.
			return Show(session, settings, cols, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Copies the control values into settings only after Validate succeeds. This is the only
		/// path that changes the caller's object.
		/// </summary>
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
			checkBoxBoldCaption.IsChecked = settings.CaptionBold;
			colorSelectorCaption.SelectedColor = settings.CaptionColor;
			// Sizes are stored as int but passed to the combo boxes as double, the type
			// ReadFromControls checks for when reading them back.
			comboBoxSizeCaption.SelectedValue = (double)settings.CaptionSize;
			checkBoxUppercaseCaption.IsChecked = settings.CaptionUppercase;

			checkBoxBoldSummary.IsChecked = settings.SummaryBold;
			colorSelectorSummary.SelectedColor = settings.SummaryColor;
			comboBoxSizeSummary.SelectedValue = (double)settings.SummarySize;
			checkBoxUppercaseSummary.IsChecked = settings.SummaryUppercase;

			checkBoxBoldLink.IsChecked = settings.LinkBold;
			colorSelectorLink.SelectedColor = settings.LinkColor;
			colorSelectorLinkBackground.SelectedColor = settings.LinkBackground;
			comboBoxSizeLink.SelectedValue = (double)settings.LinkSize;
			checkBoxUppercaseLink.IsChecked = settings.LinkUppercase;

			checkBoxPanorama.IsChecked = settings.Panorama;
			checkBoxSticky.IsChecked = settings.Sticky;
			// Separate checks rather than else-if. A FadeMode matching none of the three leaves
			// every fade radio button in its XAML state.
			if (settings.FadeMode == NGPluginParagraphTriSplit.FadeModes.Bright)
				radioButtonFadeModeBright.IsChecked = true;
			if (settings.FadeMode == NGPluginParagraphTriSplit.FadeModes.Dark)
				radioButtonFadeModeDark.IsChecked = true;
			if (settings.FadeMode == NGPluginParagraphTriSplit.FadeModes.Off)
				radioButtonFadeModeOff.IsChecked = true;

			if (settings.BoxedRatio == NGPicture.CropSetting.CropRatios.Ratio4by3)
				RadioButton4by3.IsChecked = true;
            if (settings.BoxedRatio == NGPicture.CropSetting.CropRatios.Ratio3by2)
                RadioButton3by2.IsChecked = true;
            if (settings.BoxedRatio == NGPicture.CropSetting.CropRatios.Ratio16by9)
                RadioButton16by9.IsChecked = true;
            if (settings.BoxedRatio == NGPicture.CropSetting.CropRatios.Ratio2by1)
                RadioButton2by1.IsChecked = true;

            colorSelectorBackground.SelectedColor = settings.BackgroundColor;

			// Runs last so the enabled state and the sticky value match the panorama value just
			// loaded.
			UpdateSticky();
        }
		
		private void ReadFromControls()
		{
			settings.CaptionBold = (bool)this.checkBoxBoldCaption.IsChecked;
			settings.CaptionColor = colorSelectorCaption.SelectedColor;
			// Keeps the previous size when the selection is not a double. Convert.ToInt32 rounds
			// to the nearest even integer, so 16.5 becomes 16 and 17.5 becomes 18.
			settings.CaptionSize = comboBoxSizeCaption.SelectedValue is double captionSize ? Convert.ToInt32(captionSize) : settings.CaptionSize;
			settings.CaptionUppercase = (bool)checkBoxUppercaseCaption.IsChecked;

			settings.SummaryBold = (bool)checkBoxBoldSummary.IsChecked;
			settings.SummaryColor = colorSelectorSummary.SelectedColor;
			settings.SummarySize = comboBoxSizeSummary.SelectedValue is double summarySize ? Convert.ToInt32(summarySize) : settings.SummarySize;
			settings.SummaryUppercase = (bool)checkBoxUppercaseSummary.IsChecked;

			settings.LinkBold = (bool)checkBoxBoldLink.IsChecked;
			settings.LinkColor = colorSelectorLink.SelectedColor;
			settings.LinkBackground = colorSelectorLinkBackground.SelectedColor;
			settings.LinkSize = comboBoxSizeLink.SelectedValue is double linkSize ? Convert.ToInt32(linkSize) : settings.LinkSize;
			settings.LinkUppercase = (bool)checkBoxUppercaseLink.IsChecked;

			settings.Panorama = (bool)checkBoxPanorama.IsChecked;
			settings.Sticky = (bool)checkBoxSticky.IsChecked;
			// Later checks override earlier ones. If no fade radio button is checked, FadeMode
			// keeps its old value.
			if ((bool)radioButtonFadeModeBright.IsChecked)
				settings.FadeMode = NGPluginParagraphTriSplit.FadeModes.Bright;
			if ((bool)radioButtonFadeModeDark.IsChecked)
				settings.FadeMode = NGPluginParagraphTriSplit.FadeModes.Dark;
			if ((bool)radioButtonFadeModeOff.IsChecked)
				settings.FadeMode = NGPluginParagraphTriSplit.FadeModes.Off;

			if ((bool)RadioButton4by3.IsChecked)
				settings.BoxedRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
			if ((bool)RadioButton3by2.IsChecked)
				settings.BoxedRatio = NGPicture.CropSetting.CropRatios.Ratio3by2;
			if ((bool)RadioButton16by9.IsChecked)
				settings.BoxedRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
			if ((bool)RadioButton2by1.IsChecked)
				settings.BoxedRatio = NGPicture.CropSetting.CropRatios.Ratio2by1;

			settings.BackgroundColor = colorSelectorBackground.SelectedColor;
        }
		
		private bool Validate()
		{
			return true;
		}
		
		#region command handlers
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets DialogResult only when Accept succeeds, which closes the dialog and makes Show
        /// return true.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
	        if (Accept())
		        DialogResult = true;
        }

		/// <summary>
		/// Fills the controls once the window has loaded, after InitializeComponent has created
		/// them.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTriSplit.HelpFileHelper, this);
		}

		#endregion

		private void CheckBoxPanorama_Click(object sender, RoutedEventArgs e)
		{
			UpdateSticky();
		}

		/// <summary>
		/// With panorama on, sticky is available and the boxed ratio choices are locked. With
		/// panorama off, sticky is disabled and cleared, so ReadFromControls saves it as false.
		/// </summary>
		private void UpdateSticky()
		{
			if ((bool)checkBoxPanorama.IsChecked)
			{
				checkBoxSticky.IsEnabled = true;
				RadioButton16by9.IsEnabled = false;
				RadioButton2by1.IsEnabled = false;
				RadioButton3by2.IsEnabled = false;
				RadioButton4by3.IsEnabled = false;
			}
			else
			{
				checkBoxSticky.IsEnabled = false;
				checkBoxSticky.IsChecked = false;
				RadioButton16by9.IsEnabled = true;
				RadioButton2by1.IsEnabled = true;
				RadioButton3by2.IsEnabled = true;
				RadioButton4by3.IsEnabled = true;
			}
		}
	}
}
