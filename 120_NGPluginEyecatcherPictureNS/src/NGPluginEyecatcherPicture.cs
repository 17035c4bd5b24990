/*
 * Plugs the picture eyecatcher into the host: it supplies the caption from resources, builds the
 * edit and preview controls, and maps the picture UID stored in an eyecatcher value to and from a
 * dependency entry. ExtractDependencies and ApplyDependency both name that entry by the property
 * prefix followed by PrefixPicture twice. For example, prefix p gives p.picture.picture, so a
 * dependency reported by one is recognized by the other.
 */
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Collections.Generic;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureNS
{
	public class NGPluginEyecatcherPicture : IPluginEyecatcher, IPluginEyecatcherUI
	{
		public const string ID = "NGPluginEyecatcherPicture";
		private PluginResources pluginResources = new PluginResources();

        public string Caption
        {
            get
            {
                return (string)pluginResources["caption"];
            }
        }

        public string Name
        {
            get
            {
                return ID;
            }
        }

        public NGSession Session { get; set; }

        private const string PrefixPicture = ".picture";

        public System.Windows.FrameworkElement CreateEditControl(PropertyItemEyecatcher propertyItem)
        {
            return new EditControl(propertyItem); 
        }

        public System.Windows.FrameworkElement CreatePreviewControl(PropertyItemEyecatcher propertyItem)
        {
            return new PreviewControl(propertyItem); 
        }

        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            prefix += PrefixPicture;

            NGValuePicture val = new NGValuePicture(value);

            // Values with no picture report no dependency, and that includes unparsable values
            // that fell back to defaults.
            if (val.PictureUID != "")
            {
                list.Add(NGDependency.NewPicture(module, prefix + PrefixPicture, val.PictureUID));
            }
        }

        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            string prefix = propertyId + PrefixPicture;

            if (!dependencyProperty.StartsWith(prefix))
            {
                return null;
            }

            NGValuePicture val = new NGValuePicture(oldValue);

            // Only the picture UID is replaced, while scale, height and override are carried over
            // from oldValue. Any other property under this prefix yields null.
            if (dependencyProperty == prefix + PrefixPicture)
            {
                val.PictureUID = newValue;
                return val.ToString();
            }

            return null;
        }
    }
}
