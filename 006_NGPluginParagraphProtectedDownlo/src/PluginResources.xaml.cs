using System.Windows;

namespace NGPluginParagraphProtectedDownloadNS
{
	public partial class PluginResources : ResourceDictionary
	{
		/// <summary>
		/// Loads the XAML string table read by the factory's captions and the paragraph's default
		/// instruction text.
		/// </summary>
		public PluginResources() : base()
		{
			InitializeComponent();
		}
	}
}
