using System.ComponentModel;
using ZalvaRo;
using ZalvaRo.NGPicture;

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
                // Persisted as the enum name text; the setter parses that text back with
                // StringToEnum.
                return NG.EnumToString(CropRatio);
            }
            set
            {
                CropRatio = NG.StringToEnum<CropSetting.CropRatios>(value);
            }
        }

        public NGOptionCropRatio(string id, string caption, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            // Set through the property rather than the field, so PropertyChanged fires only when
            // RECTANDARD differs from the default enum value.
            CropRatio = CropSetting.CropRatios.RECTANDARD;
        }
    }
}
