/*
 * Asks whether to continue as user or admin and returns a three-way answer: true for admin, false
 * for user, and null when the dialog closes without either choice. Each choice button stores its
 * answer in the admin field and then sets DialogResult, which closes the window.
 */
using System.Windows;
using System.Windows.Markup;

namespace ZalvaRo.UI
{
	public partial class WindowUserOrAdmin : Window
	{
		public WindowUserOrAdmin()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads admin only after ShowDialog returned true, which in this class only the two choice
		/// buttons cause.
		/// </summary>
		public static bool? ShowChoice()
		{
			WindowUserOrAdmin myWindow = new WindowUserOrAdmin();
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (myWindow.ShowDialog() == true)
				return myWindow.admin;
			else
				return null;
		}

		public static bool? ShowChoice(Window owner)
		{
			WindowUserOrAdmin myWindow = new WindowUserOrAdmin();
			myWindow.Owner = owner;
			myWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (myWindow.ShowDialog() == true)
				return myWindow.admin;
			else
				return null;
		}

		/// <summary>
		/// Uses the control's parent window as owner.
		/// </summary>
		public static bool? ShowChoice(System.Windows.Controls.Control owner)
		{
			return ShowChoice(NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Defaults to false and carries meaning only after one of the choice buttons has set it.
		/// </summary>
		bool admin;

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
		}

		private void ReadFromControls()
		{
		}

		private bool Validate()
		{
			return true;
		}

		void buttonAdmin_Click(object sender, RoutedEventArgs e)
		{
			admin = true;
			this.DialogResult = true;
		}

		void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		void buttonUser_Click(object sender, RoutedEventArgs e)
		{
			admin = false;
			this.DialogResult = true;
		}
	}
}
