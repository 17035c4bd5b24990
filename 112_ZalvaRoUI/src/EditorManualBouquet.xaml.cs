/*
 * A WPF user control that pairs the bouquet list box on the left with an optional drag source on
 * the right: a page selector or a picture selector, divided by a grid splitter. Its settings are
 * dependency properties. Only DragSource and ShowDragSource have change callbacks, and both call
 * UpdateDragSource to switch the panels and resize the columns. The other properties only store
 * values, and no code in this file reads them. ItemsXML passes the list box's content straight
 * through, and the constructor adds a checkbox from the control's resources to the list box's edit
 * panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Resources;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for EditorManualBouquet.xaml
    /// </summary>
    public partial class EditorManualBouquet : UserControl
    {
        /// <summary>
        /// Defaults to null and has no change callback, so setting Session does nothing inside this
        /// class.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorManualBouquet), new UIPropertyMetadata(null));

        /// <summary>
        /// WPF runs the callback only when the value actually changes. The default TopicsAndPages
        /// never calls UpdateDragSource, so the layout at startup comes from the XAML.
        /// </summary>
        public static readonly DependencyProperty DragSourceProperty = DependencyProperty.Register("DragSource", typeof(DragSources), typeof(EditorManualBouquet), new UIPropertyMetadata(DragSources.TopicsAndPages, (s, e) => { ((EditorManualBouquet)s).UpdateDragSource(); }));
        /// <summary>
        /// Shares the same callback as DragSource. Turning it off hides both selectors whatever
        /// DragSource holds.
        /// </summary>
        public static readonly DependencyProperty ShowDragSourceProperty = DependencyProperty.Register("ShowDragSource", typeof(bool), typeof(EditorManualBouquet), new UIPropertyMetadata(true, (s, e) => { ((EditorManualBouquet)s).UpdateDragSource(); }));
        /// <summary>
        /// Holds a plain value with a default of 3. Nothing in this class checks its range or
        /// reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty ColCountProperty = DependencyProperty.Register("ColCount", typeof(int), typeof(EditorManualBouquet), new UIPropertyMetadata(3));

        public static readonly DependencyProperty AllowAddTopicsProperty = DependencyProperty.Register("AllowAddTopics", typeof(bool), typeof(EditorManualBouquet), new UIPropertyMetadata(true));
        public static readonly DependencyProperty AllowAddPagesProperty = DependencyProperty.Register("AllowAddPages", typeof(bool), typeof(EditorManualBouquet), new UIPropertyMetadata(true));
        /// <summary>
        /// Unlike topics and pages, which default to true, adding pictures defaults to false.
        /// </summary>
        public static readonly DependencyProperty AllowAddPicturesProperty = DependencyProperty.Register("AllowAddPictures", typeof(bool), typeof(EditorManualBouquet), new UIPropertyMetadata(false));

        public static readonly DependencyProperty CropRatioProperty = DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(EditorManualBouquet), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.Ratio2by1));
        public static readonly DependencyProperty CropShowAllRatiosProperty = DependencyProperty.Register("CropShowAllRatios", typeof(bool), typeof(EditorManualBouquet), new UIPropertyMetadata(true));

        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ListBoxBouquet.ViewModes), typeof(EditorManualBouquet), new UIPropertyMetadata(ListBoxBouquet.ViewModes.Details));

        /// <summary>
        /// Set once in the constructor from a resource lookup. It is null until InitializeComponent
        /// and FindResource have run.
        /// </summary>
        CheckBox checkBoxDragSource;

        /// <summary>
        /// None and a false ShowDragSource give the same layout in UpdateDragSource.
        /// </summary>
        public enum DragSources { None, TopicsAndPages, Pictures }
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [Category("Common Properties")]
        public DragSources DragSource
        {
            get { return (DragSources)GetValue(DragSourceProperty); }
            set { SetValue(DragSourceProperty, value); }
        }

        /// <summary>
        /// Each branch sets all five layout parts: both selectors, both column widths and the
        /// splitter. Because every case leaves them in a known state, the method can be called
        /// repeatedly in any order. A DragSource value outside the three cases falls through the
        /// switch and leaves the layout unchanged.
        /// </summary>
        private void UpdateDragSource()
        {
            if (ShowDragSource)
            {
                switch (DragSource)
                {
                    case DragSources.Pictures:
                        pageSelector.Visibility = Visibility.Collapsed;
                        pictureSelector.Visibility = Visibility.Visible;
                        // Both columns at 1 star split the width evenly, so 800 pixels gives each
                        // side about 400 minus the splitter.
                        columnDefinitionRight.Width = new GridLength(1.0, GridUnitType.Star);
                        columnDefinitionLeft.Width = new GridLength(1.0, GridUnitType.Star);
                        gridSplitter.Visibility = Visibility.Visible;
                        break;
                    case DragSources.TopicsAndPages:
                        pageSelector.Visibility = Visibility.Visible;
                        pictureSelector.Visibility = Visibility.Collapsed;
                        columnDefinitionRight.Width = new GridLength(1.0, GridUnitType.Star);
                        columnDefinitionLeft.Width = new GridLength(1.0, GridUnitType.Star);
                        gridSplitter.Visibility = Visibility.Visible;
                        break;
                    case DragSources.None:
                        pageSelector.Visibility = Visibility.Collapsed;
                        pictureSelector.Visibility = Visibility.Collapsed;
                        // With the right column at zero pixels, the left column's 1 star takes the
                        // whole width.
                        columnDefinitionRight.Width = new GridLength(0.0, GridUnitType.Pixel);
                        columnDefinitionLeft.Width = new GridLength(1.0, GridUnitType.Star);
                        gridSplitter.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            else
            {
                // Repeats the None layout, so hiding the drag source ignores DragSource.
                pageSelector.Visibility = Visibility.Collapsed;
                pictureSelector.Visibility = Visibility.Collapsed;
                columnDefinitionRight.Width = new GridLength(0.0, GridUnitType.Pixel);
                columnDefinitionLeft.Width = new GridLength(1.0, GridUnitType.Star);
                gridSplitter.Visibility = Visibility.Collapsed;
            }
        }


        [Category("Common Properties")]
        public bool ShowDragSource
        {
            get { return (bool)GetValue(ShowDragSourceProperty); }
            set { SetValue(ShowDragSourceProperty, value); }
        }

        [Category("Common Properties")]
        public int ColCount
        {
            get { return (int)GetValue(ColCountProperty); }
            set { SetValue(ColCountProperty, value); }
        }

        [Category("Common Properties")]
        public bool AllowAddTopics
        {
            get { return (bool)GetValue(AllowAddTopicsProperty); }
            set { SetValue(AllowAddTopicsProperty, value); }
        }

        [Category("Common Properties")]
        public bool AllowAddPages
        {
            get { return (bool)GetValue(AllowAddPagesProperty); }
            set { SetValue(AllowAddPagesProperty, value); }
        }

        [Category("Common Properties")]
        public bool AllowAddPictures
        {
            get { return (bool)GetValue(AllowAddPicturesProperty); }
            set { SetValue(AllowAddPicturesProperty, value); }
        }


        [Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios CropRatio
        {
            get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); }
            set { SetValue(CropRatioProperty, value); }
        }

        [Category("Common Properties")]
        public bool CropShowAllRatios
        {
            get { return (bool)GetValue(CropShowAllRatiosProperty); }
            set { SetValue(CropShowAllRatiosProperty, value); }
        }

        [Category("Common Properties")]
        public ListBoxBouquet.ViewModes ViewMode
        {
            get { return (ListBoxBouquet.ViewModes)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }



        /// <summary>
        /// A plain CLR property, not a dependency property, so it cannot be a binding target. Every
        /// read and write goes straight to listBoxBouquet.
        /// </summary>
        public string ItemsXML
        {
            get { return this.listBoxBouquet.ItemsXML; }
            set { this.listBoxBouquet.ItemsXML = value; ; }
        }




        public EditorManualBouquet()
        {
            // Must run first, because it creates listBoxBouquet and loads the resources used
            // below.
            InitializeComponent();
            // FindResource throws if no resource with this key exists. The cast throws if the
            // resource is not a CheckBox.
            checkBoxDragSource = (CheckBox)this.FindResource("checkBoxDragSource");
            // Puts the checkbox into the list box's edit panel, not into this control's own grid.
            listBoxBouquet.EditPanel.Children.Add(checkBoxDragSource);

        }


    }
}
