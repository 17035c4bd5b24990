/*
 * Modal dialog that edits the HTML of a single list entry in place. The constructor hands the
 * session to the HTML editor. Loaded fills the editor and focuses it. OK copies the HTML back, and
 * the static Show overloads return the same entry on OK or null otherwise.
 */
using System.ComponentModel.Design;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphOneOfThreeNS
{
	/// <summary>
	/// Logica di interazione per WindowEditListItem.xaml
	/// </summary>
	public partial class WindowEditListItem : System.Windows.Window
	{
	// property
		private OneOfThreeListItem item;



	// constructor
		public WindowEditListItem(NGSession session, OneOfThreeListItem item)
		{
			// Kept by reference; on OK its HTML is overwritten and Show returns this instance.
			this.item = item;
			this.InitializeComponent();
			// The session can only be assigned after InitializeComponent, because htmlEditor is
			// created there.
			htmlEditor.Session = session;
		}



	// public
		public static OneOfThreeListItem Show(NGSession session, OneOfThreeListItem formItem)
		{
			WindowEditListItem window = new WindowEditListItem(session, formItem);
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeListItem Show(NGSession session, OneOfThreeListItem formItem, Window owner)
		{
			WindowEditListItem window = new WindowEditListItem(session, formItem);
			window.Owner = owner;
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeListItem Show(NGSession session, OneOfThreeListItem formItem, Control owner)
		{
			return Show(session, formItem, NGUI.GetParentWindow(owner));
		}



	// private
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
			htmlEditor.HTML = item.HTML;

			// Focus is requested after the HTML is set, so the user can type straight away.
			htmlEditor.SetFocus();
		}
		private void ReadFromControls()
		{
			item.HTML = htmlEditor.HTML;
		}
		private bool Validate()
		{
			// Every input is accepted, so OK always closes the dialog, even with empty HTML.
			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Since Validate always returns true, this always sets DialogResult and closes.
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphOneOfThreeNS.NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
		}
	}
}
