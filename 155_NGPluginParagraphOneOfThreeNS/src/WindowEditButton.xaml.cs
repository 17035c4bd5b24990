/*
 * Modal dialog that edits a button item's text, link and alignment in place. Each static Show
 * overload builds the window, shows it modally and returns the same item it was given only if OK
 * closed it, otherwise null. Loaded copies the item into the controls. OK validates first and
 * writes the controls back into the item only on success, so cancelling leaves the item unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphOneOfThreeNS
{
	/// <summary>
	/// Logica di interazione per WindowEditButton.xaml
	/// </summary>
	public partial class WindowEditButton : System.Windows.Window
	{
	// property
		public NGSession Session { get; set; }

		/// <summary>
		/// Edited in place; Show returns this same reference on OK.
		/// </summary>
		private OneOfThreeItemButton item;




	// constructor
		public WindowEditButton(OneOfThreeItemButton item, NGSession session)
		{
			this.item = item;
			Session = session;
			this.InitializeComponent();
		}



	// public
		public static OneOfThreeItemButton Show(NGSession session, OneOfThreeItemButton item)
		{
			WindowEditButton window = new WindowEditButton(item, session);
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			// ShowDialog returns bool?, and only an explicit true, set in buttonOK_Click, yields
			// the item; any other close yields null.
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemButton Show(NGSession session, OneOfThreeItemButton item, Window owner)
		{
			WindowEditButton window = new WindowEditButton(item, session);
			window.Owner = owner;
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemButton Show(NGSession session, OneOfThreeItemButton item, Control owner)
		{
			// Resolves the control's parent window, then centers on it through the Window
			// overload.
			return Show(session, item, NGUI.GetParentWindow(owner));
		}



	// private
		private bool Accept()
		{
			// Validation runs before any field is copied, so a rejected OK leaves the item
			// untouched.
			if (Validate())
			{
				ReadFromControls();
				return true;
			}

			return false;
		}
		private void WriteToControls()
		{
			textBoxText.Text = item.Text;
			linkSelector.SelectedLink = new NGLink(item.Link);
			// Any alignment string outside these four checks no button here, leaving the radio
			// buttons as the XAML sets them.
			if (item.Alignment == "left") radioButtonLeft.IsChecked = true;
			if (item.Alignment == "center") radioButtonCenter.IsChecked = true;
			if (item.Alignment == "right") radioButtonRight.IsChecked = true;
			if (item.Alignment == "fill") radioButtonFill.IsChecked = true;

			textBoxText.Focus();
		}
		private void ReadFromControls()
		{
			item.Text = textBoxText.Text;
			item.Link = linkSelector.SelectedLink.ToString();
			// If no button is checked, item.Alignment keeps its previous value.
			if (radioButtonLeft.IsChecked.Value) item.Alignment = "left";
			if (radioButtonCenter.IsChecked.Value) item.Alignment = "center";
			if (radioButtonRight.IsChecked.Value) item.Alignment = "right";
			if (radioButtonFill.IsChecked.Value) item.Alignment = "fill";
		}
		private bool Validate()
		{
			// Only an exactly empty string is rejected; whitespace-only text passes.
			if (textBoxText.Text == "")
			{
				MessageBox.Show((string)Resources["noText"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxText.Focus();
				return false;
			}
			if (linkSelector.SelectedLink.LinkType == NGLink.LinkTypes.Undefined)
			{
				MessageBox.Show((string)Resources["noLink"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the dialog; when validation fails it stays open for
			// correction.
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Filling happens on Loaded, after InitializeComponent has created the named controls.
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphOneOfThreeNS.NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
		}
	}
}
