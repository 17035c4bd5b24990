/*
 * Edits the text items selected on a stage. Setting CurrentItem loads the item's HTML, text color,
 * hyperlink color and local-override flag into an HTML editor, two color selectors and a check
 * box. Each control's handler copies a changed value to every StageItemText the stage reports as
 * selected. A value counts as changed only when it differs from currentItem, so the load does not
 * write back. CurrentItem must be set before any handler runs, because each handler reads it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ZalvaRo;

using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
    public partial class StageItemTextEditor : UserControl
    {
        /// <summary>
        /// The item shown in the controls and used as the reference for change detection.
        /// </summary>
        private StageItemText currentItem;

        [System.ComponentModel.Category("Common Properties")]
        public StageItemText CurrentItem
        {
            get { return this.currentItem; }
            set
            {
                this.currentItem = value;
                this.WriteToControls();
            }
        }

        public static readonly DependencyProperty SessionProperty =
        DependencyProperty.Register("Session", typeof(NGSession),
        typeof(StageItemTextEditor), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private void WriteToControls()
        {
            this.htmlEditor.HTML = this.currentItem.Text;
            this.colorSelector.SelectedColor = this.currentItem.Color;
            this.colorSelectorHyperlink.SelectedColor = this.currentItem.HyperlinkColor;
            this.checkBoxLocalOverride.IsChecked = this.currentItem.LocalOverride;
        }

        private Stage stage;

        public StageItemTextEditor(Stage stage, NGSession session)
        {
            this.InitializeComponent();
            this.stage = stage;
            this.Session = session;
        }

        internal void FocusEx()
        {
            // Focus goes to the rich text box inside the HTML editor so typing can start at once.
            this.htmlEditor.richTextBoxHTML.Focus();
        }

        private void HTMLEditor_TextChanged(object sender, RoutedEventArgs e)
        {
                // The editor's HTML is read once and reused for the comparison and for every
                // assignment.
                string text = this.htmlEditor.HTML;
                if (text != this.currentItem.Text)
                {
                    foreach (StageItemText s in this.stage.SelectedItems<StageItemText>())
                    {
                        s.Text = text;
                    }
                }
        }

        private void colorSelector_ColorChanged(Color color)
        {
            if (this.colorSelector.SelectedColor != this.currentItem.Color)
            {
                foreach (StageItemText s in this.stage.SelectedItems<StageItemText>())
                {
                    s.Color = this.colorSelector.SelectedColor;
                }
            }
        }

        private void colorSelectorHyperlink_ColorChanged(Color color)
        {
            if (this.colorSelectorHyperlink.SelectedColor != this.currentItem.HyperlinkColor)
            {
                foreach (StageItemText s in this.stage.SelectedItems<StageItemText>())
                {
                    s.HyperlinkColor = this.colorSelectorHyperlink.SelectedColor;
                }
            }
        }

        private void checkBoxLocalOverride_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked differs from any bool, passes this test, and is stored as false.
            if (this.checkBoxLocalOverride.IsChecked != this.currentItem.LocalOverride)
            {
                foreach (StageItemText s in this.stage.SelectedItems<StageItemText>())
                {
                    s.LocalOverride = this.checkBoxLocalOverride.IsChecked == true;
                }
            }
        }
    }
}
