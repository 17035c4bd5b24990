using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTimelineNS
{
	public partial class WindowEditItem : Window
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditItem), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		// static window variables:
		static bool showLink = false;

		/// <summary>
		/// Edited in place: fields are only written by ReadFromControls after validation passes, so
		/// Cancel leaves the item untouched.
		/// </summary>
		ListItemTimeline item;

		#region Public Interface

		// ctor:
		public WindowEditItem(NGSession session, ListItemTimeline item)
		{
			this.item = item;
			Session = session;

			InitializeComponent();
		}

		// show plugin-window:
		public bool Show(NGSession session, ListItemTimeline item)
		{
			// Builds a separate window; this instance itself is not shown.
			WindowEditItem window = new WindowEditItem(session, item);

			// set window's start position to center of screen:
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			// open it:
			return window.ShowDialog() == true;
		}

		// show dialog along with owner-window:
		public static bool Show(NGSession session, ListItemTimeline item, Window owner)
		{
			WindowEditItem window = new WindowEditItem(session, item);

			// set dialog's owner-window to given owner:
			window.Owner = owner;

			// set window's start position to center of owner window:
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// open it:
			return window.ShowDialog() == true;
		}

		// show dialog along with owner-window (2):
		public static bool Show(NGSession session, ListItemTimeline item, Control owner)
		{
			return Show(session, item, NGUI.GetParentWindow(owner));
		}
		#endregion

		#region Operative Methods


		// accept changes made and close window:
		bool Accept()
		{
			if (Validate())
			{
				// write back all controls into property items:
				ReadFromControls();

				return true;
			}

			return false;
		}

		#endregion

		#region Control Initializers
		// initialize all controls with values from item be edited:
		void WriteToControls()
		{
			htmlEditor.HTML = item.Summary;
			// initialize textboxes with text:
			textBoxCaption.Text = item.Caption;

			switch (item.Position)
			{
				case ListItemTimeline.Positions.Left:
					radioButtonPositionLeft.IsChecked = true;
					break;
				case ListItemTimeline.Positions.Right:
					radioButtonPositionRight.IsChecked = true;
					break;
			}

			pictureSelector.PictureUID = item.PictureUID;
			pictureSelector.ClickBehaviour = item.Click;
			pictureSelector.SelectedLink = new NGLink(item.Link);
			// showLink is static, so whether the click-behaviour section is open is remembered
			// across every instance of this dialog.
			pictureSelector.ClickBehaviourIsOpen = showLink;

			// initialize style radiobuttons:
			foreach (RadioButton radioButton in stackPanelStyle.Children)
			{
				// The Tag is compared as a string; if no button matches, none is checked. A child
				// that is not a RadioButton throws InvalidCastException in the foreach cast.
				if ((string)radioButton.Tag == item.Style)
				{
					radioButton.IsChecked = true;
				}
			}

			// set focus to headline textbox:
			textBoxCaption.Focus();
		}

		// store all control values back into items:
		void ReadFromControls()
		{
			// write text into items:
			item.Summary = htmlEditor.HTML;
			item.Caption = textBoxCaption.Text;

			// If neither radio button is checked, Position stays unchanged.
			if (radioButtonPositionLeft.IsChecked == true)
			{
				item.Position = ListItemTimeline.Positions.Left;
			}

			if (radioButtonPositionRight.IsChecked == true)
			{
				item.Position = ListItemTimeline.Positions.Right;
			}

			item.PictureUID = pictureSelector.PictureUID;
			item.Click = pictureSelector.ClickBehaviour;
			item.Link = pictureSelector.SelectedLink.ToString();
			// Store the open state for the next dialog opened in this process.
			showLink = pictureSelector.ClickBehaviourIsOpen;

			// write back all radiobutton & check-box values into properties:
			foreach (RadioButton radioButton in stackPanelStyle.Children)
			{
				// If no style button is checked, Style keeps its previous value; if several are,
				// the last one wins.
				if (radioButton.IsChecked == true)
				{
					item.Style = (string)radioButton.Tag;
				}
			}
		}
		#endregion

		#region Validation Methods

		// validate all fields in window & general business logic:
		bool Validate()
		{
			// Only the exact empty string is rejected; a whitespace-only caption passes.
			if (textBoxCaption.Text == string.Empty)
			{
				MessageBox.Show((string)Resources["resourceEmptyCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCaption.Focus();

				return false;
			}

			// otherwise validation was successful:
			return true;
		}
		#endregion

		#region Event Handlers
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTimeline.HelpFileHelper, this);
		}

		/// <summary>
		/// IsCancel already closes the dialog with a false result.
		/// </summary>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				// Setting DialogResult closes the dialog; after a failed validation it stays open.
				DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs on Loaded rather than in the constructor so the Focus call at the end lands on
			// a window that is already shown.
			WriteToControls();
		}
		#endregion
	}
}
