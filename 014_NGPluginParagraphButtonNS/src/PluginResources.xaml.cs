/*
 * Creates one shared PluginResources dictionary on first access through Instance, loading its
 * entries through InitializeComponent in the private constructor; the other classes read their
 * display strings from it by key.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace NGPluginParagraphButtonNS
{
    public partial class PluginResources : ResourceDictionary
    {
        static private PluginResources instance;

        static public PluginResources Instance
        {
            get
            {
                if (instance == null)
                    instance = new PluginResources();

                return instance;
            }
        }

        private PluginResources()
        {
            InitializeComponent();
        }
    }
}
