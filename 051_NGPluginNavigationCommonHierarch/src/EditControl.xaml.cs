/*
 * Edits one navigation property through a WPF form. The constructor subscribes to the property
 * item's ValueChanged event and loads the parsed value into the controls. Each control handler
 * then writes one field back. currentValue is the working copy that all handlers share. A change
 * updates one field of it and re-serializes the whole struct into PropertyItem.Value, so every
 * write stores all sixteen comma-separated fields. Each handler first compares the control with
 * the stored field and writes only when they differ.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationCommonHierarchicalNS
{
    /// <summary>
    /// Interaction logic for EditControl.xaml
    /// </summary>
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Only the one-argument constructor sets this, and it is the one CreateEditControl uses;
        /// Update and every handler dereference it, so they expect that constructor.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }

        /// <summary>
        /// Passing just the ID splits into one element, so the struct constructor falls back to its
        /// defaults (black Tahoma 12, bold folders, hover underline on); handlers therefore have a
        /// full value to edit even if Update never finds an ID-prefixed string.
        /// </summary>
        private NGValueCommonHierarchical currentValue = new NGValueCommonHierarchical(NGPluginNavigationCommonHierarchical.ID);

        public EditControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first so the named controls exist before Update fills them;
        /// subscribing before the first Update keeps later outside changes in sync.
        /// </summary>
        public EditControl(PropertyItemNavigation propertyItem)
        {
            InitializeComponent();
            this.PropertyItem = propertyItem;
            propertyItem.ValueChanged += propertyItem_ValueChanged;
            this.Update();
        }

        /// <summary>
        /// Copies the stored string into the controls, but only when it starts with ID; otherwise
        /// currentValue and the controls keep what they already held. currentValue is replaced
        /// before any control is set, so a change handler fired by these assignments finds the
        /// control equal to the field and writes nothing back.
        /// </summary>
        private void Update()
        {
            if (this.PropertyItem.Value.StartsWith(NGPluginNavigationCommonHierarchical.ID))
            {
                currentValue = new NGValueCommonHierarchical(this.PropertyItem.Value);

                checkBoxLightbox.IsChecked = currentValue.Lightbox;
                this.colorSelectorTextFolder.SelectedColor = currentValue.ColorTextFolder;
                this.comboBoxFontFamilyFolder.SelectedFontFamily = currentValue.FontFamilyFolder;
                this.comboBoxFontSizeFolder.SelectedFontSize = currentValue.FontSizeFolder;
                this.checkBoxBoldFolder.IsChecked = currentValue.BoldFolder;
                this.checkBoxItalicFolder.IsChecked = currentValue.ItalicFolder;
                this.checkBoxUppercaseFolder.IsChecked = currentValue.UppercaseFolder;

                this.colorSelectorTextPage.SelectedColor = currentValue.ColorTextPage;
                this.comboBoxFontFamilyPage.SelectedFontFamily = currentValue.FontFamilyPage;
                this.comboBoxFontSizePage.SelectedFontSize = currentValue.FontSizePage;
                this.checkBoxBoldPage.IsChecked = currentValue.BoldPage;
                this.checkBoxItalicPage.IsChecked = currentValue.ItalicPage;
                this.checkBoxUppercasePage.IsChecked = currentValue.UppercasePage;

                this.colorSelectorTextHoverPage.SelectedColor = currentValue.ColorTextHoverPage;
                this.checkBoxHoverUnderlinePage.IsChecked = currentValue.UnderlineHoverPage;
            }
        }

        /// <summary>
        /// Re-reads the whole value whenever the property item reports a change, so the form
        /// follows edits made elsewhere.
        /// </summary>
        void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            this.Update();
        }

        /// <summary>
        /// IsChecked is bool?, and a null (indeterminate) state compares unequal to any bool; it is
        /// then stored as false, e.g. null with Lightbox false still rewrites the value, unchanged
        /// in content.
        /// </summary>
        private void checkBoxLightbox_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.Lightbox != checkBoxLightbox.IsChecked)
            {
                currentValue.Lightbox = checkBoxLightbox.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        /// <summary>
        /// The color argument is not used; the handler reads SelectedColor from the selector
        /// itself.
        /// </summary>
        private void colorSelectorTextFolder_ColorChanged(Color color)
        {
            if (currentValue.ColorTextFolder != colorSelectorTextFolder.SelectedColor)
            {
                currentValue.ColorTextFolder = colorSelectorTextFolder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Font family names are compared as strings, so only a different name causes a write.
        /// </summary>
        private void comboBoxFontFamilyFolder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontFamilyFolder != comboBoxFontFamilyFolder.SelectedFontFamily)
            {
                currentValue.FontFamilyFolder = comboBoxFontFamilyFolder.SelectedFontFamily;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Sizes are doubles compared exactly; any selection yielding a different number rewrites
        /// the value.
        /// </summary>
        private void comboBoxFontSizeFolder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontSizeFolder != comboBoxFontSizeFolder.SelectedFontSize)
            {
                currentValue.FontSizeFolder = comboBoxFontSizeFolder.SelectedFontSize;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// The folder and page check boxes below follow the same nullable comparison as the
        /// lightbox box, each owning one bool field.
        /// </summary>
        private void checkBoxBoldFolder_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.BoldFolder != checkBoxBoldFolder.IsChecked)
            {
                currentValue.BoldFolder = checkBoxBoldFolder.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxItalicFolder_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ItalicFolder != checkBoxItalicFolder.IsChecked)
            {
                currentValue.ItalicFolder = checkBoxItalicFolder.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxUppercaseFolder_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.UppercaseFolder != checkBoxUppercaseFolder.IsChecked)
            {
                currentValue.UppercaseFolder = checkBoxUppercaseFolder.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Page text colour is kept apart from the folder colour and serialized in its own field.
        /// </summary>
        private void colorSelectorTextPage_ColorChanged(Color color)
        {
            if (currentValue.ColorTextPage != colorSelectorTextPage.SelectedColor)
            {
                currentValue.ColorTextPage = colorSelectorTextPage.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxFontFamilyPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontFamilyPage != comboBoxFontFamilyPage.SelectedFontFamily)
            {
                currentValue.FontFamilyPage = comboBoxFontFamilyPage.SelectedFontFamily;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxFontSizePage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontSizePage != comboBoxFontSizePage.SelectedFontSize)
            {
                currentValue.FontSizePage = comboBoxFontSizePage.SelectedFontSize;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxBoldPage_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.BoldPage != checkBoxBoldPage.IsChecked)
            {
                currentValue.BoldPage = checkBoxBoldPage.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxItalicPage_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ItalicPage != checkBoxItalicPage.IsChecked)
            {
                currentValue.ItalicPage = checkBoxItalicPage.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxUppercasePage_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.UppercasePage != checkBoxUppercasePage.IsChecked)
            {
                currentValue.UppercasePage = checkBoxUppercasePage.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// The hover colour is one of the three colours published as dependencies by the plugin,
        /// under the ".pagehover" key.
        /// </summary>
        private void colorSelectorTextHoverPage_ColorChanged(Color color)
        {
            if (currentValue.ColorTextHoverPage != colorSelectorTextHoverPage.SelectedColor)
            {
                currentValue.ColorTextHoverPage = colorSelectorTextHoverPage.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Last of the handlers; like the others it re-serializes the entire struct, not just this
        /// flag.
        /// </summary>
        private void checkBoxHoverUnderlinePage_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.UnderlineHoverPage != checkBoxHoverUnderlinePage.IsChecked)
            {
                currentValue.UnderlineHoverPage = checkBoxHoverUnderlinePage.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
