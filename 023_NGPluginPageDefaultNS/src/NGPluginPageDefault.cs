/*
 * Page plugin type mapped to the stored "NGPluginPage" name, whose constructor sets the plugin
 * name the factory also reports.
 */
using ZalvaRo;

namespace NGPluginPageDefaultNS
{
    [NGObjectMappedAttribute("NGPluginPage")]
    public class NGPluginPageDefault : NGPluginPage
    {
        #region Consts

        public const string DomainPageDefault = "pagedefault";

        #endregion
        #region Constructors

        public NGPluginPageDefault()
            : base()
        {
            PluginName = "NGPluginPageDefault";
        }

        #endregion
        #region Methods

        public override NGObjectMapped Clone()
        {
            NGPluginPageDefault obj = new NGPluginPageDefault();
            // Copies the base page state into the fresh instance, so the clone keeps the derived
            // type.
            CloneTo(obj);

            return obj;
        }

        #endregion
    }
}
