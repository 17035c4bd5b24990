/*
 * Sends product searches and product patches to the server for a session, each as a direct call or
 * as a task on the session's primary queue. A queued patch also brings the cached copy of the
 * product in line. After the server returns, the success wrapper finds the product under its
 * parent in the product controller's cache and stores the returned string as its change UID. It
 * then applies each patched property, either to the product's advanced-property dictionary or, by
 * reflection, to the matching mapped scalar property. The caller's success callback runs after
 * that.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace ZalvaRo
{
    public class NGShopSearchProductsController
    {
        private NGSession session;

        public NGShopSearchProductsController(NGSession session)
        {
            this.session = session;
        }

        #region Rest API access

        public List<NGShopSearchProductsResult> SearchProducts(IEnumerable<NGShopSearchProductsCriteria> criterias, string parentUID, bool searchChildFolders)
        {
            var restCommand = new NGRestShopSearchProducts { Session = session };
            // A new REST command is created per call and bound to this controller's session.
            return restCommand.SearchProducts(criterias, parentUID, searchChildFolders);
        }

        public void QueueSearchProducts(IEnumerable<NGShopSearchProductsCriteria> criterias, string parentUID, bool searchChildFolders, NGQueuedTask.SuccessDelegate<List<NGShopSearchProductsResult>> success, NGQueuedTask.ErrorDelegate error)
        {
            // Queues SearchProducts itself as the work, with the three arguments captured now and
            // the results or failure routed to success and error.
            session.PrimaryQueue.Add(new NGQueuedTask<IEnumerable<NGShopSearchProductsCriteria>, string, bool, List<NGShopSearchProductsResult>>(SearchProducts, criterias, parentUID, searchChildFolders, success, error));
        }

        public string PatchProduct(NGProductPatch patch)
        {
            var restCommand = new NGRestShopPatchProduct { Session = session };
            // The returned string is what the queued variant stores as the cached product's
            // ChangeUID.
            return restCommand.PatchProduct(patch);
        }

        public void QueuePatchProduct(NGProductPatch patch, NGQueuedTask.SuccessDelegate<string> success, NGQueuedTask.ErrorDelegate error)
        {
            session.PrimaryQueue.Add(new NGQueuedTask<NGProductPatch, string>(PatchProduct, patch, s =>
            {
                // Only a parent already held in the product cache is updated. Otherwise the cache
                // is left alone and success still runs.
                if (session.ProductController.IsUIDCached(patch.ParentUID))
                {
                    // Matches by ObjectUID among the parent's items; a product not present there
                    // is skipped.
                    var p = session.ProductController[patch.ParentUID].Items.FirstOrDefault(x => x.ObjectUID == patch.ObjectUID);
                    if (p != null)
                    {
                        p.ChangeUID = s;
                        // Read once per patch and reused for every patched property.
                        var productPropertyInfos = typeof(NGProduct).GetProperties();
                        foreach (var productPatchProperty in patch.Properties)
                        {
                            // The first '@' splits a name into a kind and a key, so
                            // "advancedproperties@a@b" gives kind "advancedproperties" and key
                            // "a@b". Kinds other than advancedproperties are ignored.
                            var index = productPatchProperty.Name.IndexOf('@');
                            if (index != -1)
                            {
                                var propName = productPatchProperty.Name.Substring(0, index);
                                var propValue = productPatchProperty.Name.Substring(index + 1);
                                switch (propName)
                                {
                                    case "advancedproperties":
                                        // A null value removes the key if it is present; any other
                                        // value adds or overwrites it.
                                        if (productPatchProperty.Value == null)
                                        {
                                            if (p.AdvancedProperties.ContainsKey(propValue))
                                                p.AdvancedProperties.Remove(propValue);
                                        }
                                        else
                                            p.AdvancedProperties[propValue] = productPatchProperty.Value;
                                        break;
                                }
                            }
                            else
                            {
                                foreach (var productPropertyInfo in productPropertyInfos)
                                {
                                    // Attributes are looked up with inherit set to true. A
                                    // property can carry several of them, and each one is checked.
                                    var productPropertyAttributes = (NGObjectMappedPropertyAttribute[])productPropertyInfo.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true);
                                    foreach (var productPropertyAttribute in productPropertyAttributes)
                                    {
                                        // Only scalar mappings whose MapTo equals the patch name
                                        // are applied. Property types not listed below leave the
                                        // product unchanged.
                                        if (productPropertyAttribute.Multiplicity == NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar
                                            && productPatchProperty.Name == productPropertyAttribute.MapTo)
                                            switch (productPropertyAttribute.PropertyType)
                                            {
                                                case NGProperty.PropertyTypes.TypeString:
                                                case NGProperty.PropertyTypes.TypeText:
                                                case NGProperty.PropertyTypes.TypeFullText:
                                                case NGProperty.PropertyTypes.TypeUID:
                                                    productPropertyInfo.SetValue(p, productPatchProperty.Value, null);
                                                    break;
                                                case NGProperty.PropertyTypes.TypeBool:
                                                    // Only the exact string "1" yields true; "true",
                                                    // "0", null or anything else yields false.
                                                    productPropertyInfo.SetValue(p, productPatchProperty.Value == "1", null);
                                                    break;
                                                case NGProperty.PropertyTypes.TypeInt:
                                                    // Numeric and date values are converted with the NG
                                                    // helpers before being assigned.
                                                    productPropertyInfo.SetValue(p, NG.StringToInt(productPatchProperty.Value), null);
                                                    break;
                                                case NGProperty.PropertyTypes.TypeFloat:
                                                    productPropertyInfo.SetValue(p, NG.StringToFloat(productPatchProperty.Value), null);
                                                    break;
                                                case NGProperty.PropertyTypes.TypeDateTime:
                                                    productPropertyInfo.SetValue(p, NG.StringToDateTime(productPatchProperty.Value), null);
                                                    break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs whether or not a cached product was found, after any cache update.
                if (success != null)
                    success(s);
            }, error));
        }

        #endregion

    }
}
