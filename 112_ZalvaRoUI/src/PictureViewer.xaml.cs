/*
 * Shows one picture, loaded either by PictureUID or by setting PictureInfo or Picture directly.
 * PictureUID and Session together queue a metadata load whose result becomes PictureInfo.
 * PictureInfo subscribes to crop changes and sets Picture to its FileWeb file. Picture subscribes
 * to file updates and queues an image fetch whose result becomes BitmapImage. UpdateBitmap then
 * shows that bitmap, cropped for CropRatio when one is chosen. Load progress and errors are kept
 * in loadStateChrome, and the weak-event callbacks rerun the fetch or the crop.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PictureViewer.xaml
    /// </summary>
    public partial class PictureViewer : UserControl, INotifyPropertyChanged, IWeakEventListener
    {
        #region properties
        /// <summary>
        /// Both steps depend on the session, so a session change reruns the load by UID and the
        /// image fetch.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PictureViewer), new UIPropertyMetadata(null, (s, e) => { ((PictureViewer)s).UpdatePictureUID(); ((PictureViewer)s).UpdatePicture(); }));
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Old and new values are passed so the file-update listener can move from the previous
        /// file to the new one.
        /// </summary>
        public static readonly DependencyProperty PictureProperty = DependencyProperty.Register("Picture", typeof(NGFileData), typeof(PictureViewer), new UIPropertyMetadata(null, (s, e) => ((PictureViewer)s).UpdatePicture((NGFileData)e.OldValue, (NGFileData)e.NewValue)));
        [Category("Common Properties")]
        public NGFileData Picture
        {
            get { return (NGFileData)GetValue(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }

        /// <summary>
        /// The callback passes the new value first and the old value second, matching
        /// UpdatePictureInfo's parameter order.
        /// </summary>
        public static readonly DependencyProperty PictureInfoProperty = DependencyProperty.Register("PictureInfo", typeof(NGPicture), typeof(PictureViewer), new UIPropertyMetadata(null, (s, e) => ((PictureViewer)s).UpdatePictureInfo((NGPicture)e.NewValue, (NGPicture)e.OldValue)));
        [Category("Common Properties")]
        public NGPicture PictureInfo
        {
            get { return (NGPicture)GetValue(PictureInfoProperty); }
            set { SetValue(PictureInfoProperty, value); }
        }
        /// <summary>
        /// Moves the crop listener to the new picture, so crop edits redraw through UpdateBitmap.
        /// Setting Picture chains on into the image fetch.
        /// </summary>
        void UpdatePictureInfo(NGPicture newPicture, NGPicture oldPicture)
        {
            if (oldPicture != null) CropChangedEventManager.RemoveListener(oldPicture, this);
            if (newPicture != null)
            {
                CropChangedEventManager.AddListener(newPicture, this);
                Picture = PictureInfo.FileWeb;
            }
            else Picture = null;
        }

        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(PictureViewer), new UIPropertyMetadata(null, (s, e) => ((PictureViewer)s).UpdatePictureUID()));
        [Category("Common Properties")]
        public string PictureUID
        {
            get { return (string)GetValue(PictureUIDProperty); }
            set { SetValue(PictureUIDProperty, value); }
        }

        public static readonly DependencyProperty CropRatioProperty = DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(PictureViewer), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.RatioUnknown, (s, e) => ((PictureViewer)s).UpdateBitmap()));
        public NGPicture.CropSetting.CropRatios CropRatio
        {
            get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); }
            set { SetValue(CropRatioProperty, value); }
        }
        public static readonly DependencyProperty BitmapImageProperty = DependencyProperty.Register("BitmapImage", typeof(BitmapImage), typeof(PictureViewer), new UIPropertyMetadata(null, (s, e) => ((PictureViewer)s).UpdateBitmap()));
        public BitmapImage BitmapImage
        {
            get { return (BitmapImage)GetValue(BitmapImageProperty); }
            set { SetValue(BitmapImageProperty, value); }
        }
        /// <summary>
        /// A null PictureUID leaves everything unchanged. An empty one resets the state and clears
        /// Picture.
        /// </summary>
        void UpdatePictureUID()
        {
            if ((Session != null) && (PictureUID != null))
            {
                if (PictureUID != string.Empty)
                {
                    LoadState = NGObject.LoadStates.Loading;
                    // The result arrives through HandleLoadSuccess or HandleLoadError, which set
                    // the final load state. A result whose UID is no longer PictureUID is ignored.
                    string uid = PictureUID;
                    Session.PictureController.QueueLoadAncestorsAndItem(uid, new NGQueuedTask.SuccessDelegate<NGItemListController<NGPicture>.LoadAncestorsAndItemResult>((r) => { if (uid == PictureUID) HandleLoadSuccess(r); }), new NGQueuedTask.ErrorDelegate((x) => { if (uid == PictureUID) HandleLoadError(x); }));
                }
                else
                {
                    LoadState = NGObject.LoadStates.NotInitialized;
                    Picture = null;
                }
            }
        }
        void HandleLoadSuccess(NGItemListController<NGPicture>.LoadAncestorsAndItemResult result)
        {
            LoadState = NGObject.LoadStates.Normal;
            PictureInfo = result.Item;
        }
        void HandleLoadError(Exception ex)
        {
            // Missing and trashed pictures both show as NotFound with no stored exception. Any
            // other failure keeps the exception for loadStateChrome to show.
            if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
                LoadState = NGObject.LoadStates.NotFound;
            else
            {
                LoadState = NGObject.LoadStates.Error;
                loadStateChrome.LoadExpection = ex;
            }
        }

        public static readonly DependencyProperty SimpleViewProperty = DependencyProperty.Register("SimpleView", typeof(bool), typeof(PictureViewer), new UIPropertyMetadata(false, (s, e) => ((PictureViewer)s).UpdateSimpleView()));
        [Category("Common Properties")]
        public bool SimpleView
        {
            get { return (bool)GetValue(SimpleViewProperty); }
            set { SetValue(SimpleViewProperty, value); }
        }

        /// <summary>
        /// Backed by loadStateChrome rather than a dependency property, so PropertyChanged is
        /// raised by hand for bindings. Error and NotFound also blank the displayed image.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get { return loadStateChrome.LoadState; }
            set
            {
                if ((value == NGObject.LoadStates.Error) || (value == NGObject.LoadStates.NotFound)) { imagePicture.Source = null; }
                loadStateChrome.LoadState = value;
                OnPropertyChanged("LoadState");
            }
        }
        /// <summary>
        /// Holds the same exception that the error handlers store on loadStateChrome.
        /// </summary>
        public Exception LoadException
        {
            get { return loadStateChrome.LoadExpection; }
            set { loadStateChrome.LoadExpection = value; }
        }

        /// <summary>
        /// Weak listeners let the file object raise updates without keeping this viewer reachable.
        /// </summary>
        void UpdatePicture(NGFileData oldValue, NGFileData newValue)
        {
            if (oldValue != null) UpdatePictureEventManager.RemoveListener(oldValue, this);
            if (newValue != null) UpdatePictureEventManager.AddListener(newValue, this);
            UpdatePicture();
        }

        void fileUpdated()
        {
            UpdatePicture();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Simple view removes the border style and the margin. Otherwise the checkerBoardBorder
        /// resource, a 12-pixel margin and a soft drop shadow are applied.
        /// </summary>
        void UpdateSimpleView()
        {
            if (SimpleView)
            {
                borderMain.Style = null;
                imagePicture.Margin = new Thickness(0);
            }
            else
            {
                borderMain.Style = (Style)this.FindResource("checkerBoardBorder");
                imagePicture.Margin = new Thickness(12);
                imagePicture.Effect = new System.Windows.Media.Effects.DropShadowEffect() { BlurRadius = 3, Opacity = 0.3 };
            }
        }
        /// <summary>
        /// Needs both Picture and Session. The old image is cleared first so it is not shown while
        /// the new one loads.
        /// </summary>
        void UpdatePicture()
        {
            if ((Picture != null) && (Session != null))
            {
                imagePicture.Source = null;
                LoadState = NGObject.LoadStates.Loading;
                // A result whose file is no longer Picture is ignored, so an older request
                // finishing later cannot overwrite the current image or state.
                NGFileData picture = Picture;
                Session.PictureController.QueueGetImage(picture, 
                    (r) =>
                        {
                            if (Picture != picture) return;
                            LoadState = NGObject.LoadStates.Normal;
                            BitmapImage = r;
                        },
                    (x) =>
                        {
                            if (Picture != picture) return;
                            LoadState = NGObject.LoadStates.Error;
                            loadStateChrome.LoadExpection = x;
                        });
            }
            else
            {
                // Setting BitmapImage to null runs UpdateBitmap, which leaves imagePicture.Source
                // null in every branch.
                LoadState = NGObject.LoadStates.NotInitialized;
                BitmapImage = null;
            }
        }
        void UpdateBitmap()
        {
            // With no ratio chosen, or no picture metadata, the bitmap is shown uncropped.
            if ((CropRatio == NGPicture.CropSetting.CropRatios.RatioUnknown) || (PictureInfo == null))
                imagePicture.Source = BitmapImage;
            else
            {
                if ((PictureInfo != null && BitmapImage != null))
                {
                    // Starts from the default crop for this ratio and pixel size. A stored crop
                    // replaces it only if one exists for the ratio and fits the bitmap's
                    // dimensions.
                    NGPicture.CropSetting crop = NGPicture.CropSetting.DefaultCropSetting(CropRatio, BitmapImage.PixelWidth, BitmapImage.PixelHeight);
                    if (PictureInfo.CropSettings.ContainsKey(CropRatio) && PictureInfo.CropSettings[CropRatio].IsValidForImage(BitmapImage.PixelWidth, BitmapImage.PixelHeight))
                        crop = PictureInfo.CropSettings[CropRatio];
                    // Crop values are pixel margins from each edge. For example, a 1000x800 bitmap
                    // with Left 100, Right 50, Top 0 and Bottom 200 gives the rectangle (100, 0,
                    // 850, 600).
                    CroppedBitmap cb = new CroppedBitmap(BitmapImage, new Int32Rect(crop.Left, crop.Top, BitmapImage.PixelWidth - crop.Right - crop.Left, BitmapImage.PixelHeight - crop.Bottom - crop.Top));
                    imagePicture.Source = cb;
                }
                else
                    imagePicture.Source = null;
            }
        }
        #endregion

        public PictureViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Retry reruns only the image fetch for the current Picture, not the metadata load by
        /// PictureUID.
        /// </summary>
        void loadStateChrome_RetryClicked()
        {
            UpdatePicture();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// The SimpleView callback fires only when the value changes, so the default non-simple
        /// styling is applied here when the control loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateSimpleView();
        }

        #region IWeakEventListener Members

        /// <summary>
        /// File updates refetch the image, and crop changes only recrop the existing bitmap. Events
        /// from any other manager are reported as not handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(UpdatePictureEventManager))
            {
                UpdatePicture();
                return true;
            }
            else if (managerType == typeof(CropChangedEventManager))
            {
                UpdateBitmap();
                return true;
            }
            return false;
        }

        #endregion
    }
}
