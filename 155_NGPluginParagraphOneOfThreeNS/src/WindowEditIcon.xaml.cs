/*
 * Modal dialog that edits an icon item's icon UID, width, link and color in place. The static Show
 * overloads open it, either centered on screen or centered on an owner, and return the same item
 * only when OK closed it, otherwise null. Loaded copies the item into the controls. OK requires a
 * selected icon before writing the controls back, so cancelling leaves the item as it was.
 */
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphOneOfThreeNS
{
	/// <summary>
	/// Logica di interazione per WindowEditIcon.xaml
	/// </summary>
	public partial class WindowEditIcon : System.Windows.Window
	{
	// property
		public NGSession Session { get; set; }

		/// <summary>
		/// Mutated only in ReadFromControls; Show returns this same instance.
		/// </summary>
		private OneOfThreeItemIcon item;



	// public
		public WindowEditIcon(OneOfThreeItemIcon item, NGSession session)
		{
			this.item = item;
			Session = session;
			this.InitializeComponent();
		}
		public static OneOfThreeItemIcon Show(NGSession session, OneOfThreeItemIcon item)
		{
			WindowEditIcon window = new WindowEditIcon(item, session);
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemIcon Show(NGSession session, OneOfThreeItemIcon item, Window owner)
		{
			WindowEditIcon window = new WindowEditIcon(item, session);
			window.Owner = owner;
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemIcon Show(NGSession session, OneOfThreeItemIcon item, Control owner)
		{
			// A Control owner is turned into its parent window and handled by the Window overload.
			return Show(session, item, NGUI.GetParentWindow(owner));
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
			sliderWidth.Value = item.Width;
			linkSelector.SelectedLink = new NGLink(item.Link);
			listBoxIcon.SelectedUID = item.UID;
			colorSelector.SelectedColor = item.Color;
		}
		private void ReadFromControls()
		{
			item.UID = listBoxIcon.SelectedUID;
			// The cast truncates the slider's double, so 12.7 is stored as 12.
			item.Width = (int)sliderWidth.Value;
			item.Link = linkSelector.SelectedLink.ToString();
			item.Color = colorSelector.SelectedColor;
		}
		private bool Validate()
		{
			// Only the empty UID counts as "no icon selected"; any other string passes.
			if (listBoxIcon.SelectedUID == "")
			{
				MessageBox.Show((string)Resources["noIcon"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// DialogResult stays unset on failed validation, so the window remains open.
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
