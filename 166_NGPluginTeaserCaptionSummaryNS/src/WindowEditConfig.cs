/*
 * Modal dialog that edits the plugin's string-keyed configuration dictionary in place. The
 * constructor stores the dictionary and session and makes the window its own data context. On
 * Loaded, WriteToControls sets the checkbox from the "showmore" entry. On OK, Accept validates and
 * writes the checkbox state back before closing with DialogResult true. Each Show overload
 * creates, positions and runs the dialog, and returns true only when OK was accepted.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserCaptionSummaryNS
{
	/// <summary>
	/// Interaction logic for WindowEditConfig.xaml
	/// </summary>
	public partial class WindowEditConfig : Window
	{
		private const string IDShowMore = "showmore";
		private Dictionary<string, string> configuration;
		private const string IDBorderColor = "bordercolor";
		private const string IDBorderWidth = "borderwidth";
		private const string IDPictureSize = "picturesize";
 
		public ZalvaRo.NGSession Session
		{
			get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		/// <summary>
		/// Registered as a dependency property so that bindings against the window, which is its
		/// own DataContext, can read the session.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
		 DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));

		#region constructor & factory methods

		public WindowEditConfig(Dictionary<string, string> configuration, ZalvaRo.NGSession session)
		{
			this.configuration = configuration;
			Session = session;
			this.DataContext = this;
			InitializeComponent();
		}

		public static bool Show(Dictionary<string, string> configuration, ZalvaRo.NGSession session)
		{
			WindowEditConfig wnd = new WindowEditConfig(configuration, session)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
			};
			// ShowDialog returns a nullable bool, and a cancelled or closed dialog gives false or
			// null, which both map to false.
			return wnd.ShowDialog() == true;
		}

		public static bool Show(Dictionary<string, string> configuration, ZalvaRo.NGSession session, Window owner)
		{
			WindowEditConfig wnd = new WindowEditConfig(configuration, session)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
			};

			return wnd.ShowDialog() == true;
		}

        public static bool Show(Dictionary<string, string> configuration, ZalvaRo.NGSession session, Control owner)
        {
            // Finds the window that contains the control and delegates to the Window overload,
            // which centers the dialog on it.
            return Show(configuration, session, ZalvaRo.UI.NGUI.GetParentWindow(owner));
        }

		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			return false;
		}

		#endregion
		#region write To Controls & ReadFromControls


		private void WriteToControls()
		{
			// ContainsKey keeps the indexer from throwing on a missing key; a missing entry, or
			// one that NG.StringToBool reads as false, leaves the box unchecked.
			if (configuration.ContainsKey(IDShowMore) && NG.StringToBool(configuration[IDShowMore]))
				checkBoxShowMore.IsChecked = true;
			else
				checkBoxShowMore.IsChecked = false;
		}


		private void ReadFromControls()
		{
			// IsChecked is a nullable bool, so an indeterminate null is stored as false; the entry
			// is added or overwritten in the caller's dictionary.
			configuration[IDShowMore] = NG.BoolToString(checkBoxShowMore.IsChecked == true);
		}


		private bool Validate()
		{
			// Returns true for every state, so Accept always goes on to ReadFromControls.
			return true;
		}

		#endregion
		#region Buttons
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				// Setting DialogResult closes the modal window and makes ShowDialog return true;
				// if Accept fails, the window stays open.
				DialogResult = true;
			}
		}
		#endregion
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Values are written here, after InitializeComponent in the constructor has built the
			// checkbox.
			WriteToControls();
		}


		private void buttonLanguage_Click(object sender, RoutedEventArgs e)
		{
			// Opens the language resource editor for a fixed language file, owned by this dialog.
			WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphteaser/language/langteaser.xml", this);
		}
	}
}
