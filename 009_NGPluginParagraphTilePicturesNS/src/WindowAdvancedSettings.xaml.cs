/*
 * Runs a modal dialog that edits a nested Settings object holding tile options: ratios for desktop
 * and mobile, panorama, hover, lightbox, rounded corners, gutter and shadow. The constructor keeps
 * the caller's object, Window_Loaded copies its values into the controls, and OK validates and
 * then writes the controls back into that same object before closing with a true result. Copy and
 * paste move values through the clipboard under the "NGTileSettings" format, as the XML text from
 * ToString and ParseString, and paste changes only the controls.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace NGPluginParagraphTilePicturesNS
{
    public partial class WindowAdvancedSettings : Window
    {
        /// <summary>
        /// A plain mutable holder; the dialog edits it in place and uses fresh instances for
        /// clipboard transfer.
        /// </summary>
        public class Settings
        {
            public int TileShadow;
            public int TileGutter;
            public int TileRoundedCorners;
            public NGPicture.CropSetting.CropRatios TileRatioDesktop;
            public NGPicture.CropSetting.CropRatios TileRatioMobile;
            public bool Panorama;
            public bool TileHover;
            public bool UseLightbox;

            /// <summary>
            /// Builds one Settings root with eight child elements. The desktop ratio is stored
            /// under "TileRatio", not "TileRatioDesktop", and ParseString reads that same name, so
            /// the two methods must be renamed together.
            /// </summary>
            public override string ToString()
            {
                return new XElement("Settings",
                    new XElement("TileRatio", NG.EnumToString(TileRatioDesktop)),
                    new XElement("TileRatioMobile", NG.EnumToString(TileRatioMobile)),
                    new XElement("Panorama", NG.BoolToString(Panorama)),
                    new XElement("TileHover", NG.BoolToString(TileHover)),
                    new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)),
                    new XElement("TileGutter", NG.IntToString(TileGutter)),
                    new XElement("TileShadow", NG.IntToString(TileShadow)),
                    new XElement("UseLightbox", NG.BoolToString(UseLightbox))
                    ).ToString();
            }

            /// <summary>
            /// Only elements that are present overwrite fields, so partial XML updates just those
            /// values. An unknown ratio name falls back to Ratio4by3 for desktop and Ratio1by1 for
            /// mobile.
            /// </summary>
            public void ParseString(string data)
            {
                // XElement.Parse throws on malformed text, and no field is changed when it does;
                // the paste handler catches this.
                var el = XElement.Parse(data);

                if (el.Element("TileRatio") != null)
                    TileRatioDesktop = NG.StringToEnum(el.Element("TileRatio").Value, NGPicture.CropSetting.CropRatios.Ratio4by3);
                if (el.Element("TileRatioMobile") != null)
                    TileRatioMobile = NG.StringToEnum(el.Element("TileRatioMobile").Value, NGPicture.CropSetting.CropRatios.Ratio1by1);
                if (el.Element("Panorama") != null)
                    Panorama = NG.StringToBool(el.Element("Panorama").Value);
                if (el.Element("TileHover") != null)
                    TileHover = NG.StringToBool(el.Element("TileHover").Value);
                if (el.Element("TileRoundedCorners") != null)
                    TileRoundedCorners = NG.StringToInt(el.Element("TileRoundedCorners").Value);
                if (el.Element("TileGutter") != null)
                    TileGutter = NG.StringToInt(el.Element("TileGutter").Value);
                if (el.Element("TileShadow") != null)
                    TileShadow = NG.StringToInt(el.Element("TileShadow").Value);
                if (el.Element("UseLightbox") != null)
                    UseLightbox = NG.StringToBool(el.Element("UseLightbox").Value);
            }
        }

        /// <summary>
        /// The caller's object, changed only when the user accepts with OK.
        /// </summary>
        private Settings settings;

        public WindowAdvancedSettings(Settings settings)
        {
            // The controls are filled later, in Window_Loaded, not here.
            this.settings = settings;
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when ShowDialog returns true, which happens when buttonOK_Click sets
        /// DialogResult after validation; otherwise the caller's settings are left unchanged.
        /// </summary>
        public static bool Show(Settings settings)
        {
            return new WindowAdvancedSettings(settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show(Settings settings, Window owner)
        {
            return new WindowAdvancedSettings(settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        public static bool Show(Settings settings, Control owner)
        {
 	        // Finds the window that contains the control and centers the dialog on it.
 	        return Show(settings, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validates before copying, so an invalid entry never leaves the settings half
        /// overwritten.
        /// </summary>
        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        void WriteToControls()
        {
            ReadFromSettings(settings);
        }

        void ReadFromSettings(Settings settings)
        {
            comboBoxRatioDesktop.SelectedRatio = settings.TileRatioDesktop;
            comboBoxRatioMobile.SelectedRatio = settings.TileRatioMobile;
            checkBoxPanorama.IsChecked = settings.Panorama;
            checkBoxHover.IsChecked = settings.TileHover;
            checkBoxUseLightbox.IsChecked = settings.UseLightbox;
            textBoxRoundedCorners.Value = settings.TileRoundedCorners;
            textBoxGutter.Value = settings.TileGutter;
            sliderShadow.Value = settings.TileShadow;
        }

        void ReadFromControls()
        {
            WriteToSettings(settings);
        }

        /// <summary>
        /// Shared by OK, copy and paste, so the target may be the caller's object or a throwaway
        /// instance.
        /// </summary>
        void WriteToSettings(Settings settings)
        {
            settings.TileRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
            settings.TileRatioMobile = comboBoxRatioMobile.SelectedRatio;
            settings.Panorama = checkBoxPanorama.IsChecked.Value;
            settings.TileHover = checkBoxHover.IsChecked.Value;
            // Value.Value throws InvalidOperationException on a null entry, so Validate has to run
            // first; in paste, which skips Validate, the surrounding catch absorbs the exception
            // and nothing is pasted.
            settings.TileRoundedCorners = textBoxRoundedCorners.Value.Value;
            settings.TileGutter = textBoxGutter.Value.Value;
            // The slider's double is truncated toward zero, for example 3.7 becomes 3.
            settings.TileShadow = (int)sliderShadow.Value;
            settings.UseLightbox = checkBoxUseLightbox.IsChecked.Value;
        }

        /// <summary>
        /// Checks only the two numeric boxes and stops at the first empty one, showing that box's
        /// resource message and moving focus to it.
        /// </summary>
        bool Validate()
        {
            if (textBoxRoundedCorners.Value == null)
            {
                MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxRoundedCorners.FocusEx();
                return false;
            }
            if (textBoxGutter.Value == null)
            {
                MessageBox.Show((string)Resources["illegalGutter"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxGutter.FocusEx();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nothing is written to the settings from here.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // When validation fails, DialogResult stays unset and the window stays open for
            // correction.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help for this window through the factory's help helper.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTilePicturesTwo.HelpFileHelper, this);
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Serializes a fresh instance built from the controls, so edits not yet accepted are
            // copied while the caller's object stays untouched.
            if (Validate())
            {
                var newSettings = new Settings();
                WriteToSettings(newSettings);
                Clipboard.SetDataObject(new DataObject("NGTileSettings", newSettings.ToString()));
            }
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Any exception from clipboard access, parsing or unwrapping an empty value is
            // swallowed, and the controls keep their previous values.
            try
            {
                var dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null)
                {
                    string data = dataObject.GetData("NGTileSettings") as string;
                    if (data != null)
                    {
                        var newSettings = new Settings();
                        // Seeding from the current controls before parsing means elements missing
                        // from the clipboard XML keep what is on screen; the result reaches only
                        // the controls until OK is pressed.
                        WriteToSettings(newSettings);
                        newSettings.ParseString(data);
                        ReadFromSettings(newSettings);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// CanExecute becomes true only when the clipboard holds the "NGTileSettings" format;
        /// otherwise, or on an exception, it keeps its default and paste stays disabled.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var dataObject = Clipboard.GetDataObject() as DataObject;
                if ((dataObject != null) && dataObject.GetDataPresent("NGTileSettings"))
                {
                    e.Handled = true;
                    e.CanExecute = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
