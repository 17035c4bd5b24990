/*
 * Adds reflection-driven copying and comparison to the base object. Public properties tagged with
 * NGObjectMappedPropertyAttribute are found on the runtime type and handled by their multiplicity:
 * a single value, a list or a dictionary. The NGObjectMappedAttribute of the runtime type supplies
 * ObjectClass at construction. CloneTo copies the base fields and then the tagged properties, and
 * Clone builds the new instance first, so each derived type overrides Clone to create its own
 * type. Comparison walks the same tagged properties but skips those marked ReadOnly, which cloning
 * still copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZalvaRo
{
    public class NGObjectMapped : NGObject
    {
        public NGObjectMapped()
            : base()
        {
            // GetType() returns the runtime type even inside the base constructor, so new
            // NGObjectNamedSummary() gets "NGObjectNamedSummary" here.
            this.ObjectClass = GetObjectClass();                
        }

        /// <summary>
        /// The lookup includes base classes; a type with the attribute neither on itself nor on any
        /// base class gives "".
        /// </summary>
        private String GetObjectClass()
        {
            NGObjectMappedAttribute att =
                   (NGObjectMappedAttribute)Attribute.GetCustomAttribute(GetType(),
                   typeof(NGObjectMappedAttribute), true);

            if (att == null)
            {
                return "";
            }
            else
            {
                
                return att.ObjectClass;

            }
        }

        #region Clone methods

        /// <summary>
        /// base.CloneTo resolves to NGObject.CloneTo, which copies identity, grants and permissions
        /// before the tagged properties are copied.
        /// </summary>
        public virtual void CloneTo(NGObjectMapped targetObject)
        {
            base.CloneTo(targetObject);
            ClonePropertiesTo(targetObject);
        }

        /// <summary>
        /// Builds a plain NGObjectMapped; derived types override this so the copy has their type
        /// and can receive their own tagged properties.
        /// </summary>
        public virtual NGObjectMapped Clone()
        {
            NGObjectMapped newObject = new NGObjectMapped();
            CloneTo(newObject);
            return newObject;
        }

        public void ClonePropertiesTo (NGObjectMapped targetObject)
        {
            CloneProperties(this, targetObject);
        }

        /// <summary>
        /// Each PropertyInfo comes from objectA's runtime type and is then used to set objectB.
        /// objectB must therefore be an instance of each type that declares a tagged property, or
        /// SetValue throws.
        /// </summary>
        public static void CloneProperties (NGObjectMapped objectA, NGObjectMapped objectB)
        {
            foreach (PropertyInfo p in objectA.GetType().GetProperties())
            {
                foreach (NGObjectMappedPropertyAttribute a in (NGObjectMappedPropertyAttribute[])(p.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true)))
                {
                    switch (a.Multiplicity)
                    {
                        case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar:
                            // Only file scalars are cloned; every other scalar, including
                            // reference types, is assigned as it stands.
                            if (a.PropertyType == NGProperty.PropertyTypes.TypeFile)
                            {
                                NGFileData clonedFileData = (NGFileData)p.GetValue(objectA, null);
                                // File data is cloned so the two objects do not share one
                                // NGFileData. A null value is copied as null.
                                p.SetValue(objectB, clonedFileData != null ? clonedFileData.Clone() : null, null);
                            }
                            else
                            {

                                p.SetValue(objectB, p.GetValue(objectA, null), null);
                            }
                            break;

                        case NGObjectMappedPropertyAttribute.PropertyMultiplicity.List:
                            // Refills objectB's existing list rather than assigning objectA's, so
                            // the two objects keep separate lists that share the same item
                            // references. Both lists must be non-null: the as cast gives null for
                            // a missing or non-IList value, and Clear or the loop would then
                            // throw.
                            IList ListA, ListB;

                            ListA = p.GetValue(objectA, null) as IList;
                            ListB = p.GetValue(objectB, null) as IList;
                            ListB.Clear();
                            foreach (object o in ListA)
                            {
                                ListB.Add(o);
                            }
                            // The setter receives the same list object the property already holds.
                            p.SetValue(objectB, ListB, null);
                            break;

                        case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary:
                            // Works the same way as the list case: objectB's own dictionary is
                            // cleared and receives objectA's entries, so keys and values are
                            // shared but the dictionaries are not.
                            IDictionary DictA, DictB;

                            DictA = p.GetValue(objectA, null) as IDictionary;
                            DictB = p.GetValue(objectB, null) as IDictionary;
                            DictB.Clear();
                            foreach(DictionaryEntry e in DictA)
                            {
                                DictB.Add(e.Key, e.Value);
                            }
                            p.SetValue(objectB, DictB, null);
                            break;

                    }

                }
            }
        }

        #endregion

        #region Compare methods

        public bool ComparePropertiesTo(NGObjectMapped targetObject)
        {
            return CompareProperties(this, targetObject);
        }


        /// <summary>
        /// Each value is cast to IComparable, so a null list or dictionary item or a type that does not implement it
        /// throws instead of returning false. Only objectA's property list is walked.
        /// </summary>
        public static bool CompareProperties (NGObjectMapped objectA, NGObjectMapped objectB)
        {
            foreach (PropertyInfo p in objectA.GetType().GetProperties())
            {
                foreach (NGObjectMappedPropertyAttribute a in (NGObjectMappedPropertyAttribute[])(p.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true)))
                {
                    // ReadOnly properties are left out of the comparison, though CloneProperties
                    // still copies them.
                    if (!a.ReadOnly) 
                    {
                        switch (a.Multiplicity)
                        {
                            case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar:
                                object valueA, valueB;
                                // A null valueA equals only a null valueB. A non-null valueA is
                                // passed through its own CompareTo; for example Name "a" against
                                // "b" gives a non-zero result, so the method returns false.
                                valueA = p.GetValue(objectA, null);
                                valueB = p.GetValue(objectB, null);

                                // Compare method depends on type of first value.
                                // So it is imposible to compare two properties of different type!
                                if (valueA == null ? valueB != null : ((IComparable)valueA).CompareTo((IComparable)valueB) != 0)
                                {
                                    return false;
                                }
                                break;


                            case NGObjectMappedPropertyAttribute.PropertyMultiplicity.List:
                                IList listA, listB;

                                listA = p.GetValue(objectA, null) as IList;
                                listB = p.GetValue(objectB, null) as IList;

                                if (!CompareLists(listA, listB))
                                {
                                    return false;
                                }
                                break;

                            case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary:
                                IDictionary dictA, dictB;

                                dictA = p.GetValue(objectA, null) as IDictionary;
                                dictB = p.GetValue(objectB, null) as IDictionary;

                                if (!CompareDictionaries(dictA, dictB))
                                {
                                    return false;
                                }
                                break;
                        }
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Requires the same size and every key of A present in B with an equal value; with equal
        /// sizes this rules out extra keys in B. For example, {a:1} against {b:1} fails on the
        /// Contains check.
        /// </summary>
        private static bool CompareDictionaries(IDictionary dictionaryA, IDictionary dictionaryB)
        {
            if (dictionaryA.Count != dictionaryB.Count)
            {
                return false;
            }

            foreach (DictionaryEntry e in dictionaryA)
            {
                if (!dictionaryB.Contains(e.Key))
                {
                    return false;
                }
                else
                {
                    if (((IComparable)e.Value).CompareTo((IComparable)dictionaryB[e.Key]) != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Compares position by position, so order matters: [1,2] and [2,1] have equal counts but
        /// fail at index 0.
        /// </summary>
        private static bool CompareLists(IList listA, IList listB)
        {
            if (listA.Count != listB.Count)
            { 
                return false;
            }

            for (int i = 0; i < listA.Count; i++)
            {
                if (((IComparable)listA[i]).CompareTo((IComparable)listB[i]) != 0)
                {
                    return false;
                }
            }
 
            return true;
        }

        /// <summary>
        /// Type-based form of the instance lookup, usable without creating an object;
        /// typeof(NGObjectNamed) gives "NGObjectNamed", and a type with no attribute in its chain
        /// gives "".
        /// </summary>
        public static string GetObjectClass(Type T)
        {
            NGObjectMappedAttribute att =
                   (NGObjectMappedAttribute)Attribute.GetCustomAttribute(T,
                   typeof(NGObjectMappedAttribute), true);

            if (att == null)
            {
                return "";
            }
            else
            {

                return att.ObjectClass;

            }

        }


        #endregion

    }
    
}
