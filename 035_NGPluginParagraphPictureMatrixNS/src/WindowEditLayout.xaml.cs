/*
 * Modal dialog that edits a LayoutSettings object in place. Window_Loaded copies its fields into
 * the combo boxes, color selectors and check box, and OK copies them back only after Accept
 * succeeds. Show returns true only when the dialog ends with DialogResult true, so callers such as
 * the editor act only on an accepted dialog. UpdatePreview redraws the sample border and multipage
 * colors whenever the border width, border color or multipage check box changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPictureMatrixNS
{
    public partial class WindowEditLayout : Window
    {
        /// <summary>
        /// Registered as a dependency property, which lets bindings in the window read the session.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditLayout), new UIPropertyMetadata(null));

        /// <summary>
        /// A mutable holder with public fields; the dialog writes into the caller's instance rather
        /// than returning a new one.
        /// </summary>
        public class LayoutSettings 
        {
            public int ColCount;
            public int MaxRowCount;
            public int BorderWidth;
            public System.Windows.Media.Color BorderColor;
            public bool MultiPage;
            public System.Windows.Media.Color MultipageColorA;
            public System.Windows.Media.Color MultipageColorB;
        }
        private LayoutSettings layoutSettings;

        public NGSession Session
        {
            get
            {
                return ((NGSession)GetValue(SessionProperty));
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }


        public WindowEditLayout(NGSession session, LayoutSettings layoutSettings)
        {
            Session = session;
            this.layoutSettings = layoutSettings;
            InitializeComponent();
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings)
        {
            WindowEditLayout window = new WindowEditLayout(session, layoutSettings);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, so a dialog closed without DialogResult true
            // (false or null) yields false.
            return (window.ShowDialog() == true);
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings, Window owner)
        {
            WindowEditLayout window = new WindowEditLayout(session, layoutSettings);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (window.ShowDialog() == true);
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings, Control owner)
        {
            // Finds the control's parent window through NGUI.GetParentWindow and centers the
            // dialog on it.
            return (Show(session, layoutSettings, NGUI.GetParentWindow(owner)));
        }

        private bool Accept()
        {
            if (Validate())
            {
                // Settings are written back only once Validate passes; otherwise the caller's
                // object stays as it was.
                ReadFromControls();
                return (true);
            }
            return (false);
        }

        private void WriteToControls()
        {
            comboBoxColCount.SelectedValue = layoutSettings.ColCount;
            comboBoxMaxRowCount.SelectedValue = layoutSettings.MaxRowCount;
            comboBoxBorderWidth.SelectedWidth = layoutSettings.BorderWidth;
            colorSelectorBorder.SelectedColor = layoutSettings.BorderColor;
            checkboxMultipage.IsChecked = layoutSettings.MultiPage;
            colorSelectorMultipageA.SelectedColor = layoutSettings.MultipageColorA;
            colorSelectorMultipageB.SelectedColor = layoutSettings.MultipageColorB;
            // Draws the sample from the controls just filled, so it matches the settings when the
            // dialog opens.
            UpdatePreview();
        }
        private void ReadFromControls()
        {
            layoutSettings.ColCount = comboBoxColCount.SelectedValue;
            layoutSettings.MaxRowCount = comboBoxMaxRowCount.SelectedValue;
            layoutSettings.BorderWidth = comboBoxBorderWidth.SelectedWidth;
            layoutSettings.BorderColor = colorSelectorBorder.SelectedColor;
            // IsChecked is nullable; an indeterminate (null) state counts as false.
            layoutSettings.MultiPage = checkboxMultipage.IsChecked == true;
            layoutSettings.MultipageColorA = colorSelectorMultipageA.SelectedColor;
            layoutSettings.MultipageColorB = colorSelectorMultipageB.SelectedColor;
        }
        private void UpdatePreview()
        {
            borderPreview.BorderThickness = new Thickness(comboBoxBorderWidth.SelectedWidth);
            borderPreview.BorderBrush = new SolidColorBrush(colorSelectorBorder.SelectedColor);
            // The multipage panel is visible only while the box is checked.
            stackPanelMultipage.Visibility = NGUI.BoolToVisibilty(checkboxMultipage.IsChecked == true);
            border.Background = new SolidColorBrush(colorSelectorMultipageA.SelectedColor);
            border.BorderBrush = new SolidColorBrush(colorSelectorMultipageB.SelectedColor);
        }

        private bool Validate()
        {
            return (true);
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the same help file as the factory's HelpFile.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryPictureMatrix.HelpFileHelper, this);
        }

        private void comboBoxBorderWidth_StrokeWidthChanged(int width)
        {
            UpdatePreview();
        }

        private void colorSelectorBorder_ColorChanged(System.Windows.Media.Color color)
        {
            UpdatePreview();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the dialog and makes ShowDialog return true.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls are filled on Loaded, after InitializeComponent has created them in the
            // constructor.
            WriteToControls();
        }

        private void checkboxMultipage_Click(object sender, RoutedEventArgs e)
        {
            UpdatePreview();
        }
    }
}
