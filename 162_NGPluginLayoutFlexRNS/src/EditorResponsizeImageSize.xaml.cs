/*
 * Edits one NGResponsiveImageSize through a WPF control that has two modes: a fixed height or a
 * pair of crop ratios. The SelectedResponsiveImageSize setter is the only place that stores a new
 * value. It then raises the change notification and calls Update, which shows the inputs for the
 * current mode and fills them from the value. The input handlers build a new value from the
 * control and assign it only when it differs, so the control writes made by Update do not cause
 * another assignment. Switching modes saves the current value in one of two backup fields and
 * restores the other, so switching back brings back the earlier choices.
 */
using ZalvaRo;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    public partial class EditorResponsizeImageSize : UserControl
    {
        /// <summary>
        /// Holds the struct default until a caller assigns the property; the constructor's Update
        /// call shows that default.
        /// </summary>
        NGResponsiveImageSize selectedResponsiveImageSize;
        /// <summary>
        /// Last height-mode value, restored when the user switches back to height mode; it starts
        /// at 50.
        /// </summary>
        NGResponsiveImageSize backupHeight;
        NGResponsiveImageSize backupCropRatio;

        public EditorResponsizeImageSize()
        {
            InitializeComponent();
            backupHeight = new NGResponsiveImageSize(50);
            // Crop-mode fallback until the user has chosen ratios: desktop 1by1, mobile 4by3.
            backupCropRatio = new NGResponsiveImageSize(NGPicture.CropSetting.CropRatios.Ratio1by1, NGPicture.CropSetting.CropRatios.Ratio4by3);
            Update();
        }

        public NGResponsiveImageSize SelectedResponsiveImageSize
        {
            get
            {
                return selectedResponsiveImageSize;
            }
            set
            {
                // Uses the struct's field-by-field Equals, so assigning an identical value raises
                // no event and skips Update.
                if (selectedResponsiveImageSize.Equals(value) == false)
                {
                    selectedResponsiveImageSize = value;
                    this.OnPropertyChanged("SelectedResponsiveImageSize");
                    Update();
                }
            }
        }

        /// <summary>
        /// The mode follows the desktop ratio alone: RatioUnknown means fixed height, anything else means
        /// crop ratios.
        /// </summary>
        public void Update()
        {
            if (selectedResponsiveImageSize.CropRatioDektop == NGPicture.CropSetting.CropRatios.RatioUnknown)
            {
                radioButtonHeight.IsChecked = true;
                textBoxHeight.Visibility = Visibility.Visible;
                comboBoxCropRatioDesktop.Visibility = Visibility.Collapsed;
                comboBoxCropRatioMobile.Visibility = Visibility.Collapsed;
                textBoxHeight.Value = selectedResponsiveImageSize.Height;
            }
            else
            {
                radioButtonCropRatio.IsChecked = true;
                textBoxHeight.Visibility = Visibility.Collapsed;
                comboBoxCropRatioDesktop.Visibility = Visibility.Visible;
                comboBoxCropRatioMobile.Visibility = Visibility.Visible;
                comboBoxCropRatioDesktop.SelectedRatio = selectedResponsiveImageSize.CropRatioDektop;
                comboBoxCropRatioMobile.SelectedRatio = selectedResponsiveImageSize.CropRatioMobile;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void RadioButtonHeight_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when leaving crop mode; clicking the already checked button does nothing.
            // Example: with Ratio1by1/Ratio4by3 selected, BackupSetting stores that pair in
            // backupCropRatio, and the stored height (50 at first) becomes the current value.
            if (SelectedResponsiveImageSize.CropRatioDektop != NGPicture.CropSetting.CropRatios.RatioUnknown)
            {
                BackupSetting();
                SelectedResponsiveImageSize = backupHeight;
            }
        }

        /// <summary>
        /// Must run before the property is replaced, because it picks the backup slot from the mode
        /// of the value that is still current.
        /// </summary>
        private void BackupSetting()
        {
            if (SelectedResponsiveImageSize.CropRatioDektop == NGPicture.CropSetting.CropRatios.RatioUnknown)
                backupHeight = SelectedResponsiveImageSize;
            else
                backupCropRatio = SelectedResponsiveImageSize;
        }

        private void RadioButtonCropRatio_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the height click: it acts only when leaving height mode, saves the current
            // height in backupHeight, then restores the last crop pair.
            if (SelectedResponsiveImageSize.CropRatioDektop == NGPicture.CropSetting.CropRatios.RatioUnknown)
            {
                BackupSetting();
                SelectedResponsiveImageSize = backupCropRatio;
            }
        }

        private void TextBoxHeight_ValueChanged(object sender, RoutedEventArgs e)
        {
            // An empty box leaves the stored value unchanged. The new value is built from the
            // height alone, so both ratios become RatioUnknown and the control stays in height
            // mode.
            if (textBoxHeight.Value.HasValue)
            {
                if (textBoxHeight.Value.Value != SelectedResponsiveImageSize.Height)
                {
                    SelectedResponsiveImageSize = new NGResponsiveImageSize(textBoxHeight.Value.Value);
                }
            }
        }

        private void ComboBoxCropRatioDesktop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxCropRatioDesktop.SelectedRatio != SelectedResponsiveImageSize.CropRatioDektop)
            {
                // The ratio constructor resets Height to 0 and keeps the current mobile ratio. If
                // the chosen desktop ratio is RatioUnknown, Update switches the control to height
                // mode and shows 0.
                SelectedResponsiveImageSize = new NGResponsiveImageSize(comboBoxCropRatioDesktop.SelectedRatio, SelectedResponsiveImageSize.CropRatioMobile);
            }
        }

        private void ComboBoxCropRatioMobile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxCropRatioMobile.SelectedRatio != SelectedResponsiveImageSize.CropRatioMobile)
            {
                // Keeps the current desktop ratio. A change here never switches modes, because
                // Update looks only at the desktop ratio.
                SelectedResponsiveImageSize = new NGResponsiveImageSize(SelectedResponsiveImageSize.CropRatioDektop, comboBoxCropRatioMobile.SelectedRatio);
            }
        }
    }
}
