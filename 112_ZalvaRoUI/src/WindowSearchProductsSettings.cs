/*
 * Stores the product search profiles as one localized text setting by turning the profile list
 * into compact XML and back. ProfilesVerbose is the mapped setting value. Reading it serializes
 * Profiles, and assigning it replaces Profiles with the profiles parsed from the string. Each
 * profile writes its caption as an attribute and leaves its criteria to the criteria class.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace ZalvaRo.UI
{
    [NGObjectMapped("NGSettingsShopSearchProducts")]
    public class WindowSearchProductsSettings : NGSetting
    {
        public const string DomainSearchProducts = "searchproducts";
        private const string NodeProfiles = "profiles";


        [NGObjectMappedProperty("profiles", NGProperty.PropertyTypes.TypeText, Domain = DomainSearchProducts, Localized = true)]
        public string ProfilesVerbose
        {
            get
            {
                // An empty list gives an empty string rather than an empty profiles element.
                // Otherwise the result is a single unformatted line such as <profiles><profile
                // caption="A">…</profile></profiles>.
                return ProfilesToString();
            }
            set
            {
                // Assigning replaces the whole list, and an empty string leaves no profiles. Text
                // that is not well-formed XML makes XElement.Parse throw after the list has
                // already been cleared.
                ParseString(value);
            }
        }


        private string ProfilesToString()
        {
            string result = "";

            if (Profiles.Count > 0) result = ProfilesToXml().ToString(SaveOptions.DisableFormatting);

            return result;
        }

        private XElement ProfilesToXml()
        {
            XElement root = new XElement(NodeProfiles);

            foreach (WindowSearchProductsProfile profile in Profiles)
            {
                root.Add(profile.ToXml());
            }

            return root;
        }

        private void ParseString(string data)
        {
            Profiles.Clear();

            if (data != "")
            {
                ParseXml(XElement.Parse(data));
            }
        }

        private void ParseXml(XElement root)
        {
            Profiles.Clear();

            // Only direct child elements named profile are read. The root's own name and any other
            // children are not checked.
            foreach(XElement node in root.Elements(WindowSearchProductsProfile.NodeProfile))
            {
                Profiles.Add(WindowSearchProductsProfile.FromXml(node));
            }
        }


        public List<WindowSearchProductsProfile> Profiles { get; set; }


        /// <summary>
        /// Id is fixed to the search products domain and Profiles starts empty, so reading
        /// ProfilesVerbose on a new instance gives an empty string.
        /// </summary>
        public WindowSearchProductsSettings()
        {
            Id = DomainSearchProducts;
            Profiles = new List<WindowSearchProductsProfile>();
        }
    }


    public class WindowSearchProductsProfile
    {

        public static string NodeProfile = "profile";
        public static string NodeCaption = "caption";
        /// <summary>
        /// StockProfile is neither written by ToXml nor read by ParseXml, so it is lost in a round
        /// trip through ProfilesVerbose.
        /// </summary>
        public bool StockProfile { get; set; }

        public string Caption { get; set; } = "";
        public List<WindowSearchProductsProfileCriteria> Criterias { get; private set; } = new List<WindowSearchProductsProfileCriteria>();


        internal void ParseXml(XElement root)
        {
            // A missing caption attribute is read with an empty fallback, matching the property's
            // empty default.
            Caption = root.SafeAttribute(NodeCaption, "");

            // Criteria are appended to the existing list. FromXml calls this on a new instance,
            // where the list starts empty.
            foreach(XElement node in root.Elements("criteria"))
            {
                Criterias.Add(WindowSearchProductsProfileCriteria.FromXml(node));
            }
        }

        public static WindowSearchProductsProfile FromXml(XElement node)
        {
            WindowSearchProductsProfile profile = new WindowSearchProductsProfile();
            profile.ParseXml(node);
            return profile;
        }


        internal XElement ToXml()
        {
            XElement root = new XElement(NodeProfile, new XAttribute(NodeCaption, Caption));

            foreach(WindowSearchProductsProfileCriteria criteria in Criterias)
            {
                root.Add(criteria.ToXml());
            }

            return root;
        }
    }
}
