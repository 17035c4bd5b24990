/*
 * Turns an imported picture file into three stored renditions (original, web and thumbnail) and
 * loads stored renditions back as WPF images. CreateNewFile checks the type and may shrink an
 * oversized input that is neither PNG nor GIF. It then lets the base controller create the record,
 * renders the web and thumb temp files with System.Drawing, imports them into FileWeb and
 * FileThumb, and shows the thumb through DisplayPicture. The QueueGetImage overloads use each
 * NGFileData's LoadState and LoadException as shared state, so a request made while a file is
 * still loading is answered by ReQueueGetImage instead of starting a second GetImage.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalvaRo
{
    public class NGPictureController : NGFileController<NGPicture>
    {
        /// <summary>
        /// The prefixes keep the renditions of one picture apart under a common base name; the edit
        /// prefixes are used only by UpdateEditedPicture, together with a fresh short UID.
        /// </summary>
        private const string prefixOrig = "orig.";
        private const string prefixWeb = "web.";
        private const string prefixThumb = "thumb.";
        private const string prefixWebEdit = "webedit.";
        private const string prefixThumbEdit = "thumbedit.";

        private const string extensionJPEG = ".jpg";
        private const string extensionGIF = ".gif";
        private const string extensionPNG = ".png";

        /// <summary>
        /// Longest side allowed on import when ResizeLargeImages is set; only inputs that are
        /// neither PNG nor GIF are checked against it.
        /// </summary>
        private const int MaxWidth = 2560;
        /// <summary>
        /// Web bounds are clamped by the source size before ResizeImage, so a smaller image is
        /// never asked to grow: a 1000x800 source gets 1000 and 800.
        /// </summary>
        public const int webWidth = 1920;
        public const int webHeight = 1920;

        /// <summary>
        /// Thumbnail bounds are clamped the same way; a 1000x800 source gets 240 and 240, and any
        /// aspect handling is left to NGPictureHelper.ResizeImage.
        /// </summary>
        public const int thumbWidth = 240;
        public const int thumbHeight = 240;

        public Boolean ResizeLargeImages { get; set; }
        public Boolean SetCaptionOnImport { get; set; }
        public Boolean SetAltOnImport { get; set; }

        /// <summary>
        /// By default large images are shrunk on import, and caption and alt are not filled from
        /// the file name.
        /// </summary>
        public NGPictureController(NGSession session) : base(session)
        {
            ResizeLargeImages = true;
            SetCaptionOnImport = false;
            SetAltOnImport = false;
        }

        /// <summary>
        /// Throws NGFormatNotSupportedException before opening the file when its name maps to no
        /// picture type. Width and Height come from the possibly shrunk input, WidthWeb and
        /// HeightWeb from the web rendition. importData itself is changed when the input is shrunk.
        /// </summary>
        public override NGPicture CreateNewFile(NGFileImportData importData, string parentUID)
        {
            // The sanitized name feeds all three rendition names, while the caption below is taken
            // from the unsanitized import path.
            string filename = NG.SafeFilename(Path.GetFileName(importData.Filename), true);

            NGPicture.PictureTypes inType = NGPicture.FilenameToPictureType(importData.Filename);
            // PNG stays PNG for both renditions, GIF gets a GIF web file and a .png thumb name,
            // and every other type is encoded as JPEG.
            NGPicture.PictureTypes webType = NGPicture.PictureTypes.JPEG;
            NGPicture.PictureTypes thumbType = NGPicture.PictureTypes.JPEG;
            string webExtension = extensionJPEG;
            string thumbExtension = extensionJPEG;

            if (inType == NGPicture.PictureTypes.Undefined)
            {
                throw new NGFormatNotSupportedException(importData.Filename);
            }
            switch(inType)
            {
                case NGPicture.PictureTypes.PNG:
                    webType = NGPicture.PictureTypes.PNG;
                    thumbType = NGPicture.PictureTypes.PNG;
                    webExtension = extensionPNG;
                    thumbExtension = extensionPNG;
                    break;
                case NGPicture.PictureTypes.GIF:
                    webType = NGPicture.PictureTypes.GIF;
                    thumbType = NGPicture.PictureTypes.PNG;
                    webExtension = extensionGIF;
                    thumbExtension = extensionPNG;
                    break;

            }

            Image inImage = null;
            Image webImage = null;
            Image thumbImage = null;
            

            // Image.FromFile keeps the file locked until the image is disposed, which happens only
            // after all renditions are saved.
            inImage = System.Drawing.Image.FromFile(importData.Filename);

            // GIF and PNG are skipped as we don't want to lose quality
            switch(inType)
            {
                case NGPicture.PictureTypes.PNG:
                    break;
                case NGPicture.PictureTypes.GIF:
                    break;
                default:
                    // Example: a 3000x2000 JPEG is passed to ResizeImage with 2560 and 2000; a
                    // 2000x1500 one is left as it is.
                    if (ResizeLargeImages)
                        if (inImage.Width > MaxWidth || inImage.Height > MaxWidth)
                        {
                            // Save resized image to temp file, as we only want to save
                            // the result image to the OrigFile
                            string tempImagePath = Path.Combine(Path.GetTempPath(), NG.CreateLocalUIDLong());
                            Directory.CreateDirectory(tempImagePath);
                            // importData.Filename now points to a copy in a fresh temp folder
                            // under the same file name, so base.CreateNewFile reads the resized
                            // copy and the caption below stays unchanged.
                            importData.Filename = Path.Combine(tempImagePath , Path.GetFileName(importData.Filename));

                            Image resizedImage = NGPictureHelper.ResizeImage(inImage, Math.Min(MaxWidth, inImage.Width), Math.Min(MaxWidth, inImage.Height));
                            inImage.Dispose();
                            inImage = resizedImage;
                            // Saved at quality 80 whatever the input encoding was; inImage now
                            // holds the resized bitmap, so every later size derives from it.
                            NGPictureHelper.SaveJPEG(importData.Filename, (Bitmap)inImage, 80);
                        }
                    break;
            }


            // Called only after the optional resize, so the base controller sees the final
            // importData.Filename.
            NGPicture newPicture = base.CreateNewFile(importData, parentUID);

            newPicture.File.Filename = prefixOrig + filename;
            newPicture.Width = inImage.Width;
            newPicture.Height = inImage.Height;

            #region Create Web Image

            string tempWebFile = NG.GetTempFileName();
            // The GIF is copied byte for byte, so the web file is the untouched GIF and its size
            // equals the original's.
            if (inType == NGPicture.PictureTypes.GIF)
            {
                // For GIF use same file for both web and orig
                System.IO.File.Copy(importData.Filename, tempWebFile, true);

                newPicture.WidthWeb = newPicture.Width;
                newPicture.HeightWeb = newPicture.Height;
            }
            else
            {
                // WidthWeb and HeightWeb are read from the rendered bitmap, not from the requested
                // bounds.
                webImage = NGPictureHelper.ResizeImage(inImage, Math.Min(webWidth, inImage.Width), Math.Min(webHeight, inImage.Height));

                newPicture.WidthWeb = webImage.Width;
                newPicture.HeightWeb = webImage.Height;

                switch (webType)
                {
                    case NGPicture.PictureTypes.JPEG:
                        NGPictureHelper.SaveJPEG(tempWebFile, (Bitmap)webImage, 80);
                        break;
                    case NGPicture.PictureTypes.PNG:
                        NGPictureHelper.SavePNG(tempWebFile, (Bitmap)webImage);
                        break;
                }
            }
            newPicture.FileWeb.ImportFile(tempWebFile);
            newPicture.FileWeb.Filename = prefixWeb + Path.GetFileNameWithoutExtension(filename) + webExtension;

            #endregion

            #region Create Thumb Image

            string tempThumbFile = NG.GetTempFileName();

            if (inType == NGPicture.PictureTypes.GIF)
            {
                // For GIF use same file for both thumb and orig
                System.IO.File.Copy(importData.Filename, tempThumbFile, true);
            }
            else
            {
                // The thumb is drawn from webImage, which must still be undisposed here, while its
                // bounds are clamped with inImage's size.
                thumbImage = NGPictureHelper.ResizeImage(webImage, Math.Min(thumbWidth, inImage.Width), Math.Min(thumbHeight, inImage.Height));

                switch (thumbType)
                {
                    case NGPicture.PictureTypes.JPEG:
                        NGPictureHelper.SaveJPEG(tempThumbFile, (Bitmap)thumbImage, 80);
                        break;
                    case NGPicture.PictureTypes.PNG:
                        NGPictureHelper.SavePNG(tempThumbFile, (Bitmap)thumbImage);
                        break;
                }
            }
            newPicture.FileThumb.ImportFile(tempThumbFile);
            newPicture.FileThumb.Filename = prefixThumb + Path.GetFileNameWithoutExtension(filename) + thumbExtension;

            #endregion

            // With BitmapCacheOption.None no memory copy is kept, so the temp thumb file must stay
            // in place; Freeze lets threads other than the creating one use the image.
            BitmapImage r = new BitmapImage();
            r.BeginInit();
            r.CacheOption = BitmapCacheOption.None;
            r.UriSource = new Uri(tempThumbFile);
            r.EndInit();
            r.Freeze();
            newPicture.DisplayPicture = r;


            // Disposal comes last because thumbImage is drawn from webImage and webImage from
            // inImage; the null checks cover the GIF path, where neither is created.
            if (thumbImage != null)
            {
                thumbImage.Dispose();
            }

            if (webImage != null)
            {
                webImage.Dispose();
            }
            
            if (inImage != null)
            {
                inImage.Dispose();
            }


            // Example: importing "Beach Day.jpg" with SetCaptionOnImport set and no caption in
            // importData gives Caption "Beach Day".
            string origCaption = Path.GetFileNameWithoutExtension(importData.Filename);

            if (SetCaptionOnImport == true)
            {
                newPicture.Caption = origCaption;
            }

            if (SetAltOnImport == true)
            {
                newPicture.Alt = origCaption;
            }

            // A caption supplied with the import overrides the file-name defaults and also becomes
            // Alt, even when SetAltOnImport is false.
            if (importData.Caption != null)
            {
                newPicture.Caption = importData.Caption;
                newPicture.Alt = importData.Caption;
            }

            // A null value leaves the property as base.CreateNewFile left it.
            if (importData.Summary != null)
            {
                newPicture.Summary = importData.Summary;
            }

            if (importData.Copyright != null)
            {
                newPicture.Copyright = importData.Copyright;
            }

            if (importData.CopyrightUrl != null)
            {
                newPicture.CopyrightUrl = importData.CopyrightUrl;
            }

            return newPicture;
        }

        /// <summary>
        /// Replaces the web and thumb renditions with the image at filename and leaves File
        /// untouched. The edited file is imported unchanged as the web file and only the thumb is
        /// re-encoded. Extensions and thumb type follow the original's name, not the edited file's
        /// content.
        /// </summary>
        public void UpdateEditedPicture(string filename, NGPicture editedPicture)
        {
            string origPicName = editedPicture.File.Filename;
            // Each call gets a new UID, so every edit is stored under new names: original
            // "orig.cat.png" and UID u give "webedit.u.cat.png" and "thumbedit.u.cat.png".
            string uniquePicName = NG.CreateLocalUIDShort();

            // Remove prefix, so that file name can be used to get extension
            if (origPicName.StartsWith(prefixOrig))
            {
                origPicName = origPicName.Substring(prefixOrig.Length);
            }

            NGPicture.PictureTypes inType = NGPicture.FilenameToPictureType(origPicName);
            NGPicture.PictureTypes thumbType = NGPicture.PictureTypes.JPEG;
            string webExtension = extensionJPEG;
            string thumbExtension = extensionJPEG;

            switch (inType)
            {
                case NGPicture.PictureTypes.PNG:
                    thumbType = NGPicture.PictureTypes.PNG;

                    webExtension = extensionPNG;
                    thumbExtension = extensionPNG;
                    break;
                case NGPicture.PictureTypes.GIF:
                    thumbType = NGPicture.PictureTypes.PNG;
                    webExtension = extensionGIF;
                    thumbExtension = extensionPNG;
                    break;
            }


            Image editedImage = null;
            Image thumbImage = null;
            // Opened only to read its size and to render the thumb; it is disposed at the end.
            editedImage = System.Drawing.Image.FromFile(filename);

            editedPicture.FileWeb.ImportFile(filename);
            editedPicture.FileWeb.Filename = prefixWebEdit + uniquePicName + "." + Path.GetFileNameWithoutExtension(origPicName) + webExtension;
            editedPicture.FileWeb.Progress = 0;

            // Width and Height keep the original's values; only the web size follows the edit.
            editedPicture.WidthWeb = editedImage.Width;
            editedPicture.HeightWeb = editedImage.Height;
            
            #region Create Thumb Image
            
            string tempThumbFile = NG.GetTempFileName();

            // Here the bounds are clamped with the image the thumb is drawn from: a 1000x800 edit
            // gets 240 and 240, a 200x150 one 200 and 150.
            thumbImage = NGPictureHelper.ResizeImage(editedImage, Math.Min(thumbWidth, editedImage.Width), Math.Min(thumbHeight, editedImage.Height));

            switch (thumbType)
            {
                case NGPicture.PictureTypes.JPEG:
                    NGPictureHelper.SaveJPEG(tempThumbFile, (Bitmap)thumbImage, 80);
                    break;
                case NGPicture.PictureTypes.PNG:
                    NGPictureHelper.SavePNG(tempThumbFile, (Bitmap)thumbImage);
                    break;
            }
            editedPicture.FileThumb.ImportFile(tempThumbFile);
            editedPicture.FileThumb.Filename = prefixThumbEdit + uniquePicName + "." + Path.GetFileNameWithoutExtension(origPicName) + thumbExtension;
            editedPicture.FileThumb.Progress = 0;

            #endregion

            BitmapImage r = new BitmapImage();
            r.BeginInit();
            r.CacheOption = BitmapCacheOption.None;
            r.UriSource = new Uri(tempThumbFile);
            r.EndInit();
            r.Freeze();
            editedPicture.DisplayPicture = r;


            if (thumbImage != null)
            {
                thumbImage.Dispose();
            }

            if (editedImage != null)
            {
                editedImage.Dispose();
            }
        }

        /// <summary>
        /// Returns at once when a DisplayPicture is already present, as it is after CreateNewFile
        /// or UpdateEditedPicture. A null result changes nothing. On failure the thumb is marked
        /// Error, which lets a later call start a fresh load.
        /// </summary>
        public void QueueUpdateThumbnail(NGPicture item)
        {
            if (item.DisplayPicture != null)
                return;

            // Fetch thumb

            QueueGetImage(item.FileThumb, (r) =>
            {
                if (r != null)
                {
                    item.FileThumb.LoadState = NGObject.LoadStates.Normal;
                    item.DisplayPicture = r;
                }

            }, e =>
            {
                item.FileThumb.LoadState = NGObject.LoadStates.Error;
            });
        }

        // Queue an item on the tertiary queue, which will try to fetch from server if file is not present
        public void QueueGetImage(NGFileData fileData, NGQueuedTask.SuccessDelegate<BitmapImage> success, NGQueuedTask.ErrorDelegate error)
        {
            // Only a caller that finds the file not Loading queues GetImage. A caller arriving
            // during the load queues ReQueueGetImage, which answers from the state the first load
            // leaves behind.
            if (fileData.LoadState != NGObject.LoadStates.Loading)
            {
                fileData.LoadException = null;
                fileData.LoadState = NGObject.LoadStates.Loading;

                NGQueuedTask<NGFileData, BitmapImage> task = new NGQueuedTask<NGFileData, BitmapImage>(GetImage,
                    fileData,
                r =>
                {
                    // Cache state and LoadState are set before the caller's success delegate runs,
                    // so the callback already sees the file as loaded.
                    fileData.StateLocalCache = NGFileData.States.Complete;
                    fileData.LoadState = NGObject.LoadStates.Normal;
                    if (success != null)
                        success.Invoke(r);
                }
                ,
                x =>
                {
                    // The exception is stored but LoadState stays Loading, so until the caller's
                    // error delegate changes it, later requests take the requeue path and receive
                    // this exception.
                    fileData.LoadException = x;
                    if (error != null)
                        error.Invoke(x);
                }
                );
                session.TertiaryQueue.Add(task);
            }
            else
            {
                session.TertiaryQueue.Add(new NGSimpleQueuedTask<NGFileData, NGQueuedTask.SuccessDelegate<BitmapImage>, NGQueuedTask.ErrorDelegate>(
                    this.ReQueueGetImage, fileData, success, error));
            }
        }

        /// <summary>
        /// Same flow as the overload above, but both the first load and a requeued one scale the
        /// image to maxWidth and maxHeight.
        /// </summary>
        public void QueueGetImage(NGFileData fileData, int maxWidth, int maxHeight, NGQueuedTask.SuccessDelegate<BitmapImage> success, NGQueuedTask.ErrorDelegate error)
        {
            if (fileData.LoadState != NGObject.LoadStates.Loading)
            {
                fileData.LoadException = null;
                fileData.LoadState = NGObject.LoadStates.Loading;

                NGQueuedTask<NGFileData, int, int, BitmapImage> task = new NGQueuedTask<NGFileData, int, int, BitmapImage>(GetImage,
                    fileData, maxWidth, maxHeight,
                r =>
                {
                    fileData.StateLocalCache = NGFileData.States.Complete;
                    fileData.LoadState = NGObject.LoadStates.Normal;
                    if (success != null)
                        success.Invoke(r);
                }
                ,
                x =>
                {
                    fileData.LoadException = x;
                    if (error != null)
                        error.Invoke(x);
                }
                );
                session.TertiaryQueue.Add(task);
            }
            else
            {
                session.TertiaryQueue.Add(new NGSimpleQueuedTask<NGFileData, int, int, NGQueuedTask.SuccessDelegate<BitmapImage>, NGQueuedTask.ErrorDelegate>(
                    this.ReQueueGetImage, fileData, maxWidth, maxHeight, success, error));
            }
        }


        /// <summary>
        /// A stored exception goes to error. Otherwise, if the cache is complete, GetImage reads
        /// the file from disk. If neither holds yet, no delegate is called.
        /// </summary>
        private void ReQueueGetImage(NGFileData fileData, NGQueuedTask.SuccessDelegate<BitmapImage> success, NGQueuedTask.ErrorDelegate error)
        {
            if (fileData.LoadException != null)
            {
                if (error != null)
                    error.Invoke(fileData.LoadException);
            }
            else
            {
                if (fileData.StateLocalCache == NGFileData.States.Complete)
                {
                    if (success != null)
                        success.Invoke(GetImage(fileData));
                }
            }
        }

        /// <summary>
        /// Sized counterpart of the method above, with the same three outcomes.
        /// </summary>
        private void ReQueueGetImage(NGFileData fileData, int maxWidth, int maxHeight, NGQueuedTask.SuccessDelegate<BitmapImage> success, NGQueuedTask.ErrorDelegate error)
        {
            if (fileData.LoadException != null)
            {
                if (error != null)
                    error.Invoke(fileData.LoadException);
            }
            else
            {
                if (fileData.StateLocalCache == NGFileData.States.Complete)
                {
                    if (success != null)
                        success.Invoke(GetImage(fileData, maxWidth, maxHeight));
                }
            }
        }

        /// <summary>
        /// Uses the local cache copy if it is complete, else downloads it when the server copy is
        /// complete. A failed download, or no complete copy anywhere, throws
        /// NGFileNotFoundException. The image points at ProjectCacheFolder, PathWindows and
        /// Filename combined.
        /// </summary>
        private BitmapImage GetImage(NGFileData fileData)
        {
            Boolean ok = false;
            if (fileData.StateLocalCache == NGFileData.States.Complete)
            {
                ok = true;
            }
            else if (fileData.StateServer == NGFileData.States.Complete)
            {
                ok = itemController.DownloadFile(fileData, null);
            }

            if (ok == true)
            {
                var i = new BitmapImage();
                i.BeginInit();
                i.CacheOption = BitmapCacheOption.None;
                i.UriSource = new Uri(NG.CombinePathsWindows(session.ProjectCacheFolder, fileData.PathWindows, fileData.Filename));
                i.EndInit();
                i.Freeze();
                return i;
            }
            else
            {
                throw new NGFileNotFoundException(fileData);
            }
        }

        /// <summary>
        /// Same lookup and download rule as above, but decodes with System.Drawing, scales via
        /// ResizeImage and converts the result to a BitmapImage.
        /// </summary>
        private BitmapImage GetImage(NGFileData fileData, int maxWidth, int maxHeight)
        {
            Boolean ok = false;
            if (fileData.StateLocalCache == NGFileData.States.Complete)
            {
                ok = true;
            }
            else if (fileData.StateServer == NGFileData.States.Complete)
            {
                ok = itemController.DownloadFile(fileData, null);
            }

            if (ok == true)
            {
                Bitmap img = new Bitmap(NG.CombinePathsWindows(session.ProjectCacheFolder, fileData.PathWindows, fileData.Filename));

                Bitmap thumb = NGPictureHelper.ResizeImage(img, maxWidth, maxHeight);

                BitmapImage r = NGPictureHelper.BitmapToBitmapImage(thumb);

                // Both GDI bitmaps are disposed after conversion, which releases the cache file
                // that new Bitmap(path) holds open.
                thumb.Dispose();
                img.Dispose();
                return r;
            }
            else
            {
                throw new NGFileNotFoundException(fileData);
            }
        }
    }
}
