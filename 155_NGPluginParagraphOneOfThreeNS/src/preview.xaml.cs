/*
 * Code-behind for a preview control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NGPluginParagraphOneOfThreeNS
{
	public partial class Preview : UserControl
	{

		public Preview()
		{
			InitializeComponent();
		}
	}
}
