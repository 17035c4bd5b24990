using System.Windows.Controls;

namespace NGPluginParagraphVideoNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml: a video frame with a play symbol.
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
		}
	}
}
