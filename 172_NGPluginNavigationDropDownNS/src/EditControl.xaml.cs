/*
 * A WPF editor for a navigation drop-down setting that is stored as one serialized string in a
 * PropertyItemNavigation. In one direction, Update parses that string into an NGValueDropDown held
 * in currentValue and pushes each field into its widget. In the other direction, every widget
 * handler compares its widget with the matching currentValue field, copies it over only when they
 * differ, and writes currentValue.ToString() back to PropertyItem.Value. Because Update replaces
 * currentValue before touching any widget, widget events raised while Update runs find equal
 * values and write nothing back. currentValue is the only state the two directions share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NGPluginNavigationDropDownNS;
using ZalvaRo.UI;

namespace NGPluginNavigationDropDownNS
{
    /// <summary>
    /// Interaction logic for EditControl.xaml
    /// </summary>
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Assigned only by the parameterless-plus-item constructor; with the parameterless
        /// constructor it stays null, and any handler that finds a difference would then
        /// dereference it.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }
        /// <summary>
        /// Starts as a fresh value built from the plugin ID, so handlers have something to compare
        /// against before Update has parsed a stored string. Update replaces it, while handlers
        /// mutate it in place and serialize it.
        /// </summary>
        private NGValueDropDown currentValue = new NGValueDropDown(NGPluginNavigationDropDown.ID);

        /// <summary>
        /// Fills comboBoxLevel with 11 entries so that a combo index equals a level number: index 0
        /// is "level0", index 1 is "level1", and indexes 2 through 10 use the formatted "level"
        /// resource.
        /// </summary>
        public EditControl()
        {
            this.InitializeComponent();
            comboBoxLevel.Items.Add((string)FindResource("level0"));
            comboBoxLevel.Items.Add((string)FindResource("level1"));
            // The bound is inclusive, so this adds 9 items, levels 2 to 10, keeping the maximum
            // index at 10 to match the range check in Update.
            for (int level=2; level<=10; level++)
            {
                comboBoxLevel.Items.Add(string.Format((string)FindResource("level"), level));
            }
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent and fills the level list first, so Update
        /// can set SelectedIndex on a populated combo. Subscribing before Update means any later
        /// change to the item's value refreshes the widgets.
        /// </summary>
        public EditControl(PropertyItemNavigation propertyItem) : this()
        {
            this.PropertyItem = propertyItem;
            this.PropertyItem.ValueChanged += PropertyItem_ValueChanged;
            this.Update();
        }

        /// <summary>
        /// Refreshes every widget from PropertyItem.Value and recomputes which search-related
        /// widgets are visible.
        /// </summary>
        private void Update()
        {
            // Strings without this prefix are ignored entirely: widgets keep their current state
            // and currentValue keeps its previous object.
            if (this.PropertyItem.Value.StartsWith("NGPluginNavigationDropDown"))
            {
                // The whole object is replaced before any widget is set, so handlers fired by the
                // assignments below compare against the new values and see no difference.
                currentValue = new NGValueDropDown(this.PropertyItem.Value);
                checkBoxAnimate.IsChecked = currentValue.Animate;
                soundSelectorSmall.SelectedUID = currentValue.Sound;
                // Only levels 0 to 10 have a combo entry. Anything else, for example a stored
                // level of 15 or a level of -1, selects index 1. If that raises
                // comboBoxLevel_SelectionChanged, the handler sees 15 != 1 and stores level 1.
                if (currentValue.Level >= 0 && currentValue.Level <= 10)
                {
                    comboBoxLevel.SelectedIndex = currentValue.Level;
                }
                else
                {
                    comboBoxLevel.SelectedIndex = 1;
                }

                editorMargin.SelectedMargin = currentValue.Margin;
                checkBoxShowSearch.IsChecked = currentValue.ShowSearch;
                colorSelectorSearch.SelectedColor = currentValue.SearchColor;
                editorBackgroundSearch.SelectedBackground = currentValue.SearchBackground;
                colorSelectorSearchBorder.SelectedColor = currentValue.SearchBorderColor;
                editorSearchBorderWidth.SelectedMargin = currentValue.SearchBorderWidth;
                editorSearchRoundedCorners.SelectedRoundedCorners = currentValue.SearchRoundedCorners;
                comboBoxStyleSelectorSearch.SelectedUID = currentValue.SearchStyle;
                textBoxSearchTop.Value = currentValue.SearchTop;
                textBoxSearchRight.Value = currentValue.SearchRight;
                textBoxSearchWidth.Value = currentValue.SearchWidth;
                pictureSelectorLogo.PictureUID = currentValue.Logo;
                logoPadding.SelectedMargin = currentValue.LogoPadding;
                editorFontBar.SelectedFont = currentValue.FontBar;
                editorBackgroundBarHover.SelectedBackground = currentValue.BackgroundBarHover;
                colorSelectorTextBarHover.SelectedColor = currentValue.ColorTextBarHover;
                editorBackgroundBarActive.SelectedBackground = currentValue.BackgroundBarActive;
                colorSelectorTextBarActive.SelectedColor = currentValue.ColorTextBarActive;
                colorSelectorBarDivider.SelectedColor = currentValue.ColorBarDivider;
                colorSelectorPopupBorder.SelectedColor = currentValue.ColorPopupBorder;
                editorBackgroundPopup.SelectedBackground = currentValue.BackgroundPopup;
                editorFontPopup.SelectedFont = currentValue.FontPopup;
                editorBackgroundPopupHover.SelectedBackground = currentValue.BackgroundPopupHover;
                colorSelectorTextPopupHover.SelectedColor = currentValue.ColorTextPopupHover;

                // The search options are shown or hidden as one group from the parsed ShowSearch
                // flag. textBoxSearchTop and textBoxSearchRight are not in this list and keep
                // their visibility.
                Visibility searchVisibility = NGUI.BoolToVisibilty(currentValue.ShowSearch);
                labelSearchColor.Visibility = searchVisibility;
                colorSelectorSearch.Visibility = searchVisibility;
                labelSearchBackground.Visibility = searchVisibility;
                editorBackgroundSearch.Visibility = searchVisibility;
                labelSearchBorder.Visibility = searchVisibility;
                colorSelectorSearchBorder.Visibility = searchVisibility;
                labelSearchBorderWidth.Visibility = searchVisibility;
                editorSearchBorderWidth.Visibility = searchVisibility;
                labelSearchRoundedCorners.Visibility = searchVisibility;
                editorSearchRoundedCorners.Visibility = searchVisibility;
                labelSearchStyle.Visibility = searchVisibility;
                comboBoxStyleSelectorSearch.Visibility = searchVisibility;
                labelSearchMargin.Visibility = searchVisibility;
                gridMargin.Visibility = searchVisibility;
                labelSearchWidth.Visibility = searchVisibility;
                textBoxSearchWidth.Visibility = searchVisibility;
            }
        }

        /// <summary>
        /// Runs whenever the item's value changes, whether the change comes from another editor or
        /// from this control's own handlers.
        /// </summary>
        private void PropertyItem_ValueChanged(PropertyItem changedItem)
        {
            this.Update();
        }

        /// <summary>
        /// IsChecked is a nullable bool. Comparing it with the bool Animate treats an indeterminate
        /// null as a difference, and "== true" then stores false for null.
        /// </summary>
        private void checkBoxAnimate_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.Animate != checkBoxAnimate.IsChecked)
            {
                currentValue.Animate = checkBoxAnimate.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void soundSelectorSmall_SelectedSoundChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.Sound != soundSelectorSmall.SelectedUID)
            {
                currentValue.Sound = soundSelectorSmall.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// SelectedIndex is stored directly as the level. If the selection is cleared, the index is
        /// -1 and Level becomes -1, which the next Update maps back to index 1.
        /// </summary>
        private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.Level != comboBoxLevel.SelectedIndex)
            {
                currentValue.Level = comboBoxLevel.SelectedIndex;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// The editor raises PropertyChanged for several properties, so only "SelectedMargin" is
        /// handled. Equals compares margins by value, so re-raising the same margin writes nothing.
        /// </summary>
        private void editorMargin_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin")
            {
                if (!currentValue.Margin.Equals(editorMargin.SelectedMargin))
                {
                    currentValue.Margin = editorMargin.SelectedMargin;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Only the flag is stored here. The search widgets are shown or hidden in Update, so they
        /// follow this change only when the new value comes back through ValueChanged.
        /// </summary>
        private void checkBoxShowSearch_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ShowSearch != checkBoxShowSearch.IsChecked)
            {
                currentValue.ShowSearch = checkBoxShowSearch.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Reads the selector's SelectedColor rather than the color argument, unlike the bar and
        /// popup color handlers further down.
        /// </summary>
        private void colorSelectorSearch_ColorChanged(Color color)
        {
            if (currentValue.SearchColor != colorSelectorSearch.SelectedColor)
            {
                currentValue.SearchColor = colorSelectorSearch.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Backgrounds are compared with Equals, so an editor notification that carries an equal
        /// background causes no rewrite of the value.
        /// </summary>
        private void editorBackgroundSearch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.SearchBackground.Equals(editorBackgroundSearch.SelectedBackground))
                {
                    currentValue.SearchBackground = editorBackgroundSearch.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void colorSelectorSearchBorder_ColorChanged(Color color)
        {
            if (currentValue.SearchBorderColor != colorSelectorSearchBorder.SelectedColor)
            {
                currentValue.SearchBorderColor = colorSelectorSearchBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorSearchBorderWidth_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin")
            {
                if (!currentValue.SearchBorderWidth.Equals(editorSearchBorderWidth.SelectedMargin))
                {
                    currentValue.SearchBorderWidth = editorSearchBorderWidth.SelectedMargin;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Only the "SelectedRoundedCorners" notification is acted on; other property notifications
        /// from the same editor are ignored.
        /// </summary>
        private void editorSearchRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedRoundedCorners")
            {
                if (!currentValue.SearchRoundedCorners.Equals(editorSearchRoundedCorners.SelectedRoundedCorners))
                {
                    currentValue.SearchRoundedCorners = editorSearchRoundedCorners.SelectedRoundedCorners;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void comboBoxStyleSelectorSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.SearchStyle != comboBoxStyleSelectorSearch.SelectedUID)
            {
                currentValue.SearchStyle = comboBoxStyleSelectorSearch.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Value is nullable. An emptied box compares as different from the stored int, but the
        /// null check below skips it, so the previous SearchTop is kept rather than reset.
        /// </summary>
        private void textBoxSearchTop_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchTop != textBoxSearchTop.Value)
            {
                if (textBoxSearchTop.Value != null)
                {
                    currentValue.SearchTop = (int)textBoxSearchTop.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Same null handling as SearchTop: clearing the box leaves SearchRight unchanged in the
        /// serialized value.
        /// </summary>
        private void textBoxSearchRight_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchRight != textBoxSearchRight.Value)
            {
                if (textBoxSearchRight.Value != null)
                {
                    currentValue.SearchRight = (int)textBoxSearchRight.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Same null handling as SearchTop: clearing the box leaves SearchWidth unchanged in the
        /// serialized value.
        /// </summary>
        private void textBoxSearchWidth_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchWidth != textBoxSearchWidth.Value)
            {
                if (textBoxSearchWidth.Value != null)
                {
                    currentValue.SearchWidth = (int)textBoxSearchWidth.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Logo is kept as a picture UID, and the serialized string changes only when a different
        /// UID is chosen.
        /// </summary>
        private void pictureSelectorLogo_PictureChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.Logo != pictureSelectorLogo.PictureUID)
            {
                currentValue.Logo = pictureSelectorLogo.PictureUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void logoPadding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin")
            {
                if (!currentValue.LogoPadding.Equals(logoPadding.SelectedMargin))
                {
                    currentValue.LogoPadding = logoPadding.SelectedMargin;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// The popup and bar fonts are edited by separate editors that share this pattern; each one
        /// writes only its own field.
        /// </summary>
        private void editorFontPopup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFont")
            {
                if (!currentValue.FontPopup.Equals(editorFontPopup.SelectedFont))
                {
                    currentValue.FontPopup = editorFontPopup.SelectedFont;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void editorFontBar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFont")
            {
                if (!currentValue.FontBar.Equals(editorFontBar.SelectedFont))
                {
                    currentValue.FontBar = editorFontBar.SelectedFont;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void editorBackgroundPopupHover_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.BackgroundPopupHover.Equals(editorBackgroundPopupHover.SelectedBackground))
                {
                    currentValue.BackgroundPopupHover = editorBackgroundPopupHover.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void editorBackgroundPopup_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.BackgroundPopup.Equals(editorBackgroundPopup.SelectedBackground))
                {
                    currentValue.BackgroundPopup = editorBackgroundPopup.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void editorBackgroundBarHover_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.BackgroundBarHover.Equals(editorBackgroundBarHover.SelectedBackground))
                {
                    currentValue.BackgroundBarHover = editorBackgroundBarHover.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        private void editorBackgroundBarActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.BackgroundBarActive.Equals(editorBackgroundBarActive.SelectedBackground))
                {
                    currentValue.BackgroundBarActive = editorBackgroundBarActive.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// This handler and the four after it compare and store the color passed with the event
        /// instead of reading the selector back.
        /// </summary>
        private void colorSelectorTextPopupHover_ColorChanged(Color color)
        {
            if (currentValue.ColorTextPopupHover != color)
            {
                currentValue.ColorTextPopupHover = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorTextBarHover_ColorChanged(Color color)
        {
            if (currentValue.ColorTextBarHover != color)
            {
                currentValue.ColorTextBarHover = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorTextBarActive_ColorChanged(Color color)
        {
            if (currentValue.ColorTextBarActive != color)
            {
                currentValue.ColorTextBarActive = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorPopupBorder_ColorChanged(Color color)
        {
            if (currentValue.ColorPopupBorder != color)
            {
                currentValue.ColorPopupBorder = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorBarDivider_ColorChanged(Color color)
        {
            if (currentValue.ColorBarDivider != color)
            {
                currentValue.ColorBarDivider = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
