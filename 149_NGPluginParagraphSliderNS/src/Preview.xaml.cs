/*
 * Code-behind for the Preview user control, which only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphSliderNS {
    public partial class Preview : UserControl {

        public Preview() {
            InitializeComponent();
        }
    }
}
