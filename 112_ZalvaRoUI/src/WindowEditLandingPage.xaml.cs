/*
 * Modal dialog that edits one landing page entry: its URL and the page it points to, checked
 * against the other entries. The entry's values are copied into the URL box and page selector when
 * the window loads. They are copied back only after OK passes validation, so closing the window
 * any other way leaves the entry unchanged. Each Show overload builds the window, runs it modally
 * and reports true only when OK was accepted.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class WindowEditLandingPage : Window
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditLandingPage), new UIPropertyMetadata(null));

		NGLandingPage landingPage;
		IEnumerable<NGLandingPage> landingPages;

		public WindowEditLandingPage(NGLandingPage landingPage, IEnumerable<NGLandingPage> landingPages, NGSession session)
		{
			this.landingPage = landingPage;
			this.landingPages = landingPages;

			// Session is set before InitializeComponent, so it already holds its value while the
			// XAML is being loaded.
			Session = session;

			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static bool Show(NGLandingPage landingPage, IEnumerable<NGLandingPage> landingPages, NGSession session)
		{
			WindowEditLandingPage window = new WindowEditLandingPage(landingPage, landingPages, session)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};

			// ShowDialog yields true only when buttonOK_Click sets DialogResult; any other way of
			// closing gives false or null, and both are reported as false.
			return window.ShowDialog() == true;
		}

		public static bool Show(NGLandingPage landingPage, IEnumerable<NGLandingPage> landingPages, NGSession session, Window owner)
		{
			WindowEditLandingPage window = new WindowEditLandingPage(landingPage, landingPages, session)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};

			return window.ShowDialog() == true;
		}

		public static bool Show(NGLandingPage landingPage, IEnumerable<NGLandingPage> landingPages, NGSession session, Control owner)
		{
			return Show(landingPage, landingPages, session, NGUI.GetParentWindow(owner));
		}

		bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();

				return true;
			}

			return false;
		}

		void WriteToControls()
		{
			textBoxURL.Text = landingPage.Url;

			pageSelector.ObjectUID = landingPage.ObjectUID;
		}

		void ReadFromControls()
		{
			landingPage.Url = textBoxURL.Text;

			landingPage.ObjectUID = pageSelector.ObjectUID;
		}

		private bool Validate()
		{
			if (!textBoxURL.NGCheckAbsoluteURL())
			{
				MessageBox.Show((string)Resources["none"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxURL.Focus();
				return false;
			}

			// A page selector whose UID is empty is rejected here, and focus is left where it is.
			if (pageSelector.ObjectUID == "")
			{
				MessageBox.Show((string)Resources["nopage"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			// Entries are compared by reference to skip the one being edited, and URLs by exact
			// string equality. For example, another entry already holding the same URL text blocks
			// the save, while the edited entry keeping its own URL does not.
			foreach (NGLandingPage lp in landingPages)
			{
				if (lp != landingPage && lp.Url == textBoxURL.Text)
				{
					MessageBox.Show((string)Resources["duplicate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxURL.Focus();
					return false;
				}
			}

			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void TextBoxURL_LostFocus(object sender, RoutedEventArgs e)
		{
			// Runs the same URL check as Validate when the box loses focus but ignores the result;
			// the check that blocks saving still happens on OK.
			textBoxURL.NGCheckAbsoluteURL();
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this);
		}
	}
}
