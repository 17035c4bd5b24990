/*
 * A resource dictionary of templates that is loaded from its markup once and then shared. The
 * first read of Instance builds it and later reads return the same object, since the private
 * constructor leaves Instance as the only way to get one.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutConfigOptionsNS
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class DataTemplates : ResourceDictionary
    {
        private static DataTemplates instance;
        public static DataTemplates Instance
        {
            get
            {
                if (instance == null)
                    instance = new DataTemplates();
                return instance;
            }
        }

        private DataTemplates()
        {
            InitializeComponent();
        }
    }
}
