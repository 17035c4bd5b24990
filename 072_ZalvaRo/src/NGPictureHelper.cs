/*
 * Saves GDI+ bitmaps and WPF bitmap sources as JPEG or PNG files. It also scales GDI+ images down
 * to fit a maximum size while keeping their aspect ratio, and turns a GDI+ bitmap into a frozen
 * WPF BitmapImage. The GDI+ JPEG path looks up the installed JPEG encoder first and writes nothing
 * if none is found.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;

using System.IO;

namespace ZalvaRo
{
    public class NGPictureHelper
    {

        /// <summary>
        /// Passes quality to the JPEG encoder as its only encoder parameter.
        /// </summary>
        public static void SaveJPEG(string path, Bitmap img, long quality)
        {
            var qualityParam = new EncoderParameter(Encoder.Quality, quality);
            var jpegCodec = getEncoderInfo("image/jpeg");

            if (jpegCodec == null)
                return;

            var encoderParams = new EncoderParameters(1);
            encoderParams.Param[0] = qualityParam;
            img.Save(path, jpegCodec, encoderParams);
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. QualityLevel uses WPF's scale of 1 to 100.
        /// </summary>
        public static void SaveJPEG(string path, BitmapSource img, int quality)
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Create))
            {
                JpegBitmapEncoder jpgEncoder1 = new JpegBitmapEncoder();
                jpgEncoder1.QualityLevel = quality;
                jpgEncoder1.Frames.Add(BitmapFrame.Create(img));
                jpgEncoder1.Save(fileStream);
            }
        }

        public static void SavePNG(string path, Bitmap img)
        {
            img.Save(path, ImageFormat.Png);
        }

        public static void SavePNG(string path, BitmapSource img)
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Create))
            {
                PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(img));
                pngEncoder.Save(fileStream);
            }
        }

        /// <summary>
        /// Fits the width first, then the height, keeping the height-to-width ratio; images already
        /// inside both bounds keep their size and are never enlarged. Example: 1000×2000 into
        /// 800×800 becomes 800×1600 after the width step, then 400×800 after the height step. Sizes
        /// are truncated to whole pixels.
        /// </summary>
        public static Bitmap ResizeImage(Image imgToResize, int maxWidth, int maxHeight)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;
            float nPercentH = 0;

            nPercentH = ((float)sourceHeight) / ((float)sourceWidth);

            int destW = sourceWidth;
            int destH = sourceHeight;

            if (destW > maxWidth)
            {
                destW = maxWidth;
                destH = (int)(destW * nPercentH);
            }

            if (destH > maxHeight)
            {
                destH = maxHeight;
                destW = (int)(destH / nPercentH);
            }
            Bitmap b = new Bitmap(destW, destH);
            // The Graphics object is disposed after drawing; the returned Bitmap is left to the
            // caller.
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destW, destH);
            g.Dispose();
            return b;
        }

        /// <summary>
        /// Searches the installed GDI+ encoders for an exact MIME type match and returns null when
        /// none matches.
        /// </summary>
        private static ImageCodecInfo getEncoderInfo(string mimeType)
        {
            var encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; j++)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Round-trips through an in-memory TIFF. OnLoad reads the whole stream during EndInit, so
        /// the image stays usable after the using block disposes the stream. Freeze lets the image
        /// be used from other threads.
        /// </summary>
        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Tiff);
                memory.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }
    }
}
