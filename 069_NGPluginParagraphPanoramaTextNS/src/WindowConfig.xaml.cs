/*
 * Modal dialog that edits a LayoutSettings object in place. Window_Loaded copies its values into
 * the radio buttons, color selectors and padding boxes, and the OK button copies the controls back
 * before closing with a true result. Because the caller's instance is changed directly, closing
 * any other way leaves it untouched and Show returns false. The static Show overloads differ only
 * in owner and start position; the Control overload first looks up the control's parent window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPanoramaTextNS {
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        
        /// <summary>
        /// Plain carrier for the layout values, shared between the paragraph editor and this
        /// dialog; both read and write the same instance.
        /// </summary>
        public class LayoutSettings
		{
			public string FadeEffect;
			public Color ColorFrame;
			public Color ColorBackground;
			public Color ColorForeground;
			public int TextPaddingTopBottom;
			public int TextPaddingLeftRight;
		}
        private LayoutSettings layoutSettings;

        public WindowConfig(NGSession session, LayoutSettings layoutSettings) {
            this.Session = session;
            this.layoutSettings = layoutSettings;
            InitializeComponent();
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings) {
            WindowConfig window = new WindowConfig(session, layoutsettings);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, so only an explicit true counts as accepted.
            bool? result = window.ShowDialog();
            return (result == true);
        }
        
        public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner) {
            WindowConfig window = new WindowConfig(session, layoutsettings);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = window.ShowDialog();
            return (result == true);
        }
            
        public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner) {
            return Show(session, layoutsettings, NGUI.GetParentWindow(owner));
        }

        private bool Accept() {
            if (Validate()) {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls() {
            // Every child of gridFadeEffect is cast to RadioButton, and the one whose Tag equals
            // the stored effect is checked. If no Tag matches, for example with the empty default
            // effect, no button is checked here.
            foreach(RadioButton child in gridFadeEffect.Children)
            	if ((string)child.Tag == layoutSettings.FadeEffect)
            		{
            			child.IsChecked = true;
            			break;
            		}
            colorSelectorBackground.SelectedColor = layoutSettings.ColorBackground;
			colorSelectorForeground.SelectedColor = layoutSettings.ColorForeground;
			colorSelectorFrame.SelectedColor = layoutSettings.ColorFrame;
			
			textBoxTextPaddingTopBottom.Value = layoutSettings.TextPaddingTopBottom;
			textBoxTextPaddingLeftRight.Value = layoutSettings.TextPaddingLeftRight;
        }

        private void ReadFromControls() {
            // If no radio button is checked, FadeEffect keeps its previous value.
            foreach(RadioButton child in gridFadeEffect.Children)
            	if (child.IsChecked == true)
            		{
            			layoutSettings.FadeEffect = (string)child.Tag;
            			break;
            		}            
            layoutSettings.ColorBackground = colorSelectorBackground.SelectedColor;
            layoutSettings.ColorForeground = colorSelectorForeground.SelectedColor;
            layoutSettings.ColorFrame = colorSelectorFrame.SelectedColor;
            // An empty padding box yields 0 rather than keeping the old value.
            layoutSettings.TextPaddingTopBottom = textBoxTextPaddingTopBottom.Value.HasValue ? textBoxTextPaddingTopBottom.Value.Value : 0;
            layoutSettings.TextPaddingLeftRight = textBoxTextPaddingLeftRight.Value.HasValue ? textBoxTextPaddingLeftRight.Value.Value : 0;
        }

        private bool Validate() {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (Accept()) {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
        
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
        	// Uses the static help path because the dialog has no factory instance.
        	ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactoryPanoramaText.HelpFileHelper, this);
        }
    }
}
