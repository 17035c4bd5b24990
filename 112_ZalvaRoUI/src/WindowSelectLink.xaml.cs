/*
 * Modal dialog for creating or editing a link. The user picks a target on one of several tabs: web
 * address, e-mail, telephone, page, topic, download, picture, paragraph or product. The SelectLink
 * overloads build the window, show it modally and return the link only when the dialog ends with a
 * true result. On load, WriteToControls opens the tab that matches the link's current type and
 * fills it. On OK, Validate checks only the selected tab, and ReadFromControls then copies that
 * tab's value back into the same link object.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per WindowSelectLink.xaml
	/// </summary>
	public partial class WindowSelectLink : System.Windows.Window
	{
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectLink), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// The link being edited. WriteToControls replaces a null with a new NGLink, and SelectLink
		/// returns this field after a successful OK.
		/// </summary>
		NGLink link;


		public WindowSelectLink(NGSession session, NGLink link)
		{
			// Assigned before InitializeComponent, so the dependency property already holds the
			// session while the XAML content is being built.
			Session = session;
			this.link = link;

			InitializeComponent();
		}


		/// <summary>
		/// Lets the user select a link target
		/// </summary>
		/// <param name="session">the current session</param>
		/// <param name="link">The link to edit, or null for a new link</param>
		/// <returns>The selected link</returns>
		public static NGLink SelectLink(NGSession session, NGLink link)
		{
			WindowSelectLink window = new WindowSelectLink(session, link);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog blocks until the window closes. Only a true result, set by buttonOK_Click
			// after Accept succeeds, returns the link; cancelling or closing the window returns
			// null.
			bool? result = window.ShowDialog();
			if (result == true)
				return window.link;
			return null;
		}



		/// <summary>
		/// Lets the user select a link target
		/// </summary>
		/// <param name="session">the current session</param>
		/// <param name="link">The link to edit, or null for a new link</param>
		/// <param name="owner">The owning window</param>
		/// <returns>The selected link</returns>
		public static NGLink SelectLink(NGSession session, NGLink link, Window owner)
		{
			WindowSelectLink window = new WindowSelectLink(session, link);
			// Setting Owner ties the dialog to that window, which CenterOwner needs for placement.
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			bool? result = window.ShowDialog();
			if (result == true)
				return window.link;
			return null;
		}



		/// <summary>
		/// Lets the user select a link target
		/// </summary>
		/// <param name="session">the current session</param>
		/// <param name="link">The link to edit, or null for a new link</param>
		/// <param name="owner">The owning control</param>
		/// <returns>The selected link</returns>
		public static NGLink SelectLink(NGSession session, NGLink link, Control owner)
		{
			// Finds the window that contains the control and reuses the window overload, so the
			// dialog is centred on that window.
			return SelectLink(session, link, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Check if all fields contain correct data. If so read them into the link.
		/// </summary>
		private bool Accept()
		{
			// Validation runs before reading, so the link is never partly overwritten with
			// rejected input.
			if (Validate())
			{
				ReadFromControls();
				return true;
			}

			return false;
		}


		/// <summary>
		/// Write the values to the controls
		/// </summary>
		private void WriteToControls()
		{
			// The product tab is hidden for non-shop sessions. WriteToControlsProduct and
			// ReadFromControls check IsShop again, so no product value is shown or read.
			if (!Session.IsShop)
				tabItemProduct.Visibility = Visibility.Collapsed;

			if (link == null)
				link = new NGLink();

			// Each case focuses the tab for that link type and loads the stored value into it.
			// Page and PagePopup share one method, as do Topic and TopicPopup, and the popup flag
			// only sets the checkbox.
			switch (link.LinkType)
			{
				case NGLink.LinkTypes.UriWWW:
					WriteToControlsUriHttp();
					break;
				case NGLink.LinkTypes.UriMailTo:
					WriteToControlsUriMailTo();
					break;
				case NGLink.LinkTypes.Page:
					WriteToControlsPage(false);
					break;
				case NGLink.LinkTypes.Paragraph:
					WriteToControlsParagraph();
					break;
				case NGLink.LinkTypes.Topic:
					WriteToControlsTopic(false);
					break;
				case NGLink.LinkTypes.PagePopup:
					WriteToControlsPage(true);
					break;
				case NGLink.LinkTypes.TopicPopup:
					WriteToControlsTopic(true);
					break;
				case NGLink.LinkTypes.Download:
					WriteToControlsDownload();
					break;
				case NGLink.LinkTypes.Picture:
					WriteToControlsPicture();
					break;
				case NGLink.LinkTypes.UriTel:
					WriteToControlsUriTel();
					break;
				case NGLink.LinkTypes.Product:
					WriteToControlsProduct();
					break;
			}

			// Make sure that no wrong ObjectUIDs are still there from the previous link. 
			if (link.LinkType != NGLink.LinkTypes.Picture)
				pictureSelectorBig.PictureUID = "";
			if (link.LinkType != NGLink.LinkTypes.Paragraph)
				paragraphSelector.ParagraphUID = "";


			// The title is shown for every link type, independent of which tab was chosen.
			textBoxTitle.Text = link.Properties.Title;
		}


		private void WriteToControlsProduct()
		{
			if (Session.IsShop)
			{
				tabItemProduct.Focus();
				productSelector.ObjectUID = link.ObjectUID;
			}
		}


		private void WriteToControlsPicture()
		{
			tabItemPicture.Focus();
			pictureSelectorBig.PictureUID = link.ObjectUID;
		}


		private void WriteToControlsPage(bool popup)
		{
			tabItemPage.Focus();
			pageSelectorBig.ObjectUID = link.ObjectUID;
			checkBoxPagePopup.IsChecked = popup;
		}


		private void WriteToControlsParagraph()
		{
			tabItemParagraph.Focus();
			paragraphSelector.ParagraphUID = link.ObjectUID;
		}


		private void WriteToControlsTopic(bool popup)
		{
			tabItemTopic.Focus();
			topicSelectorBig.ObjectUID = link.ObjectUID;
			checkBoxTopicPopup.IsChecked = popup;
		}


		private void WriteToControlsDownload()
		{
			tabItemDownload.Focus();
			downloadSelectorBig.ObjectUID = link.ObjectUID;
		}


		private void WriteToControlsUriMailTo()
		{
			tabItemMailto.Focus();
			textBoxEmail.Text = link.EMailAdress;
		}


		private void WriteToControlsUriTel()
		{
			tabItemTel.Focus();
			textBoxTel.Text = link.TelephoneNumber;
		}


		private void WriteToControlsUriHttp()
		{
			tabItemWWW.Focus();
			textBoxWWW.Text = link.Url.ToString();
		}



		/// <summary>
		/// Read the values from the controls
		/// </summary>
		private void ReadFromControls()
		{
			// Only the selected tab is read. The web, mail and telephone branches assign just the
			// value. The other branches also set LinkType, choosing the popup variant from the
			// checkbox where one exists.
			if (tabItemWWW.IsSelected)
				link.Url = new Uri(textBoxWWW.Text);

			else if (tabItemMailto.IsSelected)
				link.EMailAdress = textBoxEmail.Text;

			else if (tabItemTel.IsSelected)
				link.TelephoneNumber = textBoxTel.Text;

			else if (tabItemPage.IsSelected)
			{
				link.ObjectUID = pageSelectorBig.ObjectUID;
				// Example: page tab selected with the popup box ticked gives PagePopup; unticked
				// or indeterminate gives Page.
				link.LinkType = checkBoxPagePopup.IsChecked == true ? NGLink.LinkTypes.PagePopup : NGLink.LinkTypes.Page;
			}

			else if (tabItemTopic.IsSelected)
			{
				link.ObjectUID = topicSelectorBig.ObjectUID;
				link.LinkType = checkBoxTopicPopup.IsChecked == true ? NGLink.LinkTypes.TopicPopup : NGLink.LinkTypes.Topic;
			}

			else if (tabItemDownload.IsSelected)
			{
				link.ObjectUID = downloadSelectorBig.ObjectUID;
				link.LinkType = NGLink.LinkTypes.Download;
			}

			else if (tabItemPicture.IsSelected)
			{
				link.ObjectUID = pictureSelectorBig.PictureUID;
				link.LinkType = NGLink.LinkTypes.Picture;
			}

			else if (tabItemParagraph.IsSelected)
			{
				link.ObjectUID = paragraphSelector.ParagraphUID;
				link.LinkType = NGLink.LinkTypes.Paragraph;
			}

			else if (tabItemProduct.IsSelected && Session.IsShop)
			{
				link.ObjectUID = productSelector.ObjectUID;
				link.LinkType = NGLink.LinkTypes.Product;
			}


			// Runs for every tab, so the title is updated even when no branch above matched.
			link.Properties.Title = textBoxTitle.Text;
		}


		private bool Validate()
		{
			// Only the selected tab is checked. For the web and telephone tabs the helpers also
			// rewrite the text box with the normalized value, which ReadFromControls then reads.
			if (tabItemMailto.IsSelected)
			{
				if (!NGUI.CheckEmailAddress(textBoxEmail.Text))
				{
					textBoxEmail.Focus();
					MessageBox.Show((string)FindResource("invalidEmail"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}

			else if (tabItemPage.IsSelected)
			{
				if (pageSelectorBig.ObjectUID == "")
				{
					pageSelectorBig.Focus();
					MessageBox.Show((string)FindResource("missingPage"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}

			else if (tabItemTopic.IsSelected)
			{
				if (string.IsNullOrEmpty(topicSelectorBig.ObjectUID))
				{
					topicSelectorBig.Focus();
					MessageBox.Show((string)FindResource("missingTopic"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}

			else if (tabItemPicture.IsSelected)
			{
				if (pictureSelectorBig.PictureUID == "")
				{
					pictureSelectorBig.Focus();
					MessageBox.Show((string)FindResource("missingPicture"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}

			else if (tabItemParagraph.IsSelected)
			{
				if (paragraphSelector.ParagraphUID == "")
				{
					paragraphSelector.Focus();
					MessageBox.Show((string)FindResource("missingParagraph"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}
			else if (tabItemDownload.IsSelected)
			{
				if (downloadSelectorBig.ObjectUID == "")
				{
					downloadSelectorBig.Focus();
					MessageBox.Show((string)FindResource("missingDownload"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}
			else if (tabItemWWW.IsSelected)
			{
				if (!ValidateWWW())
				{
					textBoxWWW.Focus();
					MessageBox.Show((string)FindResource("invalidURL"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}
			else if (tabItemTel.IsSelected)
			{
				if (!ValidateTel())
				{
					textBoxTel.Focus();
					MessageBox.Show((string)FindResource("invalidTel"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}

			else if (tabItemProduct.IsSelected)
			{
				if (productSelector.ObjectUID == "")
				{
					productSelector.Focus();
					MessageBox.Show((string)FindResource("missingProduct"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// NGUI.ValidateURL returns an empty string for input it rejects; otherwise its result
		/// replaces the typed text. This ensures the Uri built in ReadFromControls and the address
		/// opened by buttonWWWShow_Click use the normalized form.
		/// </summary>
		private bool ValidateWWW()
		{
			string result = NGUI.ValidateURL(textBoxWWW.Text);
			if (result == "")
				return false;
			else
			{
				textBoxWWW.Text = result;
				return true;
			}
		}


		/// <summary>
		/// Same pattern as ValidateWWW: an empty result means rejection, and anything else replaces
		/// the typed number.
		/// </summary>
		private bool ValidateTel()
		{
			// Separate the number only from things like "tel:".
			string result = NGUI.SanitizeTelephoneNumber(textBoxTel.Text);
			if (result == "")
				return false;
			else
			{
				textBoxTel.Text = result;
				return true;
			}
		}


		#region "Event handlers"


		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window. If validation fails, the dialog stays open
			// with focus on the field that failed.
			if (Accept())
				DialogResult = true;
		}


		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Validation runs before opening, so the browser receives the normalized address, and the
		/// text box keeps that normalized form.
		/// </summary>
		private void buttonWWWShow_Click(object sender, RoutedEventArgs e)
		{
			if (ValidateWWW())
				NGUI.OpenUrl(textBoxWWW.Text);
			else
			{
				textBoxWWW.Focus();
				MessageBox.Show((string)FindResource("invalidURL"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		private void textBoxTel_LostFocus(object sender, RoutedEventArgs e)
		{
			// The result is ignored here: a number that cannot be sanitized stays as typed and is
			// only reported when OK is pressed.
			ValidateTel();
		}

		#endregion
	}
}
