/*
 * Edits a folders-and-pages footer element through a WPF user control, copying column count, root
 * folder and margins between the element and the controls. Element must hold an element of that
 * type before ReadFromElement or WriteToElement runs. An empty RootFolder string marks the
 * standard root and selects radioButtonStandard. Any other value is a folder UID held by
 * folderSelector. WriteToElement turns the radio choice back into that same empty-string
 * convention.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class EditNGCustomFooterElementFoldersAndPages : UserControl, IEditElement
    {

        #region Fields

        private NGCustomFooterElementFoldersAndPages element;

        #endregion

        #region Dependency properties

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditNGCustomFooterElementFoldersAndPages), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public EditNGCustomFooterElementFoldersAndPages()
        {
            InitializeComponent();
            // Keys 0 to 4 are the values stored in Columns; counts 2 to 4 share the columnsMore
            // caption with the number formatted into it.
            comboBoxColumns.ItemsSource =
               new Dictionary<int, string>() {
                    { 0, (string)Resources["columnsZero"] },
                    { 1, (string)Resources["columnsOne"] },
                    { 2, string.Format((string)Resources["columnsMore"], 2) },
                    { 3, string.Format((string)Resources["columnsMore"], 3) },
                    { 4, string.Format((string)Resources["columnsMore"], 4) }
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
                // Any other element type leaves the field null.
                element = value as NGCustomFooterElementFoldersAndPages;
            }
        }
        public void ReadFromElement()
        {
            comboBoxColumns.SelectedValue = element.Columns;
            // In standard mode the selector is still preset to a fixed UID, so switching to the
            // user option starts from a filled selector.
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
        }
        public void WriteToElement()
        {
            // Unboxing SelectedValue to int requires an entry to be selected.
            element.Columns = (int)comboBoxColumns.SelectedValue;
            // Standard mode stores the empty string and drops whatever UID the selector holds,
            // matching the test in ReadFromElement.
            if ((bool)radioButtonStandard.IsChecked)
                element.RootFolder = "";
            else
                element.RootFolder = folderSelector.ObjectUID;
            // Empty margin boxes fall back to 0 on top and 10 at the bottom.
            element.MarginTop = textBoxMarginTop.Value ?? 0;
            element.MarginBottom = textBoxMarginBottom.Value ?? 10;
        }

        #endregion

    }
}
