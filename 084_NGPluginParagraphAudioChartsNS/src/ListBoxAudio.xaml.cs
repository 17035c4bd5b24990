/*
 * Declares a ListBoxDraggable subclass whose constructor only loads the layout defined in its XAML
 * markup.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NGPluginParagraphAudioChartsNS
{
    public partial class ListBoxAudio : ListBoxDraggable
    {
        public ListBoxAudio()
        {
            InitializeComponent();
        }
    }
}
