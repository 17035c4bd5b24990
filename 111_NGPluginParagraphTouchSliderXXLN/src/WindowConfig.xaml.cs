/*
 * Modal dialog for the slider's layout: fade effect, navigation colour, frame colour and stage
 * height. It receives a LayoutSettings object and fills its controls from it when the window
 * loads. It writes the controls back into that same object only when OK is pressed, so the caller
 * sees changes through its own reference and a cancelled dialog leaves the object untouched. The
 * Show overloads return true only when the dialog ended with DialogResult true.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTouchSliderXXLNS
{
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// A reference type, so the dialog and its caller share one instance rather than a copy.
        /// </summary>
        public class LayoutSettings
        {
            public bool BlackNav;
            public string FadeEffect;
            public Color ColorFrame;
            public int StageHeight;
        }

        #region WindowProperties

        /// <summary>
        /// Property Session
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        #region WindowStuff

        LayoutSettings layoutSettings;

        public WindowConfig(NGSession session, LayoutSettings layoutSettings)
        {
            this.Session = session;
            // Stored before InitializeComponent; the controls are filled later, in Window_Loaded.
            this.layoutSettings = layoutSettings;

            InitializeComponent();
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings)
        {
            WindowConfig configWindow = new WindowConfig(session, layoutsettings);
            configWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Nullable<bool> result = configWindow.ShowDialog();
            // ShowDialog returns null or false when the window closes without OK, and both map to
            // false.
            return result == true;
        }
        public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner)
        {
            WindowConfig configWindow = new WindowConfig(session, layoutsettings);
            configWindow.Owner = owner;
            configWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Nullable<bool> result = configWindow.ShowDialog();
            return result == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner)
        {
            // Finds the window that contains the control and uses it as owner, so the dialog is
            // centred on it.
            return Show(session, layoutsettings, NGUI.GetParentWindow(owner));
        }

        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the fade radio button whose Tag equals the stored effect string, e.g. "up"; if
        /// none matches, no button is checked here. Every child of stackPanelFadeEffect must be a
        /// RadioButton, or the foreach cast throws.
        /// </summary>
        void WriteToControls()
        {
            // fade

            foreach (RadioButton r in stackPanelFadeEffect.Children)
                if (((string)r.Tag) == layoutSettings.FadeEffect)
                {
                    r.IsChecked = true;
                    break;
                }

            // nav

            if (layoutSettings.BlackNav)
                radioNavBlack.IsChecked = true;
            else
                radioNavWhite.IsChecked = true;

            // color
            colorSelectorFrame.SelectedColor = layoutSettings.ColorFrame;
            sliderStageHeight.Value = layoutSettings.StageHeight;
        }

        void ReadFromControls()
        {
            // If no fade button is checked, FadeEffect keeps its previous value.
            foreach (RadioButton r in stackPanelFadeEffect.Children)
                if (r.IsChecked == true)
                {
                    layoutSettings.FadeEffect = (string)r.Tag;
                    break;
                }
            layoutSettings.BlackNav = radioNavBlack.IsChecked == true;
            layoutSettings.ColorFrame = colorSelectorFrame.SelectedColor;
            // The cast truncates, e.g. a slider value of 90.7 is stored as 90.
            layoutSettings.StageHeight = (int) sliderStageHeight.Value;
        }

        bool Validate()
        {
            return true;
        }

        #endregion

        #region WindowEvents

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            
        }

        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            if (Accept())
                DialogResult = true;
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTouchSliderXXL.HelpFileHelper, this);
        }
    }
}
