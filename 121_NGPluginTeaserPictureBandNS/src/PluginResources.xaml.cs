using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginTeaserPictureBandNS
{
	/// <summary>
	/// Resource-Dictionary für das Plugin.
	/// </summary>
	public partial class PluginResources
	{
		/// <summary>
		/// Die einzige Instanz der Klasse (Singleton).
		/// </summary>
		static private PluginResources instance;

		/// <summary>
		/// Die einzige Instanz der Klasse (Singleton).
		/// </summary>
		static public PluginResources Instance
		{
			get
			{
				// The instance is created lazily on first access and shared afterwards. No locking
				// is done, so first access is expected on the UI thread.
				if(instance == null)
				{
					instance = new PluginResources();
				}

				return instance;
			}
		}

		/// <summary>
		/// Der Default-Konstruktor wird aufgerufen durch die Instance-Property.
		/// </summary>
		private PluginResources()
		{
			// The constructor is private so that the XAML resources load only once, through
			// Instance.
			this.InitializeComponent();
		}
	}
}
