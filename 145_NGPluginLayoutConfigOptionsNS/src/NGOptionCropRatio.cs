/*
 * An option holding a crop-ratio enum, saved and read as a string through NG.EnumToString and
 * NG.StringToEnum. CropRatio raises PropertyChanged only when the ratio actually changes.
 */
using System.ComponentModel;
using ZalvaRo;
using static ZalvaRo.NGPicture;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGOptionCropRatio : NGOption, INotifyPropertyChanged
    {

        private CropSetting.CropRatios cropRatio;
        public CropSetting.CropRatios CropRatio
        {
            get { return cropRatio; }
            set
            {
                if (cropRatio != value)
                {
                    cropRatio = value;
                    OnPropertyChanged("CropRatio");
                }
            }
        }
        public override string Value
        {
            get
            {
                return NG.EnumToString(CropRatio);
            }
            set
            {
                // RatioUnknown is passed as the second argument, the same value the constructor
                // starts from.
                CropRatio = NG.StringToEnum(value, CropSetting.CropRatios.RatioUnknown);
            }
        }

        public NGOptionCropRatio(string id, string caption, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            // RatioUnknown ("none") is also the enum's default value, so no PropertyChanged fires
            // here.
            CropRatio = CropSetting.CropRatios.RatioUnknown;
        }
    }
}
