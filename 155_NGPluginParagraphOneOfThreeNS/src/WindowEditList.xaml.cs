/*
 * Modal dialog that edits a list item: its entries, icon style UID and icon color. On load each
 * entry is copied into the inner list box, so edits there work on copies. On OK, if the list is
 * not empty, the item's entries are replaced by fresh copies of the list box contents. The static
 * Show overloads return the same item on OK and null otherwise. Session and StyleController are
 * dependency properties, so they can serve as binding sources for the XAML.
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
	/// Logica di interazione per WindowEditList.xaml
	/// </summary>
	public partial class WindowEditList : System.Windows.Window
	{
	// dependency properties
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditList), new UIPropertyMetadata(null));
		/// <summary>
		/// Registered with a null default; the constructor always assigns a controller.
		/// </summary>
		public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(WindowEditList), new UIPropertyMetadata(null));



	// property
		private OneOfThreeItemList item;

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		public NGStyleController StyleController
		{
			get { return (NGStyleController)GetValue(StyleControllerProperty); }
			set { SetValue(StyleControllerProperty, value); }
		}



	// constructor
		public WindowEditList(NGSession session, OneOfThreeItemList item)
		{
			this.item = item;
			Session = session;
			// The controller is built before InitializeComponent, so it already holds a value
			// while the XAML elements are created; it uses the session just assigned.
			StyleController = new NGStyleController(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphoneofthree/styles/");
			this.InitializeComponent();
		}



	// public
		public static OneOfThreeItemList Show(NGSession session, OneOfThreeItemList formItem)
		{
			WindowEditList window = new WindowEditList(session, formItem);
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			// Returns the instance passed in, now updated, or null when not confirmed.
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemList Show(NGSession session, OneOfThreeItemList formItem, Window owner)
		{
			WindowEditList window = new WindowEditList(session, formItem);
			window.Owner = owner;
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemList Show(NGSession session, OneOfThreeItemList formItem, Control owner)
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
			// Clearing first avoids duplicated entries.
			innerListBox.Items.Clear();
			foreach (OneOfThreeListItem itemItem in item.Items)
			{
				// Copies only HTML into new objects, so edits in the list box cannot reach
				// item.Items before OK.
				innerListBox.Items.Add(new OneOfThreeListItem() { HTML = itemItem.HTML });
			}

			listBoxStyle.SelectedUID = item.Icon;
			colorSelector.SelectedColor = item.IconColor;
		}
		private void ReadFromControls()
		{
			// All existing entries are discarded and rebuilt from the list box, in its order.
			item.Items.Clear();
			foreach (OneOfThreeListItem itemItem in innerListBox.Items)
			{
				item.Items.Add(new OneOfThreeListItem() { HTML = itemItem.HTML });
			}

			item.Icon = listBoxStyle.SelectedUID;
			item.IconColor = colorSelector.SelectedColor;
		}
		private bool Validate()
		{
			// An empty list is rejected, so a confirmed item always holds at least one entry.
			if (innerListBox.Items.Count == 0)
			{
				MessageBox.Show((string)Resources["empty"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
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
