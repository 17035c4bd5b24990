/*
 * The code-behind only loads the control's markup through InitializeComponent and adds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphConsentNS
{    
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {     
        public Preview()
        {
            InitializeComponent();
        }       
    }
}
