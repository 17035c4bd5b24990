using System.Linq;
using System.Reflection;

namespace ZalvaRo
{
    /// <summary>
    /// base class for serializable objects
    /// the class generates a string with selected properties
    /// properties are selected, named and set to a default value with attribtes
    /// the string representation sets the defined name and the value that differs from the default value
    /// this is very useful to store system parameters (e.g. window size, position)
    /// </summary>
    public class NGSerializable
    {
        /// <summary>
        /// Sets every int property marked with NGSerializableProperty to its attribute default.
        /// Properties of other types are left untouched.
        /// </summary>
        public NGSerializable()
        {
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                object[] attrs = pi.GetCustomAttributes(typeof(NGSerializableProperty), true);
                foreach (NGSerializableProperty attr in attrs)
                {
                    if (pi.PropertyType == typeof(int))
                        pi.SetValue(this, attr.DefaultValueInt, null);
                }
            }
        }

        /// <summary>
        /// DeSerialize assigns defaults to any missing keys, so values not present in the string
        /// still end up at their defaults.
        /// </summary>
        public NGSerializable(string value)
        {
            NGSerializer.DeSerialize(value, this);
        }

        public override string ToString()
        {
            return NGSerializer.Serialize(this);
        }

    }



}
