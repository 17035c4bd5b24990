/*
 * Edits a pages footer element through a WPF user control, moving root folder, margins and
 * alignment between the element and the controls. Element must hold a pages element before
 * ReadFromElement or WriteToElement runs. An empty RootFolder means the standard option. A
 * non-empty one is a folder UID shown in folderSelector, and the radio buttons decide which of the
 * two WriteToElement stores.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class EditNGCustomFooterElementPages : UserControl, IEditElement
    {

        #region Fields

        private NGCustomFooterElementPages element;

        #endregion

        #region Dependency properties

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditNGCustomFooterElementPages), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public EditNGCustomFooterElementPages()
        {
            InitializeComponent();
            // Keys are the alignment tokens kept in the element; values are captions from this
            // control's resources.
            comboBoxAlignment.ItemsSource =
              new Dictionary<string, string>() {
                    { "left", (string)Resources["left"] },
                    { "center", (string)Resources["center"] },
                    { "right", (string)Resources["right"] }
            };
        }

        #endregion

        #region IEditElement implementation

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public NGCustomFooterElement Element
        {
            get { return element; }
            set
            {
                // The as cast leaves the field null for any other element type.
                element = value as NGCustomFooterElementPages;
            }
        }
        public void ReadFromElement()
        {
            // Empty string selects the standard option; the selector is then preset to a fixed UID
            // so the user option starts with a folder.
            if (element.RootFolder == "")
            {
                radioButtonStandard.IsChecked = true;
                folderSelector.ObjectUID = "w0000000000000000000000000000013";
            }
            else
            {
                radioButtonUser.IsChecked = true;
                folderSelector.ObjectUID = element.RootFolder;
            }
            textBoxMarginTop.Value = element.MarginTop;
            textBoxMarginBottom.Value = element.MarginBottom;
            comboBoxAlignment.SelectedValue = element.Alignment;
        }
        public void WriteToElement()
        {
            // Standard mode writes the empty-string marker and ignores the selector's UID.
            if ((bool)radioButtonStandard.IsChecked)
                element.RootFolder = "";
            else
                element.RootFolder = folderSelector.ObjectUID;
            element.MarginTop = textBoxMarginTop.Value ?? 0;
            // Empty boxes fall back to 0 on top and 10 at the bottom.
            element.MarginBottom = textBoxMarginBottom.Value ?? 10;
            // The cast yields null if no alignment entry is selected.
            element.Alignment = (string)comboBoxAlignment.SelectedValue;
        }

        #endregion

    }
}
