/*
 * Edits the Text of a OneOfThreeItemText as HTML in a modal dialog whose editor uses the given
 * session. Show creates the window, centers it on screen or on an owner, and returns the same item
 * instance after OK or null otherwise. On Loaded the item's text fills the editor and gets focus.
 * OK runs Validate, copies the editor's HTML back into the item, then sets DialogResult to true to
 * close.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphOneOfThreeNS
{
	public partial class WindowEditText : Window
	{
		private OneOfThreeItemText item;

		public WindowEditText(NGSession session, OneOfThreeItemText item)
		{
			this.item = item;
			InitializeComponent();

			htmlEditor.Session = session;
		}

		public static OneOfThreeItemText Show(NGSession session, OneOfThreeItemText formItem)
		{
			WindowEditText win = new WindowEditText(session, formItem);
			win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			if (win.ShowDialog() != true)
				return null;
			return win.item;
		}

		public static OneOfThreeItemText Show(NGSession session, OneOfThreeItemText formItem, Window owner)
		{
			WindowEditText win = new WindowEditText(session, formItem);
			win.Owner = owner;
			win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			if (win.ShowDialog() != true)
				return null;
			return win.item;
		}

		/// <summary>
		/// Looks up the window containing the control and delegates to the owner overload.
		/// </summary>
		public static OneOfThreeItemText Show(NGSession session, OneOfThreeItemText formItem, Control owner)
		{
			return Show(session, formItem, NGUI.GetParentWindow(owner));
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
			htmlEditor.HTML = item.Text;
			htmlEditor.SetFocus();
		}

		private void ReadFromControls()
		{
			// Mutates the caller's item in place; a cancelled dialog never reaches this, leaving
			// the item unchanged.
			item.Text = htmlEditor.HTML;
		}

		private bool Validate()
		{
			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
		}
	}
}
