/*
 * A property entry that also records whether it was inserted, updated, deleted or left unchanged.
 */
namespace ZalvaRo
{
    public class NGPropertyChange : NGProperty
    {
        public NGObjectChange.ChangeTypes ChangeType { get; set; }

        public NGPropertyChange ()
        {
            // Simple Default Constructor
        }


        /// <summary>
        /// The base NGProperty() constructor still runs implicitly, so FileData is a new empty
        /// NGFileData; ReadOnly is not set and stays false.
        /// </summary>
        public NGPropertyChange (
            NGObjectChange.ChangeTypes changeType, 
            NGProperty.PropertyTypes type, 
            string name, 
            string value, 
            string lang,
            string domain,
            string index,
            bool unique)
        {
            this.Type = type;
            this.ChangeType = changeType;
            this.Name = name;
            this.Value = value;
            this.Lang = lang;
            this.Domain = domain;
            this.Index = index;
            this.Unique = unique;
 
        }



    }

}
