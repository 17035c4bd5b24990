/*
 * A split-button control for picking a border style for a bound NGSettingsBorder, with the button
 * face and indicators showing the current style. Assigning BorderSettings moves a PropertyChanged
 * subscription from the old settings object to the new one and calls Update. Update then runs
 * again on every property change of the settings. The None and Standard menu items close the
 * dropdown and write BorderStyle directly, which loops back into Update through that subscription.
 * The Custom item and the main button part open WindowBorder instead, and both need Session and
 * BorderSettings to be non-null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class BorderStyleSelector : UserControl
    {
        /// <summary>
        /// Session has no change callback; it is only read when a click opens the border window.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(BorderStyleSelector), new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// The change callback is what keeps the PropertyChanged subscription attached to whichever
        /// settings object is current.
        /// </summary>
        public static readonly DependencyProperty BorderSettingsProperty =
            DependencyProperty.Register("BorderSettings", typeof(NGSettingsBorder), typeof(BorderStyleSelector), new UIPropertyMetadata(null, new PropertyChangedCallback(OnBorderSettingsChanged)));

        public BorderStyleSelector()
        {
            InitializeComponent();
            // The three labels are measured and all given the widest width so the menu entries
            // line up: widths 40, 62 and 55 give 62 to each. This must run after
            // InitializeComponent, which creates the text blocks.
            double tbWidth = GetTextWidth(textBlockNone.Text);
            tbWidth = Math.Max(tbWidth, GetTextWidth(textBlockStandard.Text));
            tbWidth = Math.Max(tbWidth, GetTextWidth(textBlockCustom.Text));
            textBlockNone.Width = tbWidth;
            textBlockStandard.Width = tbWidth;
            textBlockCustom.Width = tbWidth;
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)this.GetValue(BorderStyleSelector.SessionProperty); }
            set { this.SetValue(BorderStyleSelector.SessionProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSettingsBorder BorderSettings
        {
            get { return (NGSettingsBorder)this.GetValue(BorderSettingsProperty); }
            set { this.SetValue(BorderSettingsProperty, value); }
        }

        // EVENTS
        private void buttonNone_Click(object sender, RoutedEventArgs e)
        {
            // The dropdown is closed first; the BorderStyle assignment raises PropertyChanged, and
            // through the subscription that calls Update, so the face changes without an explicit
            // call.
            splitButton.IsOpen = false;
            if (BorderSettings != null)
                BorderSettings.BorderStyle = NGSettingsBorder.BorderStyles.None;
        }

        private void buttonCustom_Click(object sender, RoutedEventArgs e)
        {
            // The custom style is not written here; the settings object is handed to WindowBorder,
            // and any change it makes reaches Update through PropertyChanged.
            splitButton.IsOpen = false;
            if (Session != null && BorderSettings != null)
                WindowBorder.Show(Session, BorderSettings, this);
        }

        private void buttonStandard_Click(object sender, RoutedEventArgs e)
        {
            splitButton.IsOpen = false;
            if (BorderSettings != null)
                BorderSettings.BorderStyle = NGSettingsBorder.BorderStyles.GlobalStandard;
        }

        private void splitButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the main part of the split button opens the same custom border window as
            // the Custom item, but leaves IsOpen untouched.
            if (Session != null && BorderSettings != null)
                WindowBorder.Show(Session, BorderSettings, this);
        }

        private static void OnBorderSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BorderStyleSelector)d).OnBorderSettingsChanged((NGSettingsBorder)e.NewValue, (NGSettingsBorder)e.OldValue);
        }

        private void OnBorderSettingsChanged(NGSettingsBorder newValue, NGSettingsBorder oldValue)
        {
            // Detaching from the old object stops a replaced settings instance from still
            // triggering Update on this control. If the new value is null, Update does nothing and
            // the images keep their last state.
            if (oldValue != null)
                oldValue.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
            if (newValue != null)
                newValue.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
            this.Update();
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Update();
        }

        private void Update()
        {
            // Every style other than None and GlobalStandard falls to the default branch and is
            // shown as custom; exactly one of the three images is left visible.
            if (BorderSettings != null)
            {
                switch (BorderSettings.BorderStyle)
                {
                    case NGSettingsBorder.BorderStyles.None:
                        imageFace.Source = buttonNone.ButtonImage;
                        imageNone.Visibility = Visibility.Visible;
                        imageStandard.Visibility = Visibility.Collapsed;
                        imageCustom.Visibility = Visibility.Collapsed;
                        break;
                    case NGSettingsBorder.BorderStyles.GlobalStandard:
                        imageFace.Source = buttonStandard.ButtonImage;
                        imageNone.Visibility = Visibility.Collapsed;
                        imageStandard.Visibility = Visibility.Visible;
                        imageCustom.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        imageFace.Source = buttonCustom.ButtonImage;
                        imageNone.Visibility = Visibility.Collapsed;
                        imageStandard.Visibility = Visibility.Collapsed;
                        imageCustom.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        private double GetTextWidth(string text)
        {
            // The TextBlock is new and outside the visual tree. Measuring it with infinite space
            // gives the text's unwrapped single-line width.
            TextBlock tb = new TextBlock() { Text = text };
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return tb.DesiredSize.Width;
        }
    }
}
