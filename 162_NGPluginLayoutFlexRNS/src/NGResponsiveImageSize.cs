/*
 * Holds a responsive image size in one of two forms: a fixed height with both crop ratios
 * RatioUnknown, or a desktop and mobile crop ratio pair with height 0. Each constructor produces
 * one form, and the editor tells them apart by the desktop ratio alone.
 */
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
    public struct NGResponsiveImageSize
    {
        public int Height;

        public NGPicture.CropSetting.CropRatios CropRatioDektop;

        public NGPicture.CropSetting.CropRatios CropRatioMobile;

        public NGResponsiveImageSize(int height)
        {
            this.Height = height;
            this.CropRatioDektop = NGPicture.CropSetting.CropRatios.RatioUnknown;
            this.CropRatioMobile = NGPicture.CropSetting.CropRatios.RatioUnknown;
        }

        public NGResponsiveImageSize(NGPicture.CropSetting.CropRatios cropRatioDesktop, NGPicture.CropSetting.CropRatios cropRatioMobile)
        {
            this.Height = 0;
            this.CropRatioDektop = cropRatioDesktop;
            this.CropRatioMobile = cropRatioMobile;
        }

        /// <summary>
        /// Compares all three fields; the editor uses this to skip assignments that change nothing.
        /// </summary>
        public bool Equals(NGResponsiveImageSize other)
        {
            if (other.Height != Height)
                return false;
            if (other.CropRatioDektop != CropRatioDektop)
                return false;
            if (other.CropRatioMobile != CropRatioMobile)
                return false;
            return true;
        }
    }

}
