/*
 * Shows a picture, looked up by UID, cropped to one ratio. Data flows in steps: Session or
 * PictureUID changes queue an item load, its result sets Picture, HandlePictureChanged moves the
 * weak event listeners and queues the image, the image sets BitmapImage, and UpdateBitmap crops it
 * into Source. Each queued callback compares a captured value with the current property, so a
 * result that arrives after the UID or picture has changed is dropped. Weak events re-crop when
 * the picture's crop settings change and reload the image when its file is updated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZalvaRo.UI
{
	public class CroppedPictureViewer : Image, System.Windows.IWeakEventListener
	{
        /// <summary>
        /// A Session change also reruns UID handling, because that handling waits for both Session
        /// and PictureUID. Setting them in either order therefore starts the load.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(CroppedPictureViewer), new UIPropertyMetadata(null, (s, e) =>
        {
			((CroppedPictureViewer)s).HandlePictureUIDChanged();
		}));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(CroppedPictureViewer), new UIPropertyMetadata(null, (s, e) =>
        {
            ((CroppedPictureViewer)s).HandlePictureUIDChanged();
        }));
		[System.ComponentModel.Category("Common Properties")]
		public string PictureUID
		{
			get { return (string)GetValue(PictureUIDProperty); }
			set { SetValue(PictureUIDProperty, value); }
		}

        /// <summary>
        /// Defaults to Ratio3by1. RatioUnknown turns cropping off.
        /// </summary>
        public static readonly DependencyProperty CropRatioProperty = DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(CroppedPictureViewer), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio3by1, (s, e) =>
        {
            ((CroppedPictureViewer)s).UpdateBitmap();
        }));

        [System.ComponentModel.Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios CropRatio
        {
            get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); }
            set { SetValue(CropRatioProperty, value); }
        }

        public static readonly DependencyProperty PictureProperty = DependencyProperty.Register("Picture", typeof(NGPicture), typeof(CroppedPictureViewer), new UIPropertyMetadata(null, (s, e) =>
		{
            ((CroppedPictureViewer)s).HandlePictureChanged((NGPicture)e.NewValue, (NGPicture)e.OldValue);
		}));

        /// <summary>
        /// The old picture's listeners are removed first, so events from a picture that is no
        /// longer shown stop reaching this viewer. Weak listeners do not keep the viewer alive
        /// through the picture.
        /// </summary>
        private void HandlePictureChanged(NGPicture newPicture, NGPicture oldPicture)
        {
            if (oldPicture != null)
            {
                CropChangedEventManager.RemoveListener(oldPicture, this);

				UpdatePictureEventManager.RemoveListener(oldPicture.FileWeb, this);
            }
            if (newPicture != null)
            {
                LoadPicture(newPicture);
                CropChangedEventManager.AddListener(newPicture, this);
				UpdatePictureEventManager.AddListener(newPicture.FileWeb, this);
			}
            else
            {
                Source = null;
            }
        }

        private void LoadPicture(NGPicture newPicture)
        {
            // The load is queued. The result arrives later through HandleImageLoaded, which sets
            // BitmapImage and so triggers UpdateBitmap. A result for a picture that is no longer
            // Picture is ignored.
            Session.PictureController.QueueGetImage(newPicture.FileWeb, (r) => { if (Picture == newPicture) HandleImageLoaded(r); }, HandleError);
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGPicture Picture
        {
            get { return (NGPicture)GetValue(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }

        public static readonly DependencyProperty BitmapImageProperty = DependencyProperty.Register("BitmapImage", typeof(BitmapImage), typeof(CroppedPictureViewer), new UIPropertyMetadata(null, (s, e) =>
        {
            ((CroppedPictureViewer)s).UpdateBitmap();
        }));

        [System.ComponentModel.Category("Common Properties")]
        public BitmapImage BitmapImage
        {
            get { return (BitmapImage)GetValue(BitmapImageProperty); }
            set { SetValue(BitmapImageProperty, value); }
        }

        public void HandleImageLoaded(BitmapImage result)
		{
            BitmapImage = result;
		}

        /// <summary>
        /// Nothing happens while Session or PictureUID is null. An empty UID clears both Picture
        /// and BitmapImage. Any other UID queues a load whose result sets Picture, unless PictureUID
        /// has changed by then.
        /// </summary>
        private void HandlePictureUIDChanged()
        {
			if (Session != null && PictureUID != null)
			{
				if (PictureUID != string.Empty)
				{
					string uid = PictureUID;
					Session.PictureController.QueueLoadAncestorsAndItem(uid, (r) => { if (uid == PictureUID) HandlePictureLoaded(r); }, HandleError);
				}
				else
				{
					Picture = null;
					BitmapImage = null;
				}
			}
		}

		public void HandlePictureLoaded(NGItemListController<NGPicture>.LoadAncestorsAndItemResult result)
        {
			Picture = result.Item;
        }

        /// <summary>
        /// With RatioUnknown, the whole bitmap is shown even if Picture is null. Otherwise both
        /// Picture and BitmapImage are needed, and Source is left as it was if either is missing.
        /// The default crop for the ratio is used unless the picture has a stored crop for it that
        /// IsValidForImage accepts for the current pixel size.
        /// </summary>
        private void UpdateBitmap()
        {
            if (CropRatio == NGPicture.CropSetting.CropRatios.RatioUnknown)
            {
                Source = BitmapImage;
				return;
            }
            if (Picture != null && BitmapImage != null)
            {
                var cropSetting = NGPicture.CropSetting.DefaultCropSetting(CropRatio, BitmapImage.PixelWidth, BitmapImage.PixelHeight);
                if (Picture.CropSettings.ContainsKey(CropRatio))
                {
                    if (Picture.CropSettings[CropRatio].IsValidForImage(BitmapImage.PixelWidth, BitmapImage.PixelHeight))
                        cropSetting = Picture.CropSettings[CropRatio];
                }

                // The crop setting holds insets trimmed from each edge. For example, a 1200x800
                // image with Left 100, Top 50, Right 100 and Bottom 150 gives Int32Rect(100, 50,
                // 1000, 600).
                var croppedBitmap = new CroppedBitmap(BitmapImage, new Int32Rect(cropSetting.Left, cropSetting.Top, BitmapImage.PixelWidth - cropSetting.Right - cropSetting.Left, BitmapImage.PixelHeight - cropSetting.Bottom - cropSetting.Top));
                Source = croppedBitmap;
            }
        }

		private void HandleError(Exception ex)
		{
			
		}

		/// <summary>
		/// Handles only the two managers this viewer registers with; false tells WPF that any other
		/// event was not handled here.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(CropChangedEventManager))
			{
				UpdateBitmap();
				return true;
			}
			if (managerType == typeof(UpdatePictureEventManager))
			{
				// Reloads the image for the current Picture. The result passes the same stale
				// check as the first load.
				LoadPicture(Picture);
				return true;
			}
			return false;
		}
    }
}
