using ZalvaRo;
using System.ComponentModel;
using System.Windows;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Base of every stage item; derived types serialize through Data and raise changes through
    /// OnPropertyChanged.
    /// </summary>
    public abstract class StageItem : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each derived type uses its own prefix and field count; text that does not match is
        /// ignored, not rejected.
        /// </summary>
        public abstract string Data { get; set; } // allows all derived classes to be serialized and de-serialized
        public abstract string DisplayCaption { get; } // must be overriden in derived classes to generate descriptive string
        public abstract string DisplayType { get; } // must be overriden in derived classes to generate type string that matches type GUI text

        public enum ResizeModes // these indicate what can occur during resizing
        {
            Fixed, // cannot be resized, Height and Width are fixed constant
            Resize, // can be resized
            ResizeWidth, // can resize width only, used by StageItemSearch
            ResizeHeight, // can resize height only
            ResizeKeepRatio // can resize but must keep same proportions wide and high, this is used by StageItemPicture
        }

        public static readonly DependencyProperty ResizeModeProperty = DependencyProperty.Register("ResizeMode", typeof(ResizeModes), typeof(StageItem), new UIPropertyMetadata(ResizeModes.Resize));
        [System.ComponentModel.Category("Common Properties")]
        public ResizeModes ResizeMode
        {
            get { return (ResizeModes)GetValue(ResizeModeProperty); }
            set { SetValue(ResizeModeProperty, value); }
        }

        public enum SelectedModes // selection state of an item
        {
            None,
            Selected, // this item is selected
            SelectedPrimary // last item selected, but still possible that others are selected
        }

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(SelectedModes), typeof(StageItem), new UIPropertyMetadata(SelectedModes.None));
        [System.ComponentModel.Category("Common Properties")]
        public SelectedModes IsSelected
        {
            get { return (SelectedModes)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        // Left and Top are included as properties in here so derived classed can all enjoy Binding capabilities related to these two properties

        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(StageItem), new UIPropertyMetadata(0D));
        [System.ComponentModel.Category("Common Properties")]
        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        public static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(StageItem), new UIPropertyMetadata(0D));
        [System.ComponentModel.Category("Common Properties")]
        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(StageItem), new UIPropertyMetadata(50D));
        [System.ComponentModel.Category("Common Properties")]
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        double height;
        public double Height
        {
            // Width-only items report NaN so WPF sizes them automatically; the stored height is
            // kept but not shown.
            get { return ResizeMode == ResizeModes.ResizeWidth ? double.NaN : height; }
            set
            {
                // Unchanged heights raise no event; a NaN always counts as changed because NaN
                // never equals itself.
                if (height != value)
                {
                    height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Plain int, not double; used with OriginalHeight for ResizeKeepRatio.
        /// </summary>
        public static readonly DependencyProperty OriginalWidthProperty = DependencyProperty.Register("OriginalWidth", typeof(int), typeof(StageItem), new UIPropertyMetadata(0)); // width in the pixels without resizing, only used ResizeKeepRatio
        public int OriginalWidth
        {
            get { return (int)GetValue(OriginalWidthProperty); }
            set { SetValue(OriginalWidthProperty, value); }
        }

        public static readonly DependencyProperty OriginalHeightProperty = DependencyProperty.Register("OriginalHeight", typeof(int), typeof(StageItem), new UIPropertyMetadata(0)); // height in the pixels without resizing, only used ResizeKeepRatio
        public int OriginalHeight
        {
            get { return (int)GetValue(OriginalHeightProperty); }
            set { SetValue(OriginalHeightProperty, value); }
        }

        /// <summary>
        /// The property is registered as "MyProperty" but read through Session, so a binding by
        /// name has to use "MyProperty".
        /// </summary>
        public static readonly DependencyProperty MyPropertyProperty = DependencyProperty.Register("MyProperty", typeof(NGSession), typeof(StageItem), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(MyPropertyProperty); }
            set { SetValue(MyPropertyProperty, value); }
        }

        /// <summary>
        /// Public so the editors and derived types can raise changes for the computed properties.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }




}
