/*
 * Binds a shadow-copy paragraph's settings to an editor form: WriteToControls copies the source
 * UID and three sync flags into a paragraph selector and three check boxes, and ReadFromControls
 * copies them back. Both let the base class handle its own fields first, then cast the paragraph
 * to NGPluginParagraphShadowCopy, so they expect that type. The selector's GotoParagraph event is
 * passed on as a routed event that carries the chosen UID.
 */
using ZalvaRo;
using System.Windows;

namespace NGPluginParagraphShadowCopyNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session) : base()
        {
            InitializeComponent();
            // Kept on the control so the editor can use the session it was created for.
            this.Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphShadowCopy).SourceUID = paragraphSelectorSource.SelectedUID;
            (paragraph as NGPluginParagraphShadowCopy).SyncCaption = (bool)checkBoxSyncCaption.IsChecked;
            (paragraph as NGPluginParagraphShadowCopy).SyncAdvanced = (bool)checkBoxSyncAdvanced.IsChecked;
            (paragraph as NGPluginParagraphShadowCopy).SyncVisibility = (bool)checkBoxSyncVisibility.IsChecked;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            // The cast below gives null for any other paragraph type.
            base.WriteToControls(paragraph);
            NGPluginParagraphShadowCopy shadowCopy = paragraph as NGPluginParagraphShadowCopy;
            paragraphSelectorSource.SelectedUID = shadowCopy.SourceUID;
            checkBoxSyncCaption.IsChecked = shadowCopy.SyncCaption;
            checkBoxSyncAdvanced.IsChecked = shadowCopy.SyncAdvanced;
            checkBoxSyncVisibility.IsChecked = shadowCopy.SyncVisibility;
        }

        private void ParagraphSelectorSource_GotoParagraph(object sender, RoutedEventArgs e)
        {
            // An empty UID, which is also the paragraph's default SourceUID, means no source is
            // chosen, so no navigation event is raised.
            if (paragraphSelectorSource.SelectedUID != "")
            {
                RaiseEvent(new GotoParagraphEventArgs(GotoParagraphRoutedEvent, paragraphSelectorSource.SelectedUID));
            }
        }
    }
}
