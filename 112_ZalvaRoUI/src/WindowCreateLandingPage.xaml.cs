/*
 * Shows a modal dialog that adds one landing-page URL for a plugin page to the site settings.
 * Loading queues a settings fetch and builds landingPages from the stored strings. OK validates
 * the URL, appends an entry, rewrites the settings list and queues a save. Busy gates the accept
 * panel and window closing while either queued call runs, and OnError handles failures of both
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für WindowCreateLandingPage.xaml
	/// </summary>
	public partial class WindowCreateLandingPage : Window
	{

		private NGPluginPage page;
		private NGSession session;
		/// <summary>
		/// Stays null until the load succeeds; OnError relies on that to tell a failed load from a
		/// failed save.
		/// </summary>
		private List<NGLandingPage>	landingPages;
		private bool busy = false;
		/// <summary>
		/// Besides disabling stackPanelAccept, this flag is read by Window_Closing to refuse
		/// closing, so it must be cleared before any DialogResult is set.
		/// </summary>
		private bool Busy
		{
			get
			{
				return busy;
			}
			set
			{
				busy = value;
				stackPanelAccept.IsEnabled = !busy;
				this.Cursor = busy ? Cursors.AppStarting : null;
			}
		}

		public WindowCreateLandingPage(NGPluginPage page, NGSession session)
		{
			this.page = page;
			this.session = session;
			InitializeComponent();
		}


		public static bool Show(NGPluginPage page, NGSession session)
		{
			WindowCreateLandingPage w = new WindowCreateLandingPage(page, session);
			w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return w.ShowDialog() == true;
		}

		public static bool Show(NGPluginPage page, NGSession session, Window owner)
		{
			WindowCreateLandingPage w = new WindowCreateLandingPage(page, session);
			w.Owner = owner;
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return w.ShowDialog() == true;
		}

		public static bool Show(NGPluginPage page, NGSession session, Control owner)
		{
			return Show(page, session, NGUI.GetParentWindow(owner));
		}

		private void Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				Busy = true;
				// The appended entry is dropped on failure so that pressing OK again does not
				// reject the same URL as a duplicate.
				session.SettingsSiteController.QueueSave(OnSaveSuccess, ex =>
				{
					landingPages.RemoveAt(landingPages.Count - 1);
					OnError(ex);
				});
			}
		}

		private void OnSaveSuccess(NGObjectChange result)
		{
			Busy = false;
			this.DialogResult = true;
		}

		private void ReadFromControls()
		{
			landingPages.Add
			(
				new NGLandingPage()
				{
					ObjectUID = page.ObjectUID,
					Url = textBoxUrl.Text
				}
			);
			// The settings list is rebuilt from scratch, one ToString per entry, so it ends as the
			// loaded entries plus the new one.
			session.SettingsSiteController.Settings.LandingPages.Clear();
			foreach (NGLandingPage landingPage in landingPages)
			{
				session.SettingsSiteController.Settings.LandingPages.Add(landingPage.ToString());
			}
		}

		private bool Validate()
		{
			if (!textBoxUrl.NGCheckAbsoluteURL())
			{
				MessageBox.Show((string)this.Resources["none"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxUrl.Focus();
				return false;
			}
			// This is an exact, case-sensitive string comparison, so a URL that differs only by a
			// trailing slash is not a duplicate.
			foreach (NGLandingPage landingPage in landingPages)
			{
				if (landingPage.Url == textBoxUrl.Text)
				{
					MessageBox.Show((string)this.Resources["duplicate"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					textBoxUrl.Focus();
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
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Busy = true;
			session.SettingsSiteController.QueueLoad(OnLoadSuccess, OnError);
		}

		private void OnError(Exception exception)
		{
			Busy = false;
			NGUI.HandleException(exception);
			// A null list means the load failed, so the dialog closes as cancelled; after a save
			// failure it stays open.
			if (landingPages == null)
				this.DialogResult = false;
		}

		private void OnLoadSuccess(NGSettingsSite result)
		{
			landingPages = new List<NGLandingPage>();
			foreach (string s in result.LandingPages)
			{
				landingPages.Add(new NGLandingPage(s));
			}
			Busy = false;
		}

		/// <summary>
		/// The result is ignored here; Validate repeats the check on OK.
		/// </summary>
		private void TextBoxUrl_LostFocus(object sender, RoutedEventArgs e)
		{
			textBoxUrl.NGCheckAbsoluteURL();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (Busy)
				e.Cancel = true;
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}
	}
}
