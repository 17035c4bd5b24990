using System.Windows.Controls;

namespace NGPluginParagraphGuestbookNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml
	/// </summary>
	public partial class Preview : UserControl
	{
        #region Constructor
        public Preview()
		{
			// The view has no content; it only loads its markup.
			InitializeComponent();
		}
        #endregion
    }
}
