/*
 * Adds a unique Name and a localized Caption to a mapped object and derives DisplayName from them,
 * preferring the caption. Objects sort by DisplayName through IComparable, or by creation date
 * through the nested comparer.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
    [NGObjectMapped("NGObjectNamed")]
    public class NGObjectNamed : NGObjectMapped, IComparable <NGObjectNamed>
    {
        public const string DomainName = "name";

        private string name;
        private string caption;

        [NGObjectMappedProperty("name", NGProperty.PropertyTypes.TypeString, Domain = DomainName, Localized = false, Unique = true)]
        public string Name
        {
            get { return this.name; }
            // DisplayName is derived from Name, so a change is announced for it as well; the
            // Caption setter does the same.
            set { this.name = value; OnPropertyChanged("Name"); OnPropertyChanged("DisplayName"); }
        }

        [NGObjectMappedProperty("caption", NGProperty.PropertyTypes.TypeString, Domain = DomainName, Localized = true)]
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; OnPropertyChanged("Caption"); OnPropertyChanged("DisplayName"); }
        }

        public NGObjectNamed () 
        {
            this.Caption = "";
            this.Name = "";
        }

        /// <summary>
        /// Creates an NGObjectNamed, so CloneProperties can set Name and Caption on the copy.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGObjectNamed newObject = new NGObjectNamed();
            CloneTo(newObject);
            return newObject;
        }

        public int CompareTo(NGObjectNamed other)
        {
            return this.DisplayName.CompareTo(other.DisplayName);
        }

        public class ComparerCreationDate : IComparer<NGObjectNamed>
        {
            public int Compare(NGObjectNamed x, NGObjectNamed y)
            {
                return x.CreationDate.CompareTo(y.CreationDate);
            }
        }



        public override string DisplayName
        {
            get
            {
                // An empty Caption falls back to Name; for example Caption "" with Name "home"
                // gives "home". A null Caption is not String.Empty, so it is returned as null.
                if (this.Caption != String.Empty)
                {
                    return this.Caption;
                }
                else
                {
                    return this.Name;
                }
            }
        }


    }
}
