/*
 * Creates or updates pages in the new system from legacy pages. For legacy product pages in a
 * shop, it also creates products, one product per available variation, and the product folder
 * chain. Each page is saved and recorded both in the match list and in the project's imported page
 * list, together with paragraph streams that later importers fill. Index pages are bound to their
 * topic, and a fixed set of root pages is registered as standard pages. A failure on one page is
 * reported through OnObjectImportFailed and the remaining pages continue.
 */
using System;
using System.Collections.Generic;
using NGPluginPageDefaultNS;
using ZalvaRo;


namespace LegacyImporter
{
    public class LegacyPageImporter : LegacyObjectImporter
    {
        #region Fields

        NGObjectController<NGPluginPageDefault> controller;

        NGObjectController<NGProduct> productController;

        NGObjectController<NGTopic> topicController;

        NGObjectController<NGFolder> folderController;

        NGSettingsController<NGSettingsStandardTopics> standardTopicController;

        #endregion Fields


        #region Properties

        /// <summary>
        /// Variant products grouped by the ObjectUID of their product page; only available
        /// variations are added.
        /// </summary>
        public Dictionary<string, List<NGProduct>> VariationProducts { get; private set; }

        #endregion Properties


        #region Constructors

        public LegacyPageImporter(LegacyProjectImporter projectImporter) : base(projectImporter)
        {
            this.controller = new NGObjectController<NGPluginPageDefault>(projectImporter.Session);
            this.productController = new NGObjectController<NGProduct>(projectImporter.Session);
            this.standardTopicController = new NGSettingsController<NGSettingsStandardTopics>(projectImporter.Session);
            this.topicController = new NGObjectController<NGTopic>(projectImporter.Session);
            this.folderController = new NGObjectController<NGFolder>(ProjectImporter.Session);

            this.VariationProducts = new Dictionary<string, List<NGProduct>>();
        }

        #endregion Constructors


        #region Methods

        public void CreateInfoPages(LegacyTopic legacyTopic)
        {
            // Info pages go under the standard topic stored under "common", and the topic's index
            // page is skipped.
            string parentUid = ProjectImporter.SettingsStandardTopics.TopicUIDs["common"];
            ImportPages(legacyTopic, parentUid, true);
        }


        /// <summary>
        /// Creates a page for each legacy page of the topic, in order. With nonIndexOnly true, the
        /// page whose UID equals the topic's UidIndex is left out. Every page is passed the topic's
        /// index UID so CreateOrUpdatePage can tell whether it is the index. Cancellation is
        /// checked after each page.
        /// </summary>
        public void ImportPages(LegacyTopic parentLegacyTopic, string parentUid, bool nonIndexOnly)
        {
            foreach (LegacyPage child in parentLegacyTopic.Pages)
            {
                if (!(nonIndexOnly && (parentLegacyTopic.UidIndex == child.Uid)))
                {
                    CreateOrUpdatePage(child, parentLegacyTopic.UidIndex, parentUid, null);
                }

                if (ProjectImporter.Token.IsCancellationRequested) return;
            }
        }


        /// <summary>
        /// Reuses the existing pages below the home topic instead of creating new ones. Each loaded
        /// page flagged as index, or the single page when exactly one exists, is overwritten with
        /// the legacy home topic's index page.
        /// </summary>
        public void UpdateHomepage(string homeUid, LegacyTopic legacyHomeTopic)
        {
            List<NGPluginPageDefault> pages = controller.LoadChildObjects<NGPluginPageDefault>(homeUid,
                                                                                               "",
                                                                                               true,
                                                                                               false,
                                                                                               false,
                                                                                               "NGPluginPage",
                                                                                               false);

            foreach (NGPluginPageDefault page in pages)
            {
                if (page.IsIndex || pages.Count == 1)
                {
                    CreateOrUpdatePage(legacyHomeTopic.IndexPage, legacyHomeTopic.UidIndex, homeUid, page);

                    if (ProjectImporter.Token.IsCancellationRequested) return;
                }
            }
        }


