/*
 * A modal WPF dialog edits one panoramic background value: Show builds the window with a session
 * and a background, and the Loaded handler copies that background into the controls. Choosing a
 * style radio button shows only the inputs that style uses. OK runs Validate, then builds a new
 * background from the controls and stores it in the field. Show returns that object only when the
 * dialog result is true, and null otherwise. Copy and paste move a background through the
 * clipboard as a string registered under the NGPanoramicBackground type, and a pasted value
 * changes only the controls until OK is pressed.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditPanoramicBackground.xaml
    /// </summary>
    public partial class WindowEditPanoramicBackground : System.Windows.Window
    {
        /// <summary>
        /// Starts as the caller's background and is replaced by a newly built object in
        /// ReadFromControls on a successful OK; Show returns it only after that.
        /// </summary>
        private NGPanoramicBackground panoramicBackground;

        /// <summary>
        /// Registered with a null default; the constructor sets it before InitializeComponent runs.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditPanoramicBackground), new UIPropertyMetadata(null));

        public WindowEditPanoramicBackground(NGSession session, NGPanoramicBackground panoramicBackground)
        {
            // Assigned before InitializeComponent, so Session already holds the session while the
            // markup is loaded.
            Session = session;
            this.panoramicBackground = panoramicBackground;
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Shows the dialog centred on screen with no owner; ShowDialog returning false or null
        /// (cancel or close) yields null.
        /// </summary>
        public static NGPanoramicBackground? Show(NGSession session, NGPanoramicBackground panoramicBackground)
        {
            WindowEditPanoramicBackground window = new WindowEditPanoramicBackground(session, panoramicBackground);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (window.ShowDialog() == true)
            {
                return window.panoramicBackground;
            }
            return null;
        }

        /// <summary>
        /// Same flow as the ownerless overload, but the dialog is owned by and centred over the
        /// given window.
        /// </summary>
        public static NGPanoramicBackground? Show(NGSession session, NGPanoramicBackground panoramicBackground, System.Windows.Window owner)
        {
            WindowEditPanoramicBackground window = new WindowEditPanoramicBackground(session, panoramicBackground);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (window.ShowDialog() == true)
            {
                return window.panoramicBackground;
            }
            return null;
        }

        /// <summary>
        /// Finds the control's window through NGUI.GetParentWindow and hands it to the window-owner
        /// overload.
        /// </summary>
        public static NGPanoramicBackground? Show(NGSession session, NGPanoramicBackground panoramicBackground, System.Windows.Controls.Control owner)
        {
            return Show(session, panoramicBackground, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            // Validation must pass first because ReadBackgroundFromControls reads the nullable
            // padding values with Value.Value; on failure the field is left unchanged and the
            // dialog stays open.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            WriteBackgroundToControls(panoramicBackground);
        }

        private void WriteBackgroundToControls(NGPanoramicBackground value)
        {
            // Setting IsChecked from code does not raise Click, so each case calls its style's
            // click handler directly with null arguments to make the visible inputs match the
            // style; a style outside these five cases leaves the radio buttons and visibility as
            // they were.
            switch (value.Style)
            {
                case NGPanoramicBackground.Styles.None:
                    radioButtonStyleNone.IsChecked = true;
                    RadioButtonStyleNone_Click(null, null);
                    break;
                case NGPanoramicBackground.Styles.Solid:
                    radioButtonStyleSolid.IsChecked = true;
                    RadioButtonStyleSolid_Click(null, null);
                    break;
                case NGPanoramicBackground.Styles.Gradient:
                    radioButtonStyleGradient.IsChecked = true;
                    RadioButtonStyleGradient_Click(null, null);
                    break;
                case NGPanoramicBackground.Styles.Split:
                    radioButtonStyleSplit.IsChecked = true;
                    RadioButtonStyleSplit_Click(null, null);
                    break;
                case NGPanoramicBackground.Styles.Picture:
                    radioButtonStylePicture.IsChecked = true;
                    RadioButtonStylePicture_Click(null, null);
                    break;
            }
            // Every field is written whatever the style, so switching to another style afterwards
            // shows the stored colors, picture, borders, padding and split position.
            colorSelectorColor.SelectedColor = value.Color;
            colorSelectorSecondColor.SelectedColor = value.SecondColor;
            pictureSelectorPicture.PictureUID = value.PictureUID;
            // Only Tiled and Filled are mapped; any other position leaves both picture radio
            // buttons untouched.
            switch (value.PicturePosition)
            {
                case NGPanoramicBackground.PicturePositions.Tiled:
                    radioButtonPictureTile.IsChecked = true;
                    break;
                case NGPanoramicBackground.PicturePositions.Filled:
                    radioButtonPictureFill.IsChecked = true;
                    break;
            }
            strokeWidthSelectorTop.SelectedWidth = value.BorderTopWidth;
            strokeWidthSelectorBottom.SelectedWidth = value.BorderBottomWidth;
            colorSelectorTop.SelectedColor = value.BorderTopColor;
            colorSelectorBottom.SelectedColor = value.BorderBottomColor;
            textBoxPaddingTop.Value = value.PaddingTop;
            textBoxPaddingBottom.Value = value.PaddingBottom;
            sliderSplitPosition.Value = value.SplitPosition;
        }

        private void ReadFromControls()
        {
            // The field is reassigned, so the object passed in by the caller is not modified by
            // this window's code.
            panoramicBackground = ReadBackgroundFromControls();
        }

        private NGPanoramicBackground ReadBackgroundFromControls()
        {
            // Styles are tested in the order Solid, Gradient, Split, Picture, and each factory
            // receives only the inputs that style shows; when none of them is checked, the None
            // value is returned and any entered colors, borders and padding are dropped.
            if (radioButtonStyleSolid.IsChecked == true)
            {
                // Value.Value assumes Validate has already rejected empty padding boxes; Copy
                // validates before calling ReadBackgroundFromControls.
                return NGPanoramicBackground.CreateSolidColor(colorSelectorColor.SelectedColor, strokeWidthSelectorTop.SelectedWidth, strokeWidthSelectorBottom.SelectedWidth, colorSelectorTop.SelectedColor, colorSelectorBottom.SelectedColor, textBoxPaddingTop.Value.Value, textBoxPaddingBottom.Value.Value);
            }
            if (radioButtonStyleGradient.IsChecked == true)
            {
                return NGPanoramicBackground.CreateGradientColor(colorSelectorColor.SelectedColor, colorSelectorSecondColor.SelectedColor, strokeWidthSelectorTop.SelectedWidth, strokeWidthSelectorBottom.SelectedWidth, colorSelectorTop.SelectedColor, colorSelectorBottom.SelectedColor, textBoxPaddingTop.Value.Value, textBoxPaddingBottom.Value.Value);
            }
            if (radioButtonStyleSplit.IsChecked == true)
            {
                // The cast truncates the slider's double toward zero, so a slider value of 37.8 is
                // passed as 37.
                return NGPanoramicBackground.CreateSplitColor(colorSelectorColor.SelectedColor, colorSelectorSecondColor.SelectedColor, strokeWidthSelectorTop.SelectedWidth, strokeWidthSelectorBottom.SelectedWidth, colorSelectorTop.SelectedColor, colorSelectorBottom.SelectedColor, (int)sliderSplitPosition.Value, textBoxPaddingTop.Value.Value, textBoxPaddingBottom.Value.Value);
            }
            if (radioButtonStylePicture.IsChecked == true)
            {
                return NGPanoramicBackground.CreatePicture(pictureSelectorPicture.PictureUID, ReadPicturePoisitionFromControls(), strokeWidthSelectorTop.SelectedWidth, strokeWidthSelectorBottom.SelectedWidth, colorSelectorTop.SelectedColor, colorSelectorBottom.SelectedColor, textBoxPaddingTop.Value.Value, textBoxPaddingBottom.Value.Value);
            }
            return NGPanoramicBackground.None;
        }

        private NGPanoramicBackground.PicturePositions ReadPicturePoisitionFromControls()
        {
            // Tile wins when checked, and Filled is the result both when Fill is checked and when
            // neither button is checked.
            if (radioButtonPictureTile.IsChecked == true)
            {
                return NGPanoramicBackground.PicturePositions.Tiled;
            }
            if (radioButtonPictureFill.IsChecked == true)
            {
                return NGPanoramicBackground.PicturePositions.Filled;
            }
            return NGPanoramicBackground.PicturePositions.Filled;
        }

        private bool Validate()
        {
            // The picture check applies only to the Picture style and compares the selector's UID
            // with the empty string; messages use the window title and text taken from the
            // window's resources.
            if (radioButtonStylePicture.IsChecked == true && pictureSelectorPicture.PictureUID == "")
            {
                MessageBox.Show((string)Resources["noPicture"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // Padding is required for every style except None; because IsChecked is a nullable
            // bool, a null state on the None button also skips both padding checks.
            if (radioButtonStyleNone.IsChecked == false)
            {
                if (textBoxPaddingTop.Value == null)
                {
                    MessageBox.Show((string)Resources["illegalPadding"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // Focus moves to the rejected box, and since top is checked before bottom only
                    // the first error is reported per attempt.
                    textBoxPaddingTop.FocusEx();
                    return false;
                }
            }
            if (radioButtonStyleNone.IsChecked == false)
            {
                if (textBoxPaddingBottom.Value == null)
                {
                    MessageBox.Show((string)Resources["illegalPadding"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    textBoxPaddingBottom.FocusEx();
                    return false;
                }
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the window and makes ShowDialog return true;
            // when Accept fails nothing is set and the dialog stays open.
            if (Accept())
            {
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after InitializeComponent has created the named controls.
            WriteToControls();
        }

        private void RadioButtonStyleNone_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps each input's layout space, so the dialog does not resize between
            // styles; none of the style handlers touches the top and bottom border color
            // selectors, so those remain in whatever visibility the markup gives them.
            colorSelectorColor.Visibility = Visibility.Hidden;
            colorSelectorSecondColor.Visibility = Visibility.Hidden;
            pictureSelectorPicture.Visibility = Visibility.Hidden;
            strokeWidthSelectorTop.Visibility = Visibility.Hidden;
            strokeWidthSelectorBottom.Visibility = Visibility.Hidden;
            textBoxPaddingTop.Visibility = Visibility.Hidden;
            textBoxPaddingBottom.Visibility = Visibility.Hidden;
            gridSplitPosition.Visibility = Visibility.Hidden;
        }

        private void RadioButtonStyleSolid_Click(object sender, RoutedEventArgs e)
        {
            // Solid shows one color plus border widths and padding.
            colorSelectorColor.Visibility = Visibility.Visible;
            colorSelectorSecondColor.Visibility = Visibility.Hidden;
            pictureSelectorPicture.Visibility = Visibility.Hidden;
            strokeWidthSelectorTop.Visibility = Visibility.Visible;
            strokeWidthSelectorBottom.Visibility = Visibility.Visible;
            textBoxPaddingTop.Visibility = Visibility.Visible;
            textBoxPaddingBottom.Visibility = Visibility.Visible;
            gridSplitPosition.Visibility = Visibility.Hidden;
        }

        private void RadioButtonStyleGradient_Click(object sender, RoutedEventArgs e)
        {
            // Gradient adds the second color to the Solid set.
            colorSelectorColor.Visibility = Visibility.Visible;
            colorSelectorSecondColor.Visibility = Visibility.Visible;
            pictureSelectorPicture.Visibility = Visibility.Hidden;
            strokeWidthSelectorTop.Visibility = Visibility.Visible;
            strokeWidthSelectorBottom.Visibility = Visibility.Visible;
            textBoxPaddingTop.Visibility = Visibility.Visible;
            textBoxPaddingBottom.Visibility = Visibility.Visible;
            gridSplitPosition.Visibility = Visibility.Hidden;
        }

        private void RadioButtonStylePicture_Click(object sender, RoutedEventArgs e)
        {
            // Picture swaps both color selectors for the picture selector and keeps borders and
            // padding.
            colorSelectorColor.Visibility = Visibility.Hidden;
            colorSelectorSecondColor.Visibility = Visibility.Hidden;
            pictureSelectorPicture.Visibility = Visibility.Visible;
            strokeWidthSelectorTop.Visibility = Visibility.Visible;
            strokeWidthSelectorBottom.Visibility = Visibility.Visible;
            textBoxPaddingTop.Visibility = Visibility.Visible;
            textBoxPaddingBottom.Visibility = Visibility.Visible;
            gridSplitPosition.Visibility = Visibility.Hidden;
        }

        private void RadioButtonStyleSplit_Click(object sender, RoutedEventArgs e)
        {
            // Split is the only style that shows the split-position grid, alongside both colors.
            colorSelectorColor.Visibility = Visibility.Visible;
            colorSelectorSecondColor.Visibility = Visibility.Visible;
            pictureSelectorPicture.Visibility = Visibility.Hidden;
            strokeWidthSelectorTop.Visibility = Visibility.Visible;
            strokeWidthSelectorBottom.Visibility = Visibility.Visible;
            textBoxPaddingTop.Visibility = Visibility.Visible;
            textBoxPaddingBottom.Visibility = Visibility.Visible;
            gridSplitPosition.Visibility = Visibility.Visible;
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Validation comes first so the Value.Value reads inside ReadBackgroundFromControls
            // succeed; an invalid form copies nothing.
            if (!Validate())
            {
                return;
            }
            // The DataObject(Type, object) constructor registers the data under the type's full
            // name, which the paste handlers look up with the same type.
            System.Windows.DataObject dataObject = new System.Windows.DataObject(typeof(NGPanoramicBackground), ReadBackgroundFromControls().ToString());
            System.Windows.Clipboard.Clear();
            System.Windows.Clipboard.SetDataObject(dataObject);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A clipboard object that is not a DataObject becomes null through the as cast and the
            // paste is ignored.
            System.Windows.DataObject dataObject = System.Windows.Clipboard.GetDataObject() as System.Windows.DataObject;
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(typeof(NGPanoramicBackground)))
                {
                    // The parsed background goes to the controls only; the field changes only when
                    // OK is accepted.
                    WriteBackgroundToControls(NGPanoramicBackground.CreateFromString((string)dataObject.GetData(typeof(NGPanoramicBackground))));
                }
            }
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled stops the query from routing further, and CanExecute stays false unless the
            // clipboard holds the background format, which disables Paste otherwise.
            e.Handled = true;
            System.Windows.DataObject dataObject = System.Windows.Clipboard.GetDataObject() as System.Windows.DataObject;
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(typeof(NGPanoramicBackground)))
                {
                    e.CanExecute = true;
                }
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Delegates to NGUI.ShowHelpForWindow for this window.
            NGUI.ShowHelpForWindow(this, false);
        }
    }
}
