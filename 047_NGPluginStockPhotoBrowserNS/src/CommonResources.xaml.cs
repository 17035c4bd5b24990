/*
 * Lazily creates a single shared resource dictionary whose content is loaded from its XAML by
 * InitializeComponent. The constructor is private, so Instance is the only way to obtain it.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginStockPhotoBrowserNS
{
    public partial class CommonResources : ResourceDictionary
    {
        #region public static Instance

        private static CommonResources instance = null;
        public static CommonResources Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CommonResources();
                }
                return instance;
            }
        }
        #endregion

        #region Constructor

        private CommonResources()
        {
            InitializeComponent();
        }

        #endregion
    }
}
