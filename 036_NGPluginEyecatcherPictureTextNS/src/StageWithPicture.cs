/*
 * Stacks a CroppedPictureViewer and a Stage in one Grid, so that the stage items sit over the
 * picture. The dependency properties mostly forward to the children: Session goes to both,
 * PictureUID and Scale configure the viewer, and IsEditable configures the stage, while StageWidth
 * sizes the grid itself. The stage's items, selection and stored Data are exposed straight from
 * the inner Stage. Item clicks reach listeners through the bubbling ItemClicked routed event.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// The eyecatcher picture (cropped as Scale says, StageWidth wide) with the stage of items
    /// laid over it. Used by the stage editor (editable) and by the preview.
    /// </summary>
    public class StageWithPicture : Grid
    {
        /// <summary>
        /// Events built from StageItemClickedRoutedEventArgs carry this identifier, so handlers
        /// attached through ItemClicked on this grid or its ancestors receive them as they bubble
        /// up.
        /// </summary>
        public static readonly RoutedEvent ItemClickedEvent = EventManager.RegisterRoutedEvent("ItemClicked", RoutingStrategy.Bubble, typeof(StageItemClickedRoutedEventHandler), typeof(StageWithPicture));

        /// <summary>
        /// An item of the stage (or with Item null the empty stage) was clicked.
        /// </summary>
        public event StageItemClickedRoutedEventHandler ItemClicked
        {
            add { AddHandler(ItemClickedEvent, value); }
            remove { RemoveHandler(ItemClickedEvent, value); }
        }

        /// <summary>
        /// On every change, HandleSessionChanged pushes the new value into both the stage and the
        /// picture viewer.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(StageWithPicture), new UIPropertyMetadata(null, (s, e) => ((StageWithPicture)s).HandleSessionChanged()));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// On change the value is copied straight to the picture viewer.
        /// </summary>
        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(StageWithPicture), new UIPropertyMetadata(null, (s, e) => ((StageWithPicture)s).pictureViewer.PictureUID = (string)e.NewValue));
        public string PictureUID
        {
            get { return (string)GetValue(PictureUIDProperty); }
            set { SetValue(PictureUIDProperty, value); }
        }

        /// <summary>
        /// Property callbacks do not run for the default "", which is why the constructor calls
        /// UpdateScale itself.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(string), typeof(StageWithPicture), new UIPropertyMetadata("", (s, e) => ((StageWithPicture)s).UpdateScale()));
        /// <summary>
        /// "fill31" and "fill43" crop the picture to 3:1 or 4:3, anything else shows it whole.
        /// </summary>
        public string Scale
        {
            get { return (string)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// The default 0 does not trigger the callback either, so the constructor applies it by
        /// calling UpdateWidth directly.
        /// </summary>
        public static readonly DependencyProperty StageWidthProperty = DependencyProperty.Register("StageWidth", typeof(int), typeof(StageWithPicture), new UIPropertyMetadata(0, (s, e) => ((StageWithPicture)s).UpdateWidth()));
        /// <summary>
        /// Width of picture and stage in pixels; 0 lets them take the available width.
        /// </summary>
        public int StageWidth
        {
            get { return (int)GetValue(StageWidthProperty); }
            set { SetValue(StageWidthProperty, value); }
        }

        /// <summary>
        /// Passed to the stage only when the value changes; until then the stage keeps whatever
        /// IsEditable it starts with.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(StageWithPicture), new UIPropertyMetadata(true, (s, e) => ((StageWithPicture)s).stage.IsEditable = (bool)e.NewValue));
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        private readonly CroppedPictureViewer pictureViewer;
        private readonly Stage stage;

        public StageWithPicture()
        {
            VerticalAlignment = VerticalAlignment.Top;
            // Can run before the children exist because it only touches the grid's own Width and
            // alignment; with StageWidth still 0 it gives auto width and stretch.
            UpdateWidth();

            pictureViewer = new CroppedPictureViewer();
            stage = new Stage();
            // Content of the stage that lies outside its bounds is clipped, so items moved past
            // the edge are not drawn beyond the picture area.
            stage.ClipToBounds = true;

            // The items' edit handles are adorners; this layer keeps them with the stage.
            AdornerDecorator adornerDecorator = new AdornerDecorator();
            adornerDecorator.Child = stage;

            // Order matters: later Grid children draw on top, so the picture is drawn below the
            // stage and its items.
            Children.Add(pictureViewer);
            Children.Add(adornerDecorator);

            // Must come after pictureViewer is assigned, because UpdateScale writes to it; this
            // applies the default "" as RatioUnknown.
            UpdateScale();
        }

        public Stage Stage
        {
            get { return stage; }
        }

        public ObservableCollection<StageItem> StageItems
        {
            get { return stage.StageItems; }
        }

        public StageItem SelectedItem
        {
            get { return stage.SelectedItem; }
        }

        /// <summary>
        /// The items in their stored form (see Stage.Data); set Session first.
        /// </summary>
        public string Data
        {
            get { return stage.Data; }
            // Reads and writes go straight to the stage, and this class keeps no copy of its own.
            set { stage.Data = value; }
        }

        private void HandleSessionChanged()
        {
            stage.Session = Session;
            pictureViewer.Session = Session;
        }

        private void UpdateScale()
        {
            // The match is case-sensitive: "fill31" gives 3:1 and "fill43" gives 4:3, while
            // anything else, such as "", null or "Fill43", gives RatioUnknown and shows the whole
            // picture.
            switch (Scale)
            {
                case "fill31":
                    pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
                    break;
                case "fill43":
                    pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
                    break;
                default:
                    pictureViewer.CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
                    break;
            }
        }

        private void UpdateWidth()
        {
            // Example: a StageWidth of 800 fixes the grid at 800 pixels and pins it to the left; 0
            // or a negative value takes the else branch.
            if (StageWidth > 0)
            {
                Width = StageWidth;
                HorizontalAlignment = HorizontalAlignment.Left;
            }
            else
            {
                // NaN is WPF's automatic width, so together with Stretch the grid fills the width
                // its parent offers.
                Width = double.NaN;
                HorizontalAlignment = HorizontalAlignment.Stretch;
            }
        }
    }
}
