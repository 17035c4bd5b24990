using System.Windows.Controls;

namespace NGPluginParagraphCounterNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml: a static counter sketch with no logic of its own.
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
		}
	}
}
