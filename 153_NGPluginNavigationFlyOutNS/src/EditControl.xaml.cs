/*
 * Binds a WPF editor panel to a navigation fly-out property item whose value is one string. Update
 * parses that string into an NGValueFlyOut kept in currentValue and pushes each of its settings
 * into the matching control. Each control handler compares the control with currentValue, changes
 * that one setting, and writes the whole value back through ToString into PropertyItem.Value.
 * Changes made from outside arrive through ValueChanged and rerun Update, so currentValue and the
 * controls follow the stored string.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginNavigationFlyOutNS
{
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// The item being edited. It is set only by the parameterized constructor, and every
        /// handler writes to it, so it must be set before any handler runs.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }

        public EditControl()
        {
            InitializeComponent();

            // Fills the level list with eleven entries, so list index 0 through 10 equals the
            // stored level. Two fixed resources cover 0 and 1, and a format resource is filled
            // with each number from 2 to 10.
            comboBoxLevel.Items.Add(FindResource("level0"));
            comboBoxLevel.Items.Add(FindResource("level1"));
            for (int i = 2; i <= 10; i++)
                comboBoxLevel.Items.Add(string.Format((string)FindResource("level"), i));
        }

        /// <summary>
        /// Chains to the default constructor first, so the level list exists before Update selects
        /// an index in it. The subscription is made before the first Update, so later external
        /// changes are picked up.
        /// </summary>
        public EditControl(PropertyItemNavigation propertyItem) : this()
        {
            PropertyItem = propertyItem;
            PropertyItem.ValueChanged += PropertyItem_ValueChanged;
            Update();
        }

        private void Update()
        {
            // A value without the fly-out prefix is ignored, which leaves currentValue and every
            // control as they were. A matching value replaces currentValue with a freshly parsed
            // instance.
            if (PropertyItem.Value.StartsWith("NGPluginNavigationFlyOut"))
            {
                currentValue = new NGValueFlyOut(PropertyItem.Value);
                checkBoxAnimate.IsChecked = currentValue.Animate;
                soundSelectorSmall.SelectedUID = currentValue.Sound;
                // Levels outside 0 to 10 have no list entry and fall back to index 1. For example,
                // a stored level of 12 or -1 shows the second entry, and if that changes the
                // selection, the level handler then writes 1 back.
                if (currentValue.Level >= 0 && currentValue.Level <= 10)
                    comboBoxLevel.SelectedIndex = currentValue.Level;
                else
                    comboBoxLevel.SelectedIndex = 1;
                editorMargin.SelectedMargin = currentValue.Margin;
                // Only the button that matches the stored direction is set to checked here; the
                // other is not touched.
                if (currentValue.OpenToLeft)
                    radioButtonOpenToLeft.IsChecked = true;
                else
                    radioButtonOpenToRight.IsChecked = true;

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
                colorSelectorPopupDivider.SelectedColor = currentValue.ColorPopupDivider;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this default instance, built from
        /// the plugin ID, exists before the first Update. It stays in use while the property value
        /// lacks the prefix.
        /// </summary>
        NGValueFlyOut currentValue = new NGValueFlyOut(NGPluginNavigationFlyOut.ID);

        /// <summary>
        /// Rereads the whole value on every external change. This also reruns after this editor's
        /// own writes if setting Value raises the event.
        /// </summary>
        private void PropertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        private void checkBoxAnimate_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so a null state compares unequal to either stored
            // value and is then stored as false.
            if (currentValue.Animate != checkBoxAnimate.IsChecked)
            {
                currentValue.Animate = checkBoxAnimate.IsChecked.GetValueOrDefault();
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
        /// SelectedIndex is -1 when nothing is selected. That value is stored as it is, and the
        /// next Update maps it to index 1.
        /// </summary>
        private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.Level != comboBoxLevel.SelectedIndex)
            {
                currentValue.Level = comboBoxLevel.SelectedIndex;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorMargin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name filter ignores notifications about any other property of the margin editor.
            if (e.PropertyName == "SelectedMargin")
            {
                // Writing back only on a real difference keeps the control refresh done by Update
                // from producing a second, identical write.
                if (!currentValue.Margin.Equals(editorMargin.SelectedMargin))
                {
                    currentValue.Margin = editorMargin.SelectedMargin;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Same filter-then-compare pattern as the margin handler, applied to the popup font. The
        /// bar font handler below checks the same property name on a different editor.
        /// </summary>
        private void editorFontPopup_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

        private void editorFontBar_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

        /// <summary>
        /// The four background handlers differ only in which editor they pair with which setting.
        /// Each one reacts only to SelectedBackground.
        /// </summary>
        private void editorBackgroundPopupHover_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

        private void editorBackgroundPopup_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

        private void editorBackgroundBarHover_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

        private void editorBackgroundBarActive_PropertyChanged(object sender, PropertyChangedEventArgs e)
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
        /// The color handlers receive the new color as a parameter instead of reading the selector,
        /// and compare it with the stored color using !=.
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

        /// <summary>
        /// Reads the left button instead of the sender. A null or false state means open to the
        /// right, so either button's click yields the same stored direction.
        /// </summary>
        private void radioButtonOpenToRight_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.OpenToLeft != radioButtonOpenToLeft.IsChecked.GetValueOrDefault(false))
            {
                currentValue.OpenToLeft = radioButtonOpenToLeft.IsChecked.GetValueOrDefault(false);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Like every handler here, this serializes the whole value, so all settings are rewritten
        /// into the string on each single change.
        /// </summary>
        private void colorSelectorPopupDivider_ColorChanged(Color color)
        {
            if (currentValue.ColorPopupDivider != color)
            {
                currentValue.ColorPopupDivider = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
