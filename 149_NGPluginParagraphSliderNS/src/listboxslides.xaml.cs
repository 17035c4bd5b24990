/*
 * A ListBoxDraggable whose constructor only loads its XAML; everything else it does comes from the
 * base class and its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Interaction logic for ListBoxSlides.xaml
    /// </summary>
    public partial class ListBoxSlides : ListBoxDraggable
    {
        public ListBoxSlides()
        {
            InitializeComponent();
        }

    }
}
