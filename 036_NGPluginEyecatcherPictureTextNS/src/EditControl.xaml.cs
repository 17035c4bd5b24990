/*
 * Edits an eyecatcher value in a form. The stored string is parsed into an NGValuePictureText and
 * spread over the picture selector, the scale combo box and the override check box. Each user
 * change is written back as the re-serialised string. Changes to the property made elsewhere
 * arrive through ValueChanged and re-run Update. The stage editor window edits the Data part and
 * needs a picture to be chosen first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
    #region Class EditControl

    public partial class EditControl : UserControl
    {
        public PropertyItemEyecatcher PropertyItem { get; private set; }
        /// <summary>
        /// Starts from the defaults: the ID alone has a single comma field, so the parser falls
        /// back to an empty picture, scale fill31, no override and empty data.
        /// </summary>
        private NGValuePictureText currentValue = new NGValuePictureText(NGPluginEyecatcherPictureText.ID);

        public EditControl()
        {
            InitializeComponent();
        }

        public EditControl(PropertyItemEyecatcher propertyItem): this()
        {
            this.PropertyItem = propertyItem;
            // The picture selector needs the session to load and pick pictures.
            pictureSelector.Session = propertyItem.Session;
            propertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            Update();
        }

        #region Helpers

        void Update()
        {
            // Values that aren't in this plugin's form are ignored, and the controls and
            // currentValue stay as they were.
            if (PropertyItem.Value.StartsWith("NGPluginEyecatcherPictureText"))
            {
                currentValue = new NGValuePictureText(PropertyItem.Value);
                pictureSelector.PictureUID = currentValue.PictureUID;
                comboBoxScale.SelectedId = currentValue.Scale;
                checkBoxOverride.IsChecked = currentValue.Override;
                // Only the two fill scales allow cropping, each with its own fixed ratio; for
                // example, fill43 shows the crop at 4:3. Any other scale hides the crop.
                switch (currentValue.Scale)
                {
                    case "fill31":
                        pictureSelector.ShowCrop = true;
                        pictureSelector.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
                        break;
                    case "fill43":
                        pictureSelector.ShowCrop = true;
                        pictureSelector.CropRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
                        break;
                    default:
                        pictureSelector.ShowCrop = false;
                        break;
                }
            }
        }

        #endregion

        #region Events

        void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        void pictureSelector_PictureChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.PictureUID != pictureSelector.PictureUID)
            {
                currentValue.PictureUID = pictureSelector.PictureUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writes only when the selection differs from currentValue, so re-applying the stored
            // scale from Update writes nothing back.
            if (currentValue.Scale != comboBoxScale.SelectedId)
            {
                currentValue.Scale = comboBoxScale.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxOverride_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable: a null state differs from both true and false, so it passes
            // this test and is stored as false.
            if (currentValue.Override != checkBoxOverride.IsChecked)
            {
                currentValue.Override = checkBoxOverride.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.PictureUID == "")
            {
                MessageBox.Show((string)this.FindResource(@"noPicture"), (string)this.FindResource(@"noPictureTitle"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                // The stage editor receives the session, picture, scale, the property's current
                // width and the current Data, and returns the new Data string.
                string data = WindowStage.Show(PropertyItem.Session, currentValue.PictureUID, currentValue.Scale, PropertyItem.CurrentWidth, currentValue.Data);
                if (data != null && data != currentValue.Data)
                {
                    currentValue.Data = data;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }
        #endregion
    }

    #endregion
}
