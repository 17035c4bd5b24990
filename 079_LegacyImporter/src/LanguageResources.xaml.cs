/*
 * Gives one shared instance of the localized string dictionary, created from its XAML on first
 * access.
 */
using System.Windows;

namespace LegacyImporter
{
	public partial class LanguageResources : ResourceDictionary
	{
		static LanguageResources instance;

		public static LanguageResources Instance
		{
			get
			{
				if (instance == null) instance = new LanguageResources();
				return instance;
			}
		}

		private LanguageResources() { InitializeComponent(); }
	}
}
