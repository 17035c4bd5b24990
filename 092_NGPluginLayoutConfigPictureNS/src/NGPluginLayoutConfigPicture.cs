/*
 * Builds a picture layout-config entry from a layout XML element and uses it to create editor
 * controls and to list picture dependencies. The factory copies caption, id, aspect ratio and the
 * three visibility flags into NGPluginLayoutConfigPicture. That object passes them to each new
 * ConfigControl. The same id is the settings key the control writes the picture UID under and the
 * key ExtractDependencies reads back.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigPictureNS
{
    public class NGPluginLayoutConfigPicture : IPluginLayoutConfig, IPluginLayoutConfigUI
    {
        /// <summary>
        /// These fields are internal so that the factory's object initializer can fill them in.
        /// </summary>
        internal NGSession session;
        internal string id;
        internal NGPicture.CropSetting.CropRatios aspectRatio;
        internal bool showTitle;
        internal bool showLink;
        internal bool showOverride;
        public string Caption { get; internal set; }
        /// <summary>
        /// Each call returns a new control with the options copied in; they only affect the display
        /// once its Loaded handler runs.
        /// </summary>
        public LayoutConfigControl CreateConfigControl()
        {
            return new ConfigControl(session, id)
                       {
                           AspectRatio = aspectRatio,
                           ShowTitle = showTitle,
                           ShowLink = showLink,
                           ShowOverride = showOverride
                       };
        }

        public void ExtractDependencies(string module, Dictionary<string, string> settings, List<NGDependency> dependencies)
        {
            // A dependency is added only when the id key exists and holds a non-empty picture UID;
            // the link, title and override keys are ignored.
            if (settings.ContainsKey(id) && settings[id] != "")
            {
                dependencies.Add(NGDependency.NewPicture(module, id, settings[id]));
            }
        }
    }

    public class NGPluginLayoutConfigPictureFactory
        : IPluginLayoutConfigFactory
    {
        private const string Id = "NGPluginLayoutConfigPicture";

        public string Name => Id;

        public IPluginLayoutConfig Create(XElement element, NGSession session)
        {
            // The default arguments give an empty caption and id, false flags and RatioUnknown; an
            // empty id makes the control store the picture under the key "".
            return new NGPluginLayoutConfigPicture
                       {
                           session = session,
                           Caption = element.SafeAttribute("caption", ""),
                           id = element.SafeAttribute ("id", ""),
                           aspectRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(element.Element ("aspectratio").SafeValue (""), NGPicture.CropSetting.CropRatios.RatioUnknown),
                           showLink = element.Element ("showlink").SafeValue (false),
                           showTitle = element.Element ("showtitle").SafeValue (false),
                           showOverride = element.Element("showoverride").SafeValue(false)
                       };
        }
    }
}
