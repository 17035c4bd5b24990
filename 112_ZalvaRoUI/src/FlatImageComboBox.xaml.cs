/*
 * A combo box whose appearance comes from its XAML. FlatImageComboBoxItem holds the image and
 * caption for each entry.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class FlatImageComboBox : ComboBox
	{
		#region Constructor

		public FlatImageComboBox()
		{
			InitializeComponent();
		}

		#endregion
	}

	public class FlatImageComboBoxItem
	{
		#region Properties

		public System.Windows.Media.ImageSource Image { get; set; }
		public string                           Caption { get; set; }

		#endregion
		#region Constructor

		public FlatImageComboBoxItem()
		{
		}

		#endregion

	}
}
