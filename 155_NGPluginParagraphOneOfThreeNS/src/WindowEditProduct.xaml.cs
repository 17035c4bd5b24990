/*
 * Modal dialog that edits a product item's alignment, product UID and two price display flags in
 * place. Each static Show overload opens it centered on screen or on an owner, and returns the
 * same item after OK or null after any other close. Loaded copies the item's values into the
 * controls. OK requires a selected product before writing the controls back, so cancelling leaves
 * the item unchanged.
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
	/// Logica di interazione per WindowEditProduct.xaml
	/// </summary>
	public partial class WindowEditProduct : System.Windows.Window
	{
	// property
		public NGSession Session { get; set; }

		/// <summary>
		/// Edited in place and handed back by Show on OK.
		/// </summary>
		private OneOfThreeItemProduct item;



	// public
		public WindowEditProduct(OneOfThreeItemProduct item, NGSession session)
		{
			this.item = item;
			Session = session;
			this.InitializeComponent();
		}
		public static OneOfThreeItemProduct Show(NGSession session, OneOfThreeItemProduct item)
		{
			WindowEditProduct window = new WindowEditProduct(item, session);
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemProduct Show(NGSession session, OneOfThreeItemProduct item, Window owner)
		{
			WindowEditProduct window = new WindowEditProduct(item, session);
			window.Owner = owner;
			window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true ? window.item : null;
		}
		public static OneOfThreeItemProduct Show(NGSession session, OneOfThreeItemProduct item, Control owner)
		{
			// Converts the control to its parent window and reuses the owner-centered overload.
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
			// An alignment outside these four strings checks no button, leaving the XAML's initial
			// state.
			if (item.Alignment == "left") radioButtonLeft.IsChecked = true;
			if (item.Alignment == "center") radioButtonCenter.IsChecked = true;
			if (item.Alignment == "right") radioButtonRight.IsChecked = true;
			if (item.Alignment == "fill") radioButtonFill.IsChecked = true;

			productSelector.SelectedUID = item.UID;

			// bool converts implicitly to the bool? IsChecked, so the flags load directly.
			checkBoxPriceInfo.IsChecked = item.PriceInfo;
			checkBoxSalePrice.IsChecked = item.SalePrice;
		}
		private void ReadFromControls()
		{
			// When no button is checked, the stored alignment is left as it was.
			if (radioButtonLeft.IsChecked.Value) item.Alignment = "left";
			if (radioButtonCenter.IsChecked.Value) item.Alignment = "center";
			if (radioButtonRight.IsChecked.Value) item.Alignment = "right";
			if (radioButtonFill.IsChecked.Value) item.Alignment = "fill";

			item.UID = productSelector.SelectedUID;

			// Reading Value assumes the checkboxes are two-state, holding true or false and never
			// null.
			item.PriceInfo = checkBoxPriceInfo.IsChecked.Value;
			item.SalePrice = checkBoxSalePrice.IsChecked.Value;
		}
		private bool Validate()
		{
			// Only the empty UID is treated as "no product selected".
			if (productSelector.SelectedUID == "")
			{
				MessageBox.Show((string)Resources["noProduct"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}

			return true;
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// A failed validation leaves DialogResult unset and the window open.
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
