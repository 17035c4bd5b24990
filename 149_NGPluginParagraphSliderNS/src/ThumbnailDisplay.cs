/*
 * Shows a picture's thumbnail as an Image, resolving the picture either directly or from a UID.
 * Assigning Session or PictureUID queues a load of the picture and its ancestors by UID, and the
 * success callback stores the result in Picture. Setting Picture then queues a thumbnail build
 * when the picture has no display image and none is loading. Source follows Picture.DisplayPicture
 * through a binding created in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSliderNS {
    public class ThumbnailDisplay : Image {

        /// <summary>
        /// Both Session and PictureUID route to UpdateUID, so the load is queued on whichever
        /// assignment leaves both non-null. Each later change to either one queues it again.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ThumbnailDisplay), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ThumbnailDisplay)s).UpdateUID(); }));
        public static readonly DependencyProperty PictureProperty = DependencyProperty.Register("Picture", typeof(NGPicture), typeof(ThumbnailDisplay), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ThumbnailDisplay)s).UpdatePicture(); }));
        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(String), typeof(ThumbnailDisplay), new UIPropertyMetadata("", delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ThumbnailDisplay)s).UpdateUID(); }));
        
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }
        public NGPicture Picture { get { return (NGPicture)GetValue(PictureProperty); } set { SetValue(PictureProperty, value); } }

        private void UpdatePicture() {

            // A thumbnail is queued only when none is displayed yet and none is loading (queuing sets Loading),
            // so repeated assignments do not queue it twice.
            if (Picture != null && Picture.DisplayPicture == null && Picture.FileThumb.LoadState != NGObject.LoadStates.Loading) {
                // Session must be set before Picture takes this path, because the controller is
                // reached through it.
                Session.PictureController.QueueUpdateThumbnail(Picture);
            }
        }

        public ThumbnailDisplay() {
            // The binding path starts at this control's Picture property, so Source updates when
            // Picture is replaced. It also updates when DisplayPicture changes, provided the
            // picture raises change notifications.
            SetBinding (SourceProperty, new Binding("Picture.DisplayPicture") { Source = this });
        }

        public String PictureUID { get { return (String)GetValue(PictureUIDProperty); } set { SetValue(PictureUIDProperty, value); } }

        private void UpdateUID() {
            // PictureUID defaults to an empty string rather than null, so the null check alone
            // does not hold back a load once Session is set.
            if (Session != null && PictureUID != null) {
                var NGPictureController = new NGObjectController<NGPicture>(Session);
                Session.PictureController.QueueLoadAncestorsAndItem(PictureUID, HandleLoadSuccess, null);
            }
        }

        /// <summary>
        /// Assigning Picture here fires its property callback, which leads on to the thumbnail
        /// check in UpdatePicture. A null Item clears the picture, and no thumbnail is queued.
        /// </summary>
        public void HandleLoadSuccess(NGItemListController<NGPicture>.LoadAncestorsAndItemResult result) {
            Picture = result.Item;
        }
    }
}
