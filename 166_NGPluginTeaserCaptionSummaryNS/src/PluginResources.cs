/*
 * Exposes the plugin's XAML resource dictionary as one lazily created instance, so every lookup
 * shares a single loaded copy that the private constructor fills through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserCaptionSummaryNS
{
	/// <summary>
	/// Interaction logic for PluginResources.xaml
	/// </summary>
	public partial class PluginResources : ResourceDictionary
	{
		private static PluginResources instance;

		public static PluginResources Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PluginResources();
				}
				return instance;
			}
		}

		private PluginResources()
		{
			InitializeComponent();
		}
	}

}
