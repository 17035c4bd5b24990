/*
 * Editor panel for a table-of-contents paragraph. The constructor stores the session and builds a
 * style controller over a fixed style folder. WriteToControls copies the paragraph's style UID and
 * icon color into the style list box and the color picker, and ReadFromControls copies them back
 * after the base class has handled its own fields. Both methods need an NGPluginParagraphTOC.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTOCNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        #region Properties

        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }

        /// <summary>
        /// Registered with a null default, so StyleController is null until the constructor assigns
        /// it.
        /// </summary>
        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(EditorControlDefault), new UIPropertyMetadata(null));

        #endregion

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            // Session has to be assigned first because the style controller is created from it on
            // the next line.
            Session = session;
            StyleController = new NGStyleController(Session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphtoc/styles/");
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base call runs first, and then this control writes the TOC-specific fields.
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTOC).PluginStyle = listBoxStyle.SelectedUID;
            (paragraph as NGPluginParagraphTOC).ColorIcon = colorPickerStyle.SelectedColor;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // If the paragraph is not an NGPluginParagraphTOC, this cast gives null and the next
            // line throws.
            NGPluginParagraphTOC nGPluginParagraphTextbox = paragraph as NGPluginParagraphTOC;
            listBoxStyle.SelectedUID = nGPluginParagraphTextbox.PluginStyle;
            colorPickerStyle.SelectedColor = nGPluginParagraphTextbox.ColorIcon;
        }
    }

}
