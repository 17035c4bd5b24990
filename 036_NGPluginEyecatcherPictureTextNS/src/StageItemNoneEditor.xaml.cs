/*
 * Initializes the XAML-defined content of a control that has no state, properties or handlers of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZalvaRo;

namespace NGPluginEyecatcherPictureTextNS
{
	public partial class StageItemNoneEditor : UserControl
	{
		public StageItemNoneEditor()
		{
			this.InitializeComponent();
		}
	}
}
