using System.Windows.Controls;

namespace NGPluginParagraphProtectedDownloadNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml: two text lines and a download symbol.
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
		}
	}
}
