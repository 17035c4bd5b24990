/*
 * Shows a read-only preview of a picture eyecatcher. Like the edit control, it subscribes to the
 * property item's ValueChanged event and re-runs Update, which parses the value and lays out the
 * picture viewer according to the scale. Fill and fit scales stretch the picture across the width
 * with automatic height. Left and right give the control the stored fixed height and align the
 * picture to that side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginEyecatcherPictureNS
{
	public partial class PreviewControl : UserControl
	{
        /// <summary>
        /// Stays the default struct until Update parses a value of this kind.
        /// </summary>
        NGValuePicture currentValue;

        public PropertyItemEyecatcher PropertyItem { get; private set; }

        public PreviewControl()
        {
            this.InitializeComponent();
        }

        public PreviewControl(PropertyItemEyecatcher propertyItem) : this()
        {
            this.PropertyItem = propertyItem;
            this.pictureViewer.Session = propertyItem.Session;

            propertyItem.ValueChanged += propertyItem_ValueChanged;

            this.Update();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            this.Update();
        }

        private void Update()
        {
            if (this.PropertyItem.Value.StartsWith(NGPluginEyecatcherPicture.ID))
            {
                this.currentValue = new NGValuePicture(this.PropertyItem.Value);

                this.pictureViewer.PictureUID = currentValue.PictureUID;

                switch (this.currentValue.Scale)
                {
                    case "fill31":
                        // NaN resets Height to automatic sizing, which undoes a fixed height left
                        // by an earlier left or right value.
                        this.Height = Double.NaN;
                        this.pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
                        this.pictureViewer.HorizontalAlignment = HorizontalAlignment.Stretch;
                        break;
                    case "fill43":
                        this.Height = Double.NaN;
                        this.pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
                        this.pictureViewer.HorizontalAlignment = HorizontalAlignment.Stretch;
                        break;
                    // fit differs from the fill cases only in using RatioUnknown rather than a
                    // fixed crop ratio.
                    case "fit":
                        this.Height = Double.NaN;
                        this.pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
                        this.pictureViewer.HorizontalAlignment = HorizontalAlignment.Stretch;
                        break;
                    case "left":
                        this.pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
                        // The stored height, 100 by default, becomes the control's height in
                        // device-independent units.
                        this.Height = currentValue.Height;
                        this.pictureViewer.HorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    case "right":
                        this.pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
                        this.Height = currentValue.Height;
                        this.pictureViewer.HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    // An unrecognized scale changes only the picture UID and keeps the previous
                    // layout.
                    default:
                        break;
                }
            }
        }
    }
}
