/*
 * Describes a teaser plugin to its host that has no settings, with the caption and preview
 * template read from the shared PluginResources dictionary and the other values fixed.
 */
using System.Collections.Generic;
using System.Windows;
using ZalvaRo;

namespace NGPluginTeaserCaptionNS
{
    public class NGPluginTeaserCaption : IPluginTeaser
    {
        const string PluginName = "NGPluginTeaserCaption";

        // interface properties
        public string Caption
        {
            // A missing key gives null here, but an entry that is not a string makes the cast
            // throw.
            get { return (string)PluginResources.Instance["resourceCaption"]; }
        }
        public string Name 
        {
            get { return PluginName; }
        }
        public string Author
        {
            get { return "Example Plugin Works Ltd."; }
        }
        public bool IsConfigurable
        {
            get { return false; }
        }
        public NGSession Session { get; set; }

        /// <summary>
        /// Returns false and leaves configuration unchanged, as IsConfigurable promises.
        /// </summary>
        public bool ShowConfigUI(Dictionary<string, string> configuration, Window owner)
        {
            // nothing to configure here
            return false;
        }




        public DataTemplate PreviewTemplate
        {
            // The as-cast yields null instead of throwing when the entry is missing or of another
            // type.
            get { return PluginResources.Instance["previewTemplate"] as DataTemplate; }
        }
        public int Merit
        {
            get { return 100; }
        }

    }
}
