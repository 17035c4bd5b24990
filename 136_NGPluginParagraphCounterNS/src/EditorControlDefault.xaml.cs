/*
 * Edits a counter paragraph's settings. WriteToControls fills the digits, offset, style and
 * icon-colour controls from the paragraph and points the embedded counter at the paragraph's
 * stored object. ReadFromControls writes the edited values back.
 */
using ZalvaRo;
using System.Windows.Controls;

namespace NGPluginParagraphCounterNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {

        public EditorControlDefault(NGSession session)
        {

            InitializeComponent();

            Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // Adding 4 to the selected index reverses the mapping in WriteToControls, so index 4
            // becomes 8 digits. The offset text is parsed with NG.StringToInt.
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphCounter).Digits = comboBoxDigits.SelectedIndex + 4;
            (paragraph as NGPluginParagraphCounter).Offset = NG.StringToInt(textBoxOffset.Text);
            (paragraph as NGPluginParagraphCounter).Style = listBoxStyle.SelectedUID;
            (paragraph as NGPluginParagraphCounter).ColorIcon = colorSelecorIcon.SelectedColor;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
            base.WriteToControls(paragraph);

            NGPluginParagraphCounter p = paragraph as NGPluginParagraphCounter;

            // This loop adds seven entries, for 4 to 10 digits, so the item at index i stands for
            // i + 4.
            for(int i = 4; i <= 10; i++)
            {
                comboBoxDigits.Items.Add(i.ToString());
            }

            listBoxStyle.Session = Session;
            // The style list uses the style controller held by the counter factory.
            listBoxStyle.StyleController = ((NGPluginParagraphFactoryCounter)p.Factory).StyleController;

            counter.Offset = p.Offset;
            counter.Session = Session;
            // ObjectUID is set after Session and Offset, so the load it starts finds the session
            // ready and the offset already in place.
            counter.ObjectUID = p.ObjectUID;

            // The default of 8 digits selects index 4.
            comboBoxDigits.SelectedIndex = p.Digits - 4;

            textBoxOffset.Text = p.Offset.ToString();

            listBoxStyle.SelectedUID = p.Style;
            colorSelecorIcon.SelectedColor = p.ColorIcon;
        }

        private void textBoxOffset_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Parses the typed text with NG.StringToInt and passes it to the embedded counter as
            // its offset.
            counter.Offset = NG.StringToInt(textBoxOffset.Text);
        }
    }
}
