/*
 * A modal dialog edits one table cell, with one tab per cell kind. The static EditCell overloads
 * build the window and show it modally. On Loaded, WriteToControls selects the tab for the cell's
 * current kind, fills that tab from the cell, and resets the other tabs to defaults. On OK, Accept
 * validates only the selected tab, then ReadFromControls writes that tab's values back to Cell and
 * sets the cell's type from the tab, so switching tabs changes the cell's kind. The Cell property
 * and the named controls are the only state the steps share. When the session is not a shop, the
 * Product tab is removed and its fields are nulled, and later code checks tabItemProduct for null.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows.Threading;

namespace NGPluginParagraphTableNS
{
    public partial class WindowEditCell : Window
    {
        /// <summary>
        /// The cell being edited, held in a dependency property; the window reads from it and
        /// writes back into it directly rather than into a copy.
        /// </summary>
        [Category("Common Properties")]
        public FlexTableCell Cell
        {
            get { return (FlexTableCell)GetValue(CellProperty); }
            set { SetValue(CellProperty, value); }
        }
        public static readonly DependencyProperty CellProperty = DependencyProperty.Register
            ("Cell", typeof(FlexTableCell), typeof(WindowEditCell),
            new UIPropertyMetadata(null));


        public WindowEditCell(FlexTableCell cell) : base()
        {
            // Cell is assigned before InitializeComponent, so it already holds the cell while the
            // XAML-defined elements are created.
            Cell = cell;

            InitializeComponent();

            if (!cell.OwnerTable.Session.IsShop)
            {
                // No product tab in the template because we're not a shop.
                tabItemProduct.Content = null;
                // Nulling productSelector and tabItemProduct marks the product tab as absent;
                // WriteToControlsProduct, ReadFromControlsProduct and Validate test tabItemProduct
                // for null before using it.
                productSelector = null;
                tabControlMain.Items.Remove(tabItemProduct);
                tabItemProduct = null;
            }
        }

        /// <summary>
        /// Shows the dialog centred on screen with no owner; ShowDialog returns a nullable bool,
        /// and only an explicit true becomes true, so false or null both report that nothing was
        /// accepted.
        /// </summary>
        public static bool EditCell(FlexTableCell cell)
        {
            bool? ret;
            Window wEditCell = new WindowEditCell(cell);
            wEditCell.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ret = wEditCell.ShowDialog();
            return ret == true;
        }
        /// <summary>
        /// Same as the unowned overload, but the dialog is owned by and centred over the given
        /// window.
        /// </summary>
        public static bool EditCell(FlexTableCell cell, Window owner)
        {
            bool? ret;
            Window wEditCell = new WindowEditCell(cell);
            wEditCell.Owner = owner;
            wEditCell.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ret = wEditCell.ShowDialog();
            return ret == true;
        }
        /// <summary>
        /// Finds the window that hosts the control through GetParentWindow and passes it to the
        /// owner overload.
        /// </summary>
        public static bool EditCell(FlexTableCell cell, System.Windows.Controls.Control owner)
        {
            return EditCell(cell, owner.GetParentWindow());
        }

        /// <summary>
        /// Validation runs before any value is written, so a rejected dialog leaves the cell
        /// untouched; the int and double readers call Parse and depend on the matching TryParse
        /// check having already passed here.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Fills the controls from Cell and picks the starting tab; it is called from
        /// Window_Loaded, so the XAML elements exist by the time it runs.
        /// </summary>
        private void WriteToControls()
        {
            // Help the templates figure out their context
            htmlEditorText.TypographyContext = Cell.IsHeader ? HTMLEditor.TypographyContexts.TableHeader : HTMLEditor.TypographyContexts.TableCell;

            // The editor and the list box get the table's session before any HTML is assigned to
            // them in the type-specific writers below.
            htmlEditorText.Session = Cell.OwnerTable.Session;
            listBoxList.Session = Cell.OwnerTable.Session;
            listBoxList.TypographyContext = Cell.IsHeader ? HTMLEditor.TypographyContexts.TableHeader : HTMLEditor.TypographyContexts.TableCell;

            switch (Cell.CellType)
            {
                case CellTypes.Text:
                    WriteToControlsText();
                    break;
                case CellTypes.Int:
                    WriteToControlsInt();
                    break;
                case CellTypes.Double:
                    WriteToControlsDouble();
                    break;
                case CellTypes.Date:
                    WriteToControlsDate();
                    break;
                case CellTypes.Boolean:
                    WriteToControlsBoolean();
                    break;
                case CellTypes.Picture:
                    WriteToControlsPicture();
                    break;
                case CellTypes.Icon:
                    WriteToControlsIcon();
                    break;
                case CellTypes.Button:
                    WriteToControlsButton();
                    break;
                case CellTypes.Empty:
                    WriteToControlsEmpty();
                    break;
                case CellTypes.List:
                    WriteToControlsList();
                    break;
                case CellTypes.Product:
                    WriteToControlsProduct();
                    break;
                default:
                    // A cell type not listed here opens on the Text tab.
                    WriteToControlsText();
                    break;
            }
            // Tabs that don't match the cell's type start from fixed defaults, so a user who
            // switches to one finds a known state: no picture, enlarge on click, fill scaling, no
            // icon at size 24, and today's date.
            if (Cell.CellType != CellTypes.Picture)
            {
                pictureSelector.PictureUID = "";
                radioButtonClickBehaviourEnlarge.IsChecked = true;
                radioButtonScaleModeFill.IsChecked = true;
            }
            if (Cell.CellType != CellTypes.Icon)
            {
                listBoxIcon.SelectedUID = "";
                radioButtonSize24.IsChecked = true;
            }
            if (Cell.CellType != CellTypes.Date)
            {
                datePicker.SelectedDate = System.DateTime.Now;
            }
        }
        private void WriteToControlsBoolean()
        {
            checkBoxBoolean.IsChecked = Cell.ValueBoolean;

            // The tab item is focused here, which in WPF also selects it, rather than setting
            // IsSelected as the picture, icon and text writers do.
            tabItemBoolean.Focus();
            // Focus moves to the checkbox at ContextIdle priority, after loading and layout have
            // finished, so the newly shown tab's content can take focus.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                checkBoxBoolean.Focus();
            }), DispatcherPriority.ContextIdle);
        }
        private void WriteToControlsDate()
        {
            datePicker.SelectedDate = Cell.ValueDate;

            tabItemDate.Focus();
        }
        private void WriteToControlsDouble()
        {
            // Shown with two decimals, so 3.14159 appears as "3.14"; accepting without editing
            // stores 3.14. ToString and the later Parse both use the current culture, so the
            // decimal separator matches.
            textBoxDouble.Text = Cell.ValueDouble.ToString("0.00");

            tabItemDouble.Focus();
            Dispatcher.BeginInvoke((Action)(() =>
            {
                textBoxDouble.Focus();
                textBoxDouble.SelectAll();
            }), DispatcherPriority.ContextIdle);
        }
        private void WriteToControlsInt()
        {
            tabItemInt.Focus();
            textBoxInt.Text = Cell.ValueInt.ToString();
            // Focus and select-all are deferred until idle, so typing replaces the whole number at
            // once.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                textBoxInt.Focus();
                textBoxInt.SelectAll();
            }), DispatcherPriority.ContextIdle);
        }
        private void WriteToControlsButton()
        {
            textBoxButtonCaption.Text = Cell.ValueButton.Caption;
            // The stored link string is wrapped in an NGLink for the selector;
            // ReadFromControlsButton turns it back into a string with ToString.
            linkSelectorButton.SelectedLink = new NGLink(Cell.ValueButton.Link);

            tabItemButton.Focus();
            Dispatcher.BeginInvoke((Action)(() =>
            {
                textBoxButtonCaption.Focus();
                textBoxButtonCaption.SelectAll();
            }), DispatcherPriority.ContextIdle);
        }
        private void WriteToControlsIcon()
        {
            listBoxIcon.SelectedUID = Cell.ValueIconUID.IconUID;

            tabItemIcon.IsSelected = true;
            // Only 64, 48, 32 and 24 have their own buttons; any other stored size, for example
            // 20, is shown as 16.
            switch (Cell.ValueIconUID.Size)
            {
                case 64:
                    radioButtonSize64.IsChecked = true;
                    break;
                case 48:
                    radioButtonSize48.IsChecked = true;
                    break;
                case 32:
                    radioButtonSize32.IsChecked = true;
                    break;
                case 24:
                    radioButtonSize24.IsChecked = true;
                    break;
                default:
                    radioButtonSize16.IsChecked = true;
                    break;
            }
            linkSelectorIcon.SelectedLink = new NGLink(Cell.ValueIconUID.Link);
            // The link title is kept apart from the link string, so it is copied onto the new
            // link's properties after the link is built.
            linkSelectorIcon.SelectedLink.Properties.Title = Cell.ValueIconUID.LinkTitle;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                listBoxIcon.Focus();
            }), DispatcherPriority.ContextIdle);
        }
        private void WriteToControlsPicture()
        {
            pictureSelector.PictureUID = Cell.ValuePictureUID.PictureUID;
            switch (Cell.ValuePictureUID.ClickBehaviour)
            {
                case NGPicture.PictureClickBehaviours.DoNothing:
                    radioButtonClickBehaviourDoNothing.IsChecked = true;
                    break;
                case NGPicture.PictureClickBehaviours.Enlarge:
                    radioButtonClickBehaviourEnlarge.IsChecked = true;
                    break;
                // Only the Link behaviour loads the link selector; for DoNothing and Enlarge the
                // selector keeps whatever it had.
                case NGPicture.PictureClickBehaviours.Link:
                    radioButtonClickBehaviourLink.IsChecked = true;
                    linkSelectorPicture.SelectedLink = new NGLink(Cell.ValuePictureUID.Link);
                    linkSelectorPicture.SelectedLink.Properties.Title = Cell.ValuePictureUID.LinkTitle;
                    break;
            }
            // A scale mode other than Fill or Center leaves the radio buttons as the XAML set
            // them.
            switch (Cell.ValuePictureUID.ScaleMode)
            {
                case NGPictureCell.ScaleModes.Fill:
                    radioButtonScaleModeFill.IsChecked = true;
                    break;
                case NGPictureCell.ScaleModes.Center:
                    radioButtonScaleModeCenter.IsChecked = true;
                    break;
            }

            tabItemPicture.IsSelected = true;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                pictureSelector.Focus();
            }), DispatcherPriority.ContextIdle);
        }
        private void WriteToControlsText()
        {
            tabItemText.IsSelected = true;
            htmlEditorText.HTML = Cell.ValueText;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                // Focus goes to the editor's inner rich text box rather than to the editor itself.
                htmlEditorText.richTextBoxHTML.Focus();
            }), DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Does nothing when the product tab was removed in the constructor, so the window then
        /// opens on whatever tab the XAML selects.
        /// </summary>
        private void WriteToControlsProduct()
        {
            if (tabItemProduct != null)
            {
                tabItemProduct.IsSelected = true;
                productSelector.ObjectUID = Cell.ValueProductUID;
            }
        }

        private void WriteToControlsList()
        {
            tabItemList.IsSelected = true;
            listBoxList.HTML = Cell.ValueList;
        }

        /// <summary>
        /// An empty cell opens on the Text tab with no content; if accepted, ReadFromControlsText
        /// stores it as a Text cell with the editor's HTML.
        /// </summary>
        private void WriteToControlsEmpty()
        {
            tabItemText.IsSelected = true;
            htmlEditorText.HTML = "";
            Dispatcher.BeginInvoke((Action)(() =>
            {
                htmlEditorText.richTextBoxHTML.Focus();
            }), DispatcherPriority.ContextIdle);

        }

        /// <summary>
        /// The cell's new type comes from the selected tab, not from its old type, and the first
        /// selected tab in this order wins.
        /// </summary>
        private void ReadFromControls()
        {
            if (tabItemText.IsSelected) ReadFromControlsText();
            else if (tabItemList.IsSelected) ReadFromControlsList();
            else if (tabItemInt.IsSelected) ReadFromControlsInt();
            else if (tabItemDouble.IsSelected) ReadFromControlsDouble();
            else if (tabItemDate.IsSelected) ReadFromControlsDate();
            else if (tabItemBoolean.IsSelected) ReadFromControlsBoolean();
            else if (tabItemPicture.IsSelected) ReadFromControlsPicture();
            else if (tabItemButton.IsSelected) ReadFromControlsButton();
            else if (tabItemIcon.IsSelected) ReadFromControlsIcon();
            else if (tabItemProduct.IsSelected) ReadFromControlsProduct();
        }
        private void ReadFromControlsButton()
        {
            Cell.CellType = CellTypes.Button;
            // The caption and the link are stored as plain strings; ValidateButton has already
            // rejected an empty caption and an undefined link.
            Cell.ValueButton = new NGButtonCell(textBoxButtonCaption.Text, linkSelectorButton.SelectedLink.ToString());
        }
        private void ReadFromControlsPicture()
        {
            Cell.CellType = CellTypes.Picture;
            // Center only when its button is checked; otherwise Fill.
            NGPictureCell.ScaleModes mode = radioButtonScaleModeCenter.IsChecked == true ? NGPictureCell.ScaleModes.Center : NGPictureCell.ScaleModes.Fill;
            // The three click behaviours form separate checks; the last checked one decides the
            // value. Link and title are passed as empty strings unless the behaviour is Link.
            if (radioButtonClickBehaviourDoNothing.IsChecked == true)
                Cell.ValuePictureUID = new NGPictureCell(pictureSelector.PictureUID, NGPicture.PictureClickBehaviours.DoNothing, "", "", mode);
            if (radioButtonClickBehaviourEnlarge.IsChecked == true)
                Cell.ValuePictureUID = new NGPictureCell(pictureSelector.PictureUID, NGPicture.PictureClickBehaviours.Enlarge, "", "", mode);
            if (radioButtonClickBehaviourLink.IsChecked == true)
                Cell.ValuePictureUID = new NGPictureCell(pictureSelector.PictureUID, NGPicture.PictureClickBehaviours.Link, linkSelectorPicture.SelectedLink.ToString(), linkSelectorPicture.SelectedLink.Properties.Title, mode);
        }
        private void ReadFromControlsIcon()
        {
            Cell.CellType = CellTypes.Icon;
            // Starts at 16 and is replaced by whichever larger size is checked, so if only the 16
            // button is checked the size stays 16.
            int size = 16;
            if (radioButtonSize64.IsChecked == true)
                size = 64;
            if (radioButtonSize48.IsChecked == true)
                size = 48;
            if (radioButtonSize32.IsChecked == true)
                size = 32;
            if (radioButtonSize24.IsChecked == true)
                size = 24;
            Cell.ValueIconUID = new NGIconCell(listBoxIcon.SelectedUID, size, linkSelectorIcon.SelectedLink.ToString(), linkSelectorIcon.SelectedLink.Properties.Title);
        }
        private void ReadFromControlsBoolean()
        {
            Cell.CellType = CellTypes.Boolean;
            // IsChecked is a nullable bool, and Value reads the bool inside it.
            Cell.ValueBoolean = checkBoxBoolean.IsChecked.Value;
        }
        private void ReadFromControlsDate()
        {
            Cell.CellType = CellTypes.Date;
            // If the user cleared the date, SelectedDate is null and the cell keeps its old date.
            if (datePicker.SelectedDate.HasValue)
                Cell.ValueDate = datePicker.SelectedDate.Value;
        }
        private void ReadFromControlsDouble()
        {
            Cell.CellType = CellTypes.Double;
            // The parse follows ValidateDouble's TryParse on the same text, so the two agree on
            // what counts as a number.
            Cell.ValueDouble = double.Parse(textBoxDouble.Text);
        }
        private void ReadFromControlsInt()
        {
            Cell.CellType = CellTypes.Int;
            // Safe to Parse because ValidateInt has just accepted the same text with TryParse.
            Cell.ValueInt = int.Parse(textBoxInt.Text);
        }
        private void ReadFromControlsText()
        {
            Cell.CellType = CellTypes.Text;
            // The HTML is stored as the editor returns it; the typography context set in
            // WriteToControls applies only while editing.
            Cell.ValueText = htmlEditorText.HTML;
        }
        private void ReadFromControlsList()
        {
            Cell.CellType = CellTypes.List;
            Cell.ValueList = listBoxList.HTML;
        }

        private void ReadFromControlsProduct()
        {
            if (tabItemProduct != null)
            {
                Cell.CellType = CellTypes.Product;
                // Stores the selector's UID; ValidateProduct has already rejected an empty one.
                Cell.ValueProductUID = productSelector.ObjectUID;
            }
        }


        /// <summary>
        /// Checks only the selected tab; Text, List, Date, Boolean and Icon need no check and
        /// return true.
        /// </summary>
        private bool Validate()
        {
            if (tabItemInt.IsSelected)
                return ValidateInt();
            else if (tabItemDouble.IsSelected)
                return ValidateDouble();
            else if (tabItemPicture.IsSelected)
                return ValidatePicture();
            else if (tabItemButton.IsSelected)
                return ValidateButton();
            else if (tabItemProduct != null && tabItemProduct.IsSelected)
                return ValidateProduct();
            else
                return true;
        }
        /// <summary>
        /// Rejects an empty caption first and puts focus back on the caption box, then rejects a
        /// link whose type is still Undefined; each failure shows its message from the window's
        /// resources.
        /// </summary>
        private bool ValidateButton()
        {
            if (textBoxButtonCaption.Text == "")
            {
                // The Resources indexer looks only in this window's own dictionary, while the
                // picture and number checks use FindResource, which also searches further up.
                MessageBox.Show((string)this.Resources["invalidCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxButtonCaption.Focus();
                return false;
            }
            if (linkSelectorButton.SelectedLink.LinkType == NGLink.LinkTypes.Undefined)
            {
                MessageBox.Show((string)this.Resources["invalidLink"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }
        private bool ValidateProduct()
        {
            // An empty UID means no product has been chosen.
            if (productSelector.ObjectUID == "")
            {
                MessageBox.Show((string)this.Resources["invalidProduct"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }
        private bool ValidatePicture()
        {
            // An empty UID means no picture has been chosen, whatever click behaviour or scale
            // mode is set.
            if (pictureSelector.PictureUID == "")
            {
                MessageBox.Show((string)FindResource("invalidPicture"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }
        private bool ValidateDouble()
        {
            double d;
            // On failure, the entered text is selected and focused, then inserted into the
            // message, so "abc" appears in the warning and can be typed over at once.
            if (!double.TryParse(textBoxDouble.Text, out d))
            {
                textBoxDouble.SelectAll();
                textBoxDouble.Focus();
                MessageBox.Show(string.Format((string)FindResource("invalidDouble"), textBoxDouble.Text), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            else
                return true;
        }
        private bool ValidateInt()
        {
            int i;
            // int.TryParse also fails on values outside the int range, so "3000000000" is rejected
            // here before int.Parse could see it.
            if (!int.TryParse(textBoxInt.Text, out i))
            {
                textBoxInt.SelectAll();
                textBoxInt.Focus();
                MessageBox.Show(string.Format((string)FindResource("invalidInt"), textBoxInt.Text), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            else
                return true;
        }


        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // If Ctrl alone or Shift alone is held, the click does nothing and the dialog stays
            // open; with no modifier or any other combination, Accept runs.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            { }
            else if (Keyboard.Modifiers == ModifierKeys.Shift)
            { }
            else
                if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled once, on load; nothing else in the window calls
            // WriteToControls again.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Shows help for this window through the help helper of NGPluginParagraphFactoryTable.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTable.HelpFileHelper, this);
        }
    }
}
