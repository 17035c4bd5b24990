/*
 * Crop-ratio combo box without a none entry: ten localized captions from 3:1 down to 1:3 map to
 * indexes 0 to 9, one lower than in ComboBoxCropRatio. The item order in the constructor and both
 * switches in SelectedRatio must stay in step. Ratio1by1, at index 5, is used wherever no specific
 * ratio applies, so the control always reports a concrete ratio.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class ComboBoxCropRatioWithoutNone : ComboBox
    {
        public ComboBoxCropRatioWithoutNone()
        {
            // FindResource throws on a missing caption key; the order of these calls defines the
            // indexes used in SelectedRatio.
            Items.Add((string)FindResource("langRatio3by1"));
            Items.Add((string)FindResource("langRatio2by1"));
            Items.Add((string)FindResource("langRatio16by9"));
            Items.Add((string)FindResource("langRatio3by2"));
            Items.Add((string)FindResource("langRatio4by3"));
            Items.Add((string)FindResource("langRatio1by1"));
            Items.Add((string)FindResource("langRatio3by4"));
            Items.Add((string)FindResource("langRatio2by3"));
            Items.Add((string)FindResource("langRatio1by2"));
            Items.Add((string)FindResource("langRatio1by3"));

            // Starts on 1:1, which is index 5.
            SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
        }

        public NGPicture.CropSetting.CropRatios SelectedRatio
        {
            get
            {
                // No selection (-1) or any other index without a case reports Ratio1by1 instead of
                // RatioUnknown, so callers never get the unknown value from this control. For
                // example, index 2 returns Ratio16by9.
                switch (SelectedIndex)
                {
                    case 0:
                        return NGPicture.CropSetting.CropRatios.Ratio3by1;
                    case 1:
                        return NGPicture.CropSetting.CropRatios.Ratio2by1;
                    case 2:
                        return NGPicture.CropSetting.CropRatios.Ratio16by9;
                    case 3:
                        return NGPicture.CropSetting.CropRatios.Ratio3by2;
                    case 4:
                        return NGPicture.CropSetting.CropRatios.Ratio4by3;
                    case 5:
                        return NGPicture.CropSetting.CropRatios.Ratio1by1;
                    case 6:
                        return NGPicture.CropSetting.CropRatios.Ratio3by4;
                    case 7:
                        return NGPicture.CropSetting.CropRatios.Ratio2by3;
                    case 8:
                        return NGPicture.CropSetting.CropRatios.Ratio1by2;
                    case 9:
                        return NGPicture.CropSetting.CropRatios.Ratio1by3;
                    default:
                        return NGPicture.CropSetting.CropRatios.Ratio1by1;
                }
            }
            set
            {
                // RatioUnknown, or any other value without its own case, selects 1:1 at index 5.
                // Setting RatioUnknown therefore reads back as Ratio1by1.
                switch (value)
                {
                    case NGPicture.CropSetting.CropRatios.Ratio3by1:
                        SelectedIndex = 0;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio2by1:
                        SelectedIndex = 1;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio16by9:
                        SelectedIndex = 2;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio3by2:
                        SelectedIndex = 3;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio4by3:
                        SelectedIndex = 4;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio1by1:
                        SelectedIndex = 5;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio3by4:
                        SelectedIndex = 6;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio2by3:
                        SelectedIndex = 7;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio1by2:
                        SelectedIndex = 8;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio1by3:
                        SelectedIndex = 9;
                        break;
                    default:
                        SelectedIndex = 5;
                        break;
                }
            }
        }
    }
}
