/*
 * Property page that moves a page's HiddenParagraphStreams into the visibility control on
 * WriteToControls and back onto the page on ReadFromControls; Session is set before
 * InitializeComponent, so it is already assigned while the XAML loads.
 */
using System.Windows;
using System.Diagnostics.CodeAnalysis;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginPageDefaultNS
{
    public partial class PropertyPageControlParagraphStreams : NGPluginPagePropertyPageControl
    {
        #region Constructors

        public PropertyPageControlParagraphStreams(NGSession session)
        {
            Session = session;
            InitializeComponent();
        }

        #endregion
        #region Methods

        public override void WriteToControls(NGPluginPage page)
        {
            paragraphStreamVisiblity.HiddenParagraphStreams = page.HiddenParagraphStreams;
        }

        public override void ReadFromControls(NGPluginPage page)
        {
            page.HiddenParagraphStreams = paragraphStreamVisiblity.HiddenParagraphStreams;
        }

        #endregion
    }
}
