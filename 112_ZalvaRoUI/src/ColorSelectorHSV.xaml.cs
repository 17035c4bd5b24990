using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;


namespace ZalvaRo.UI
{
    /// <summary>
    /// User control with 2D color piker and hue slider
    /// </summary>
    public partial class ColorSelectorHSV : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ColorSelectorHSV()
        {
            // Events are attached after InitializeComponent because the child controls exist only
            // from then on.
            this.InitializeComponent();
            this.AttachEvents();
        }

        /// <summary>
        /// Fires when a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public Color SelectedColor
        {
            // The colour is always rebuilt from the picker's H, S and V, so nothing is stored here
            // that could drift from the picker.
            get
            {
                return NGColor.ConvertHsvToRgb(
                    this.colorPicker.H,
                    this.colorPicker.S,
                    this.colorPicker.V
                );
            }
            set
            {
                // Handlers are detached while the children are set, so assigning SelectedColor
                // raises no PropertyChanged for each component.
                this.DetachEvents();

                HsvColor hsv = NGColor.ConvertRgbToHsv(value);

                // The slider is set before the picker's hue; with handlers detached, the picker's
                // H must also be set explicitly.
                this.colorSlider.Value = hsv.H;
                this.colorPicker.H = hsv.H;
                this.colorPicker.V = hsv.V;
                this.colorPicker.S = hsv.S;

                this.AttachEvents();
            }
        }

        /// <summary>
        /// Attach child events
        /// </summary>
        private void AttachEvents()
        {
            this.colorPicker.ValueChanged += new Action(colorPicker_ValueChanged);
            this.colorSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(colorSlider_ValueChanged);
        }

        /// <summary>
        /// Detach child events
        /// </summary>
        private void DetachEvents()
        {
            // Removing a new delegate works because delegate equality compares target and method,
            // not the delegate instance.
            this.colorPicker.ValueChanged -= new Action(colorPicker_ValueChanged);
            this.colorSlider.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(colorSlider_ValueChanged);
        }

        /// <summary>
        /// Fire event notification
        /// </summary>
        /// <param name="propertyName">Property to announce</param>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Handle hue change event
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">event parameters</param>
        void colorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider is the source of the hue; the picker's coercion turns a value of 360 into
            // 0.
            this.colorPicker.H = this.colorSlider.Value;
            this.OnPropertyChanged("SelectedColor");
        }

        /// <summary>
        /// Handle value change events
        /// </summary>
        void colorPicker_ValueChanged()
        {
            this.OnPropertyChanged("SelectedColor");
        }
    }
}
