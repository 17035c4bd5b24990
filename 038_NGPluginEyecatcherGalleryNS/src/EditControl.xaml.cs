/*
 * Edits a gallery eyecatcher setting that is stored as one string in a property item. Update
 * parses that string into an NGValueGallery held in currentValue and copies its fields into combo
 * boxes, a slider and three colour selectors. When the user changes a control, its handler writes
 * that one field into currentValue and stores the whole re-serialised string back in the property
 * item. The ValueChanged subscription re-runs Update, so edits made elsewhere also reach the
 * controls.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginEyecatcherGalleryNS {
    public partial class EditControl : UserControl {
        /// <summary>
        /// Starts from the defaults, because the bare ID splits into one field and fails the
        /// nine-field check in NGValueGallery. Handlers that fire before a valid value arrives
        /// therefore compare against the default settings.
        /// </summary>
        NGValueGallery currentValue = new NGValueGallery(NGPluginEyecatcherGallery.ID);

        public PropertyItemEyecatcher PropertyItem { get; private set; }

        public EditControl() {
            InitializeComponent();
        }

        public EditControl(PropertyItemEyecatcher propertyItem) : this() { 
            PropertyItem = propertyItem;
            // The colour selectors need the session for the colour dialog.
            colorSelectorColor.Session = propertyItem.Session;
            colorSelectorColorHover.Session = propertyItem.Session;
            colorSelectorColorSelected.Session = propertyItem.Session;
            // Subscribing keeps the editor in step with outside changes to the same property item,
            // and the following Update fills the controls from the initial value.
            propertyItem.ValueChanged += new ZalvaRo.UI.PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            Update();
        }

        private void Update() {
            // A value not tagged with the gallery ID is ignored, and both the controls and
            // currentValue stay as they were.
            if (PropertyItem.Value.StartsWith(NGPluginEyecatcherGallery.ID)) {
                // currentValue is replaced before any control is set. The change handlers fired by
                // the assignments below then see equal values and do not write the property back.
                currentValue = new NGValueGallery(PropertyItem.Value);
                comboBoxCropRatio.SelectedId = currentValue.CropRatio;
                comboBoxChangeEffect.SelectedId = currentValue.ChangeEffect;
                sliderAutoChangeDelay.Value = (double)currentValue.AutoChangeDelay;
                comboBoxNavigationStyle.SelectedId = currentValue.NavigationStyle;
                comboBoxPosition.SelectedId = currentValue.Position;
                colorSelectorColor.SelectedColor = currentValue.Color;
                colorSelectorColorHover.SelectedColor = currentValue.ColorHover;
                colorSelectorColorSelected.SelectedColor = currentValue.ColorSelected;
                // The three colour selectors, their labels and the position box apply only to
                // bullet navigation, so they are hidden for every other style, such as PrevNext.
                var bullets = NGUI.BoolToVisibilty(currentValue.NavigationStyle == "Bullets");
                labelColor.Visibility = bullets;
                labelColorHover.Visibility = bullets;
                labelColorSelected.Visibility = bullets;
                labelPosition.Visibility = bullets;
                colorSelectorColor.Visibility = bullets;
                colorSelectorColorHover.Visibility = bullets;
                colorSelectorColorSelected.Visibility = bullets;
                comboBoxPosition.Visibility = bullets;
            }
        }

        private void propertyItem_ValueChanged(ZalvaRo.UI.PropertyItem changedItem) {
            Update(); 
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e) {
            // Opens the topic editor on its tabItemBouquet tab for a fixed folder. If the folder
            // is not an NGTopic, nothing happens.
            var folder = PropertyItem.Session.FolderController.GetFolder("w0000000000000000000000000000013");
            if (folder is NGTopic) {
                WindowEditTopic.EditFolder((NGTopic)folder, PropertyItem.Session, this, "tabItemBouquet");
            }
        }

        private void comboBoxCropRatio_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Every change handler skips when the control already matches currentValue. Otherwise
            // it updates only its own field and stores the full serialised string, so the other
            // seven fields are kept.
            if (currentValue.CropRatio != comboBoxCropRatio.SelectedId) {
                currentValue.CropRatio = comboBoxCropRatio.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxChangeEffect_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (currentValue.ChangeEffect != comboBoxChangeEffect.SelectedId) {
                currentValue.ChangeEffect = comboBoxChangeEffect.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void sliderAutoChangeDelay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            // The slider value is truncated before comparing, so a move from 6.2 to 6.8 stays 6
            // and writes nothing, while a move to 7.1 stores 7.
            if (currentValue.AutoChangeDelay != (int)sliderAutoChangeDelay.Value) {
                currentValue.AutoChangeDelay = (int)sliderAutoChangeDelay.Value;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxNavigationStyle_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (currentValue.NavigationStyle != comboBoxNavigationStyle.SelectedId) {
                currentValue.NavigationStyle = comboBoxNavigationStyle.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxPosition_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (currentValue.Position != comboBoxPosition.SelectedId) {
                currentValue.Position = comboBoxPosition.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// The color argument is not used; the selector's SelectedColor is read instead.
        /// </summary>
        private void colorSelectorColor_ColorChanged(System.Windows.Media.Color color) {
            if (currentValue.Color != colorSelectorColor.SelectedColor) {
                currentValue.Color = colorSelectorColor.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorColorHover_ColorChanged(System.Windows.Media.Color color) {
            if (currentValue.ColorHover != colorSelectorColorHover.SelectedColor) {
                currentValue.ColorHover = colorSelectorColorHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorColorSelected_ColorChanged(System.Windows.Media.Color color) {
            if (currentValue.ColorSelected != colorSelectorColorSelected.SelectedColor) {
                currentValue.ColorSelected = colorSelectorColorSelected.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
