/*
 * Runs a modal dialog that edits a caller-owned Settings object in place. Each Show overload
 * builds the window and returns true only when ShowDialog reports an accepted OK. Window_Loaded
 * copies the fields into the controls. OK runs Accept, which calls Validate and then
 * ReadFromControls to copy the control values back into the same object. ReadFromControls is only
 * reached through Accept, so when OK is not accepted the fields stay as they were.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;
using NGPluginParagraphEchoSliderNS.Properties;
using System.Collections.Generic;
using System.Windows.Media;
using System.ComponentModel;
using ZalvaRo;

namespace NGPluginParagraphEchoSliderNS
{
	/// <summary>
	/// Interaction logic for WindowSettings.xaml
	/// </summary>
	public partial class WindowSettings : Window
	{
		/// <summary>
		/// Backing dependency property for Session, with a default of null, so the session can take
		/// part in WPF binding.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSettings), new UIPropertyMetadata(null));


		[CategoryAttribute("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}


		/// <summary>
		/// Plain field bag with no copy semantics: the dialog writes straight into the instance the
		/// caller passed, so the caller sees the edits after Show returns true.
		/// </summary>
		public class Settings
		{
			public NGPicture.CropSetting.CropRatios CropRatioDesktop;
			public NGPicture.CropSetting.CropRatios CropRatioMobile;
			public bool Panorama;
			public string NavStyle;
			public string BulletStyle;
			public bool UseLightbox;
			/// <summary>
			/// Zero means automatic change is off; the dialog shows that state as slider position
			/// 2.
			/// </summary>
			public int AutoChange;
			public NGPluginParagraphEchoSlider.EchoEffects EchoEffect;
			public bool CaptionBold;
			public bool CaptionItalic;
			public bool CaptionUppercase;
			public int CaptionLetterSpacing;
			public int CaptionSize;
			public System.Windows.Media.Color CaptionColor;
		}

		private Settings settings;

		/// <summary>
		/// The style lists are built after InitializeComponent because the preview brushes come
		/// from the window's XAML resources, which are loaded there. Each key is the string stored
		/// in NavStyle or BulletStyle, and each value is the brush used for its preview.
		/// </summary>
		public WindowSettings(NGSession session, Settings settings)
		{
			Session = session;
			this.settings = settings;
			InitializeComponent();
			// WriteToControls selects an entry by assigning the stored string to SelectedValue,
			// and ReadFromControls casts SelectedValue back to string, so the keys here must match
			// the stored values.
			listBoxNavStyle.ItemsSource = new Dictionary<string, Brush> { { "none", (Brush)Resources["navnone"] }, { "default", (Brush)Resources["navdefault"] }, { "small", (Brush)Resources["navsmall"] }, { "tiny", (Brush)Resources["navtiny"] }, { "round", (Brush)Resources["navround"] }, { "roundsmall", (Brush)Resources["navroundsmall"] }, { "roundtiny", (Brush)Resources["navroundtiny"] }, { "skip", (Brush)Resources["navskip"] }, { "arrow", (Brush)Resources["navarrow"] }, { "arrowsmall", (Brush)Resources["navarrowsmall"] }, { "triangle", (Brush)Resources["navtriangle"] } };
			listBoxBulletStyle.ItemsSource = new Dictionary<string, Brush> { { "none", (Brush)Resources["bulletnone"] }, { "default", (Brush)Resources["bulletdefault"] }, { "small", (Brush)Resources["bulletsmall"] }, { "knob", (Brush)Resources["bulletknob"] }, { "simple", (Brush)Resources["bulletsimple"] }, { "simplesmall", (Brush)Resources["bulletsimplesmall"] }, { "square", (Brush)Resources["bulletsquare"] }, { "squaresmall", (Brush)Resources["bulletsquaresmall"] }, { "simplesquare", (Brush)Resources["bulletsimplesquare"] }, { "simplesquaresmall", (Brush)Resources["bulletsimplesquaresmall"] }, { "star", (Brush)Resources["bulletstar"] } };
		}

		public static bool Show(NGSession session, Settings settings)
		{
			var window = new WindowSettings(session, settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, Settings settings, Window owner)
		{
			var window = new WindowSettings(session, settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
			return window.ShowDialog() == true;
		}

		/// <summary>
		/// Resolves the window that contains the control and centres the dialog on it through the
		/// Window overload.
		/// </summary>
		public static bool Show(NGSession session, Settings settings, Control owner)
		{
			return Show(session, settings, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Returns false and writes nothing when Validate fails; as Validate stands it always
		/// passes, so every OK writes back.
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
			comboBoxRatioDesktop.SelectedRatio = settings.CropRatioDesktop;
			comboBoxRatioMobile.SelectedRatio = settings.CropRatioMobile;
			checkBoxPanorama.IsChecked = settings.Panorama;
			checkBoxUseLightbox.IsChecked = settings.UseLightbox;
			listBoxNavStyle.SelectedValue = settings.NavStyle;
			listBoxBulletStyle.SelectedValue = settings.BulletStyle;
			// Maps the stored "off" value to the slider's off position: AutoChange 0 puts the
			// slider at 2, and AutoChange 5 puts it at 5.
			sliderAutoChange.Value = settings.AutoChange == 0 ? 2 : settings.AutoChange;
			checkBoxCaptionBold.IsChecked = settings.CaptionBold;
			checkBoxCaptionItalic.IsChecked = settings.CaptionItalic;
			checkBoxCaptionUppercase.IsChecked = settings.CaptionUppercase;
			sliderCaptionLetterSpacing.Value = settings.CaptionLetterSpacing;
			comboBoxCaptionSize.SelectedFontSize = settings.CaptionSize;
			colorSelectorCaption.SelectedColor = settings.CaptionColor;
			// Only the radio button matching the current effect is checked; an effect value
			// outside these three leaves all of them as the XAML sets them.
			if (settings.EchoEffect == NGPluginParagraphEchoSlider.EchoEffects.Dark) radioButtonEchoEffectDark.IsChecked = true;
			if (settings.EchoEffect == NGPluginParagraphEchoSlider.EchoEffects.Light) radioButtonEchoEffectLight.IsChecked = true;
			if (settings.EchoEffect == NGPluginParagraphEchoSlider.EchoEffects.None) radioButtonEchoEffectNone.IsChecked = true;
		}


		private void ReadFromControls()
		{
			settings.CropRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
			settings.CropRatioMobile = comboBoxRatioMobile.SelectedRatio;
			settings.Panorama = checkBoxPanorama.IsChecked.Value;
			settings.UseLightbox = checkBoxUseLightbox.IsChecked.Value;
			settings.NavStyle = (string)listBoxNavStyle.SelectedValue;
			settings.BulletStyle = (string)listBoxBulletStyle.SelectedValue;
			// Inverse of the load mapping: slider 2 stores 0 (off), and 7.0 stores 7; fractional
			// positions are truncated by the int cast.
			settings.AutoChange = sliderAutoChange.Value == 2 ? 0 : (int)sliderAutoChange.Value;
			settings.CaptionBold = checkBoxCaptionBold.IsChecked.Value;
			settings.CaptionItalic = checkBoxCaptionItalic.IsChecked.Value;
			settings.CaptionUppercase = checkBoxCaptionUppercase.IsChecked.Value;
			settings.CaptionLetterSpacing = (int)sliderCaptionLetterSpacing.Value;
			settings.CaptionSize = (int)comboBoxCaptionSize.SelectedFontSize;
			settings.CaptionColor = colorSelectorCaption.SelectedColor;
			// Checked in order, so if more than one button were checked the last match would win;
			// within one radio group only one is checked.
			if (radioButtonEchoEffectDark.IsChecked.Value) settings.EchoEffect = NGPluginParagraphEchoSlider.EchoEffects.Dark;
			if (radioButtonEchoEffectLight.IsChecked.Value) settings.EchoEffect = NGPluginParagraphEchoSlider.EchoEffects.Light;
			if (radioButtonEchoEffectNone.IsChecked.Value) settings.EchoEffect = NGPluginParagraphEchoSlider.EchoEffects.None;
		}


		private bool Validate()
		{
			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the dialog and makes ShowDialog return true, which Show
			// passes on to its caller.
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Controls are filled here, after the XAML has been loaded, rather than in the
			// constructor.
			WriteToControls();
		}

		private void SliderAutoChange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Position 2 shows the "off" resource text; any other value is formatted into the
			// "second" resource, so position 4 formats 4 into that text.
			if (sliderAutoChange.Value == 2) textBlockAutoChange.Text = (string)Resources["off"];
			else textBlockAutoChange.Text = String.Format((string)Resources["second"], sliderAutoChange.Value);
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryEchoSlider.HelpFileHelper, this);
		}

	}
}
