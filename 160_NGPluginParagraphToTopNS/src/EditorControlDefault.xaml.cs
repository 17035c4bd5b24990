/*
 * A WPF editor control for a to-top paragraph, where the user picks a style, a color and an
 * alignment. WriteToControls copies a paragraph's values into the style list, color selector and
 * alignment combo box, and ReadFromControls writes the user's choices back. Both run the base
 * version first. The constructor must call InitializeComponent before it touches the named
 * controls and Resources.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphToTopNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Registered as a dependency property so the XAML can bind to it. It stays null until the
        /// constructor assigns a controller.
        /// </summary>
        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(EditorControlDefault), new PropertyMetadata(null));
        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            Session = session;

            // Built only after Session is assigned, and from the same session object the control
            // received.
            StyleController = new NGStyleController(session, "classes/plugins/ngpluginparagraph/ngpluginparagraphtotop/styles");

            // The keys are the alignment strings stored on the paragraph, such as the default
            // "right". The values are captions read from this control's Resources.
            comboBoxAlignment.ItemsSource = new Dictionary<string, string>()
            {
                {"left", (string) Resources["left"]},
                {"center", (string) Resources["center"]},
                {"right", (string) Resources["right"]}
            };

        }
        /// <summary>
        /// The paragraph is cast with "as", so anything other than an NGPluginParagraphToTop
        /// becomes null and these assignments throw.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphToTop).ToTopStyle = listBoxStyle.SelectedUID;
            (paragraph as NGPluginParagraphToTop).ToTopColor = colorSelector.SelectedColor;
            (paragraph as NGPluginParagraphToTop).ToTopAlignment = (string) comboBoxAlignment.SelectedValue;

        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            // Same cast rule as ReadFromControls: a paragraph of another type fails on the next
            // line.
            NGPluginParagraphToTop pluginParagraph = paragraph as NGPluginParagraphToTop;
            listBoxStyle.SelectedUID = pluginParagraph.ToTopStyle;
            colorSelector.SelectedColor = pluginParagraph.ToTopColor;
            comboBoxAlignment.SelectedValue = pluginParagraph.ToTopAlignment;
        }
    }
}
