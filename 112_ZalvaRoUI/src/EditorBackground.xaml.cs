/*
 * Lets the user edit one background value in one of three styles (solid color, gradient or
 * picture) and exposes it as SelectedBackground with change notification. Each edit flows one way.
 * A control handler builds a fresh NGBackground from that control's value plus the untouched parts
 * of the current one, then assigns it to SelectedBackground. The setter raises PropertyChanged and
 * calls Update, which pushes the value back into the controls. Handlers compare before assigning,
 * so Update's write-back finds equal values and the loop ends there. Per-style backup fields keep
 * each style's last settings across style switches.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public partial class EditorBackground : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty AllowTransparentProperty =
            DependencyProperty.Register("AllowTransparent", typeof(bool), typeof(EditorBackground), new UIPropertyMetadata(false));

        /// <summary>
        /// Changing AllowStretch re-runs Update, because in picture mode the stretch grid's
        /// visibility is read from it. No default value is given, so it starts as false.
        /// </summary>
        public static readonly DependencyProperty AllowStretchProperty =
            DependencyProperty.Register("AllowStretch", typeof(bool), typeof(EditorBackground), new UIPropertyMetadata(delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { (s as EditorBackground).Update(); }));

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorBackground), new UIPropertyMetadata(null));

        /// <summary>
        /// The current value shown by the editor. Writes should go through SelectedBackground, so
        /// that its equality check, notification and Update all run.
        /// </summary>
        private NGBackground selectedBackground;

        /// <summary>
        /// Holds one remembered value per style. BackupSetting stores the outgoing style's value in
        /// its slot before a radio button switches styles, and the switch then selects the target
        /// style's slot. So going from Picture to Solid and back to Picture restores the earlier
        /// picture settings.
        /// </summary>
        private NGBackground backupPicture;
        private NGBackground backupSolidColor;
        private NGBackground backupGradientColor;

        [System.ComponentModel.Category("Common Properties")]
        public bool AllowTransparent
        {
            get { return (bool)GetValue(AllowTransparentProperty); }
            set { SetValue(AllowTransparentProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool AllowStretch
        {
            get { return (bool)GetValue(AllowStretchProperty); }
            set { SetValue(AllowStretchProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public EditorBackground()
        {
            // The backups get their starting values before the first Update, so the first switch
            // to any style already has a value to select.
            InitializeComponent();

            backupPicture = NGBackground.CreatePicture("", false, Colors.White, false);
            backupSolidColor = NGBackground.CreateSolidColor(Colors.White);
            backupGradientColor = NGBackground.CreateGradientColor(Colors.White, Colors.LightGray, 160);

            Update();

            // The slider handler is attached only after the first Update. That way the slider
            // value set during that first pass cannot run the handler.
            sliderHeight.ValueChanged += sliderHeight_ValueChanged;
        }

        public NGBackground SelectedBackground
        {
            get { return selectedBackground; }
            // Assigning a value that Equals the current one does nothing: no PropertyChanged and
            // no Update. This check is what stops the control, property, Update, control round
            // trip.
            set
            {
                if (!selectedBackground.Equals(value))
                {
                    selectedBackground = value;
                    OnPropertyChanged("SelectedBackground");
                    Update();
                }
            }
        }

        /// <summary>
        /// Shows only the controls that belong to the current style and loads them from
        /// SelectedBackground. If writing a control here raises its change handler, the handler
        /// sees the control already matching the stored value and returns without assigning.
        /// </summary>
        private void Update()
        {
            switch (SelectedBackground.Style)
            {
                case NGBackground.BackgroundStyles.SolidColor:
                    radioButtonSolidColor.IsChecked = true;
                    colorSelectorColor.Visibility = Visibility.Visible;
                    colorSelectorStartColor.Visibility = Visibility.Collapsed;
                    colorSelectorEndColor.Visibility = Visibility.Collapsed;
                    labelHeight.Visibility = Visibility.Collapsed;
                    sliderHeight.Visibility = Visibility.Collapsed;
                    textBlockHeight.Visibility = Visibility.Collapsed;
                    pictureSelector.Visibility = Visibility.Collapsed;
                    gridStretch.Visibility = Visibility.Collapsed;
                    colorSelectorColor.SelectedColor = SelectedBackground.Color;
                    break;

                case NGBackground.BackgroundStyles.GradientColor:
                    radioButtonGradientColor.IsChecked = true;
                    colorSelectorColor.Visibility = Visibility.Collapsed;
                    colorSelectorStartColor.Visibility = Visibility.Visible;
                    colorSelectorEndColor.Visibility = Visibility.Visible;
                    labelHeight.Visibility = Visibility.Visible;
                    sliderHeight.Visibility = Visibility.Visible;
                    textBlockHeight.Visibility = Visibility.Visible;
                    pictureSelector.Visibility = Visibility.Collapsed;
                    gridStretch.Visibility = Visibility.Collapsed;
                    colorSelectorStartColor.SelectedColor = SelectedBackground.Color;
                    colorSelectorEndColor.SelectedColor = SelectedBackground.SecondColor;
                    // FadeHeight is an int, and the slider handler truncates back with (int). A
                    // value written here, such as 160, therefore reads back as 160 and causes no
                    // new assignment.
                    sliderHeight.Value = SelectedBackground.FadeHeight;
                    break;

                case NGBackground.BackgroundStyles.Picture:
                    radioButtonPicture.IsChecked = true;
                    colorSelectorColor.Visibility = Visibility.Collapsed;
                    colorSelectorStartColor.Visibility = Visibility.Collapsed;
                    colorSelectorEndColor.Visibility = Visibility.Collapsed;
                    labelHeight.Visibility = Visibility.Collapsed;
                    sliderHeight.Visibility = Visibility.Collapsed;
                    textBlockHeight.Visibility = Visibility.Collapsed;
                    pictureSelector.Visibility = Visibility.Visible;
                    // The stretch options appear only when AllowStretch is true.
                    gridStretch.Visibility = NGUI.BoolToVisibilty(AllowStretch);
                    pictureSelector.PictureUID = SelectedBackground.PictureUID;
                    // Setting IsChecked from code does not raise Click, so these writes cannot
                    // re-enter checkBoxStretch_Click or checkBoxFix_Click.
                    checkBoxStretch.IsChecked = selectedBackground.Stretch;
                    checkBoxFix.IsChecked = selectedBackground.Fix;
                    colorSelectorFillColor.SelectedColor = selectedBackground.Color;
                    break;

            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void radioButtonSolidColor_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the style that is already active does nothing. Otherwise the current value
            // is saved to its style's backup, and then the target style's backup becomes the
            // selection.
            if (SelectedBackground.Style == NGBackground.BackgroundStyles.SolidColor) return;

            BackupSetting();       

            SelectedBackground = backupSolidColor;
        }

        private void radioButtonGradientColor_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedBackground.Style == NGBackground.BackgroundStyles.GradientColor) return;

            BackupSetting();

            SelectedBackground = backupGradientColor;
        }

        private void radioButtonPicture_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedBackground.Style == NGBackground.BackgroundStyles.Picture) return;

            BackupSetting();

            SelectedBackground = backupPicture;
        }

        private void colorSelectorColor_ColorChanged(Color color)
        {
            // Builds a new solid background from the picker's color. The comparison skips the
            // assignment when the picker only echoes the stored color.
            if (SelectedBackground.Color != colorSelectorColor.SelectedColor)
            {
                SelectedBackground = NGBackground.CreateSolidColor(colorSelectorColor.SelectedColor);
            }
        }

        private void colorSelectorStartColor_ColorChanged(Color color)
        {
            // Only the start color changes here; the second color and fade height are copied from
            // the current gradient. The end-color handler below is the mirror case.
            if (SelectedBackground.Color != colorSelectorStartColor.SelectedColor)
            {
                SelectedBackground = NGBackground.CreateGradientColor(colorSelectorStartColor.SelectedColor, SelectedBackground.SecondColor, SelectedBackground.FadeHeight);
            }
        }

        private void colorSelectorEndColor_ColorChanged(Color color)
        {
            if (SelectedBackground.SecondColor != colorSelectorEndColor.SelectedColor)
            {
                SelectedBackground = NGBackground.CreateGradientColor(SelectedBackground.Color, colorSelectorEndColor.SelectedColor, SelectedBackground.FadeHeight);
            }
        }

       


        private void checkBoxStretch_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, so an unset box compares unequal to either Stretch value, and
            // "== true" then stores it as false. The id, fill color and Fix are copied from the
            // current picture.
            if (checkBoxStretch.IsChecked != SelectedBackground.Stretch)
                SelectedBackground = NGBackground.CreatePicture(SelectedBackground.PictureUID, checkBoxStretch.IsChecked == true, SelectedBackground.Color, selectedBackground.Fix);
        }

        private void colorSelectorFillColor_ColorChanged(Color color)
        {
            // Replaces only the picture's fill color and keeps its id, Stretch and Fix.
            if (SelectedBackground.Color != colorSelectorFillColor.SelectedColor)
                SelectedBackground = NGBackground.CreatePicture(SelectedBackground.PictureUID, selectedBackground.Stretch, colorSelectorFillColor.SelectedColor, selectedBackground.Fix);
        }

        /// <summary>
        /// Must run before SelectedBackground is replaced, because the switch reads the style being
        /// left to choose which slot to overwrite.
        /// </summary>
        private void BackupSetting()
        {
            switch (SelectedBackground.Style)
            {
                case NGBackground.BackgroundStyles.Picture:
                    backupPicture = SelectedBackground;
                    break;

                case NGBackground.BackgroundStyles.SolidColor:
                    backupSolidColor = SelectedBackground;
                    break;

                case NGBackground.BackgroundStyles.GradientColor:
                    backupGradientColor = SelectedBackground;
                    break;
            }
        }

        private void sliderHeight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider's double is truncated. For example, 160.7 becomes 160, which equals a
            // FadeHeight of 160 and changes nothing, while 161.2 gives 161 and a new gradient with
            // the same two colors.
            if ((int)(sliderHeight.Value) != SelectedBackground.FadeHeight)
            {
                SelectedBackground = NGBackground.CreateGradientColor(SelectedBackground.Color, SelectedBackground.SecondColor, (int)(sliderHeight.Value));
            }
        }
        private void pictureSelector_PictureChanged(object sender, RoutedEventArgs e)
        {
            // A new picture id keeps the current Stretch, fill color and Fix.
            if (pictureSelector.PictureUID != SelectedBackground.PictureUID)
            {
                SelectedBackground = NGBackground.CreatePicture(pictureSelector.PictureUID, SelectedBackground.Stretch, SelectedBackground.Color, SelectedBackground.Fix);
            }
        }

        private void checkBoxFix_Click(object sender, RoutedEventArgs e)
        {
            // Same bool? handling as the stretch box: an unset box is stored as false.
            if (checkBoxFix.IsChecked != SelectedBackground.Fix)
                SelectedBackground = NGBackground.CreatePicture(SelectedBackground.PictureUID, SelectedBackground.Stretch, SelectedBackground.Color, checkBoxFix.IsChecked == true);
        }
    }
}
