/*
 * Shows a preview swatch of SelectedColor and offers two ways to choose a new color: a palette
 * inside a drop-down button and a separate edit window. Both report the pick through
 * SelectedColorChanged, and the preview border is repainted from SelectedColor whenever that
 * property changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI {

    /// <summary>A control that lets the user select a color or edit a custom one.</summary>
    public partial class FontColorSelector: UserControl {

        #region Events

        /// <summary>
        /// Raised with the picked color. The palette path raises it without assigning
        /// SelectedColor, while the edit-window path assigns SelectedColor first and then raises
        /// it.
        /// </summary>
        public event Action<Color> SelectedColorChanged;

        #endregion //Events

        #region Methods

        /// <summary>The constructor.</summary>
        public FontColorSelector() {
            InitializeComponent();
            // Paints the default Black, since the SelectedColor callback does not fire for a
            // default value.
            Update();
        }

        #region Dependency properties

        /// <summary>Parent of the form, usually <see cref="NGSession"></see>.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>Dependency property.</summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(FontColorSelector), new UIPropertyMetadata(null));

        /// <summary>Label that represents transparent color.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public string CaptionTransparent {
            get { return (string)GetValue(CaptionTransparentProperty); }
            set { SetValue(CaptionTransparentProperty, value); }
        }
        /// <summary>Dependency property.</summary>
        public static readonly DependencyProperty CaptionTransparentProperty = DependencyProperty.Register("CaptionTransparent", typeof(string), typeof(FontColorSelector), new UIPropertyMetadata("Transparent"));

        /// <summary>Allow the user to select the transparent color.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool AllowTransparent {
            get { return (bool)GetValue(AllowTransparentProperty); }
            set { SetValue(AllowTransparentProperty, value); }
        }
        /// <summary>Dependency property.</summary>
        public static readonly DependencyProperty AllowTransparentProperty = DependencyProperty.Register("AllowTransparent", typeof(bool), typeof(FontColorSelector), new UIPropertyMetadata(false));

        /// <summary>The selected Color.</summary>
        [System.ComponentModel.Category("Common Properties")]
        public Color SelectedColor {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
        /// <summary>Dependency property.</summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(FontColorSelector), new UIPropertyMetadata(Colors.Black, (s,e) => { ((FontColorSelector)s).Update(); }));

        #endregion //Dependency properties

        private void Update() {
            borderPreview.Background = new SolidColorBrush(SelectedColor);
        }

        /// <summary>
        /// Only raises the event and closes the drop-down. The preview changes only once a handler
        /// sets SelectedColor.
        /// </summary>
        private void colorPalette_ColorSelected(Color color) {
            if (SelectedColorChanged != null) {
                SelectedColorChanged(color);
            }
            dropDownButton.IsOpen = false;
        }

        private void dropDownButton_Opened(object sender, RoutedEventArgs e) {
            // Each time the drop-down opens, the palette's selection is set to the current color.
            colorPalette.SelectedColor = SelectedColor;
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e) {
            // Closes the drop-down before the edit window opens, so it is not left open behind the
            // window.
            dropDownButton.IsOpen = false;
            var color = WindowEditColor.Show(Session, SelectedColor, this);
            // A Transparent result counts as no change: SelectedColor keeps its value and no event
            // is raised.
            if (color != Colors.Transparent) {
                SelectedColor = color;
                if (SelectedColorChanged != null) {
                    SelectedColorChanged(color);
                }
            }
        }

        #endregion //Methods
    }
}
