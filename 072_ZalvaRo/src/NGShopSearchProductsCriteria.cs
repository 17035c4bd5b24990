using System;
using System.Collections.Generic;

namespace ZalvaRo
{

	// Target object for search product filter criteria
	public class NGShopSearchProductsCriteriaFilter
	{
		/// <summary>
		/// How Value is compared against the property during the search.
		/// </summary>
		public NGPropertyCriteria.CompareOperators Comparison { get; set; }
		public string Value { get; set; } = "";
	}
	
	// Target object for search product criteria
	// ---------------------------------------------------------------------
    //	Class NGShopSearchProductsCriteria
    // ---------------------------------------------------------------------
	
	//	Encapsules a list of criteria used by the method SearchProductsFromCriteria of the NGShopSearcher
    //	class
    //	
    public class NGShopSearchProductsCriteria
    {
        public string Name { get; set; } = "";
        public string Domain { get; set; } = "";
        /// <summary>
        /// True by default, so a criterion is returned in the result unless turned off.
        /// </summary>
        public bool Output { get; set; } = true;

        public NGProperty.PropertyTypes PropertyType { get; set; } = NGProperty.PropertyTypes.TypeString;
        /// <summary>
        /// Starts as an empty list, so a criterion without filters can be added and Filters is
        /// never null by default.
        /// </summary>
        public List<NGShopSearchProductsCriteriaFilter> Filters { get; set; } = new List<NGShopSearchProductsCriteriaFilter>();
    }
}