        /// <summary>
        /// Fills either the given existing page or, when page is null, a new one. The page must be
        /// saved before the match is recorded and before products and standard pages are set,
        /// because those use its ObjectUID. New pages get freshly created paragraph streams, while
        /// existing pages have their streams loaded.
        /// </summary>
        void CreateOrUpdatePage(LegacyPage legacyPage, string legacyIndexUid, string parentUid, NGPluginPageDefault page)
        {
            try
            {
                bool isNew = page == null;

                if (page == null)
                {
                    page = new NGPluginPageDefault();
                }

                page.ParentUID = parentUid;
                // The picture's legacy object must already be imported; otherwise the picture
                // becomes empty.
                page.Picture = ProjectImporter.Matches.LegacyUidToUid(legacyPage.UidPicture);
                page.Caption = legacyPage.Caption;
                page.Summary = CCMLTag.PlainTextToHtml(legacyPage.Summary);
                // Example: legacy filename "about" yields the page name "about.html".
                page.Name = legacyPage.Filename + ".html";

                // Meta tags are set only when non-empty, so an existing page keeps its earlier
                // values for empty ones.
                if (legacyPage.MetaDescription != "")
                {
                    page.MetaTags["description"] = legacyPage.MetaDescription;
                }

                if (legacyPage.MetaKeywords != "")
                {
                    page.MetaTags["keywords"] = legacyPage.MetaKeywords;
                }

                // A page is the index exactly when its legacy UID equals the index UID passed in.
                page.IsIndex = legacyIndexUid == legacyPage.Uid;
                page.Hide = !legacyPage.Visible;
                // The hidden stream list is replaced rather than extended, so updating an existing
                // page resets it. The right sidebar stream stays visible, which is where the
                // sidebar importer writes.
                page.HiddenParagraphStreams.Clear();
                page.HiddenParagraphStreams.AddRange(new[] { "header", "sidebarleft", "footer" });

                // Index pages are always shown, even when the legacy page was hidden, and this
                // override is applied before the save.
                if (page.IsIndex)
                {
                    page.Hide = false;
                }

                controller.Save(page, true, false, false, true, true);

                // Only pages directly under the legacy root can become standard pages, each
                // matched by filename or by a fixed legacy UID.
                if (legacyPage.UidParent == "00000000000000000")
                {
                    //settings standard pages
                    if (legacyPage.Filename == "agb" || legacyPage.Uid == "00000000000000101")
                    {
                        ProjectImporter.SettingsStandardPages.PageUIDs["shopterms"] = page.ObjectUID;
                    }
                    if (legacyPage.Filename == "consumer" || legacyPage.Uid == "00000000000000102")
                    {
                        ProjectImporter.SettingsStandardPages.PageUIDs["shopcancellation"] = page.ObjectUID;
                    }
                    if (legacyPage.Filename == "security" || legacyPage.Uid == "00000000000000104")
                    {
                        ProjectImporter.SettingsStandardPages.PageUIDs["privacy"] = page.ObjectUID;
                    }
                    if (legacyPage.Filename == "shipping" || legacyPage.Uid == "00000000000000107")
                    {
                        ProjectImporter.SettingsStandardPages.PageUIDs["shopshippinginfo"] = page.ObjectUID;
                    }
                }

                ProjectImporter.Matches.Add(legacyPage, page);

                if (legacyPage.PageType == LegacyPage.PageTypes.Product && ProjectImporter.IsShop)
                {
                    CreateProduct(legacyPage, page);
                }

                Dictionary<string, NGParagraphStream> paragraphStreams;

                // isNew was taken before page was replaced by a new instance, so it still reflects
                // whether the caller passed null.
                if (isNew)
                {
                    paragraphStreams = ProjectImporter.ParagraphStreamImporter.CreateParagraphStreams(legacyPage);
                }
                else
                {
                    paragraphStreams = ProjectImporter.ParagraphStreamImporter.LoadParagraphStreams(page);
                }

                // Later importers look up this entry by legacy UID to fill its streams; for
                // example, the sidebar importer uses it for a topic's index page.
                ProjectImporter.Pages.Add(new ImportedPage()
                {
                    LegacyPage = legacyPage,
                    Page = page,
                    ParagraphStreams = paragraphStreams
                });

                // bind index page to topic
                if (page.IsIndex)
                {
                    // parentUid is a new-system UID, so the topic is found through FindByUid. When
                    // there is no match, or the match is not a topic, nothing is bound.
                    LegacyObjectMatch match = ProjectImporter.Matches.FindByUid(parentUid);

                    if (match != null)
                    {
                        NGTopic topic = match.ImportedObject as NGTopic;

                        if (topic != null)
                        {
                            topic.IndexUID = page.ObjectUID;
                            topicController.Save(topic, true, false, false, false, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are wrapped with the legacy page so the message names it, and the caller
                // goes on with the remaining pages.
                ProjectImporter.OnObjectImportFailed(new LegacyObjectException(legacyPage, ex.Message, ex));
            }
        }


        /// <summary>
        /// Builds a product from the legacy page's shop data and links it to its product page.
        /// Without variations, the product itself is saved and set as the page's product. With one
        /// or two attributes, it serves only as a template that CreateVariantProduct clones for
        /// each value combination, and the template itself is not saved. Any other attribute count
        /// saves nothing.
        /// </summary>
        void CreateProduct(LegacyPage legacyPage, NGPluginPageDefault page)
        {
            NGProduct product = new NGProduct();
            // Places the product in a folder that mirrors the legacy page's parent chain, created
            // on demand.
            product.ParentUID = GetProductFolderUid(legacyPage.UidParent);
            product.Caption = legacyPage.Caption;
            product.Summary = legacyPage.Summary;
            // Price and Vat are divided by 100, so Price 1999 becomes 19.99. Weight, MinQuantity
            // and MaxQuantity are divided by 1000, so Weight 250 becomes 0.25.
            product.Price = (double)legacyPage.Price / 100;
            product.VatRate = (double)legacyPage.Vat / 100;
            product.Id = legacyPage.ProductID;
            product.ProductPageUID = page.ObjectUID;
            product.Picture = page.Picture;
            product.Weight = legacyPage.Weight / 1000.0;
            product.PackagingUnit = legacyPage.Unit;
            product.MinQuantity = legacyPage.MinQuantity / 1000;
            product.MaxQuantity = legacyPage.MaxQuantity / 1000;

            // A base price is set only when base quantity, base factor and box quantity are all
            // positive. Each of them is divided by 1000, so BoxQuantity 750 gives 0.75.
            if (legacyPage.BaseQuantity > 0 && legacyPage.BaseFactor > 0 && legacyPage.BoxQuantity > 0)
            {
                product.BasePrice = new NGBasePrice()
                {
                    Quantity = (double)legacyPage.BoxQuantity / 1000, // base amounts are supplied in ml/mg (instead of l/kg)
                    Unit = legacyPage.BoxUnit,
                    BaseQuantity = (double)legacyPage.BaseQuantity / 1000,
                    BaseUnit = legacyPage.BaseUnit,
                    Factor = (double)legacyPage.BaseFactor / 1000
                };
            }

            // Only sale dates with a year after 1995 are copied; earlier ones leave the sale start
            // or end unset.
            if (legacyPage.SaleFrom.Year > 1995)
            {
                product.SaleStart = legacyPage.SaleFrom;
            }

            if (legacyPage.SaleTo.Year > 1995)
            {
                product.SaleEnd = legacyPage.SaleTo;
            }

            // A sale price is set only when positive and, like Price, is divided by 100 and stored
            // as an absolute amount.
            if (legacyPage.SalePrice > 0)
            {
                product.SalePrice = new NGAmount((double)legacyPage.SalePrice / 100, NGAmount.AmountTypes.Absolute);
            }

            product.IsService = legacyPage.ProductSpecials.IsService;

            // The download is linked only when the legacy download was already imported and
            // matched, and its caption is the legacy filename.
            if (legacyPage.ProductSpecials.DownloadUID != "")
            {
                LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(legacyPage.ProductSpecials.DownloadUID);

                if (match != null)
                {
                    product.Downloads.Add(new NGProductDownload()
                    {
                        Caption = match.LegacyObject.Filename,
                        DownloadUID = match.ImportedObject.ObjectUID
                    });
                }
            }

            switch (legacyPage.Variations.AttributeCount)
            {
                case 0: // no variations

                    // Bulk prices of the single product come from the variation at [0, 0].
                    SetBulkPrices(product, legacyPage.Variations.Variation[0, 0]);
                    productController.Save(product, true, false, false, false, true);
                    // The page was saved before the product existed, so it is saved again to store
                    // the product UID.
                    page.ProductUID = product.ObjectUID;
                    controller.Save(page, true, false, false, false, true);
                    break;

                case 1: // one legacy attribute

                    // Example: one attribute with 3 values yields 3 variant products, while two
                    // attributes with 3 and 2 values yield 6, one for each combination (i, j).
                    for (int i = 0; i < legacyPage.Variations.ValueCount[0]; i++)
                    {
                        CreateVariantProduct(legacyPage, page, product, i, 0);
                    }
                    break;

                case 2: // two legacy attributes

                    for (int i = 0; i < legacyPage.Variations.ValueCount[0]; i++)
                    {
                        for (int j = 0; j < legacyPage.Variations.ValueCount[1]; j++)
                        {
                            CreateVariantProduct(legacyPage, page, product, i, j);
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Clones the template product for combination (a, b), where a indexes the first
        /// attribute's values and b the second's; b is 0 when there is one attribute. The clone
        /// gets the attribute values as advanced properties and is recorded only when its variation
        /// is available. It becomes the page's product when the 1-based default indices match (a,
        /// b).
        /// </summary>
        void CreateVariantProduct(LegacyPage legacyPage, NGPluginPageDefault page, NGProduct product, int a, int b)
        {
            LegacyVariation variation = legacyPage.Variations.Variation[a, b];
            NGProduct variantProduct = (NGProduct)product.Clone();
            // Cleared so the clone does not carry over the template's UID.
            variantProduct.ObjectUID = "";

            string variantProperty = ProjectImporter.GetVariationPropertyId(legacyPage.Variations.Caption[0]);
            // Properties copied from the template are cleared, leaving only this combination's
            // values.
            variantProduct.AdvancedProperties.Clear();
            variantProduct.AdvancedProperties.Add(variantProperty,
                                                  legacyPage.Variations.Value[a, 0]);

            if (legacyPage.Variations.AttributeCount == 2)
            {
                variantProperty = ProjectImporter.GetVariationPropertyId(legacyPage.Variations.Caption[1]);
                // Value is indexed [value, attribute], so the second attribute's value is at [b,
                // 1].
                variantProduct.AdvancedProperties.Add(variantProperty, legacyPage.Variations.Value[b, 1]);
            }

            // Combinations that are not available are skipped entirely: not saved, not recorded and never made
            // the default.
            if (variation.VariationType != LegacyVariation.VariationTypes.NotAvailable)
            {
                //save for updating page.ProductUID after paragraphs have been imported
                if (!VariationProducts.ContainsKey(page.ObjectUID))
                {
                    VariationProducts[page.ObjectUID] = new List<NGProduct>();
                }
                VariationProducts[page.ObjectUID].Add(variantProduct);

                // Basic variations keep the template's price and id and only add their bulk
                // prices, while Details variations may also override id, weight and price.
                // Variation types other than these two are recorded but not saved.
                switch (variation.VariationType)
                {
                    case LegacyVariation.VariationTypes.Basic:

                        SetBulkPrices(variantProduct, variation);
                        productController.Save(variantProduct, true, false, false, false, true);
                        break;

                    case LegacyVariation.VariationTypes.Details:

                        // An empty id or a non-positive weight keeps the value cloned from the
                        // template.
                        if (variation.ID != "")
                        {
                            variantProduct.Id = variation.ID;
                        }

                        if (variation.Weight > 0)
                        {
                            variantProduct.Weight = variation.Weight;
                        }

                        SetBulkPrices(variantProduct, variation);

                        // Price is applied after cloning the base price, e.g. base 10 with
                        // Percent 20 gives 12.
                        switch (variation.PriceMode)
                        {
                            case LegacyVariation.PriceModes.Absolute:
                                // Absolute replaces the template price, while Relative adds to it,
                                // so 10 with 2.5 gives 12.5.
                                variantProduct.Price = variation.PriceValue;
                                break;

                            case LegacyVariation.PriceModes.Relative:
                                variantProduct.Price = variantProduct.Price + variation.PriceValue;
                                break;

                            case LegacyVariation.PriceModes.Percent:
                                variantProduct.Price = variantProduct.Price * (1 + variation.PriceValue / 100);
                                break;
                        }

                        productController.Save(variantProduct, true, false, false, false, true);
                        break;
                }

                // Defaults are 1-based, so DefaultA 2 selects a = 1; with two attributes, both
                // indices must match.
                if (
                    (
                     legacyPage.Variations.AttributeCount == 2
                        && legacyPage.Variations.DefaultA - 1 == a
                        && legacyPage.Variations.DefaultB - 1 == b
                    )
                    ||
                    (
                     legacyPage.Variations.AttributeCount == 1
                        && legacyPage.Variations.DefaultA - 1 == a
                    ))
                {
                    page.ProductUID = variantProduct.ObjectUID;
                    controller.Save(page, true, false, false, false, true);
                }
            }
        }


        /// <summary>
        /// Appends up to five bulk price tiers to any already present. Tier i is used only when
        /// RebateFrom[i] is positive, and its mode maps Absolute to Absolute, Relative to Relative
        /// and Percent to RelativePercent amounts. Any other mode adds nothing.
        /// </summary>
        static void SetBulkPrices(NGProduct product, LegacyVariation variation)
        {
            for (int i = 0; i < 5; i ++)
            {
                if (variation.RebateFrom[i] > 0)
                {
                    switch (variation.RebatePriceMode[i])
                    {
                        case LegacyVariation.PriceModes.Absolute:
                            product.BulkPrices.Add(new NGBulkPrice()
                            {
                                Quantity = Convert.ToInt32(variation.RebateFrom[i]),
                                Amount = new NGAmount(variation.RebatePriceValue[i], NGAmount.AmountTypes.Absolute)
                            });
                            break;

                        case LegacyVariation.PriceModes.Relative:
                            product.BulkPrices.Add(new NGBulkPrice()
                            {
                                Quantity = Convert.ToInt32(variation.RebateFrom[i]),
                                Amount = new NGAmount(variation.RebatePriceValue[i], NGAmount.AmountTypes.Relative)
                            });
                            break;

                        case LegacyVariation.PriceModes.Percent:
                            product.BulkPrices.Add(new NGBulkPrice()
                            {
                                Quantity = Convert.ToInt32(variation.RebateFrom[i]),
                                Amount = new NGAmount(variation.RebatePriceValue[i], NGAmount.AmountTypes.RelativePercent)
                            });
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the new folder UID for a legacy folder, building missing folders on first use.
        /// It collects the chain from the folder up to the project home, inserting at the front so
        /// the list runs from home downward, e.g. Home, Wine, Red. Walking down the list, matched
        /// folders are reused, home maps to a fixed existing folder, and each missing folder is
        /// created under the previous one and recorded, so later products in the same folder hit
        /// the cached lookup.
        /// </summary>
        string GetProductFolderUid(string folderUid)
        {
            string newFolderUid = this.ProjectImporter.ProductFolderMatches.LegacyUidToUid(folderUid);

            if (newFolderUid == "")
            {
                List<LegacyObject> legacyFolders = new List<LegacyObject>();

                LegacyObject folder = this.ProjectImporter.Project.FindByUid(folderUid);
                legacyFolders.Insert(0, folder);

                // The climb stops only at the project home, so every folder's parent chain must
                // reach it.
                while (folder != this.ProjectImporter.Project.Home)
                {
                    folder = this.ProjectImporter.Project.FindByUid(folder.UidParent);
                    legacyFolders.Insert(0, folder);
                }

                NGFolder topFolder = null;

                foreach (LegacyObject legacyFolder in legacyFolders)
                {
                    LegacyObjectMatch match = this.ProjectImporter.ProductFolderMatches.FindByLegacyUid(legacyFolder.Uid);

                    if (match == null)
                    {
                        // Home is loaded rather than created, and since it comes first in the
                        // list, topFolder is set before any child folder is created.
                        if (legacyFolder == this.ProjectImporter.Project.Home)
                        {
                            topFolder = folderController.Load("w0000000000000000000000000000024", "", true, true, true);
                            this.ProjectImporter.ProductFolderMatches.Add(legacyFolder, topFolder);
                        }
                        else
                        {
                            NGFolder folder2 = new NGFolder();
                            folder2.ParentUID = topFolder.ObjectUID;
                            folder2.Caption = legacyFolder.Caption;
                            folder2.Name = legacyFolder.Filename;
                            folderController.Save(folder2, true, false, false, false, true);
                            this.ProjectImporter.ProductFolderMatches.Add(legacyFolder, folder2);

                            topFolder = folder2;
                        }
                    }
                    else
                    {
                        topFolder = (NGFolder)match.ImportedObject;
                    }
                }

                return topFolder.ObjectUID;
            }

            return newFolderUid;
        }

        #endregion Methods


        /// <summary>
        /// Creates and saves an extra page under a topic. With a null name, the lowercased caption
        /// is used, so "Contact" gives "contact.html". Unlike imported pages, this page also hides
        /// the right sidebar stream.
        /// </summary>
        internal NGPluginPageDefault CreatePage(NGTopic topic, string caption, string name, bool hideCaption)
        {
            if (name == null)
            {
                name = caption.ToLower();
            }

            NGPluginPageDefault page = new NGPluginPageDefault()
            {
                ParentUID = topic.ObjectUID,
                Caption = caption,
                HideCaption = hideCaption,
                Name = name + ".html"
            };

            page.HiddenParagraphStreams.Add("header");
            page.HiddenParagraphStreams.Add("sidebarleft");
            page.HiddenParagraphStreams.Add("sidebarright");
            page.HiddenParagraphStreams.Add("footer");

            controller.Save(page, true, false, false, false, true);

            return page;
        }
    }
}
