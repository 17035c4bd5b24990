/*
 * Edits one background value, which is a solid colour, a two-colour gradient with a fade height,
 * or a picture with a stretch flag and a fill colour. SelectedBackground is the only editing
 * state. Each control handler builds a new background from the current one with one field changed
 * and assigns it. The setter raises PropertyChanged and calls Update, which shows only the
 * controls for the current style and loads its values into them. The radio buttons first store the
 * current value in a backup for its style and then restore the backup of the chosen style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.ComponentModel;
using System.Windows.Data;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaktionslogik für EditorBackgroundNoFixed.xaml
    /// </summary>
    public partial class EditorBackgroundNoFixed : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty AllowTransparentProperty =
    DependencyProperty.Register("AllowTransparent", typeof(bool), typeof(EditorBackgroundNoFixed), new UIPropertyMetadata(false));

        [Category("Common Properties")]
        public bool AllowTransparent
        {
            get { return (bool)GetValue(AllowTransparentProperty); }
            set { SetValue(AllowTransparentProperty, value); }
        }

        /// <summary>
        /// A change reruns Update, so the stretch option appears or disappears right away while the
        /// picture style is active.
        /// </summary>
        public static readonly DependencyProperty AllowStretchProperty =
    DependencyProperty.Register("AllowStretch", typeof(bool), typeof(EditorBackgroundNoFixed), new UIPropertyMetadata(false,(s,e)=>((EditorBackgroundNoFixed)s).Update()));

        [Category("Common Properties")]
        public bool AllowStretch
        {
            get { return (bool)GetValue(AllowStretchProperty); }
            set { SetValue(AllowStretchProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
    DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorBackgroundNoFixed), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The three backups start as the white defaults set in the constructor. BackupSetting
        /// replaces them as the user leaves each style, so returning to a style brings back its
        /// last settings.
        /// </summary>
        NGBackground selectedBackground;
        NGBackground backupPicture;
        NGBackground backupSolidColor;
        NGBackground backupGradientColor;
        public NGBackground SelectedBackground
        {
            get
            {
                return selectedBackground;
            }
            set
            {
                // Only a value that differs raises PropertyChanged and refreshes the controls.
                // This ends the cycle in which Update sets a control and that control's change
                // handler assigns an equal value back.
                if (!selectedBackground.Equals(value))
                {
                    selectedBackground = value;
                    OnPropertyChanged("SelectedBackground");
                    Update();
                }
            }
        }

        /// <summary>
        /// Shows the controls for the current style and hides the rest, then copies the
        /// background's fields into the visible controls. The None style changes nothing.
        /// Visibility.Hidden keeps the layout space of the hidden controls, so the panel does not
        /// resize when the style changes.
        /// </summary>
        void Update()
        {
            switch (SelectedBackground.Style)
            {
                case NGBackground.BackgroundStyles.None:
                    break;
                case NGBackground.BackgroundStyles.SolidColor:
                    radioButtonSolidColor.IsChecked = true;
                    colorSelectorColor.Visibility = Visibility.Visible;
                    colorSelectorStartColor.Visibility = Visibility.Hidden;
                    colorSelectorEndColor.Visibility = Visibility.Hidden;
                    labelHeight.Visibility = Visibility.Hidden;
                    sliderHeight.Visibility = Visibility.Hidden;
                    textBlockHeight.Visibility = Visibility.Hidden;
                    pictureSelector.Visibility = Visibility.Hidden;
                    gridStretch.Visibility = Visibility.Hidden;
                    // If setting SelectedColor raises ColorChanged, the handler finds the colour
                    // already equal and assigns nothing.
                    colorSelectorColor.SelectedColor = SelectedBackground.Color;
                    break;
                case NGBackground.BackgroundStyles.GradientColor:
                    radioButtonGradientColor.IsChecked = true;
                    colorSelectorColor.Visibility = Visibility.Hidden;
                    colorSelectorStartColor.Visibility = Visibility.Visible;
                    colorSelectorEndColor.Visibility = Visibility.Visible;
                    labelHeight.Visibility = Visibility.Visible;
                    sliderHeight.Visibility = Visibility.Visible;
                    textBlockHeight.Visibility = Visibility.Visible;
                    pictureSelector.Visibility = Visibility.Hidden;
                    gridStretch.Visibility = Visibility.Hidden;
                    // For gradients, Color is the start colour, SecondColor is the end colour, and
                    // FadeHeight sets the slider.
                    colorSelectorStartColor.SelectedColor = SelectedBackground.Color;
                    colorSelectorEndColor.SelectedColor = SelectedBackground.SecondColor;
                    sliderHeight.Value = SelectedBackground.FadeHeight;
                    break;
                case NGBackground.BackgroundStyles.Picture:
                    radioButtonPicture.IsChecked = true;
                    colorSelectorColor.Visibility = Visibility.Hidden;
                    colorSelectorStartColor.Visibility = Visibility.Hidden;
                    colorSelectorEndColor.Visibility = Visibility.Hidden;
                    labelHeight.Visibility = Visibility.Hidden;
                    sliderHeight.Visibility = Visibility.Hidden;
                    textBlockHeight.Visibility = Visibility.Hidden;
                    pictureSelector.Visibility = Visibility.Visible;
                    // The stretch option is shown only when AllowStretch is true.
                    gridStretch.Visibility = NGUI.BoolToVisibilty(AllowStretch);
                    pictureSelector.PictureUID = SelectedBackground.PictureUID;
                    checkBoxStretch.IsChecked = selectedBackground.Stretch;
                    // For pictures, the Color field is edited as the fill colour.
                    colorSelectorFillColor.SelectedColor = selectedBackground.Color;
                    break;
            }
        }

        public EditorBackgroundNoFixed()
        {
            InitializeComponent();
            // Defaults used the first time each style is picked: a picture with an empty id and a
            // white fill, plain white, and a white to light grey gradient with fade height 160.
            backupPicture = NGBackground.CreatePicture("", false, Colors.White, false);
            backupSolidColor = NGBackground.CreateSolidColor(Colors.White);
            backupGradientColor = NGBackground.CreateGradientColor(Colors.White, Colors.LightGray, 160);
            Update();
            // The handler is attached after the first Update, so setting the slider's value there
            // does not trigger it.
            sliderHeight.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sliderHeight_ValueChanged);
        }
        #region INotifyPropertyChanged Members

        // This emits the event that the Binding is listening for
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Saves the current value into the backup for its own style, so leaving a style keeps its
        /// latest edits. None has no backup.
        /// </summary>
        private void BackupSetting()
        {
            switch (SelectedBackground.Style)
            {
                case NGBackground.BackgroundStyles.None:
                    break;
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

        private void radioButtonSolidColor_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the style that is already active does nothing, so current edits are not
            // replaced by an older backup.
            if (SelectedBackground.Style != NGBackground.BackgroundStyles.SolidColor)
            {
                BackupSetting();
                SelectedBackground = backupSolidColor;
            }
        }

        private void radioButtonGradientColor_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedBackground.Style != NGBackground.BackgroundStyles.GradientColor)
            {
                BackupSetting();
                SelectedBackground = backupGradientColor;
            }
        }

        private void radioButtonPicture_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedBackground.Style != NGBackground.BackgroundStyles.Picture)
            {
                BackupSetting();
                SelectedBackground = backupPicture;
            }
        }

        private void colorSelectorColor_ColorChanged(System.Windows.Media.Color color)
        {
            // Example: picking red while white is active builds CreateSolidColor(red) and assigns
            // it. Update then sets the selector to red, and on a repeat call this check finds the
            // colours equal.
            if (SelectedBackground.Color != colorSelectorColor.SelectedColor)
            {
                SelectedBackground = NGBackground.CreateSolidColor(colorSelectorColor.SelectedColor);
            }
        }

        private void colorSelectorStartColor_ColorChanged(System.Windows.Media.Color color)
        {
            if (SelectedBackground.Color != colorSelectorStartColor.SelectedColor)
            {
                // Replaces only the start colour and keeps the end colour and fade height of the
                // current gradient.
                SelectedBackground = NGBackground.CreateGradientColor(colorSelectorStartColor.SelectedColor, SelectedBackground.SecondColor, SelectedBackground.FadeHeight);
            }
        }

        private void colorSelectorEndColor_ColorChanged(System.Windows.Media.Color color)
        {
            if (SelectedBackground.SecondColor != colorSelectorEndColor.SelectedColor)
            {
                // Replaces only the end colour and keeps the start colour and fade height.
                SelectedBackground = NGBackground.CreateGradientColor(SelectedBackground.Color, colorSelectorEndColor.SelectedColor, SelectedBackground.FadeHeight);
            }
        }

        private void checkBoxStretch_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so a null state differs from both true and false and is written
            // as false by the == true test. Picture id, colour and Fix are carried over unchanged.
            if (checkBoxStretch.IsChecked != SelectedBackground.Stretch)
            {
                SelectedBackground = NGBackground.CreatePicture(SelectedBackground.PictureUID, checkBoxStretch.IsChecked == true, SelectedBackground.Color, selectedBackground.Fix);
            }
        }

        private void colorSelectorFillColor_ColorChanged(Color color)
        {
            if (SelectedBackground.Color != colorSelectorFillColor.SelectedColor)
            {
                // Replaces only the fill colour and keeps the picture id, stretch flag and Fix.
                SelectedBackground = NGBackground.CreatePicture(SelectedBackground.PictureUID, selectedBackground.Stretch, colorSelectorFillColor.SelectedColor, selectedBackground.Fix);
            }
        }


        private void sliderHeight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to int before comparing. Moves within one whole
            // number, such as 160.2 to 160.8, keep FadeHeight at 160 and assign nothing.
            if ((int)sliderHeight.Value!=SelectedBackground.FadeHeight) { 
              SelectedBackground = NGBackground.CreateGradientColor(SelectedBackground.Color, SelectedBackground.SecondColor, (int)sliderHeight.Value);
            }
        }

        private void pictureSelector_PictureChanged(object sender, RoutedEventArgs e)
        {
            if (pictureSelector.PictureUID != SelectedBackground.PictureUID)
            {
                // Replaces only the picture id and keeps stretch, colour and Fix from the current
                // value.
                SelectedBackground = NGBackground.CreatePicture(pictureSelector.PictureUID, SelectedBackground.Stretch, SelectedBackground.Color, SelectedBackground.Fix);
            }
        }
    }
}
