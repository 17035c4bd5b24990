/*
 * Loads the plugin's XAML resource dictionary once, on first access to Instance; the private
 * constructor leaves Instance as the only way to get it.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginEyecatcherPictureTextNS
{
	public partial class PluginResources : ResourceDictionary
    {
        #region Constructors
        
        private PluginResources()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        private static PluginResources instance = null;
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

		#endregion
	}
}
