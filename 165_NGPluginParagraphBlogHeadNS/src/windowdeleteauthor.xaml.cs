/*
 * Asks the user to confirm deleting one author. It then removes the author from the list, writes
 * the list into the settings as a string and queues a save. Show returns true only when that save
 * succeeds. The Show overloads differ only in where the window is centred.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBlogHeadNS
{
	/// <summary>
	/// Interaction logic for WindowDeleteAuthor.xaml
	/// </summary>
	public partial class WindowDeleteAuthor : Window
	{
        private Author author;					 
        private Authors allAuthors;					 
		private NGSettingsController<NGBlogHeadSettings> settingsController;
		private bool busy;
		public WindowDeleteAuthor(NGSettingsController<NGBlogHeadSettings> settingsController, Author author, Authors allAuthors)
		{
            this.settingsController = settingsController;
			this.author = author;
            this.allAuthors = allAuthors;
			this.InitializeComponent();			
		}

		public static bool Show(NGSettingsController<NGBlogHeadSettings> settingsController, Author author, Authors allAuthors)
        {
			WindowDeleteAuthor dlg = new WindowDeleteAuthor(settingsController, author, allAuthors);
			dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return dlg.ShowDialog() == true;
		}

		public static bool Show(NGSettingsController<NGBlogHeadSettings> settingsController, Author author, Authors allAuthors, Window owner)
        {
			WindowDeleteAuthor dlg = new WindowDeleteAuthor(settingsController, author, allAuthors);
			dlg.Owner = owner;
			dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return dlg.ShowDialog() == true;
		}

		public static bool Show(NGSettingsController<NGBlogHeadSettings> settingsController, Author author, Authors allAuthors, Control owner)
        {
			return Show(settingsController, author, allAuthors, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// While busy, the accept panel is disabled, which keeps a second click from queuing a
		/// second save.
		/// </summary>
		private bool Busy
		{
			get { return busy; }
			set 
			{
				busy = value;
				stackPanelAccept.IsEnabled = !busy;
                this.Cursor = busy ? Cursors.Wait : null;
			}
		}

		/// <summary>
		/// The save callback sets DialogResult to true, which closes the window and makes Show
		/// return true; the error callback reports the exception and sets it to false.
		/// </summary>
		private void Accept()
		{
			Busy = true;
			allAuthors.Remove(author);
			settingsController.Settings.Authors = allAuthors.ToString();
			settingsController.QueueSave(
				delegate(NGObjectChange r)
				{
					Busy = false;
					DialogResult = true;
				},
				delegate(Exception e)
				{
					Busy = false;
					NGUI.HandleException(e);
					DialogResult = false;
				}
				);
		}

		private void WriteToControls()
		{
            runConfirm.Text = author.Caption;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Both callbacks clear Busy before they set DialogResult, so the close that DialogResult
		/// triggers is not cancelled here.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (Busy)
			{
				e.Cancel = true;
			}
		}
	}
}
