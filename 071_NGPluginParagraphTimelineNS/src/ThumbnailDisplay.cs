/*
 * An `Image` that shows a picture's thumbnail. Its source is bound to `Picture.DisplayPicture`.
 * Setting `PictureUID` while a `Session` is present queues a load through the session's picture
 * controller, and the loaded item is assigned to `Picture`. Changing `Picture` queues a thumbnail
 * update when no display picture is available yet.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTimelineNS
{
    public class ThumbnailDisplay : Image
    {
        /// <summary>
        /// A change of `Session` re-runs UpdateUID, so a UID set before the session arrives is
        /// loaded once the session is assigned.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
    DependencyProperty.Register(nameof(Session), typeof(ZalvaRo.NGSession),
    typeof(ThumbnailDisplay), new UIPropertyMetadata(null,
    (s, e) => { ((ThumbnailDisplay)s).UpdateUID(); }));
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty PictureProperty =
    DependencyProperty.Register(nameof(Picture), typeof(ZalvaRo.NGPicture),
    typeof(ThumbnailDisplay), new UIPropertyMetadata(null, (s, e) => { ((ThumbnailDisplay)s).UpdatePicture(); }));
        public ZalvaRo.NGPicture Picture
        {
            get { return (ZalvaRo.NGPicture)GetValue(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }


        /// <summary>
        /// A thumbnail is queued only when none is shown and its file is neither loading nor
        /// failed, so a failed thumbnail is not requeued here.
        /// </summary>
        private void UpdatePicture()
        {
            if (Picture != null && Picture.DisplayPicture == null && Picture.FileThumb.LoadState != ZalvaRo.NGObject.LoadStates.Error && Picture.FileThumb.LoadState != ZalvaRo.NGObject.LoadStates.Loading)
            {
                Session.PictureController.QueueUpdateThumbnail(Picture);
            }
        }

        public ThumbnailDisplay()
        {

            // The binding goes through `Picture`, so the image follows `Picture` being replaced as
            // well as changes to its `DisplayPicture`.
            this.SetBinding(ThumbnailDisplay.SourceProperty, new System.Windows.Data.Binding("Picture.DisplayPicture") { Source = this });
        }






        public static readonly DependencyProperty PictureUIDProperty =
    DependencyProperty.Register(nameof(PictureUID), typeof(string),
    typeof(ThumbnailDisplay), new UIPropertyMetadata("", (s, e) => { ((ThumbnailDisplay)s).UpdateUID(); }));
        public string PictureUID
        {
            get { return (string)GetValue(PictureUIDProperty); }
            set { SetValue(PictureUIDProperty, value); }
        }

        /// <summary>
        /// An empty UID clears `Picture`, while a null UID or a missing session does nothing.
        /// Otherwise the load is queued and its result arrives later through HandleLoadSuccess.
        /// </summary>
        private void UpdateUID()
        {
            if (Session != null && PictureUID != null)
            {
                if (PictureUID == "")
                {
                    Picture = null;
                    return;
                }
                var holder = new ZalvaRo.NGObjectController<ZalvaRo.NGPicture>(Session);

                Session.PictureController.QueueLoadAncestorsAndItem(PictureUID, HandleLoadSuccess, null);
            }
        }
        /// <summary>
        /// Assigning `Picture` runs its change callback, which may queue the thumbnail update.
        /// </summary>
        public void HandleLoadSuccess(ZalvaRo.NGItemListController<ZalvaRo.NGPicture>.LoadAncestorsAndItemResult result)
        {
            Picture = result.Item;
        }


    }
}
