/*
 * User control that loads an NGFileData picture through the session's PictureController into an
 * inner cropTool and reports progress and failure through loadStateChrome. A change to Picture or
 * Session runs UpdatePicture, which moves LoadState to Loading and then to Normal or Error when
 * the queued load answers. A change to Picture also moves a weak-event subscription from the old
 * file data to the new one through UpdatePictureEventManager. When that manager delivers an event,
 * or the retry button is clicked, the same load runs again. Crop settings for each ratio live on
 * cropTool and are copied in and out of caller dictionaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Controls;
using ZalvaRo;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PictureCropTool.xaml
    /// </summary>
    public partial class PictureCropTool : UserControl, INotifyPropertyChanged, IWeakEventListener
    {
        public PictureCropTool() : base()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(PictureCropTool),
            new UIPropertyMetadata((NGSession)null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                PictureCropTool v = (PictureCropTool)s;
                v.UpdatePicture();
            }));

        [Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios CropRatio
        {
            get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); }
            set { SetValue(CropRatioProperty, value); }
        }

        /// <summary>
        /// Defaults to Ratio1by1. This class registers no change callback for it.
        /// </summary>
        public static readonly DependencyProperty CropRatioProperty =
            DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(PictureCropTool),
            new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio1by1));

        [Category("Common Properties")]
        public NGFileData Picture
        {
            get { return (NGFileData)GetValue(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }

        public static readonly DependencyProperty PictureProperty =
            DependencyProperty.Register("Picture", typeof(NGFileData), typeof(PictureCropTool),
            new UIPropertyMetadata((NGFileData)null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                PictureCropTool v = (PictureCropTool)s;
                v.UpdatePicture((NGFileData)e.OldValue, (NGFileData)e.NewValue);
            }));

        [Category("Common Properties")]
        public bool ShowToolbar
        {
            get { return (bool)GetValue(ShowToolbarProperty); }
            set { SetValue(ShowToolbarProperty, value); }
        }

        /// <summary>
        /// Defaults to true, with no change callback in this class.
        /// </summary>
        public static readonly DependencyProperty ShowToolbarProperty =
            DependencyProperty.Register("ShowToolbar", typeof(bool), typeof(PictureCropTool),
            new UIPropertyMetadata(true));

        #endregion

        #region State

        /// <summary>
        /// The state is stored on loadStateChrome, not in this control. Every set raises
        /// PropertyChanged for LoadState, even when the value is unchanged.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get { return loadStateChrome.LoadState; }
            set
            {
                // For NotFound and Error the image is cleared, so a failed load does not keep
                // showing the previous picture.
                if (value == NGObject.LoadStates.NotFound || value == NGObject.LoadStates.Error)
                    cropTool.Source = null;

                loadStateChrome.LoadState = value;
                OnPropertyChanged("LoadState");
            }
        }

        public CropTool.CropSettingsHelper CropSettings
        {
            get { return cropTool.CropSettings; }
        }

        /// <summary>
        /// Only ratios present in the dictionary are overwritten; all other ratios keep their
        /// current settings. An empty dictionary changes nothing.
        /// </summary>
        public void ReadFromDictionary(Dictionary<NGPicture.CropSetting.CropRatios, NGPicture.CropSetting> settings)
        {
            foreach (KeyValuePair<NGPicture.CropSetting.CropRatios, NGPicture.CropSetting> d in settings)
            {
                CropSettings[d.Key] = d.Value;
            }
        }

        public void WriteToDictionary(Dictionary<NGPicture.CropSetting.CropRatios, NGPicture.CropSetting> settings)
        {
            // The caller's dictionary is emptied first, so afterwards it holds only the settings
            // exported below.
            settings.Clear();
            // Every CropRatios value is looked up in CropSettings, including ratios that have
            // never been set.
            foreach (NGPicture.CropSetting.CropRatios cr in Enum.GetValues(typeof(NGPicture.CropSetting.CropRatios)))
            {
                // A Left of -1 marks a ratio with no crop. The RatioUnknown ratio is never exported.
                if (cr != NGPicture.CropSetting.CropRatios.RatioUnknown && CropSettings[cr].Left != -1)
                {
                    settings.Add(cr, CropSettings[cr]);
                }
            }
        }

        /// <summary>
        /// Passes straight through to loadStateChrome's LoadExpection property, the same one the
        /// error callback fills.
        /// </summary>
        public Exception LoadException
        {
            get { return loadStateChrome.LoadExpection; }
            set { loadStateChrome.LoadExpection = value; }
        }

        #endregion

        #region Private Methods

        private void UpdatePicture()
        {
            // Both values are needed. If either is null, the control resets to NotInitialized with
            // no image.
            if (Picture != null && Session != null)
            {
                //Load image

                LoadState = NGObject.LoadStates.Loading;

                // The result arrives asynchronously. A result whose picture is no longer the
                // current one is ignored, so an older request finishing later cannot overwrite
                // Source.
                NGFileData picture = Picture;
                Session.PictureController.QueueGetImage(picture, new NGQueuedTask.SuccessDelegate<BitmapImage>((BitmapImage r) =>
                    {
                        if (Picture != picture) return;
                        LoadState = NGObject.LoadStates.Normal;
                        this.cropTool.Source = r;
                    }), new NGQueuedTask.ErrorDelegate((Exception x) =>
                    {
                        if (Picture != picture) return;
                        // The LoadState setter also clears cropTool.Source for Error before the
                        // exception is handed to the chrome.
                        LoadState = NGObject.LoadStates.Error;
                        loadStateChrome.LoadExpection = x;
                    }));
            }
            else
            {
                LoadState = NGObject.LoadStates.NotInitialized;
                this.cropTool.Source = null;
            }
        }

        /// <summary>
        /// Called from the Picture change callback with the old and new values. Removing the
        /// listener from the old file data stops its update events from reloading a picture that is
        /// no longer shown.
        /// </summary>
        private void UpdatePicture(NGFileData oldData, NGFileData newData)
        {
            if (oldData != null)
                UpdatePictureEventManager.RemoveListener(oldData, this);
            if (newData != null)
                UpdatePictureEventManager.AddListener(newData, this);

            UpdatePicture();
        }

        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the LoadState setter raises this inside the class.
        /// </summary>
        public void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IWeakEventListener

        /// <summary>
        /// The return value tells the weak-event manager whether the event was handled. Only events
        /// from UpdatePictureEventManager are accepted, and each one reloads the current picture.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(UpdatePictureEventManager))
            {
                UpdatePicture();
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Reruns the full load, so LoadState goes back to Loading before the new result arrives.
        /// </summary>
        private void loadStateChrome_RetryClicked()
        {
            UpdatePicture();
        }
    }
}
