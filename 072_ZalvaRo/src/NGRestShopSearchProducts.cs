/*
 * Searches shop products by parent UID, optionally including child folders, and returns each hit
 * as an NGShopSearchProductsResult keyed by property name. SearchProducts keeps the criteria,
 * parent UID and child-folder switch for SaveRequest, calls RestCall and returns the list
 * LoadResponse built. The request nests criteria elements inside criterias, each with name,
 * domain, output, property type and optional filters. The response is a series of product elements
 * whose property children give name and value pairs.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopSearchProducts : NGRest
    {
        private const String ActionShopSearchProducts = "shop.searchproducts";
        private const String NodeSearchChildFolders = "searchchildfolders";
        private const String NodeProduct = "product";
        private const String NodeCriterias = "criterias";
        private const String NodeCriteria = "criteria";
        private const String NodeFilters = "filters";
        private const String NodeFilter = "filter";
        private const String NodeValue = "value";
        private const String NodeComparison = "comparison";
        private const String NodePropertyType = "propertytype";
        private const String NodeName = "name";
        private const String NodeParentUID = "parentuid";
        private const String NodeDomain = "domain";
        private const String NodeOutput = "output";
        private const String NodeProperty = "property";

        private List<NGShopSearchProductsResult> products;
        /// <summary>
        /// Enumerated while SaveRequest runs, so a lazy sequence is evaluated at request time, once
        /// per request.
        /// </summary>
        private IEnumerable<NGShopSearchProductsCriteria> criterias;
        private String parentUID;
        private Boolean searchChildFolders;

        protected override string GetAction()
        {
            return ActionShopSearchProducts;
        }

        protected override bool SaveRequest()
        {
            NGRest.AddElement(RequestDocument.DocumentElement, NodeParentUID, parentUID);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchChildFolders, searchChildFolders);
            XmlElement criteriasNode = NGRest.AddElement(RequestDocument.DocumentElement, NodeCriterias);
            foreach (NGShopSearchProductsCriteria criteria in criterias)
            {
                XmlElement criteriaNode = NGRest.AddElement(criteriasNode, NodeCriteria);
                NGRest.AddElement(criteriaNode, NodeName, criteria.Name);
                NGRest.AddElement(criteriaNode, NodeDomain, criteria.Domain);
                NGRest.AddElement(criteriaNode, NodeOutput, criteria.Output);
                NGRest.AddElement(criteriaNode, NodePropertyType, NG.EnumToString(criteria.PropertyType));
                // The filters element is written only when a criteria has at least one filter;
                // each filter gives its value and comparison.
                if (criteria.Filters.Count > 0)
                {
                    XmlElement filtsNode = NGRest.AddElement(criteriaNode, NodeFilters);
                    foreach (NGShopSearchProductsCriteriaFilter filter in criteria.Filters)
                    {
                        XmlElement filterNode = NGRest.AddElement(filtsNode, NodeFilter);
                        NGRest.AddElement(filterNode, NodeValue, filter.Value);
                        NGRest.AddElement(filterNode, NodeComparison, NG.EnumToString(filter.Comparison));
                    }
                }
            }
            return true;
        }

        protected override void LoadResponse()
        {
            // A new list each response; root elements other than product are ignored.
            products = new List<NGShopSearchProductsResult>();
            foreach (XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeProduct)
                {
                    NGShopSearchProductsResult product = new NGShopSearchProductsResult();
                    foreach (XmlElement productNode in resultNode.ChildNodes)
                    {
                        // Each property child is stored under its name attribute; a missing
                        // attribute gives the empty string as key.
                        if (productNode.Name == NodeProperty) product[productNode.GetAttribute(NodeName)] = productNode.InnerText;
                    }
                    products.Add(product);
                }
            }
        }

        /// <summary>
        /// criterias must not be null, and neither may any criteria's Filters, since SaveRequest
        /// enumerates and counts them directly.
        /// </summary>
        public List<NGShopSearchProductsResult> SearchProducts(IEnumerable<NGShopSearchProductsCriteria> criterias, string parentUID, bool searchChildFolders)
        {
            this.parentUID = parentUID;
            this.searchChildFolders = searchChildFolders;
            this.criterias = criterias;
            RestCall();

            return products;
        }
    }
}
