/*
 * Edits a navigation plugin's settings, which are held as one string in a PropertyItemNavigation,
 * through a set of WPF editors. The first constructor fills the drop-down level list, and the
 * second binds the property item, subscribes to its ValueChanged event and calls Update. Update
 * parses the string into currentValue and copies each field into its editor. In the other
 * direction, each editor handler copies one field into currentValue, turns the whole object back
 * into a string with ToString and assigns it to PropertyItem.Value. currentValue is the state both
 * directions share, and each handler writes only when its editor differs from the matching field.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginNavigationThreeInOneNS
{
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Returns the property item of the control.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }

        /// <summary>
        /// Contains the value.
        /// </summary>
        private NGValueThreeInOne currentValue = new NGValueThreeInOne(NGPluginNavigationThreeInOne.ID);

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditControl()
        {
            // InitializeComponent creates the named controls from the XAML, so it must run before
            // comboBoxDropDownLevel is used below.
            InitializeComponent();

            // The position of each item is its level, because SelectedIndex is read and written as
            // DropDownLevel. Index 0 and index 1 get their own resource strings, so the text for
            // these two levels does not come from the shared format string.
            comboBoxDropDownLevel.Items.Add((string)this.FindResource("level0"));
            comboBoxDropDownLevel.Items.Add((string)this.FindResource("level1"));

            // Levels 2 to 10 share the "level" resource as a format string filled with the number.
            // With level 0 and level 1 this gives 11 items in all, at indices 0 to 10. For
            // example, i = 4 adds item index 4, built from the "level" format with 4 as its
            // argument.
            for (int i = 2; i <= 10; i++)
            {
                comboBoxDropDownLevel.Items.Add(string.Format((string)this.FindResource("level"), i));
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="propertyItem">The property item.</param>
        public EditControl(PropertyItemNavigation propertyItem) : this()
        {
            // PropertyItem must be set before the event subscription and Update, because Update
            // reads PropertyItem.Value. Every handler that writes a change also assigns to
            // PropertyItem, and only this constructor sets it.
            this.PropertyItem = propertyItem;

            // Subscribing here makes later changes to the property item's value, from outside this
            // control, reload the editors through Update.
            PropertyItem.ValueChanged += PropertyItem_ValueChanged;

            // This loads the current stored value into the editors once, at construction, so they
            // do not show their XAML defaults.
            Update();
        }

        /// <summary>
        /// Updates the user interface when the value was changed.
        /// </summary>
        private void Update()
        {
            // Only a string with this prefix is parsed. For any other string, currentValue and
            // every editor keep what they had. On the first load, this is the default built in the
            // field initializer from the plugin ID.
            if (PropertyItem.Value.StartsWith("NGPluginNavigationThreeInOne"))
            {
                // A new object replaces currentValue, so no field from the earlier value carries
                // over. Handlers that fire while the editors below are being assigned compare
                // against this new object.
                currentValue = new NGValueThreeInOne(PropertyItem.Value);

                // Each editor is assigned after currentValue is complete. Change events raised by
                // these assignments therefore find the editor equal to the matching field, and
                // write nothing back.
                textBoxHeight.Value = currentValue.Height;
                pictureSelectorLogo.PictureUID = currentValue.Logo;
                comboBoxLogoPosition.SelectedId = currentValue.LogoPosition;
                editorMarginLogoPadding.SelectedMargin = currentValue.LogoPadding;
                checkBoxDropDownEnabled.IsChecked = currentValue.DropDownEnabled;
                // The range 0 to 10 matches the 11 items added in the constructor. A stored level
                // outside it would be an invalid SelectedIndex.
                if (currentValue.DropDownLevel >= 0 && currentValue.DropDownLevel <= 10)
                {
                    comboBoxDropDownLevel.SelectedIndex = currentValue.DropDownLevel;
                }
                else
                {
                    // An out-of-range level, for example 15, shows item index 1. currentValue
                    // still holds 15. If the combo box raises SelectionChanged here, its handler
                    // sees 15 ≠ 1 and stores 1.
                    comboBoxDropDownLevel.SelectedIndex = 1;
                }
                soundSelectorDropDownSound.SelectedUID = currentValue.DropDownSound;
                checkBoxDropDownAnimate.IsChecked = currentValue.DropDownAnimate;
                editorMarginDropDownPadding.SelectedMargin = currentValue.DropDownPadding;
                editorFontDropDown.SelectedFont = currentValue.DropDownFont;
                colorSelectorDropDownBackground.SelectedColor = currentValue.DropDownBackground;
                colorSelectorDropDownBorder.SelectedColor = currentValue.DropDownBorder;
                editorDropDownRoundedCorners.SelectedRoundedCorners = currentValue.DropDownRoundedCorners;
                colorSelectorDropDownBackgroundHover.SelectedColor = currentValue.DropDownBackgroundHover;
                colorSelectorDropDownFontHover.SelectedColor = currentValue.DropDownFontHover;
                checkBoxCommonEnabled.IsChecked = currentValue.CommonEnabled;
                checkBoxCommonLightbox.IsChecked = currentValue.CommonLightBox;
                editorFontCommon.SelectedFont = currentValue.CommonFont;
                editorMarginCommonPadding.SelectedMargin = currentValue.CommonPadding;
                colorSelectorCommonBackgroundHover.SelectedColor = currentValue.CommonBackgroundHover;
                colorSelectorCommonFontHover.SelectedColor = currentValue.CommonFontHover;
                checkBoxSearchEnabled.IsChecked = currentValue.SearchEnabled;
                colorSelectorSearchFontColor.SelectedColor = currentValue.SearchColor;
                editorBackgroundSearch.SelectedBackground = currentValue.SearchBackground;
                colorSelectorSearchBorder.SelectedColor = currentValue.SearchBorderColor;
                editorSearchBorderWidth.SelectedMargin = currentValue.SearchBorderWidth;
                editorSearchRoundedCorners.SelectedRoundedCorners = currentValue.SearchRoundedCorners;
                comboBoxStyleSelectorSearch.SelectedUID = currentValue.SearchStyle;
                textBoxSearchWidth.Value = currentValue.SearchWidth;
                // The color selector named colorSelectorCommonBorderHover is paired with the
                // CommonBorder field, both here and in its ColorChanged handler.
                colorSelectorCommonBorderHover.SelectedColor = currentValue.CommonBorder;
                editorCommonRoundedCorners.SelectedRoundedCorners = currentValue.CommonRoundedCorners;
                editorSearchMargin.SelectedMargin = currentValue.SearchMargin;
            }
        }

        /// <summary>
        /// Is called when the value in property item has changed.
        /// </summary>
        /// <param name="changedItem">The changed property item.</param>
        private void PropertyItem_ValueChanged(PropertyItem changedItem)
        {
            // The changed item passed in is not used. Update rereads the bound PropertyItem.Value.
            Update();
        }

        /// <summary>
        /// Height has changed.
        /// </summary>
        private void textBoxHeight_ValueChanged(object sender, RoutedEventArgs e)
        {
            // textBoxHeight.Value is nullable. The lifted != treats null as different from any
            // height, so the null test is needed before unwrapping. An empty box leaves Height
            // unchanged. For example, Height 40 with the box cleared fails the second test, and
            // nothing is written.
            if (currentValue.Height != textBoxHeight.Value && textBoxHeight.Value != null)
            {
                currentValue.Height = textBoxHeight.Value.Value;
                // The whole object is serialized, not just Height. Every edit therefore rewrites
                // the complete setting string, including the fields that did not change.
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Logo has changed.
        /// </summary>
        private void pictureSelectorLogo_PictureChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.Logo != pictureSelectorLogo.PictureUID)
            {
                currentValue.Logo = pictureSelectorLogo.PictureUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Logo position has changed.
        /// </summary>
        private void comboBoxLogoPosition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.LogoPosition != comboBoxLogoPosition.SelectedId)
            {
                currentValue.LogoPosition = comboBoxLogoPosition.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Logo padding has changed.
        /// </summary>
        private void editorMarginLogoPadding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // PropertyChanged can report any property of the editor, so only "SelectedMargin"
            // counts. Equals compares the margin value rather than testing with the != operator.
            if (e.PropertyName == "SelectedMargin" && !currentValue.LogoPadding.Equals(editorMarginLogoPadding.SelectedMargin))
            {
                currentValue.LogoPadding = editorMarginLogoPadding.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down enabled has changed.
        /// </summary>
        private void checkBoxDropDownEnabled_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so an indeterminate (null) state compares unequal to the stored
            // bool, and == true stores it as false. For example, stored true with IsChecked null
            // gives true != null, and false is written.
            if (currentValue.DropDownEnabled != checkBoxDropDownEnabled.IsChecked)
            {
                currentValue.DropDownEnabled = checkBoxDropDownEnabled.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down level has changed.
        /// </summary>
        private void comboBoxDropDownLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is stored directly as the level, using the 0 to 10 layout built in the
            // constructor. A SelectedIndex of -1, meaning nothing is selected, would be stored as
            // -1. The next Update then shows that as index 1.
            if (currentValue.DropDownLevel != comboBoxDropDownLevel.SelectedIndex)
            {
                currentValue.DropDownLevel = comboBoxDropDownLevel.SelectedIndex;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down sound has changed.
        /// </summary>
        private void soundSelectorDropDownSound_SelectedSoundChanged(object sender, RoutedEventArgs e)
        {
            // The sound is kept by its UID, as read from the selector, not as sound data.
            if (currentValue.DropDownSound != soundSelectorDropDownSound.SelectedUID)
            {
                currentValue.DropDownSound = soundSelectorDropDownSound.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down animate has changed.
        /// </summary>
        private void checkBoxDropDownAnimate_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.DropDownAnimate != checkBoxDropDownAnimate.IsChecked)
            {
                currentValue.DropDownAnimate = checkBoxDropDownAnimate.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down padding has changed.
        /// </summary>
        private void editorMarginDropDownPadding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin" && !currentValue.DropDownPadding.Equals(editorMarginDropDownPadding.SelectedMargin))
            {
                currentValue.DropDownPadding = editorMarginDropDownPadding.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down font has changed.
        /// </summary>
        private void editorFontDropDown_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event name and the equality test both guard the write. A font editor that
            // reports an unrelated property, or sets an equal font again, causes no write.
            if (e.PropertyName == "SelectedFont" && !currentValue.DropDownFont.Equals(editorFontDropDown.SelectedFont))
            {
                currentValue.DropDownFont = editorFontDropDown.SelectedFont;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down background color has changed.
        /// </summary>
        private void colorSelectorDropDownBackground_ColorChanged(Color color)
        {
            // The color argument is not used. The handler reads SelectedColor from the selector,
            // so the value stored is whatever the selector holds at this moment.
            if (currentValue.DropDownBackground != colorSelectorDropDownBackground.SelectedColor)
            {
                currentValue.DropDownBackground = colorSelectorDropDownBackground.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down border color has changed.
        /// </summary>
        private void colorSelectorDropDownBorder_ColorChanged(Color color)
        {
            if (currentValue.DropDownBorder != colorSelectorDropDownBorder.SelectedColor)
            {
                currentValue.DropDownBorder = colorSelectorDropDownBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down rounded corners have changed.
        /// </summary>
        private void editorDropDownRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Rounded corners use the same filter-then-Equals pattern as the margins, keyed on
            // "SelectedRoundedCorners".
            if (e.PropertyName == "SelectedRoundedCorners" && !currentValue.DropDownRoundedCorners.Equals(editorDropDownRoundedCorners.SelectedRoundedCorners))
            {
                currentValue.DropDownRoundedCorners = editorDropDownRoundedCorners.SelectedRoundedCorners;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down background hover color has changed.
        /// </summary>
        private void colorSelectorDropDownBackgroundHover_ColorChanged(Color color)
        {
            if (currentValue.DropDownBackgroundHover != colorSelectorDropDownBackgroundHover.SelectedColor)
            {
                currentValue.DropDownBackgroundHover = colorSelectorDropDownBackgroundHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Drop-down font hover color has changed.
        /// </summary>
        private void colorSelectorDropDownFontHover_ColorChanged(Color color)
        {
            if (currentValue.DropDownFontHover != colorSelectorDropDownFontHover.SelectedColor)
            {
                currentValue.DropDownFontHover = colorSelectorDropDownFontHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common enabled has changed.
        /// </summary>
        private void checkBoxCommonEnabled_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.CommonEnabled != checkBoxCommonEnabled.IsChecked)
            {
                // The same bool? rule applies as for the drop-down checkbox: a null IsChecked is
                // stored as false.
                currentValue.CommonEnabled = checkBoxCommonEnabled.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common light box has changed.
        /// </summary>
        private void checkBoxCommonLightbox_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.CommonLightBox != checkBoxCommonLightbox.IsChecked)
            {
                currentValue.CommonLightBox = checkBoxCommonLightbox.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common font has changed.
        /// </summary>
        private void editorFontCommon_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFont" && !currentValue.CommonFont.Equals(editorFontCommon.SelectedFont))
            {
                currentValue.CommonFont = editorFontCommon.SelectedFont;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common padding has changed.
        /// </summary>
        private void editorMarginCommonPadding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin" && !currentValue.CommonPadding.Equals(editorMarginCommonPadding.SelectedMargin))
            {
                currentValue.CommonPadding = editorMarginCommonPadding.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common background hover color has changed.
        /// </summary>
        private void colorSelectorCommonBackgroundHover_ColorChanged(Color color)
        {
            if (currentValue.CommonBackgroundHover != colorSelectorCommonBackgroundHover.SelectedColor)
            {
                currentValue.CommonBackgroundHover = colorSelectorCommonBackgroundHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common font hover color has changed.
        /// </summary>
        private void colorSelectorCommonFontHover_ColorChanged(Color color)
        {
            if (currentValue.CommonFontHover != colorSelectorCommonFontHover.SelectedColor)
            {
                currentValue.CommonFontHover = colorSelectorCommonFontHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search enabled has changed.
        /// </summary>
        private void checkBoxSearchEnabled_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchEnabled != checkBoxSearchEnabled.IsChecked)
            {
                currentValue.SearchEnabled = checkBoxSearchEnabled.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search font color has changed.
        /// </summary>
        private void colorSelectorSearchFontColor_ColorChanged(Color color)
        {
            if (currentValue.SearchColor != colorSelectorSearchFontColor.SelectedColor)
            {
                currentValue.SearchColor = colorSelectorSearchFontColor.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search background has changed.
        /// </summary>
        private void editorBackgroundSearch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The search background comes from its own editor, reported as "SelectedBackground",
            // and is compared with Equals before it is stored.
            if (e.PropertyName == "SelectedBackground" && !currentValue.SearchBackground.Equals(editorBackgroundSearch.SelectedBackground))
            {
                currentValue.SearchBackground = editorBackgroundSearch.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search border color has changed.
        /// </summary>
        private void colorSelectorSearchBorder_ColorChanged(Color color)
        {
            if (currentValue.SearchBorderColor != colorSelectorSearchBorder.SelectedColor)
            {
                currentValue.SearchBorderColor = colorSelectorSearchBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search border width has changed.
        /// </summary>
        private void editorSearchBorderWidth_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The border width is edited with a margin editor, so its event name is
            // "SelectedMargin" and its value is a margin.
            if (e.PropertyName == "SelectedMargin" && !currentValue.SearchBorderWidth.Equals(editorSearchBorderWidth.SelectedMargin))
            {
                currentValue.SearchBorderWidth = editorSearchBorderWidth.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search rounded corners have changed.
        /// </summary>
        private void editorSearchRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedRoundedCorners" && !currentValue.SearchRoundedCorners.Equals(editorSearchRoundedCorners.SelectedRoundedCorners))
            {
                currentValue.SearchRoundedCorners = editorSearchRoundedCorners.SelectedRoundedCorners;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search style has changed.
        /// </summary>
        private void comboBoxStyleSelectorSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The search style is stored as the selector's UID. Any change of SelectedUID,
            // including a change to a null UID, is written.
            if (currentValue.SearchStyle != comboBoxStyleSelectorSearch.SelectedUID)
            {
                currentValue.SearchStyle = comboBoxStyleSelectorSearch.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search width has changed.
        /// </summary>
        private void textBoxSearchWidth_ValueChanged(object sender, RoutedEventArgs e)
        {
            // As with Height, a cleared box (null) is ignored, and only a real number different
            // from SearchWidth is unwrapped and saved.
            if (currentValue.SearchWidth != textBoxSearchWidth.Value && textBoxSearchWidth.Value != null)
            {
                currentValue.SearchWidth = textBoxSearchWidth.Value.Value;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common rounded corners have changed.
        /// </summary>
        private void editorCommonRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedRoundedCorners" && !currentValue.CommonRoundedCorners.Equals(editorCommonRoundedCorners.SelectedRoundedCorners))
            {
                currentValue.CommonRoundedCorners = editorCommonRoundedCorners.SelectedRoundedCorners;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Common border color has changed.
        /// </summary>
        private void colorSelectorCommonBorderHover_ColorChanged(Color color)
        {
            // The color selector named with "Hover" updates CommonBorder, matching how Update
            // fills it.
            if (currentValue.CommonBorder != colorSelectorCommonBorderHover.SelectedColor)
            {
                currentValue.CommonBorder = colorSelectorCommonBorderHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Search margin has changed.
        /// </summary>
        private void editorSearchMargin_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This is the last field in the order Update assigns them. It follows the same
            // filter-then-Equals pattern before serializing.
            if (e.PropertyName == "SelectedMargin" && !currentValue.SearchMargin.Equals(editorSearchMargin.SelectedMargin))
            {
                currentValue.SearchMargin = editorSearchMargin.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
