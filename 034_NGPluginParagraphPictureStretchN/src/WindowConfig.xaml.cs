/*
 * A modal dialog that edits a GallerySettings object in place. Each static Show overload builds
 * the window and centers it on the screen or on its owner. It returns true only when ShowDialog
 * returns true, which happens when OK sets DialogResult. Window_Loaded fills the controls from
 * settings. OK copies the controls back into the same object, so the caller sees the changes
 * through its own reference, and any other way of closing leaves the object unchanged. The
 * language button and help command open the plugin's language dictionary and help file.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

/**************************************************************************/
///  \class  WindowConfig
///
///  \date   2013/01/09
///
///  \brief  A window for configuration of the gallery.
///
/**************************************************************************/
namespace NGPluginParagraphPictureStretchNS
{
	public partial class WindowConfig : Window
	{
		/// <summary>
		/// Backing store for Session, defaulting to null; the constructor sets it before the
		/// controls are created.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

		private GallerySettings settings;

		/// <summary>
		/// Keeps the caller's settings reference rather than a copy; the controls are filled later
		/// in Window_Loaded, not here.
		/// </summary>
		public WindowConfig(ZalvaRo.NGSession session, GallerySettings settings)
		{
			this.Session = session;
			this.settings = settings;
			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public ZalvaRo.NGSession Session
		{
			get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static bool Show(ZalvaRo.NGSession session, GallerySettings settings)
		{
			WindowConfig window = new WindowConfig(session, settings);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool; only true counts, so null or false both report
			// false.
			if (window.ShowDialog() == true)
			{
				return true;
			}
			else
				return false;
		}

		public static bool Show(ZalvaRo.NGSession session, GallerySettings settings, Window owner)
		{
			WindowConfig window = new WindowConfig(session, settings);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (window.ShowDialog() == true)
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Finds the window hosting the control and reuses the Window overload, so the dialog
		/// centers on that window.
		/// </summary>
		public static bool Show(ZalvaRo.NGSession session, GallerySettings settings, Control owner)
		{
			return Show(session, settings, ZalvaRo.UI.NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Applies the current values of the controls to the settings.
		/// </summary>
		private bool Accept()
		{
			// Validate returns true, so every OK reaches ReadFromControls.
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			else
				return false;
		}

		private void WriteToControls()
		{
			textBoxCaption.Text = settings.Caption;
			editorSummary.HTML = settings.Summary;
			colorSelectorBackground.SelectedColor = settings.ColorBackground;
			colorSelectorForeground.SelectedColor = settings.ColorForeground;
			comboBoxCrop.SelectedRatio = settings.CropRatio;
		}

		/// <summary>
		/// Writes straight into the shared settings object; it runs only from Accept, after OK.
		/// </summary>
		private void ReadFromControls()
		{
			settings.Caption = textBoxCaption.Text;
			settings.Summary = editorSummary.HTML;
			settings.ColorBackground = colorSelectorBackground.SelectedColor;
			settings.ColorForeground = colorSelectorForeground.SelectedColor;
			settings.CropRatio = comboBoxCrop.SelectedRatio;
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
			if (this.Accept())
			{
				// Setting DialogResult to true closes the dialog and makes ShowDialog return true
				// to Show.
				this.DialogResult = true;
			}
		}

		public class GallerySettings
		{
			public string Caption;
			public string Summary;
			public System.Windows.Media.Color ColorBackground;
			public System.Windows.Media.Color ColorForeground;
			public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatio;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void buttonLanguage_Click(object sender, RoutedEventArgs e)
		{
			// Uses the same path as the factory's LanguageResourceDictionaryURL, so the two must
			// change together.
			ZalvaRo.UI.WindowEditLanguageResourceDictionaries.Show(Session, @"classes/plugins/ngpluginparagraph/ngpluginparagraphpicturestretch/language/langpicturestretch.xml", this);
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// HelpFileHelper builds a .chm path beside the executing assembly, named after that
			// assembly.
			ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphPictureStretchNS.NGPluginParagraphFactoryPictureStretch.HelpFileHelper, this);
		}
	}
}
