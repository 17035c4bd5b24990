using System.Windows.Controls;

namespace NGPluginParagraphHTMLNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml: a static code sketch with no logic of its own.
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
		}
	}
}
