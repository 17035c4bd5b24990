/*
 * A modal WPF dialog that loads the site-wide settings from the session, shows them in tabbed
 * controls, and saves them back when they change. Window_Loaded queues an asynchronous load, and
 * OnLoadSuccess keeps the result in originalSettings and fills the controls. On OK, Accept
 * validates the input, ReadFromControls builds editedSettings as a modified clone, and IsDirty
 * compares the two. Only a real change is copied back and queued for saving. The LoadState setter
 * disables the buttons while a request is pending, and the static Edit methods return true only
 * after a successful save.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;

namespace ZalvaRo.UI
{
	public partial class WindowEditSite : Window
	{
		#region Dependency properties

		/// <summary>
		/// Dependency property backing Session, with a null default.
		/// </summary>
		public readonly static DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditSite), new UIPropertyMetadata(null));

		#endregion
		
		#region Class variable declarations

		/// <summary>
		/// Stays null until the load callback runs; Accept checks this to refuse saving before any
		/// data exists.
		/// </summary>
		NGSettingsSite originalSettings = null;
		NGFolder originalFolder = null;
		/// <summary>
		/// Rebuilt from the controls on every Accept, so it always reflects the latest user input.
		/// </summary>
		NGSettingsSite editedSettings = null;
		NGObject.LoadStates loadState = NGObject.LoadStates.NotInitialized;
		
		#endregion
		
		#region Properties

		/// <summary>
		/// Write-only; each assignment also updates the UI. Loading and Saving show the spinner,
		/// disable both buttons and set the wait cursor. Every other state, Error included,
		/// restores them, so the user can retry or cancel after a failure.
		/// </summary>
		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;
				switch (loadState)
				{
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.Saving:
						waitSpinnerSave.Visibility = Visibility.Visible;
						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;
						this.Cursor = Cursors.Wait;
						break;
					default:
						waitSpinnerSave.Visibility = Visibility.Hidden;
						buttonOK.IsEnabled = true;
						buttonCancel.IsEnabled = true;
						this.Cursor = null;
						break;
				}
			}
		}
		
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Session is assigned before InitializeComponent, and the permission lookup needs it. A
		/// permission value above zero makes the ProPhoto controls visible.
		/// </summary>
		public WindowEditSite(NGSession session)
		{
			//Session active
			this.Session = session;

			//Initialize components
			InitializeComponent();

			//Only show ProPhoto-features for sites with the permission
			Visibility v = NGUI.BoolToVisibilty(Session.GetAppPermission("prophoto") > 0);
			// Hidden controls are still filled by WriteToControls and read back by
			// ReadFromControls, so these settings keep their loaded values even without the
			// permission.
			labelProPhoto.Visibility = v;
			checkBoxLazyLoad.Visibility = v;
			textBlockHelpLazyLoad.Visibility = v;
			checkBoxHdPictures.Visibility = v;
			textBlockHelpHdPictures.Visibility = v;
			labelJPEG.Visibility = v;
			sliderJPEGQuality.Visibility = v;
            textBlockJPEGLow.Visibility = v;
            textBlockJPEGHigh.Visibility = v;
            textBlockJPEGQuality.Visibility = v;
			textBlockJPEGReset.Visibility = v;
			checkBoxProtectPictures.Visibility = v;
			textBlockHelpProtectPictures.Visibility = v;
			checkBoxWebP.Visibility = v;
			textBlockHelpWebP.Visibility = v;
		}

		#endregion
		
		#region Appearance and data

		/// <summary>
		/// Reads only originalSettings, so it must run after OnLoadSuccess has assigned it.
		/// </summary>
		private void WriteToControls()
		{
			//Meta tags
			this.editorMetaTags.ReadFromDictionary(originalSettings.MetaTags);
			this.editorHTMLCode.ReadFromDictionary(originalSettings.HTMLCode);
			textBoxCanonical.Text = originalSettings.Canonical;

			//Google
			this.textBoxGoogleAnalytics.Text = originalSettings.GoogleAnalytics;

			//Common
			this.textBoxTitle.Text = originalSettings.Title;

			//Mobile
			this.listBoxUserAgents.Items.Clear();
			// The list is cleared first, so filling it again does not duplicate agents.
			originalSettings.MobileAgents.ForEach(delegate(string r) { listBoxUserAgents.Items.Add(r); });
			checkBoxMobile.IsChecked = originalSettings.ShowMobile;
			checkBoxLazyLoad.IsChecked = originalSettings.LazyLoad;
			checkBoxHdPictures.IsChecked = originalSettings.HDPictures;
			checkBoxProtectPictures.IsChecked = originalSettings.ProtectPictures;
			checkBoxWebP.IsChecked = originalSettings.WebP;
			checkBoxCompress.IsChecked = originalSettings.Compress;
			checkBoxDeferJS.IsChecked = originalSettings.DeferJS;

			//Icons
			this.pictureSelectorFavIcon.PictureUID = originalSettings.Favicon;
			this.pictureSelectorTouchIcon.PictureUID = originalSettings.TouchIcon;
			this.checkBoxPrecomposed.IsChecked = originalSettings.TouchIconPrecomposed;

			//JPEG
			this.sliderJPEGQuality.Value = (double)originalSettings.JPEGQuality;
			
			//Cookie warning
			checkBoxCookieWarning.IsChecked = originalSettings.ShowCookieWarning;
			this.htmlEditorCookieWarningText.HTML = originalSettings.CookieWarning;
			this.colorSelectorCookieWarning.SelectedColor = originalSettings.CookieWarningColor;
            this.htmlEditorCookieMessage.HTML = originalSettings.CookieMessage;

			// These numeric boxes hold nullable values; Validate rejects null before
			// ReadFromControls dereferences them.
			this.textBoxCookieMargin.Value = originalSettings.CookieMargin;
			this.textBoxCookiePadding.Value = originalSettings.CookiePadding;
			this.textBoxCookieRoundedCorners.Value = originalSettings.CookieRoundedCorners;

			//Robots.txt
			this.textBoxRobots.Text = originalSettings.Robots;

			// Exactly one radio button is checked, so the position always maps back to the
			// CookieWarningTop boolean.
			if (originalSettings.CookieWarningTop) radioButtonCookieWarningTop.IsChecked = true;
			else radioButtonCookieWarningBottom.IsChecked = true;

			//Landing pages

			foreach (string sLandingPage in originalSettings.LandingPages)
				this.listBoxLandingPages.Items.Add(new NGLandingPage(sLandingPage));
			
			//Set the focus primary control (title)
			textBoxTitle.Focus();
		}

		/// <summary>
		/// Success callback of the queued load. Buttons are re-enabled only after the controls are
		/// filled.
		/// </summary>
		private void OnLoadSuccess(NGSettingsSite settings)
		{
			//Save original settings
			originalSettings = settings;

			//Fill controls
			WriteToControls();
			
			//Set the loadstate to normal
			this.LoadState = NGObject.LoadStates.Normal;
		}

		/// <summary>
		/// Runs only once settings are loaded. The first validation failure stops it with the
		/// dialog open. Unchanged settings set DialogResult to false, which closes the dialog.
		/// Changed settings are copied into originalSettings and, with LoadState set to Saving,
		/// QueueSave is called with only the two callbacks, so the dialog closes only in
		/// OnSaveSuccess.
		/// </summary>
		private void Accept()
		{
			//Nothing to save until the settings have been loaded
			if (originalSettings == null) return;

			//Validate all user inputs
			if (Validate())
			{
				//Collect all user inputs
				ReadFromControls();

				//Settings have changed: save
				if (IsDirty())
				{
					//Copy edited data into originalSite
					editedSettings.CloneTo(originalSettings);

					//Set the loadingstate to saving
					this.LoadState = NGObject.LoadStates.Saving;

					//Save data to the server
					Session.SettingsSiteController.QueueSave(OnSaveSuccess, OnSaveError);

				}
				else DialogResult = false;
			}
		}

		/// <summary>
		/// Also passed as the error callback of the load in Window_Loaded. The Error state
		/// re-enables the buttons and leaves the dialog open.
		/// </summary>
		private void OnSaveError(Exception ex)
		{
			//Set the loadstate to error
			this.LoadState = NGObject.LoadStates.Error;

			//Display error
			NGUI.HandleException(ex, this);
		}

		/// <summary>
		/// Setting DialogResult to true closes the modal window and makes Edit return true.
		/// </summary>
		private void OnSaveSuccess(NGObjectChange objectChange)
		{
			//Set the loadstate to normal
			this.LoadState = NGObject.LoadStates.Normal;

			//Copy edited data into originalSite
			editedSettings.CloneTo(originalSettings);

			//Dialog result true
			DialogResult = true;
		}

		/// <summary>
		/// Starts from a clone of the loaded settings, so any property without a control keeps its
		/// loaded value.
		/// </summary>
		private void ReadFromControls()
		{
			//Create a new editedSettings object
			editedSettings = (NGSettingsSite)originalSettings.Clone();

			//Insert meta tags
			editorMetaTags.WriteToDictionary(editedSettings.MetaTags);

			//Insert HTMLCode
			editorHTMLCode.WriteToDictionary(editedSettings.HTMLCode);
			editedSettings.Canonical = textBoxCanonical.Text;

			editedSettings.GoogleAnalytics = textBoxGoogleAnalytics.Text;

			//Clear all mobile agents and add new
			editedSettings.Title = this.textBoxTitle.Text;
			editedSettings.MobileAgents.Clear();
			foreach (string sAgent in listBoxUserAgents.Items) editedSettings.MobileAgents.Add(sAgent);

			//Clear all landingpages and add new
			editedSettings.LandingPages.Clear();
			foreach (NGLandingPage landingPage in listBoxLandingPages.Items)
				editedSettings.LandingPages.Add(landingPage.ToString());
			// Sorted with the default string comparison, so the stored order does not depend on
			// the order of the list box.
			editedSettings.LandingPages.Sort();
			editedSettings.ShowMobile = checkBoxMobile.IsChecked == true;
			editedSettings.Favicon = pictureSelectorFavIcon.PictureUID;
			editedSettings.TouchIcon = pictureSelectorTouchIcon.PictureUID;
			editedSettings.TouchIconPrecomposed = checkBoxPrecomposed.IsChecked == true;
			editedSettings.LazyLoad = checkBoxLazyLoad.IsChecked == true;
			// HD pictures are stored as on only together with lazy loading: HD checked with lazy
			// load unchecked saves false.
			editedSettings.HDPictures = checkBoxHdPictures.IsChecked == true && checkBoxLazyLoad.IsChecked == true;
			editedSettings.ProtectPictures = checkBoxProtectPictures.IsChecked == true;
			// The cast truncates the slider value, e.g. 74.8 becomes 74.
			editedSettings.JPEGQuality = (int)sliderJPEGQuality.Value;
			editedSettings.ShowCookieWarning = checkBoxCookieWarning.IsChecked == true;
			editedSettings.CookieWarning = htmlEditorCookieWarningText.HTML;
			editedSettings.CookieWarningColor = colorSelectorCookieWarning.SelectedColor;
			editedSettings.CookieWarningTop = radioButtonCookieWarningTop.IsChecked == true;
            editedSettings.CookieMessage = htmlEditorCookieMessage.HTML;

			// .Value.Value is reached only after Validate has confirmed these boxes are not null.
			editedSettings.CookieMargin = textBoxCookieMargin.Value.Value;
			editedSettings.CookiePadding = textBoxCookiePadding.Value.Value;
			editedSettings.CookieRoundedCorners = textBoxCookieRoundedCorners.Value.Value;
			editedSettings.Compress = checkBoxCompress.IsChecked == true;
			editedSettings.DeferJS = checkBoxDeferJS.IsChecked == true;
			editedSettings.WebP = checkBoxWebP.IsChecked == true;
			editedSettings.Robots = textBoxRobots.Text;

		}

		/// <summary>
		/// The canonical URL is normalized in place first, even if a later check fails. The checks
		/// then run in order, and the first failure switches to the relevant tab, shows a resource
		/// message and returns false.
		/// </summary>
		private bool Validate()
		{
			textBoxCanonical.Text = NGUI.ValidateURL(textBoxCanonical.Text);
			// Showing the mobile site needs at least one user agent.
			if (checkBoxMobile.IsChecked == true && listBoxUserAgents.Items.Count == 0)
			{
				//Switch to mobile tab
				tabControlSite.SelectedItem = tabItemMobile;

				//Show message
				MessageBox.Show((string)FindResource("noAgents"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			// A selected favicon or touch icon must be a PNG picture; an empty selector passes.
			if (pictureSelectorFavIcon.Picture != null && pictureSelectorFavIcon.Picture.PictureType != NGPicture.PictureTypes.PNG)
			{
				//Switch to pictures tab
				tabControlSite.SelectedItem = tabItemPictures;

				//Show message
				MessageBox.Show((string)FindResource("usePNGAsFavicon"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			if (pictureSelectorTouchIcon.Picture != null && pictureSelectorTouchIcon.Picture.PictureType != NGPicture.PictureTypes.PNG)
			{
				//Switch to pictures tab
				tabControlSite.SelectedItem = tabItemPictures;

				//Show message
				MessageBox.Show((string)FindResource("usePNGAsTouchicon"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			//If cookie warning enabled, check the text
			if (checkBoxCookieWarning.IsChecked == true && HTMLSerializer.HTMLToPlainText(htmlEditorCookieWarningText.HTML) == "")
			{
				//Switch to cookie warning tab
				tabControlSite.SelectedItem = tabItemCookieWarning;

				//Show message
				MessageBox.Show((string)FindResource("noCookieWarning"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			

			if (textBoxCookieMargin.Value == null)
			{
				//Switch to cookie warning tab
				tabControlSite.SelectedItem = tabItemCookieWarning;

				//Show message
				MessageBox.Show((string)FindResource("illegalCookieMargin"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCookieMargin.FocusEx();
				return false;
			}

			if (textBoxCookieRoundedCorners.Value == null)
			{
				//Switch to cookie warning tab
				tabControlSite.SelectedItem = tabItemCookieWarning;

				//Show message
				MessageBox.Show((string)FindResource("illegalCookieRoundedCorners"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCookieRoundedCorners.FocusEx();
				return false;
			}

			if (textBoxCookiePadding.Value == null)
			{
				//Switch to cookie warning tab
				tabControlSite.SelectedItem = tabItemCookieWarning;

				//Show message
				MessageBox.Show((string)FindResource("illegalCookiePadding"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCookiePadding.FocusEx();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Dirty means the property comparison between the loaded and the edited settings found a
		/// difference.
		/// </summary>
		private bool IsDirty()
		{
			return !originalSettings.ComparePropertiesTo(editedSettings);
		}
		#endregion

		#region Static editing methods

		/// <summary>
		/// Shows the dialog centered on screen. A null or false DialogResult, from cancel, close or
		/// unchanged settings, all give false.
		/// </summary>
		public static bool Edit(NGSession session)
		{
			WindowEditSite window = new WindowEditSite(session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			bool? dr = window.ShowDialog();
			if (dr != true) return false;
			return true;
		}

		/// <summary>
		/// Same as above, but owned by and centered over the given window.
		/// </summary>
		public static bool Edit(NGSession session, Window owner)
		{
			WindowEditSite window = new WindowEditSite(session);
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			window.Owner = owner;
			bool? dr = window.ShowDialog();
			if (dr != true) return false;
			return true;
		}

		/// <summary>
		/// Finds the window that contains the control and uses the owner overload.
		/// </summary>
		public static bool Edit(NGSession session, Control ownerControl)
		{
			return Edit(session, NGUI.GetParentWindow(ownerControl));
		}
		#endregion

		#region Event handlers

		private void HyperlinkReset_Click(object sender, RoutedEventArgs e)
		{
			// After confirmation, the agent list is replaced by the default agents; the settings
			// object changes only on OK.
			if (MessageBox.Show((string)FindResource("defaultAgents"), Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				//Restore the default mobile agents
				this.listBoxUserAgents.Items.Clear();
				NGSettingsSite.DefaultMobileAgents.ForEach(delegate(string r) { listBoxUserAgents.Items.Add(r); });
			}
		}
		
		/// <summary>
		/// Inserts "[t]" at the caret and moves the caret past its three characters. With "Hello
		/// World" and the caret at 5, the text becomes "Hello[t] World" and the caret 8.
		/// </summary>
		private void hyperlinkInsertPlaceHolder_Click(object sender, RoutedEventArgs e)
		{
			int currentIndex = textBoxTitle.CaretIndex;
			textBoxTitle.Text = textBoxTitle.Text.Insert(textBoxTitle.CaretIndex, "[t]"); ;
			textBoxTitle.Focus();
			textBoxTitle.CaretIndex = currentIndex + 3;
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}

		/// <summary>
		/// Selects the whole text of the focused TextBox; sender must be a TextBox.
		/// </summary>
		private void textBoxName_GotFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).SelectAll();
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}
		#endregion

		/// <summary>
		/// Buttons stay disabled from here until one of the load callbacks changes LoadState.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			//Set loadstate to loading
			this.LoadState = NGObject.LoadStates.Loading;

			//Get sitedata from server
			originalFolder = (NGFolder)Session.FolderController.GetFolder("w0000000000000000000000000000000").Clone();
			// The load runs through the queue; a load failure goes to the same handler as a save
			// failure.
			Session.SettingsSiteController.QueueLoad(OnLoadSuccess, OnSaveError);
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			NGUI.OpenUrl("https://analytics.google.com/");
		}

		/// <summary>
		/// Fills in the server URL; Validate passes it through ValidateURL when OK is pressed.
		/// </summary>
		private void buttonCanonicalAuto_Click(object sender, RoutedEventArgs e)
		{
			textBoxCanonical.Text = Session.ServerURL;
		}

		private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
		{
			// Resets the slider to a JPEG quality of 75.
			sliderJPEGQuality.Value = 75;
		}

		private void hyperLinkCookieWarning_Click(object sender, RoutedEventArgs e)
		{
			Session.SettingsStandardPagesController.QueueLoad(s =>
			{
				string cookieWarningSample = (string)Resources["cookieWarningSample"];
				string cookieWarningSampleSetting = (string)Resources["cookieWarningSampleSettings"];
				string text = (string)Resources["settings"];


				if (Session.SettingsStandardPagesController.Settings.Pages.ContainsKey("cookies") &&
                    Session.SettingsStandardPagesController.Settings.Pages["cookies"].ObjectUID != "")
				{
                    text = new XElement("a",
					new XAttribute("href", "ng://page/" +Session.SettingsStandardPagesController.Settings.Pages["cookies"].ObjectUID),
						((string)Resources["settings"])
						).ToString(SaveOptions.DisableFormatting);

                    cookieWarningSampleSetting = cookieWarningSampleSetting.Replace("*", text);
                    cookieWarningSample = cookieWarningSample.Replace("*", " " + cookieWarningSampleSetting);
                } else cookieWarningSample = cookieWarningSample.Replace("*", "");

				htmlEditorCookieWarningText.HTML = cookieWarningSample ;
        }, NGUI.HandleException);
		}

        /// <summary>
        /// Works like the cookie warning handler, using the cookie message templates and editor.
        /// </summary>
        private void hyperLinkCookieMessage_Click(object sender, RoutedEventArgs e)
        {
            Session.SettingsStandardPagesController.QueueLoad(s =>
            {
                string cookieMessageSample = (string)Resources["cookieMessageSample"];
                string cookieMessageSampleSetting = (string)Resources["cookieMessageSampleSettings"];
                string text = (string)Resources["settings"];


                if (Session.SettingsStandardPagesController.Settings.Pages.ContainsKey("cookies") &&
                    Session.SettingsStandardPagesController.Settings.Pages["cookies"].ObjectUID != "")
                {
                    text = new XElement("a",
                    new XAttribute("href", "ng://page/" +Session.SettingsStandardPagesController.Settings.Pages["cookies"].ObjectUID),
                        ((string)Resources["settings"])
                        ).ToString(SaveOptions.DisableFormatting);

                    cookieMessageSampleSetting = cookieMessageSampleSetting.Replace("*", text);
                    cookieMessageSample = cookieMessageSample.Replace("*", " " + cookieMessageSampleSetting);
                } else cookieMessageSample = cookieMessageSample.Replace("*", "");

                htmlEditorCookieMessage.HTML = cookieMessageSample;
            }, NGUI.HandleException);
        }

        /// <summary>
        /// Opens the help topic for the cookie settings.
        /// </summary>
        private void hyperLinkCookieHelp_Click(object sender, RoutedEventArgs e)
		{
			HTMLHelp.DisplayTopic(NGUI.HelpFilePath, "Windows/WindowEditSiteCookies.html");
		}

		/// <summary>
		/// Inserts the clicked hyperlink's own text at the caret and places the caret after it; the
		/// first inline of the hyperlink must be a Run.
		/// </summary>
		private void HyperlinkRobots_Click(object sender, RoutedEventArgs e)
		{
        string text=((Run)((Hyperlink)sender).Inlines.FirstInline).Text;
        int currentIndex = textBoxRobots.CaretIndex;
         textBoxRobots.Text = textBoxRobots.Text.Insert(currentIndex, text); ;
         textBoxRobots.Focus();
         textBoxRobots.CaretIndex = currentIndex + text.Length;
      }

		private void ButtonResetRobots_Click(object sender, RoutedEventArgs e)
		{
        // After confirmation, the whole robots text is replaced by the default template with its
        // bracket tokens left as they are.
        if (MessageBox.Show((string)Resources["resetRobotsWarning"],Title, MessageBoxButton.OKCancel, MessageBoxImage.Question)== MessageBoxResult.OK)
            textBoxRobots.Text= "# robots.txt for [u]\r\n\r\nUser-agent: *\r\n\r\nAllow: /\r\n[r]\r\n\r\nSitemap: [s]";
      }
  }
}
