using System.Collections.Generic;
using System.ComponentModel;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopSearchproductsResult
    // ---------------------------------------------------------------------

    //	Encapsules the result of a product search operation using the method
    //	SearchProductsFromCriteria of the NGShopSearcher class
    //	
    //	This class emulates a row of the XML node <row> e.g. #string#shop_product#uid#... and so on.
    //	
    //	The class has an internal list which may or may not contain several values. If the class is
    //	instantiated with a call the SearchProductsFromCriteria (see NGShopSearcher) then the
    //	method only returns the values that are requested as objekt member the in the supplied
    //	NGShopSearchProductsCriteria class.
    //
    //	If however, only the uid (or nr) of a product is asked for the result only has this single value
    //	and other members of the result property will return "" instead.
    //
    //	You can test the result like this:
    //
    //	  NGShopSearchProductsResult result = ... // SearchProductsFromCriteria(NGShopSearchProductsCriteria...)
    //	  result.IsDefined("alias")			// Returns true is alias was returned by the search
    //	
    public class NGShopSearchProductsResult : INotifyPropertyChanged
    {
        /// <summary>
        /// originalValues holds the first value set per key; editedValues holds only keys whose
        /// current value differs from it.
        /// </summary>
        Dictionary<string, string> originalValues = new Dictionary<string, string>();
        Dictionary<string, string> editedValues = new Dictionary<string, string>();

        public string this[string index]
        {
            get
            {
                // An edited value wins over the original; a key never set reads as "".
                return editedValues.ContainsKey(index) ? editedValues[index]
                    : originalValues.ContainsKey(index) ? originalValues[index]
                    : "";
            }
            set
            {
                // The first assignment to a key records the original and is not an edit, so
                // loading a row marks nothing as changed.
                if (!originalValues.ContainsKey(index))
                {
                    originalValues[index] = value;
                    return;
                }

                var origValue = originalValues[index];

                if (editedValues.ContainsKey(index))
                {
                    if (editedValues[index] != value)
                    {
                        // Setting a value back to its original drops the edit, e.g. "A" to "B" to
                        // "A" leaves no entry, so GetPatch sends nothing for it.
                        if (value == origValue)
                            editedValues.Remove(index);
                        else
                            editedValues[index] = value;
                    }
                }
                else if (origValue != value)
                    editedValues[index] = value;
            }
        }

        /// <summary>
        /// True only for keys set at least once, not for keys that only read as "".
        /// </summary>
        public bool IsDefined(string index)
        {
            return originalValues.ContainsKey(index);
        }
        /// <summary>
        /// Property change notifier implementation
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Revert()
        {
            editedValues.Clear();
            // Clearing edits changes what the indexer returns, so bindings must be told to read
            // again.
            ForceUpdate();
        }

        public void ForceUpdate()
        {
            // "Item[]" is the property name WPF data binding uses for indexer changes.
            OnPropertyChanged("Item[]");
        }

        public NGProductPatch GetPatch()
        {
            // Null when nothing was edited, so callers can skip sending a patch.
            if(editedValues.Count == 0)
                return null;

            // Requires object_uid and parent_uid to have been set, otherwise the dictionary lookup
            // throws KeyNotFoundException.
            var patch = new NGProductPatch(originalValues["object_uid"], originalValues["parent_uid"]);

            foreach(var kvp in editedValues)
            {
                patch.Properties.Add(new NGProductProperty(kvp.Key, kvp.Value));
            }

            return patch;
        }
    }
}
