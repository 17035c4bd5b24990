/*
 * Marks a class with the object class name that NGObjectMapped reads into ObjectClass.
 */
using System;

namespace ZalvaRo
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NGObjectMappedAttribute : Attribute
    {
        public string ObjectClass;

        public NGObjectMappedAttribute(string objectClass)
        {
            this.ObjectClass = objectClass;
        }
    }
}
