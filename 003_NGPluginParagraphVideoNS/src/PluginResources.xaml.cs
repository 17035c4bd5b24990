using System.Windows;

namespace NGPluginParagraphVideoNS
{
	public partial class PluginResources : ResourceDictionary
	{
		/// <summary>
		/// Loads the XAML string table read by the factory's captions and the paragraph's default
		/// boilerplate text.
		/// </summary>
		public PluginResources() : base()
		{
			InitializeComponent();
		}
	}
}
