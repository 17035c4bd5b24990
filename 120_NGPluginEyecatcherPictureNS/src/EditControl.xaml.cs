/*
 * Edits a picture eyecatcher value held by a property item. The constructor gives the picture
 * selector the item's session and subscribes to the item's ValueChanged event. Update parses the
 * item's value string into currentValue and pushes its fields into the picture selector, the scale
 * combo box, the height box and the override check box. Each control handler copies its control's
 * state into currentValue and writes the reserialized string back to PropertyItem.Value. It does
 * so only when that field actually differs, so control events raised while Update fills the
 * controls write nothing back.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;
using System.CodeDom;

namespace NGPluginEyecatcherPictureNS
{
	public partial class EditControl : UserControl
	{
        /// <summary>
        /// Parsing the bare ID string does not yield five comma-separated parts, so this starts as
        /// the defaults: no picture, scale fill31, height 100 and override off.
        /// </summary>
        NGValuePicture currentValue = new NGValuePicture(NGPluginEyecatcherPicture.ID);

        public PropertyItemEyecatcher PropertyItem { get; private set; }

        public EditControl()
        {
            this.InitializeComponent();
        }

        public EditControl(PropertyItemEyecatcher propertyItem) : this()
        {
            this.PropertyItem = propertyItem;
            // The picture selector needs the session to load and pick pictures.
            this.pictureSelector.Session = propertyItem.Session;

            propertyItem.ValueChanged += propertyItem_ValueChanged;

            this.Update();
        }

        private void Update()
        {
            // Values from other eyecatcher kinds are ignored, which leaves both the controls and
            // currentValue as they were.
            if (this.PropertyItem.Value.StartsWith(NGPluginEyecatcherPicture.ID))
            {
                this.currentValue = new NGValuePicture(this.PropertyItem.Value);

                this.pictureSelector.PictureUID = this.currentValue.PictureUID;
                this.comboBoxScale.SelectedId = this.currentValue.Scale;
                this.upDownTextBoxHeight.Value = this.currentValue.Height;
                this.checkBoxOverride.IsChecked = this.currentValue.Override;

                // Only the two fill scales crop to a fixed aspect ratio, so the crop tool is shown
                // only for them; fit, left, right and any other scale hide it.
                switch (this.currentValue.Scale)
                {
                    case "fill31":
                        this.pictureSelector.ShowCrop = true;
                        this.pictureSelector.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
                        break;
                    case "fill43":
                        this.pictureSelector.ShowCrop = true;
                        this.pictureSelector.CropRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
                        break;
                    default:
                        this.pictureSelector.ShowCrop = false;
                        break;
                }
            }
        }

        private void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            this.Update();
        }

        private void pictureSelector_PictureChanged(object sender, RoutedEventArgs e)
        {
            if (this.currentValue.PictureUID != this.pictureSelector.PictureUID)
            {
                this.currentValue.PictureUID = this.pictureSelector.PictureUID;
                this.PropertyItem.Value = this.currentValue.ToString();
            }
        }

        private void comboBoxScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The height box applies only to left and right placement. It is toggled before the
            // equality check, so it also follows selections that Update makes.
            this.upDownTextBoxHeight.IsEnabled = (this.comboBoxScale.SelectedId == "right" || this.comboBoxScale.SelectedId == "left");

            if (this.currentValue.Scale != this.comboBoxScale.SelectedId)
            {
                this.currentValue.Scale = this.comboBoxScale.SelectedId;
                this.PropertyItem.Value = this.currentValue.ToString();
            }
        }

        private void checkBoxOverride_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. A null state counts as a change here and is stored as
            // false.
            if (this.currentValue.Override != this.checkBoxOverride.IsChecked)
            {
                this.currentValue.Override = this.checkBoxOverride.IsChecked == true;
                this.PropertyItem.Value = this.currentValue.ToString();
            }
        }

        private void upDownTextBoxHeight_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (this.currentValue.Height != this.upDownTextBoxHeight.Value)
            {
                // A cleared height box is ignored, and currentValue keeps its previous height.
                if (this.upDownTextBoxHeight.Value != null)
                { 
                    this.currentValue.Height = (int)this.upDownTextBoxHeight.Value;
                    this.PropertyItem.Value = this.currentValue.ToString();
                }
            }
        }
    }
}
