using ZalvaRo;

namespace NGPluginUnderConstructionNS
{
    /// <summary>
    /// Contains settings that can be configured independent from the template used.
    /// </summary>
    public class NGPluginUnderConstructionSettingsBase : NGSetting
    {
        /// <summary>
        /// This separate domain keeps the on/off switch apart from the style settings, which can be
        /// replaced by a template.
        /// </summary>
        public const string DomainUnderConstructionBase = "underconstructionbase";

        /// <summary>
        /// Get or sets whether the page should be activated.
        /// </summary>
        [NGObjectMappedProperty("isenabled", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstructionBase)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The page is off until the user turns it on. The fixed Id is the key under which the
        /// settings are stored in the project, so changing it would orphan saved settings.
        /// </summary>
        public NGPluginUnderConstructionSettingsBase()
        {
            this.IsEnabled = false;

            this.Id = "underconst";
        }

        /// <summary>
        /// Returns only a base instance; the derived class overrides this method to keep its own
        /// properties.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginUnderConstructionSettingsBase clone = new NGPluginUnderConstructionSettingsBase();

            this.CloneTo(clone);

            return clone;
        }
    }
}
