/*
 * Code-behind for a resource dictionary whose only constructor loads the entries declared in its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationSuperDropDownNS
{
	/// <summary>
	/// Interaction logic for PluginResources.xaml.
	/// </summary>
	public partial class PluginResources : ResourceDictionary
	{
		public PluginResources()
		{
			// Must run before any key lookup; without it the dictionary stays empty.
			InitializeComponent();
		}
	}
}
