/*
 * Models one rectangular item on a stage. Its position and size are stored as fractions (0.0-1.0)
 * of the parent stage's width and height. The Stage* properties convert those fractions to and
 * from stage pixels on every read and write, so the same stored values fit any stage size. Changes
 * to the fractions are announced under the Stage* names, and InvalidateSize re-announces all four
 * without touching the fractions. Popup, sound, link and picture settings get defaults in the
 * constructor; SaveToXml writes only values that differ from those defaults, and LoadFromXML
 * replaces a default only when its element is present, so saving and then loading into a freshly
 * constructed item round-trips.
 */
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows;
using System.ComponentModel;
using ZalvaRo;

namespace NGPluginParagraphImageMapNS
{
    public abstract class StageItem : INotifyPropertyChanged
    {

        //--- Members -------------------------------------------------------

        private SelectionStates selectionState;
        /// <summary>
        /// These four fields hold fractions of the parent stage's width or height, not pixels; the
        /// Stage* properties multiply them out.
        /// </summary>
        private double left;
        private double top;
        private double width;
        private double height;

        //--- Declarations -------------------------------------------------------

        public enum SelectionStates
        {
            None,
            Selected,
            /// <summary>
            /// The adorner outlines a SelectedPrimary item with a different pen than a plain
            /// Selected one.
            /// </summary>
            SelectedPrimary
        }

        /// <summary>
        /// A Fixed item gets no resize handles, and the adorner ignores handle hits on it; only
        /// Scalable items can be resized by dragging.
        /// </summary>
        public enum ScaleModes
        {
            Fixed,
            Scalable
        }

        public enum PopupModes
        {
            None,
            MouseOver,
            Click
        }

        public enum PopupPositions
        {
            Top,
            Right,
            Bottom,
            Left
        }

        //--- Events -------------------------------------------------------

        public event PropertyChangedEventHandler PropertyChanged;

        //--- Public properties -------------------------------------------------------

        public string PopupText { get; set; }

        public System.Windows.Media.Color PopupColor { get; set; }

        public System.Windows.Media.Color BorderColor { get; set; }

        public System.Windows.Media.Color TextColor { get; set; }

        public int PopupBorderRadius { get; set; }

        public int PopupWidth { get; set; }

        public bool PopupAnimate { get; set; }

        public bool PopupArrow { get; set; }

        public string SoundUIDOGG { get; set; }

        public string SoundUIDMP3 { get; set; }

        public string LinkUID { get; set; }

        public string LinkTitle { get; set; }

        public string PictureUID { get; set; }

        public PopupPositions PopupPosition { get; set; }

        public PopupModes PopupMode { get; set; }

        /// <summary>
        /// The setter raises StageLeft rather than Left because StageLeft is computed from this
        /// field. It raises on every assignment, even an unchanged value. Top, Width and Height
        /// follow the same pattern.
        /// </summary>
        public double Left
        {
            get { return left; }
            set
            {
                left = value;
                OnPropertyChanged("StageLeft");
            }
        }

