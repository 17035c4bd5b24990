/*
 * Shows a modal dialog that asks for a caption under which to save a search profile. Loaded puts
 * the given caption in the text box, and ContentRendered focuses and selects it. On OK the text is
 * trimmed, must be non-empty, and is matched case-insensitively against allProfiles. A stock
 * profile with that name blocks saving, and any other matching profile is overwritten only after
 * the user confirms. Show returns the accepted caption, or null if the dialog is not confirmed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für WindowSearchProductsSaveProfile.xaml
	/// </summary>
	public partial class WindowSearchProductsSaveProfile : Window
	{

		/// <summary>
		/// Only searched by caption; the dialog never changes the collection.
		/// </summary>
		private ObservableCollection<WindowSearchProductsProfile> allProfiles;
		private string profileCaption;

		public WindowSearchProductsSaveProfile(ObservableCollection<WindowSearchProductsProfile> allProfiles, string profileCaption)
		{
			this.allProfiles = allProfiles;
			this.profileCaption = profileCaption;
			InitializeComponent();
		}

		public static string Show(ObservableCollection<WindowSearchProductsProfile> allProfiles, string profileCaption)
		{
			WindowSearchProductsSaveProfile w = new WindowSearchProductsSaveProfile(allProfiles, profileCaption);
			w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return w.ShowDialog() == true ? w.profileCaption : null;
		}

		public static string Show(ObservableCollection<WindowSearchProductsProfile> allProfiles, string profileCaption, Window owner)
		{
			WindowSearchProductsSaveProfile w = new WindowSearchProductsSaveProfile(allProfiles, profileCaption);
			w.Owner = owner;
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return w.ShowDialog() == true ? w.profileCaption : null;
		}

		public static string Show(ObservableCollection<WindowSearchProductsProfile> allProfiles, string profileCaption, Control owner)
		{
			return Show(allProfiles, profileCaption, NGUI.GetParentWindow(owner));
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

		private void WriteToControls()
		{
			textBoxCaption.Text = profileCaption;
		}

		private void ReadFromControls()
		{
			profileCaption = textBoxCaption.Text;
		}

		private bool Validate()
		{
			// The trimmed text is written back, so both the lookup and ReadFromControls see it: "
			// Summer " becomes "Summer".
			textBoxCaption.Text = textBoxCaption.Text.Trim();
			if (textBoxCaption.Text == "")
			{
				MessageBox.Show((string)this.Resources["noCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxCaption.Focus();
				return false;
			}
			// CurrentCultureIgnoreCase makes "summer" find an existing "Summer"; the first match
			// wins.
			var profile = allProfiles.FirstOrDefault(p => p.Caption.Equals(textBoxCaption.Text, StringComparison.CurrentCultureIgnoreCase));
			if(profile != null)
			{
				if(profile.StockProfile)
				{
					MessageBox.Show(string.Format((string)this.Resources["stockProfileExists"], textBoxCaption.Text), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					textBoxCaption.Focus();
					textBoxCaption.SelectAll();
					return false;
				}
				else
				{
					var result = MessageBox.Show(string.Format((string)this.Resources["profileExists"], textBoxCaption.Text), this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question);
					switch(result)
					{
						case MessageBoxResult.OK:
							// Adopting the stored caption makes the result match the existing
							// profile's spelling, so a typed "summer" returns "Summer".
							textBoxCaption.Text = profile.Caption;
							return true;
						case MessageBoxResult.Cancel:
							textBoxCaption.Focus();
							textBoxCaption.SelectAll();
							return false;
					}
				}
			}
			// No match means a new profile name, which is accepted as is.
			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				this.DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Runs after the first render, when the caption from Window_Loaded is in place, so the
		/// selection covers it.
		/// </summary>
		private void Window_ContentRendered(object sender, EventArgs e)
		{
			textBoxCaption.Focus();
			textBoxCaption.SelectAll();
		}
	}
}
