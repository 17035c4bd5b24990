/*
 * A modal WPF dialog that edits a LayoutSettings object in place, for a slide show's navigation,
 * change effect, crop ratios, captions and colours. The constructor fills the combo boxes with
 * enum items labelled by resource strings. On load, WriteToControls copies the settings into the
 * controls, and UpdateStyle enables only the controls that apply to the chosen navigation style.
 * OK calls Accept, which writes the control values back into the same object the caller passed and
 * sets DialogResult to true; the static Show overloads return true only in that case. Closing any
 * other way leaves the object unchanged, because only Accept copies values back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using ZalvaRo;
using static NGPluginParagraphSlideShowNS.NGPluginParagraphSlideShow;
using ZalvaRo.UI;

namespace NGPluginParagraphSlideShowNS
{
    /// <summary>
    /// Interaction logic for WindowEditLayout.xaml
    /// </summary>
    public partial class WindowEditLayout : Window
    {
        #region Public entities

        #region Public members

        // Property Session
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditLayout),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Wraps the Session dependency property; the constructor sets it before
        /// InitializeComponent, so it already holds the session when the XAML content is built.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Shows the dialog centred on the screen. ShowDialog returns a nullable bool, and
        /// comparing it with true maps null and false to false. When this returns true,
        /// layoutSettings has already been overwritten with the user's choices.
        /// </summary>
        public static bool Show( NGSession session, LayoutSettings layoutSettings )
        {
            var ret = new WindowEditLayout( session, layoutSettings )
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            }.ShowDialog( );
            return ret == true;
        }

        /// <summary>
        /// Same as the overload above, but the dialog is owned by the given window and centred on
        /// it.
        /// </summary>
        public static bool Show( NGSession session, LayoutSettings layoutSettings, Window owner )
        {
            var ret = new WindowEditLayout( session, layoutSettings )
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog( );
            return ret == true;
        }

        /// <summary>
        /// Resolves the control's parent window through NGUI.GetParentWindow and delegates to the
        /// owner-window overload.
        /// </summary>
        public static bool Show( NGSession session, LayoutSettings layoutSettings, Control owner )
        {
            return Show( session, layoutSettings, NGUI.GetParentWindow( owner ) );
        }

        #endregion

        #endregion

        #region Internal entities

        #region Private methods

        /// <summary>
        /// Validate returns true unconditionally, so Accept always copies the controls into
        /// layoutSettings and reports success.
        /// </summary>
        private bool Accept( )
        {
            if ( Validate() ) {
                ReadFromControls();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear search for the item whose Key equals the value. Every item must be a
        /// ComboBoxEnumItem&lt;T&gt;, or the foreach cast throws. If nothing matches, the first
        /// item is selected; for example, an unknown ColorSchemes value shows as Light because
        /// Light is added first.
        /// </summary>
        private void SetComboBoxValue<T>( ComboBox comboBox, T value ) where T : IComparable
        {
            foreach ( ComboBoxEnumItem<T> item in comboBox.Items ) {
                if ( item.Key.Equals(value) ) {
                    comboBox.SelectedItem = item;
                    return;
                }
            }
            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns the selected item's key, or the first item's key when nothing is selected. The
        /// fallback needs at least one item in the list.
        /// </summary>
        private T GetComboBoxValue<T>( ComboBox comboBox ) where T : IComparable
        {
            if ( comboBox.SelectedItem is ComboBoxEnumItem<T> item )
                return item.Key;
            else
                return ( (ComboBoxEnumItem<T>)comboBox.Items[0] ).Key;
        }

        /// <summary>
        /// Must run after the constructor has filled the combo boxes, because SetComboBoxValue can
        /// only select items that already exist. It ends with UpdateStyle so the enabled states
        /// match the loaded navigation style.
        /// </summary>
        private void WriteToControls( )
        {
            SetComboBoxValue( comboBoxNavigationAlignment, layoutSettings.NavigationAlignment );
            SetComboBoxValue( comboBoxChangeEffect, layoutSettings.ChangeEffect );
            SetComboBoxValue( comboBoxRatioMain, layoutSettings.CropRatioMain );
            SetComboBoxValue( comboBoxRatioThumbnails, layoutSettings.CropRatioThumbnails );
            // The stored delay is used directly as a list index. The list holds 16 entries, so the
            // meaningful values are 0 to 15.
            comboBoxAutoChangeDelay.SelectedIndex = layoutSettings.AutoChangeDelay;
            checkBoxShowCaptions.IsChecked = layoutSettings.ShowCaptions;
            colorSelectorFrame.SelectedColor = layoutSettings.ColorFrame;
            colorSelectorFrameHover.SelectedColor = layoutSettings.ColorFrameHover;
            colorSelectorFrameSelected.SelectedColor = layoutSettings.ColorFrameSelected;
            colorSelectorBackground.SelectedColor = layoutSettings.ColorBackground;
            colorSelectorBackgroundHover.SelectedColor = layoutSettings.ColorBackgroundHover;
            colorSelectorBackgroundSelected.SelectedColor = layoutSettings.ColorBackgroundSelected;
            colorSelectorText.SelectedColor = layoutSettings.ColorText;
            colorSelectorTextHover.SelectedColor = layoutSettings.ColorTextHover;
            colorSelectorTextSelected.SelectedColor = layoutSettings.ColorTextSelected;
            SetComboBoxValue( comboBoxColorSchemeCaption, layoutSettings.ColorSchemeCaption );
            navigationStyleSelector.NavigationStyle = layoutSettings.NavigationStyle;
            UpdateStyle();
        }

        /// <summary>
        /// Mirror of WriteToControls: each field is overwritten in the caller's object, including
        /// fields whose controls UpdateStyle has disabled.
        /// </summary>
        private void ReadFromControls( )
        {
            layoutSettings.NavigationAlignment = GetComboBoxValue<NavigationAlignments>( comboBoxNavigationAlignment );
            layoutSettings.ChangeEffect = GetComboBoxValue<ChangeEffects>( comboBoxChangeEffect );
            layoutSettings.CropRatioMain = GetComboBoxValue<ZalvaRo.NGPicture.CropSetting.CropRatios>( comboBoxRatioMain );
            layoutSettings.CropRatioThumbnails = GetComboBoxValue<ZalvaRo.NGPicture.CropSetting.CropRatios>( comboBoxRatioThumbnails );
            // Entry i of the delay list was built from loop value i, so choosing the entry
            // formatted with 5 stores 5.
            layoutSettings.AutoChangeDelay = comboBoxAutoChangeDelay.SelectedIndex;
            // IsChecked is a nullable bool; the indeterminate state (null) is stored as false.
            layoutSettings.ShowCaptions = checkBoxShowCaptions.IsChecked == true;
            layoutSettings.ColorFrame = colorSelectorFrame.SelectedColor;
            layoutSettings.ColorFrameHover = colorSelectorFrameHover.SelectedColor;
            layoutSettings.ColorFrameSelected = colorSelectorFrameSelected.SelectedColor;
            layoutSettings.ColorBackground = colorSelectorBackground.SelectedColor;
            layoutSettings.ColorBackgroundHover = colorSelectorBackgroundHover.SelectedColor;
            layoutSettings.ColorBackgroundSelected = colorSelectorBackgroundSelected.SelectedColor;
            layoutSettings.ColorText = colorSelectorText.SelectedColor;
            layoutSettings.ColorTextHover = colorSelectorTextHover.SelectedColor;
            layoutSettings.ColorTextSelected = colorSelectorTextSelected.SelectedColor;
            layoutSettings.ColorSchemeCaption = GetComboBoxValue<ColorSchemes>( comboBoxColorSchemeCaption );
            layoutSettings.NavigationStyle = navigationStyleSelector.NavigationStyle;
        }

        private bool Validate( )
        {
            return true;
        }

        /// <summary>
        /// Enables controls according to the navigation style. Caption enables the thumbnail ratio,
        /// alignment, frame hover and selected colours, the background colours and the text
        /// colours. Bullet enables alignment, frame hover and selected colours and the background
        /// colours. Thumbnail enables only the thumbnail ratio and alignment. Any other style
        /// disables all of these. The main ratio, change effect, delay and frame colour are not
        /// touched here.
        /// </summary>
        private void UpdateStyle( )
        {
            if ( navigationStyleSelector.NavigationStyle == NavigationStyles.Thumbnail ||
                navigationStyleSelector.NavigationStyle == NavigationStyles.Caption ) {
                comboBoxRatioThumbnails.IsEnabled = true;
            } else {
                comboBoxRatioThumbnails.IsEnabled = false;
            }
            // The caption colour scheme depends only on the check box, not on the style, so this
            // method must also rerun whenever the check box changes.
            if ( checkBoxShowCaptions.IsChecked == true ) {
                comboBoxColorSchemeCaption.IsEnabled = true;
            } else {
                comboBoxColorSchemeCaption.IsEnabled = false;
            }
            if ( navigationStyleSelector.NavigationStyle == NavigationStyles.Caption ||
                navigationStyleSelector.NavigationStyle == NavigationStyles.Bullet ||
                navigationStyleSelector.NavigationStyle == NavigationStyles.Thumbnail ) {
                comboBoxNavigationAlignment.IsEnabled = true;
            } else {
                comboBoxNavigationAlignment.IsEnabled = false;
            }
            if ( navigationStyleSelector.NavigationStyle == NavigationStyles.Caption ||
                navigationStyleSelector.NavigationStyle == NavigationStyles.Bullet ) {
                colorSelectorFrameHover.IsEnabled = true;
                colorSelectorFrameSelected.IsEnabled = true;
            } else {
                colorSelectorFrameHover.IsEnabled = false;
                colorSelectorFrameSelected.IsEnabled = false;
            }
            if ( navigationStyleSelector.NavigationStyle == NavigationStyles.Caption ||
                navigationStyleSelector.NavigationStyle == NavigationStyles.Bullet ) {
                colorSelectorBackground.IsEnabled = true;
                colorSelectorBackgroundHover.IsEnabled = true;
                colorSelectorBackgroundSelected.IsEnabled = true;
            } else {
                colorSelectorBackground.IsEnabled = false;
                colorSelectorBackgroundHover.IsEnabled = false;
                colorSelectorBackgroundSelected.IsEnabled = false;
            }
            if ( navigationStyleSelector.NavigationStyle == NavigationStyles.Caption ) {
                colorSelectorText.IsEnabled = true;
                colorSelectorTextHover.IsEnabled = true;
                colorSelectorTextSelected.IsEnabled = true;
            } else {
                colorSelectorText.IsEnabled = false;
                colorSelectorTextHover.IsEnabled = false;
                colorSelectorTextSelected.IsEnabled = false;
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// The caller's object itself, not a copy, so changes made by ReadFromControls are visible
        /// to the caller after OK.
        /// </summary>
        private LayoutSettings layoutSettings;

        #region Helper class

        /// <summary>
        /// Plain mutable field bag passed between the caller and the dialog; the dialog reads it on
        /// load and overwrites it on OK.
        /// </summary>
        public class LayoutSettings
        {
            public NavigationStyles NavigationStyle;
            public NavigationAlignments NavigationAlignment;
            public ChangeEffects ChangeEffect;
            public bool ShowCaptions;
            /// <summary>
            /// Index into the delay combo box list, from 0 to 15.
            /// </summary>
            public int AutoChangeDelay;
            public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatioMain;
            public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatioThumbnails;
            public System.Windows.Media.Color ColorFrame;
            public System.Windows.Media.Color ColorFrameHover;
            public System.Windows.Media.Color ColorFrameSelected;
            public System.Windows.Media.Color ColorBackground;
            public System.Windows.Media.Color ColorBackgroundHover;
            public System.Windows.Media.Color ColorBackgroundSelected;
            public System.Windows.Media.Color ColorText;
            public System.Windows.Media.Color ColorTextHover;
            public System.Windows.Media.Color ColorTextSelected;
            public ColorSchemes ColorSchemeCaption;
        }
        #endregion

        #region Construction/destruction

        /// <summary>
        /// Both fields are assigned before InitializeComponent. The combo boxes are filled here but
        /// receive their selection only in Window_Loaded. FindResource throws if a key is missing,
        /// and each result is cast to string. Item order matters: the first item of each list
        /// (Left, None, Ratio3by1, Light) is the fallback used by SetComboBoxValue and
        /// GetComboBoxValue.
        /// </summary>
        public WindowEditLayout(NGSession session, LayoutSettings layoutSettings )
        {
            this.Session = session;
            this.layoutSettings = layoutSettings;

            InitializeComponent();

            this.comboBoxNavigationAlignment.Items.Add(new ComboBoxEnumItem<NavigationAlignments>(NavigationAlignments.Left, (string)FindResource("NavigationAlignmentsLeft")));
            this.comboBoxNavigationAlignment.Items.Add(new ComboBoxEnumItem<NavigationAlignments>(NavigationAlignments.Right, (string)FindResource("NavigationAlignmentsRight")));

            this.comboBoxChangeEffect.Items.Add( new ComboBoxEnumItem<ChangeEffects>( ChangeEffects.None, (string)FindResource( "ChangeEffectsNone" ) ) );
            this.comboBoxChangeEffect.Items.Add( new ComboBoxEnumItem<ChangeEffects>( ChangeEffects.Slide, (string)FindResource( "ChangeEffectsSlide" ) ) );
            this.comboBoxChangeEffect.Items.Add( new ComboBoxEnumItem<ChangeEffects>( ChangeEffects.Fade, (string)FindResource( "ChangeEffectsFade" ) ) );

            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1, (string)FindResource( "CropRatiosRatio3by1" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1, (string)FindResource( "CropRatiosRatio2by1" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9, (string)FindResource( "CropRatiosRatio16by9" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2, (string)FindResource( "CropRatiosRatio3by2" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3, (string)FindResource( "CropRatiosRatio4by3" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1, (string)FindResource( "CropRatiosRatio1by1" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by4, (string)FindResource( "CropRatiosRatio3by4" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3, (string)FindResource( "CropRatiosRatio2by3" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2, (string)FindResource( "CropRatiosRatio1by2" ) ));
            this.comboBoxRatioMain.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3, (string)FindResource( "CropRatiosRatio1by3" ) ));

            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1, (string)FindResource( "CropRatiosRatio3by1" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1, (string)FindResource( "CropRatiosRatio2by1" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9, (string)FindResource( "CropRatiosRatio16by9" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2, (string)FindResource( "CropRatiosRatio3by2" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3, (string)FindResource( "CropRatiosRatio4by3" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1, (string)FindResource( "CropRatiosRatio1by1" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by4, (string)FindResource( "CropRatiosRatio3by4" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3, (string)FindResource( "CropRatiosRatio2by3" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2, (string)FindResource( "CropRatiosRatio1by2" ) ));
            this.comboBoxRatioThumbnails.Items.Add(new ComboBoxEnumItem<ZalvaRo.NGPicture.CropSetting.CropRatios>( ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3, (string)FindResource( "CropRatiosRatio1by3" ) ));

            this.comboBoxColorSchemeCaption.Items.Add(new ComboBoxEnumItem<ColorSchemes>( ColorSchemes.Light, (string)FindResource( "ColorSchemeLight" )));
            this.comboBoxColorSchemeCaption.Items.Add(new ComboBoxEnumItem<ColorSchemes>( ColorSchemes.Dark, (string)FindResource("ColorSchemeDark") ) );

            // Indexes 0 and 1 use their own strings. Indexes 2 to 15 use one format string, filled
            // with the loop counter, so each index equals its delay value.
            this.comboBoxAutoChangeDelay.Items.Add( (string)FindResource("AutoDelay0") );
            this.comboBoxAutoChangeDelay.Items.Add( (string)FindResource("AutoDelay1") );
            for ( int i = 2; i <= 15; i++ )
                this.comboBoxAutoChangeDelay.Items.Add( string.Format( (string)FindResource("AutoDelay"),i) );
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Opens the plugin's help for this window through the factory's help file helper.
        /// </summary>
        private void CommandBindingHelp_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            NGUI.ShowHelpForWindow( NGPluginParagraphFactorySlideShow.HelpFileHelper, this );
        }

        private void buttonCancel_Click( object sender, RoutedEventArgs e )
        {
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal dialog and makes Show return true. If
        /// Accept fails, the dialog stays open.
        /// </summary>
        private void buttonOK_Click( object sender, RoutedEventArgs e )
        {
            if ( Accept() ) {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// ActualHeight and ActualWidth are measured after the first layout and become the minimum
        /// size, with 30 extra pixels of height. They are taken before WriteToControls changes any
        /// enabled states or selections.
        /// </summary>
        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            this.MinHeight = this.ActualHeight + 30;
            this.MinWidth = this.ActualWidth ;
            WriteToControls();
        }

        /// <summary>
        /// Re-evaluates which controls apply after a style radio button is clicked.
        /// </summary>
        private void radioButtonStyleClick( object sender, RoutedEventArgs e )
        {
            UpdateStyle();
        }

        /// <summary>
        /// Keeps the enabled states in step when the navigation style selector reports a new style.
        /// </summary>
        private void navigationStyleSelector_NavigationStyleChanged( object sender, RoutedEventArgs e )
        {
            UpdateStyle();
        }

        #endregion
        #endregion

        #endregion

    }
}
