/*
 * Preview control for the logout paragraph that only loads its XAML.
 */
using System.Windows.Controls;

namespace NGPluginParagraphLogoutNS {
	public partial class Preview : UserControl {
		
		public Preview() {
			InitializeComponent();
		}
	}
}
