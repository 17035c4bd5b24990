/*
 * Tags a property for reflection-based copying and comparison in NGObjectMapped, carrying its
 * stored name, value type, multiplicity and flags. The constructors set defaults, and named
 * arguments such as Domain or Localized override them where the attribute is applied.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NGObjectMappedPropertyAttribute : Attribute
    {
        public string MapTo;
        public NGProperty.PropertyTypes PropertyType;
        public PropertyMultiplicity Multiplicity;
        public bool Unique;
        public bool Localized;
        public bool ReadOnly;
        public string Domain;
        public PropertyStyleDependency StyleDependency;

        public enum PropertyMultiplicity : int
        {
            Scalar = 0,
            List = 1,
            Dictionary = 2
        }

        public enum PropertyStyleDependency : int
        {
            None = 0,
            Color = 1,
            Background = 2,
            Line = 3,
            Font = 4,
            FontStyle = 5,
            Eyecatcher = 6,
            Navigation = 7,
            Picture = 8,
            CustomFooter = 9
        }


        /// <summary>
        /// Defaults are scalar, domain "core", not unique, not localized, not read-only and no
        /// style dependency.
        /// </summary>
        public NGObjectMappedPropertyAttribute(string mapTo, NGProperty.PropertyTypes propertyType)
        {
            this.MapTo = mapTo;
            this.PropertyType = propertyType;
            this.Localized = false;
            this.Unique = false;
            this.Domain = "core";
            this.Multiplicity = PropertyMultiplicity.Scalar;
            this.ReadOnly = false;
            this.StyleDependency = PropertyStyleDependency.None;
 

        }

        /// <summary>
        /// The only constructor that can pick List or Dictionary, which CloneProperties and
        /// CompareProperties then treat as IList and IDictionary.
        /// </summary>
        public NGObjectMappedPropertyAttribute(string mapTo, NGProperty.PropertyTypes propertyType, PropertyMultiplicity multiplicity)
            : this (mapTo , propertyType)
        {
            this.Multiplicity = multiplicity;
        }
    }
}
