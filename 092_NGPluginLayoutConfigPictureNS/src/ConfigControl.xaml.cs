/*
 * Edits the settings for one picture slot in a layout: the chosen picture UID is stored under the
 * control's Id, and an optional link, title and override flag are stored under Id plus a suffix.
 * The creator sets AspectRatio and the Show flags after construction. LayoutConfigControl_Loaded
 * then reads them to set up cropping and to show or hide each optional field. ReadFromSettings
 * fills the fields from a dictionary, and AppendToSettings writes them back.
 */
using System.Collections.Generic;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigPictureNS
{
    public partial class ConfigControl : LayoutConfigControl
    {
        /// <summary>
        /// The suffixes form the keys for the optional values; for Id "header" the keys are
        /// "header.link", "header.title" and "header.override".
        /// </summary>
        const string PostFixLink = ".link";
        const string PostFixTitle = ".title";
        const string PostFixOverride = ".override";
        
        public ConfigControl()
        {
            // By default every optional field is hidden and cropping is off, until the creator
            // sets these properties.
            ShowTitle = false;
            ShowLink = false;
            ShowOverride = false;
            AspectRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
            this.InitializeComponent();
        }

        /// <summary>
        /// Setting DataContext to the control itself lets bindings in the markup resolve against
        /// its own properties.
        /// </summary>
        public ConfigControl(NGSession session, string id)
            : this()
        {
            Session = session;
            Id = id;
            DataContext = this;
        }

        #region property override

        public NGPicture.CropSetting.CropRatios AspectRatio { get; set; }
        public bool ShowTitle { get; set; }
        public bool ShowLink { get; set; }
        public bool ShowOverride { get; set; }

        #endregion

        public override void AppendToSettings(Dictionary<string, string> configDictionary)
        {
            // The picture UID is written even when empty, while the other keys are written only
            // when they hold a value; existing keys are overwritten but never removed.
            configDictionary[Id] = pictureSelector.PictureUID;

            if (linkSelector.SelectedLink.ToString() != "")
            {
                configDictionary[Id + PostFixLink] = linkSelector.SelectedLink.ToString();
            }

            if (textBoxTitle.Text != "")
            {
                configDictionary[Id + PostFixTitle] = textBoxTitle.Text;
            }

            // An unchecked or indeterminate box writes nothing, so a missing key reads as not
            // overridden.
            if (checkBoxOverride.IsChecked == true)
            {
                configDictionary[Id + PostFixOverride] = NG.BoolToString(true);
            }
        }

        public override void ReadFromSettings(Dictionary<string, string> configDictionary)
        {
            // A missing key leaves that field's current value unchanged.
            if (configDictionary.ContainsKey(Id))
            {
                pictureSelector.PictureUID = configDictionary[Id];
            }

            if (configDictionary.ContainsKey(Id + PostFixLink))
            {
                linkSelector.SelectedLink = new NGLink(configDictionary[Id + PostFixLink]);
            }

            if (configDictionary.ContainsKey(Id + PostFixTitle))
            {
                textBoxTitle.Text = configDictionary[Id + PostFixTitle];
            }

            if (configDictionary.ContainsKey(Id + PostFixOverride))
            {
                checkBoxOverride.IsChecked = NG.StringToBool(configDictionary[Id + PostFixOverride]);
            }
        }

        private void LayoutConfigControl_Loaded(object sender, RoutedEventArgs e)
        {
            // RatioUnknown means no crop; any other ratio is handed to the picture selector and
            // turns its crop display on.
            if (AspectRatio != NGPicture.CropSetting.CropRatios.RatioUnknown)
            {
                pictureSelector.CropRatio = AspectRatio;
                pictureSelector.ShowCrop = true;
            }

            labelLink.Visibility = ShowLink.BoolToVisibilty();
            linkSelector.Visibility = ShowLink.BoolToVisibilty();

            labelTitle.Visibility = ShowTitle.BoolToVisibilty();
            textBoxTitle.Visibility = ShowTitle.BoolToVisibilty();

            checkBoxOverride.Visibility = ShowOverride.BoolToVisibilty();
            labelOverride.Visibility = ShowOverride.BoolToVisibilty();
        }
    }
}
