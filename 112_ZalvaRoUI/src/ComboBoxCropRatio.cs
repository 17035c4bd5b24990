/*
 * Combo box of crop ratios with a leading none entry, translating between its item index and
 * NGPicture.CropSetting.CropRatios. The constructor fills eleven localized captions in a fixed
 * order, and both accessors of SelectedRatio hard-code that same order. Index 0 is none, and
 * indexes 1 to 10 run from 3:1 down to 1:3.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class ComboBoxCropRatio : ComboBox
    {
        public ComboBoxCropRatio()
        {
            // FindResource throws when a caption key is not found in reachable resources, so every
            // key must exist when the control is constructed. Adding, removing or reordering items
            // here needs the same change in both switches of SelectedRatio.
            Items.Add((string)FindResource("langRatioNone"));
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

            // Selects index 0, the none entry, because RatioUnknown falls to the setter's default
            // case.
            SelectedRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
        }

        public NGPicture.CropSetting.CropRatios SelectedRatio
        {
            get
            {
                // Maps index to ratio. No selection (index -1) and the none entry both return
                // RatioUnknown; for example, index 3 returns Ratio16by9.
                switch (SelectedIndex)
                {
                    case 1:
                        return NGPicture.CropSetting.CropRatios.Ratio3by1;
                    case 2:
                        return NGPicture.CropSetting.CropRatios.Ratio2by1;
                    case 3:
                        return NGPicture.CropSetting.CropRatios.Ratio16by9;
                    case 4:
                        return NGPicture.CropSetting.CropRatios.Ratio3by2;
                    case 5:
                        return NGPicture.CropSetting.CropRatios.Ratio4by3;
                    case 6:
                        return NGPicture.CropSetting.CropRatios.Ratio1by1;
                    case 7:
                        return NGPicture.CropSetting.CropRatios.Ratio3by4;
                    case 8:
                        return NGPicture.CropSetting.CropRatios.Ratio2by3;
                    case 9:
                        return NGPicture.CropSetting.CropRatios.Ratio1by2;
                    case 10:
                        return NGPicture.CropSetting.CropRatios.Ratio1by3;
                    default:
                        return NGPicture.CropSetting.CropRatios.RatioUnknown;
                }
            }
            set
            {
                // Inverse mapping: any value without its own case, including RatioUnknown, selects
                // the none entry at 0. For example, Ratio3by4 selects index 7.
                switch (value)
                {
                    case NGPicture.CropSetting.CropRatios.Ratio3by1:
                        SelectedIndex = 1;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio2by1:
                        SelectedIndex = 2;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio16by9:
                        SelectedIndex = 3;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio3by2:
                        SelectedIndex = 4;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio4by3:
                        SelectedIndex = 5;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio1by1:
                        SelectedIndex = 6;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio3by4:
                        SelectedIndex = 7;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio2by3:
                        SelectedIndex = 8;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio1by2:
                        SelectedIndex = 9;
                        break;
                    case NGPicture.CropSetting.CropRatios.Ratio1by3:
                        SelectedIndex = 10;
                        break;
                    default:
                        SelectedIndex = 0;
                        break;
                }
            }
        }
    }
}
