/*
 * Declares a mapped group principal whose constructor sets a fixed ParentUID after the base
 * constructor, and whose Clone fills a new NGGroup via CloneTo.
 */
namespace ZalvaRo
    {
    [NGObjectMappedAttribute ("NGGroup")]
    public class NGGroup : NGSecurityPrincipal
        {
        public NGGroup()
            : base()
            {
            this.ParentUID = "w0000000000000000000000000000003";
            }
        public new const string ObjectClassGroup = "NGGroup";

        public override NGObjectMapped Clone()
            {
            NGGroup group = new NGGroup();
            CloneTo(group);
            return group;
            }
        }
    }
