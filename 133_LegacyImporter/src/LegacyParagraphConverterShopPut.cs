/*
 * Converts legacy Buy paragraphs into shop put plugin paragraphs, but only when that plugin is
 * loaded in the session; otherwise the importer is told the paragraph uses an obsolete plugin, and
 * null is returned. A conversion first reads the variation products that the page importer
 * recorded for the page and stores the union of their property names and their UIDs as pipe-joined
 * strings. When the parent page has product specials and the session grants the
 * productconfigurator permission, each special is turned into an XML config element. The combined
 * XML is stored on the paragraph. The controller is created on first use, and each paragraph is
 * saved once and returned.
 */
using LegacyImporter;
using NGPluginParagraphShopPutNS;
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static LegacyImporter.LegacyProductSpecial;

namespace LegacyImporter
{
    public class LegacyParagraphConverterShopPut : LegacyParagraphConverter
    {
        /// <summary>
        /// Created lazily in ConvertShopPut, so it stays null when no Buy paragraph is converted,
        /// for example when the plugin is not loaded.
        /// </summary>
        private NGObjectController<NGPluginParagraphShopPut> controller;

        public LegacyParagraphConverterShopPut(LegacyProjectImporter projectImporter) : base(projectImporter)
        {
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            switch (legacyParagraph.ParagraphType)
            {
                case LegacyParagraph.ParagraphTypes.Buy:
                    // Whether the plugin is available is decided by its name being a key in the
                    // session's loaded plugins.
                    if (this.ProjectImporter.Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopPut"))
                    {
                        return this.ConvertShopPut(legacyParagraph, parentUid, pageUID);
                    }
                    else
                    {
                        // Only reports the paragraph; the break that follows makes Convert return
                        // null, so nothing is created for it.
                        this.ProjectImporter.OnObsoletePlugin(legacyParagraph.Uid, "Buy");
                    }
                    break;
            }
            return null;
        }

        private LegacyParagraphConverterResults ConvertShopPut(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (this.controller == null)
            {
                this.controller = new NGObjectController<NGPluginParagraphShopPut>(this.ProjectImporter.Session);
            }

            LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
            NGPluginParagraphShopPut paragraph = new NGPluginParagraphShopPut();

            this.SetDefaultProperties(legacyParagraph, paragraph, parentUid);

            // VariationProducts is keyed by page UID. A page with no entry leaves
            // VariantProperties and VariantProducts unset.
            if (this.ProjectImporter.PageImporter.VariationProducts.ContainsKey(pageUID))
            {
                List<string> variantDefinitions = new List<string>();
                List<string> variantProducts = new List<string>();

                // The lists remove duplicates while keeping the order in which values are first
                // seen. For example, product A with keys Color and Size and product B with Size
                // and Material give "Color|Size|Material".
                foreach (NGProduct product in this.ProjectImporter.PageImporter.VariationProducts[pageUID])
                {
                    foreach (string name in product.AdvancedProperties.Keys)
                    {
                        if (!variantDefinitions.Contains(name)) { variantDefinitions.Add(name); }
                    }
                    if (!variantProducts.Contains(product.ObjectUID)) {variantProducts.Add(product.ObjectUID); }
                }

                // Each property is set only when something was collected, so empty groups keep the
                // paragraph's default values.
                if (variantDefinitions.Count > 0)
                {
                    paragraph.VariantProperties = string.Join("|", variantDefinitions);
                }
                if (variantProducts.Count > 0)
                {
                    paragraph.VariantProducts = string.Join("|", variantProducts);
                }
            }
        
            // The cast returns null if the parent is not a LegacyPage; options are then skipped.
            LegacyPage parentPage = this.ProjectImporter.Project.FindByUid(legacyParagraph.UidParent) as LegacyPage;

            // Set to Number in every case, whether or not configs are built below.
            paragraph.QuantityMode = NGPluginParagraphShopPut.QuantityModes.Number;
            // All three conditions must hold: the parent is a page, it has specials, and the
            // permission level is above zero. If any fails, ProductConfig is left untouched.
            if (parentPage != null && parentPage.ProductSpecials.Specials.Count > 0 && this.ProjectImporter.Session.GetAppPermission("productconfigurator") > 0)
            {
                XElement configs = new XElement("configs");

                foreach (LegacyProductSpecial special in parentPage.ProductSpecials.Specials)
                {
                    switch (special.SpecialType)
                    {
                        case SpecialTypes.Text:
                            // Every config and option gets a freshly generated short local UID, so
                            // a repeated import yields new ids.
                            XElement textConfig = new XElement("config", new XAttribute("type", "Text"), new XAttribute("id", NG.CreateLocalUIDShort()));
                            if (special.Caption != "")
                            {
                                textConfig.Add(new XElement("caption", special.Caption));
                            }
                            // A maximum length of zero or less adds no maxlength element.
                            if (special.MaxLen > 0)
                            {
                                textConfig.Add(new XElement("maxlength", special.MaxLen));
                            }
                            configs.Add(textConfig);
                            break;
                        case SpecialTypes.Check:
                            XElement checkBoxConfig = new XElement("config", new XAttribute("type", "CheckBox"), new XAttribute("id", NG.CreateLocalUIDShort()));
                            if (special.Caption != "")
                            {
                                checkBoxConfig.Add(new XElement("caption", special.Caption));
                            }
                            // A price of zero is left out rather than written as 0.
                            if (special.Price != 0)
                            {
                                checkBoxConfig.Add(new XElement("price", special.Price));
                            }
                            configs.Add(checkBoxConfig);
                            break;
                        case SpecialTypes.Combo:
                            XElement comboConfig = new XElement("config", new XAttribute("type", "Select"), new XAttribute("id", NG.CreateLocalUIDShort()));
                            if (special.Caption != "")
                            {
                                comboConfig.Add(new XElement("caption", special.Caption));
                            }
                            
                            // A combo with no items still yields a Select config, only without an
                            // options element.
                            if (special.ComboItems.Count > 0)
                            {
                                XElement comboItemsConfig = new XElement("options");
                                // Only the first combo item is marked as the default. For example,
                                // items "S", "M" and "L" give isdefault="true" on "S" alone.
                                bool first = true;
                                foreach (LegacyComboItem item in special.ComboItems)
                                {
                                    XElement comboItemConfig = new XElement("option", new XAttribute("id", NG.CreateLocalUIDShort()), item.Caption);
                                    if (item.Price != 0)
                                    {
                                        comboItemConfig.Add(new XAttribute("price", item.Price));
                                    }
                                    if (first)
                                    {
                                        comboItemConfig.Add(new XAttribute("isdefault", "true"));
                                        first = false;
                                    }
                                    comboItemsConfig.Add(comboItemConfig);
                                }
                                comboConfig.Add(comboItemsConfig);
                            }
                            configs.Add(comboConfig);
                            break;
                    }
                }

                // Special types other than Text, Check and Combo add nothing, so configs can be an
                // empty element. It is serialized on one line without indentation.
                paragraph.ProductConfig = configs.ToString(SaveOptions.DisableFormatting);
            }

            this.controller.Save(paragraph, true, false, false, false, true);

            results.Add(paragraph);
            return results;
        }
    }
}
