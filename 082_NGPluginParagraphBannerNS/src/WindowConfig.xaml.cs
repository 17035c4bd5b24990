/*
 * A modal WPF dialog that edits a banner paragraph's LayoutSettings object in place. The
 * constructor stores the session and settings and fills the crop-ratio, orientation and fade-mode
 * combo boxes with enum items whose labels come from resources. When the window loads,
 * WriteToControls copies the settings into the controls. Pressing OK runs Accept, which calls
 * Validate and then ReadFromControls to write the control values back into the same LayoutSettings
 * instance, and then sets DialogResult to true. The static Show overloads create the window, show
 * it modally and report whether it closed with a true result, so callers see the edits only
 * through the object they passed in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBannerNS
{
    public partial class WindowConfig : Window
    {
        #region Public_Classes

        /// <summary>
        /// A plain holder of public fields that the window reads from and writes back into, so
        /// changes reach whoever holds the same instance.
        /// </summary>
        public class LayoutSettings
        {
            public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatio;
            public int Gutter;
            public int Delay;
            public int ItemCount;
            public bool Shuffle;
            public NGPluginParagraphBanner.FadeModes FadeMode;
            public NGPluginParagraphBanner.Orientations Orientation;

            /// <summary>
            /// Builds a one-letter orientation code followed by ItemCount. For example, Horizontal
            /// with ItemCount 4 gives "h4". An orientation value not covered by the switch adds no
            /// letter, giving just "4".
            /// </summary>
            public string PreviewData
            {
                get
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();

                    switch (Orientation)
                    {
                        case NGPluginParagraphBanner.Orientations.Horizontal:
                            sb.Append("h");
                            break;
                        case NGPluginParagraphBanner.Orientations.Vertical:
                            sb.Append("v");
                            break;
                    }

                    // StringBuilder.Append(int) writes the count as decimal digits.
                    sb.Append(ItemCount);

                    return sb.ToString();
                }
            }
        }
        #endregion

        //
        // Fields
        //

        #region Private_Fields
        private LayoutSettings layoutSettings;
        #endregion

        //
        // Properties
        //

        #region Public_Properties

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            // Backed by SessionProperty, which is registered with a null default.
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        //
        // Constructors
        //

        #region Public_Constructors
        public WindowConfig(NGSession session, LayoutSettings layoutSettings)
        {
            // Both values are assigned before InitializeComponent, so they are already in place
            // while the markup is built.
            this.Session = session;
            this.layoutSettings = layoutSettings;

            this.InitializeComponent();

            // The order of insertion matters. SetComboBoxValue falls back to index 0 when a stored
            // value is not in the list, and GetComboBoxValue returns item 0 when nothing is
            // selected. Ratio3by1 is therefore the default. Each cast requires the resource to be
            // a string.
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio3by1, (string)FindResource("CropRatiosRatio3by1")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio2by1, (string)FindResource("CropRatiosRatio2by1")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio16by9, (string)FindResource("CropRatiosRatio16by9")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio3by2, (string)FindResource("CropRatiosRatio3by2")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio4by3, (string)FindResource("CropRatiosRatio4by3")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio1by1, (string)FindResource("CropRatiosRatio1by1")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio3by4, (string)FindResource("CropRatiosRatio3by4")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio2by3, (string)FindResource("CropRatiosRatio2by3")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio1by2, (string)FindResource("CropRatiosRatio1by2")));
            comboBoxCropRatio.Items.Add(new ComboBoxEnumItem<NGPicture.CropSetting.CropRatios>(NGPicture.CropSetting.CropRatios.Ratio1by3, (string)FindResource("CropRatiosRatio1by3")));

            // Horizontal is first, so it is the fallback orientation.
            comboBoxOrientation.Items.Add(new ComboBoxEnumItem<NGPluginParagraphBanner.Orientations>(NGPluginParagraphBanner.Orientations.Horizontal, (string)FindResource("OrientationsHorizontal")));
            comboBoxOrientation.Items.Add(new ComboBoxEnumItem<NGPluginParagraphBanner.Orientations>(NGPluginParagraphBanner.Orientations.Vertical, (string)FindResource("OrientationsVertical")));

            // Hard is first, so it is the fallback fade mode.
            comboBoxFadeMode.Items.Add(new ComboBoxEnumItem<NGPluginParagraphBanner.FadeModes>(NGPluginParagraphBanner.FadeModes.Hard, (string)FindResource("FadeHard")));
            comboBoxFadeMode.Items.Add(new ComboBoxEnumItem<NGPluginParagraphBanner.FadeModes>(NGPluginParagraphBanner.FadeModes.CrossFade, (string)FindResource("FadeCrossFade")));
            comboBoxFadeMode.Items.Add(new ComboBoxEnumItem<NGPluginParagraphBanner.FadeModes>(NGPluginParagraphBanner.FadeModes.FadeInOut, (string)FindResource("FadeFadeInOut")));
        }
        #endregion

        #region Public_Fields
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));
        #endregion

        // Public_Static_Methods

        #region Public_Static_Methods
        public static bool Show(NGSession session, LayoutSettings layoutSettings)
        {
            // With no owner, the window is centred on the screen.
            WindowConfig window = new WindowConfig(session, layoutSettings)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // ShowDialog returns a nullable bool. Comparing it with true maps both false and null
            // to false, so any close other than OK reports false.
            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings, Window owner)
        {
            WindowConfig window = new WindowConfig(session, layoutSettings)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings, Control owner)
        {
            // Looks up the window that contains the control and delegates to the overload that
            // takes an owner window.
            return Show(session, layoutSettings, NGUI.GetParentWindow(owner));
        }
        #endregion

        // Private_Methods

        #region Private_Methods
        private void SetComboBoxValue<T>(ComboBox comboBox, T value) where T : IComparable
        {
            // The foreach casts every item to ComboBoxEnumItem<T>, so an item of any other type
            // would throw. Keys are matched with Equals.
            foreach (ComboBoxEnumItem<T> item in comboBox.Items)
            {
                if (item.Key.Equals(value))
                {
                    comboBox.SelectedItem = item;
                    return;
                }
            }

            // No item matched, so the first item is selected instead of leaving the box empty.
            comboBox.SelectedIndex = 0;
        }

        private T GetComboBoxValue<T>(ComboBox comboBox) where T : IComparable
        {
            ComboBoxEnumItem<T> item = comboBox.SelectedItem as ComboBoxEnumItem<T>;

            // With no selection, the first item's key is returned. The box must therefore contain
            // at least one item.
            return item != null ? item.Key : ((ComboBoxEnumItem<T>)comboBox.Items[0]).Key;
        }

        /// <summary>
        /// Writes the settings only when validation passes. The return value tells the OK handler
        /// whether it may close the dialog.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void WriteToControls()
        {
            // Runs from Window_Loaded, after the constructor has filled the enum combo boxes, so
            // SetComboBoxValue can find matching items.
            comboBoxItemCount.SelectedValue = layoutSettings.ItemCount;
            SetComboBoxValue(comboBoxOrientation, layoutSettings.Orientation);
            SetComboBoxValue(comboBoxCropRatio, layoutSettings.CropRatio);
            comboBoxGutter.SelectedValue = layoutSettings.Gutter;
            comboBoxDelay.SelectedValue = layoutSettings.Delay;
            SetComboBoxValue(comboBoxFadeMode, layoutSettings.FadeMode);
            checkBoxShuffle.IsChecked = layoutSettings.Shuffle;
        }

        private void ReadFromControls()
        {
            // Values are copied straight into the caller's LayoutSettings. This method runs only
            // from Accept, so closing without OK leaves the settings untouched.
            layoutSettings.ItemCount = comboBoxItemCount.SelectedValue;
            layoutSettings.Orientation = GetComboBoxValue<NGPluginParagraphBanner.Orientations>(comboBoxOrientation);
            layoutSettings.CropRatio = GetComboBoxValue<NGPicture.CropSetting.CropRatios>(comboBoxCropRatio);
            layoutSettings.Gutter = comboBoxGutter.SelectedValue;
            layoutSettings.Delay = comboBoxDelay.SelectedValue;
            layoutSettings.FadeMode = GetComboBoxValue<NGPluginParagraphBanner.FadeModes>(comboBoxFadeMode);
            // IsChecked is a nullable bool, and the cast needs it to hold true or false.
            layoutSettings.Shuffle = (bool)checkBoxShuffle.IsChecked;
        }

        private bool Validate()
        {
            // Returns true unconditionally, so Accept always copies the values back and OK always
            // closes the dialog.
            return true;
        }
        #endregion

        // Events_Handling

        #region Event_Handling
        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Opens the help for this window through the banner factory's help file helper.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryBanner.HelpFileHelper, this);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult on a window shown with ShowDialog closes it and makes
                // ShowDialog return true.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled from the settings here, once the window has loaded.
            WriteToControls();
        }
        #endregion
    }
}
