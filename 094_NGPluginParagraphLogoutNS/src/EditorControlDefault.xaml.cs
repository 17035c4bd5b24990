/*
 * Editor panel for the logout paragraph: it keeps the passed session and hands all reading and
 * writing of paragraph values to the base class.
 */
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphLogoutNS {
	public partial class EditorControlDefault : NGPluginParagraphEditorControl {
		public EditorControlDefault (NGSession session) {
			InitializeComponent();
			
			Session = session;
		}

		public override void ReadFromControls (NGPluginParagraph paragraph) {

			base.ReadFromControls(paragraph);
		}

		public override void WriteToControls(NGPluginParagraph paragraph) {
			base.WriteToControls(paragraph);
		}

		private void linkHelp_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Opens the contents page of the help file that the factory locates beside this
            // assembly.
            ZalvaRo.UI.HTMLHelp.DisplayTOC(NGPluginParagraphFactoryLogout.HelpFileHelper);
		}
	}
}
