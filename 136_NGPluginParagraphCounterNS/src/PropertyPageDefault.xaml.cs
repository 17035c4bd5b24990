/*
 * Shows the live counter of a paragraph. WriteToControls gives the counter its Session, Offset and
 * ObjectUID, and that starts the load. ReadFromControls only calls the base method.
 */
using ZalvaRo;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphCounterNS
{
    /// <summary>
    /// Interaktionslogik für PropertyPageDefault.xaml
    /// </summary>
    public partial class PropertyPageControlDefault : NGPluginParagraphPropertyPageControl
    {

        //####################
        // Constructor
        //####################

        public PropertyPageControlDefault(NGSession session)
        {
            Session = session;

            InitializeComponent();
        }

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			// The cast throws InvalidCastException for any paragraph that is not a counter
			// paragraph.
			NGPluginParagraphCounter p = (NGPluginParagraphCounter)paragraph;

			base.WriteToControls(paragraph);

			// The session comes from the paragraph's factory, not from the page's own Session.
			// ObjectUID is set last, so the load starts with the offset already in place.
			counter.Session = p.Factory.Session;
			counter.Offset = p.Offset;
			counter.ObjectUID = p.ObjectUID;

		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            NGPluginParagraphCounter p = (NGPluginParagraphCounter)paragraph;

            base.ReadFromControls(paragraph);
        }
    }
}
