/*
 * Modal dialog that edits one calendar day's entry in place. The entry is copied into the controls
 * when the window loads. It is copied back only when OK passes Validate, so closing any other way
 * leaves the entry unchanged. Each Show overload builds the window and runs it modally, then turns
 * the nullable dialog result into a plain bool that is true only after a successful OK.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphXmasCalendarNS
{
	public partial class WindowEditItem : Window
	{
		/// <summary>
		/// The entry being edited; ReadFromControls writes straight into this object, so the caller
		/// sees the changes through its own reference.
		/// </summary>
		private ListItemDay item;
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditItem), new UIPropertyMetadata(null));

		/// <summary>
		/// Session is set before InitializeComponent, so it already holds its value when the
		/// controls declared in XAML are built.
		/// </summary>
		public WindowEditItem(ListItemDay item, NGSession session)
		{
			Session = session;
			this.item = item;
			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static bool Show(ListItemDay item, NGSession session)
		{
			WindowEditItem window = new WindowEditItem(item, session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			bool? dialogResult = window.ShowDialog();
			// A null result, from a window closed without a DialogResult, counts as false, the
			// same as an explicit cancel.
			return (dialogResult.HasValue && (dialogResult.Value == true)) ? true : false;
		}

		public static bool Show(ListItemDay item, NGSession session, Window owner)
		{
			WindowEditItem window = new WindowEditItem(item, session);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			bool? dialogResult = window.ShowDialog();
			return (dialogResult.HasValue && (dialogResult.Value == true)) ? true : false;
		}

		/// <summary>
		/// Finds the window that contains the control and centres the dialog on it.
		/// </summary>
		public static bool Show(ListItemDay item, NGSession session, Control owner)
		{
			return Show(item, session, NGUI.GetParentWindow(owner));
		}

		private bool Accept()
		{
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
			// Shows the day with the month fixed to December; for example, Day 5 appears as
			// "5.12". The day itself is display-only and is never written back.
			textBlockDay.Text = item.Day.ToString() + ".12";
			textBoxCaption.Text = item.Caption;
			htmlEditorSummary.HTML = item.Summary;
			linkSelector.SelectedLink = new NGLink(item.Link);
			textBoxLinkCaption.Text = item.LinkCaption;
			pictureSelector.PictureUID = item.PictureUID;
			downloadSelectorMP3.ObjectUID = item.MP3;
			downloadSelectorOGG.ObjectUID = item.Ogg;
		}

		private void ReadFromControls()
		{
			item.Caption = textBoxCaption.Text;
			item.Summary = htmlEditorSummary.HTML;
			item.Link = linkSelector.SelectedLink.ToString();
			item.LinkCaption = textBoxLinkCaption.Text;
			item.PictureUID = pictureSelector.PictureUID;
			item.MP3 = downloadSelectorMP3.ObjectUID;
			item.Ogg = downloadSelectorOGG.ObjectUID;
		}

		private bool Validate()
		{
			// Checks run in order and stop at the first failure, which shows a message and moves
			// focus to the field at fault.
			if (textBoxCaption.Text == "")
			{
				MessageBox.Show((string)Resources["noCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCaption.Focus();
				return false;
			}

			if (htmlEditorSummary.HTML == "")
			{
				MessageBox.Show((string)Resources["noText"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				htmlEditorSummary.SetFocus();
				return false;
			}

			// A link caption is needed only once a link is chosen; with no link (Undefined), an
			// empty caption passes.
			if ((linkSelector.SelectedLink.LinkType != NGLink.LinkTypes.Undefined) && (textBoxLinkCaption.Text == ""))
			{
				MessageBox.Show((string)Resources["noLinkCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxLinkCaption.Focus();
				return false;
			}

			// A link of type Picture is refused outright, whatever its caption.
			if (linkSelector.SelectedLink.LinkType == NGLink.LinkTypes.Picture)
			{
				MessageBox.Show((string)Resources["noPicture"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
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

		/// <summary>
		/// Filling the controls waits for Loaded, after InitializeComponent has created them.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryXmasCalendar.HelpFileHelper, this);
		}
  }
}