        public double Top
        {
            get { return top; }
            set
            {
                top = value;
                OnPropertyChanged("StageTop");
            }
        }

        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                OnPropertyChanged("StageWidth");
            }
        }

        public double Height
        {
            get { return height; }
            set
            {
                height = value;
                OnPropertyChanged("StageHeight");
            }
        }

        /// <summary>
        /// Example: on a stage 800 wide, a Left of 0.25 becomes 200. Each base transform reads the
        /// stage size at call time, so its result follows the current stage. All eight transforms
        /// are virtual, so a subclass can override them.
        /// </summary>
        protected virtual double TransformLeftToStageLeft(double left)
        {

            // convert inverse from 0.0-1.0 scale to stage scale
            return left * ParentStage.StageWidth;

        }

        /// <summary>
        /// This is the inverse of the transform above: a stage x of 400 on an 800-wide stage stores
        /// 0.5. A stage width of 0 gives infinity or NaN under double division rather than an
        /// exception.
        /// </summary>
        protected virtual double TransformStageLeftToLeft(double stageLeft)
        {

            // convert stage scale to 0.0-1.0 scale
            return stageLeft / ParentStage.StageWidth;

        }

        protected virtual double TransformTopToStageTop(double top)
        {

            // convert inverse from 0.0-1.0 scale to stage scale
            return top * ParentStage.StageHeight;

        }

        protected virtual double TransformStageTopToTop(double stageTop)
        {

            // convert stage scale to 0.0-1.0 scale
            return stageTop / ParentStage.StageHeight;

        }

        /// <summary>
        /// Width uses the same scale as position, so a width of 0.1 on an 800-wide stage is 80
        /// pixels wherever the item sits.
        /// </summary>
        protected virtual double TransformWidthToStageWidth(double width)
        {

            // convert inverse from 0.0-1.0 scale to stage scale
            return width * ParentStage.StageWidth;

        }

        protected virtual double TransformStageWidthToWidth(double stageWidth)
        {

            // convert stage scale to 0.0-1.0 scale
            return stageWidth / ParentStage.StageWidth;

        }

        protected virtual double TransformHeightToStageHeight(double height)
        {

            // convert inverse from 0.0-1.0 scale to stage scale
            return height * ParentStage.StageHeight;

        }

        protected virtual double TransformStageHeightToHeight(double stageHeight)
        {

            // convert stage scale to 0.0-1.0 scale
            return stageHeight / ParentStage.StageHeight;

        }

        /// <summary>
        /// defines how the item can be modified: (either fixed or in its width/height)
        /// </summary>
        private ScaleModes scaleMode = ScaleModes.Scalable;

        /// <summary>
        /// defines the selection state in the stage
        /// </summary>
        public SelectionStates SelectionState
        {
            get { return selectionState; }
            set
            {
                // Raising only on a real change matters because StageItemContainer redraws its
                // adorner on every SelectionState notification, and UpdateSelection assigns a
                // state to every item in a loop.
                if (selectionState != value)
                {
                    selectionState = value;
                    OnPropertyChanged("SelectionState");
                }
            }
        }

        /// <summary>
        /// shows if the item is scalable or not
        /// </summary>
        public ScaleModes ScaleMode
        {
            get { return scaleMode; }
            // Only the constructor assigns this, so an item keeps its scale mode for its whole
            // lifetime.
            private set { scaleMode = value; }
        }

        /// <summary>
        /// indicates the position of the item in the stage
        /// </summary>
        public double StageLeft
        {
            get
            {
                // The value is recomputed on each read from the stored fraction and the current
                // stage width; no pixel value is cached.
                return TransformLeftToStageLeft(Left);
            }
            set
            {
                // The write goes through Left, which stores the fraction and raises StageLeft.
                Left = TransformStageLeftToLeft(value);
            }
        }

        /// <summary>
        /// indicates the position of the item in the stage
        /// </summary>
        public double StageTop
        {
            get
            {
                return TransformTopToStageTop(Top);
            }
            set
            {
                Top = TransformStageTopToTop(value);
            }
        }

        public double StageWidth
        {
            get
            {
                return TransformWidthToStageWidth(Width);
            }
            set
            {
                Width = TransformStageWidthToWidth(value);
            }
        }

        public double StageHeight
        {
            get
            {
                return TransformHeightToStageHeight(Height);
            }
            set
            {
                Height = TransformStageHeightToHeight(value);
            }
        }

        /// <summary>
        /// Set once in the constructor. Every conversion, move and clamp dereferences it, so a null
        /// stage makes them throw.
        /// </summary>
        public Stage ParentStage { get; private set; }

        //--- Constructors -------------------------------------------------------

        public StageItem(Stage parentStage, ScaleModes scaleMode)
        {

            ParentStage = parentStage;
            ScaleMode = scaleMode;

            // These defaults are also the baseline SaveToXml compares against when it omits
            // values. A default changed here but not in the matching comparison there would change
            // what gets written and what a reload yields.
            PopupText = "";
            PopupColor = Colors.SteelBlue;
            BorderColor = Colors.Transparent;
            TextColor = Colors.White;
            PopupBorderRadius = 4;
            PopupWidth = 1;
            PopupAnimate = false;

            SoundUIDMP3 = "";
            SoundUIDOGG = "";

            LinkUID = "";
            LinkTitle = "";

            PictureUID = "";

            PopupPosition = PopupPositions.Top;
            PopupMode = PopupModes.MouseOver;

            PopupArrow = true;

        }

        //--- Methods -------------------------------------------------------

        /// <summary>
        /// this method is called by the parent stage only in order to restrict the position/size in the defined boundaries of the stage.
        /// this method should also notify for a property change in the dependency for the view.
        /// </summary>
        public abstract void ValidatePosition();

        /// <summary>
        /// The Stage* values depend on the parent's size as well as on the stored fractions.
        /// Raising all four lets listeners re-read them while Left, Top, Width and Height stay the
        /// same.
        /// </summary>
        internal void InvalidateSize()
        {
            OnPropertyChanged("StageLeft");
            OnPropertyChanged("StageTop");
            OnPropertyChanged("StageWidth");
            OnPropertyChanged("StageHeight");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal virtual void SaveToXml(XElement itemNode)
        {

            // Position and size are saved as the raw fractions, not stage pixels, so saved data
            // does not depend on the stage size. These four elements and popuptext are always
            // written.
            itemNode.Add(new XElement("left", Left));
            itemNode.Add(new XElement("top", Top));
            itemNode.Add(new XElement("width", Width));
            itemNode.Add(new XElement("height", Height));
            itemNode.Add(new XElement("popuptext", PopupText));

            // From here on, each setting is written only when it differs from its constructor
            // default. For example, popupanimate appears only when true and arrow only when false.
            if (PopupColor != Colors.SteelBlue)
            {
                itemNode.Add(new XElement("popupcolor", NGColor.ConvertRGBToWebColor(PopupColor)));
            }

            if (BorderColor != Colors.Transparent)
            {
                itemNode.Add(new XElement("bordercolor", NGColor.ConvertRGBToWebColor(BorderColor)));
            }

            if (TextColor != Colors.White)
            {
                itemNode.Add(new XElement("textcolor", NGColor.ConvertRGBToWebColor(TextColor)));
            }

            if (PopupBorderRadius != 4)
            {
                itemNode.Add(new XElement("popupborderradius", NG.IntToString(PopupBorderRadius)));
            }

            if (PopupWidth != 1)
            {
                itemNode.Add(new XElement("popupwidth", NG.IntToString(PopupWidth)));
            }

            if (PopupAnimate)
            {
                itemNode.Add(new XElement("popupanimate", NG.BoolToString(PopupAnimate)));
            }

            if (SoundUIDMP3 != "")
            {
                itemNode.Add(new XElement("sounduidmp3", SoundUIDMP3));
            }

            if (SoundUIDOGG != "")
            {
                itemNode.Add(new XElement("sounduidogg", SoundUIDOGG));
            }

            if (LinkUID != "")
            {
                itemNode.Add(new XElement("linkuid", LinkUID));
            }

            if (LinkTitle != "")
            {
                itemNode.Add(new XElement("linktitle", LinkTitle));
            }

            if (PictureUID != "")
            {
                itemNode.Add(new XElement("pictureuid", PictureUID));
            }

            if (PopupPosition != PopupPositions.Top)
            {
                itemNode.Add(new XElement("popupposition", NG.EnumToString(PopupPosition)));
            }

            if (PopupMode != PopupModes.MouseOver)
            {
                itemNode.Add(new XElement("popupmode", NG.EnumToString(PopupMode)));
            }

            if (!PopupArrow)
            {
                itemNode.Add(new XElement("arrow", NG.BoolToString(PopupArrow)));
            }

        }

        internal virtual void LoadFromXML(XElement itemNode)
        {

            // These five elements are read unconditionally. Element returns null for a missing
            // name, so a node lacking any of them throws NullReferenceException here. Each
            // assignment to Left, Top, Width and Height also raises its Stage* notification.
            Left = NG.StringToFloat(itemNode.Element("left").Value);
            Top = NG.StringToFloat(itemNode.Element("top").Value);
            Width = NG.StringToFloat(itemNode.Element("width").Value);
            Height = NG.StringToFloat(itemNode.Element("height").Value);
            PopupText = itemNode.Element("popuptext").Value;

            // An absent optional element leaves the current value in place, which mirrors
            // SaveToXml leaving out defaults.
            if (itemNode.Element("popupcolor") != null)
            {
                PopupColor = NGColor.ConvertWebColorToRGB(
                    itemNode.Element("popupcolor").Value,
                    Colors.Beige
                    );
            }

            if (itemNode.Element("bordercolor") != null)
            {
                BorderColor = NGColor.ConvertWebColorToRGB(
                    itemNode.Element("bordercolor").Value,
                    Colors.Transparent
                    );
            }

            if (itemNode.Element("textcolor") != null)
            {
                TextColor = NGColor.ConvertWebColorToRGB(
                    itemNode.Element("textcolor").Value,
                    Colors.Black
                    );
            }

            if (itemNode.Element("popupborderradius") != null)
            {
                PopupBorderRadius = NG.StringToInt(
                    itemNode.Element("popupborderradius").Value
                    );
            }

            if (itemNode.Element("popupwidth") != null)
            {
                PopupWidth = NG.StringToInt(
                    itemNode.Element("popupwidth").Value
                    );
            }

            if (itemNode.Element("popupanimate") != null)
            {
                PopupAnimate = NG.StringToBool(
                    itemNode.Element("popupanimate").Value
                    );
            }

            if (itemNode.Element("sounduidmp3") != null)
            {
                SoundUIDMP3 = itemNode.Element("sounduidmp3").Value;
            }

            if (itemNode.Element("sounduidogg") != null)
            {
                SoundUIDOGG = itemNode.Element("sounduidogg").Value;
            }

            if (itemNode.Element("linkuid") != null)
            {
                LinkUID = itemNode.Element("linkuid").Value;
            }

            if (itemNode.Element("linktitle") != null)
            {
                LinkTitle = itemNode.Element("linktitle").Value;
            }

            if (itemNode.Element("pictureuid") != null)
            {
                PictureUID = itemNode.Element("pictureuid").Value;
            }

            if (itemNode.Element("popupposition") != null)
            {
                PopupPosition = NG.StringToEnum<PopupPositions>(
                    itemNode.Element("popupposition").Value, PopupPositions.Top);
            }

            if (itemNode.Element("popupmode") != null)
            {
                PopupMode = NG.StringToEnum<PopupModes>(
                    itemNode.Element("popupmode").Value, PopupModes.MouseOver);
            }

            // The element is named arrow, not popuparrow, matching what SaveToXml writes.
            if (itemNode.Element("arrow") != null)
            {
                PopupArrow = NG.StringToBool(
                    itemNode.Element("arrow").Value);
            }

        }

    }
}
