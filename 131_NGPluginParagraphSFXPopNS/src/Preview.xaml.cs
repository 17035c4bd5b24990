using System.Windows.Controls;

namespace NGPluginParagraphSFXPopNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml: a static picture sketch with no logic of its own.
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
		}
	}
}
