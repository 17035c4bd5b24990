/*
 * Edits a contact footer element through a WPF user control. Element stores the incoming element
 * cast to the contact type. ReadFromElement copies its margins, alignment and categories into the
 * controls, and WriteToElement copies the controls back. Element must hold a contact element
 * before either method runs. Categories travel as one comma-separated string whose tokens match
 * the Tag of each checkbox in stackPanelCategories.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class EditNGCustomFooterElementContact : UserControl, IEditElement
    {

        #region Fields

        /// <summary>
        /// Typed element being edited; it stays null until Element is assigned an element of this
        /// type.
        /// </summary>
        private NGCustomFooterElementContact element;

        #endregion

        #region Dependency properties

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditNGCustomFooterElementContact), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public EditNGCustomFooterElementContact()
        {
            InitializeComponent();
            // Keys are the tokens saved in the element's Alignment; values are captions read from
            // this control's resources.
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
                // The as cast yields null for any other element type instead of throwing.
                element = value as NGCustomFooterElementContact;
            }
        }
        public void ReadFromElement()
        {
            textBoxMarginTop.Value = element.MarginTop;
            textBoxMarginBottom.Value = element.MarginBottom;
            comboBoxAlignment.SelectedValue = element.Alignment;
            // Example: "phone,mail" gives two tokens, and only boxes tagged exactly "phone" or
            // "mail" get checked; Split does not trim, so " mail" would match nothing.
            string[] input = element.Categories.Split(',');
            // Every child of the panel must be a CheckBox, or the foreach cast throws.
            foreach (CheckBox checkBox in stackPanelCategories.Children)
                checkBox.IsChecked = input.Contains((string)checkBox.Tag);
        }
        public void WriteToElement()
        {
            element.MarginTop = textBoxMarginTop.Value ?? 0;
            // An empty margin box falls back to 0 on top and 10 at the bottom.
            element.MarginBottom = textBoxMarginBottom.Value ?? 10;
            element.Alignment = (string)comboBoxAlignment.SelectedValue;
            List<string> output = new List<string>();
            foreach (CheckBox checkBox in stackPanelCategories.Children)
                if ((bool)checkBox.IsChecked)
                    output.Add((string)checkBox.Tag);
            // Tokens follow the panel's child order; with no box checked the result is an empty
            // string.
            element.Categories = string.Join(",", output);
        }

        #endregion

    }
}
