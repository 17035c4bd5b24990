namespace ZalvaRo.UI
{
    /// <summary>
    /// Shows a picture by its UID as it is, without cropping (the logo of the caption preview).
    /// </summary>
    public class SimplePictureViewer : CroppedPictureViewer
    {
        public SimplePictureViewer()
        {
            // RatioUnknown makes the viewer show the whole bitmap.
            CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
        }
    }
}
