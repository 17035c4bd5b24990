using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZalvaRo
{
    /// <summary>
    /// makes properties serializable with the help of the NGSerializable class and NGSerializer
    /// attributes are set as follows:
    /// [NGSerializableProperty("tagName", defaultValueMaybe)]
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NGSerializableProperty : System.Attribute
    {
        /// <summary>
        /// This key names the property in the serialized string. It must not contain ',' or ':',
        /// because those separate entries and values.
        /// </summary>
        public string SerializeTo;
        /// <summary>
        /// Stays 0 when the one-argument constructor is used.
        /// </summary>
        public int DefaultValueInt;

        /// <summary>
        /// constructor for reflextion
        /// </summary>
        public NGSerializableProperty(string serializeTo)
        {
            this.SerializeTo = serializeTo;
        }

        public NGSerializableProperty(string serializeTo, int defaultValueInt)
            : this(serializeTo)
        {
            this.DefaultValueInt = defaultValueInt;
        }

    }

    public class NGSerializer
    {
        /// <summary>
        /// serializes selected properties of a given object 
        /// properties are selected and named with serialize attributes
        /// properties that do not have the default value are saved in a string
        /// names and value are seperated by colons, properties are seperated by commas
        /// </summary>
        /// <param name="objectToSerialize">object to serialize</param>
        public static string Serialize(object objectToSerialize)
        {
            // Only int properties are written, and only when they differ from their default, so an
            // all-default object gives "". For example, a width of 800 with default 0 gives
            // "width:800". Entry order follows GetProperties, which does not guarantee an order.
            StringBuilder result = new StringBuilder();
            foreach (PropertyInfo pi in objectToSerialize.GetType().GetProperties())
            {
                object[] attrs = pi.GetCustomAttributes(typeof(NGSerializableProperty), true);
                foreach (NGSerializableProperty attr in attrs)
                {
                    if (pi.PropertyType == typeof(int))
                    {
                        int val = (int)pi.GetValue(objectToSerialize, null);
                        if (val != attr.DefaultValueInt)
                        {
                            if (result.Length != 0)
                                result.Append(",");
                            result.AppendFormat("{0}:{1}", attr.SerializeTo, val);
                        }
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// deserializes string to an object
        /// set object properties to the default that are not in the serialized string
        /// </summary>
        /// <param name="serialized">string to be deserialized</param>
        /// <param name="objectToDeserialzeTo">object for deserializing</param>
        public static void DeSerialize(string serialized, object objectToDeserialzeTo)
        {
            // Entries without exactly one ':' are ignored, and a repeated key keeps its last
            // value. An empty string yields no values, so every property resets to its default.
            string[] properties = serialized.Split(',');
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string property in properties)
            {
                string[] p1 = property.Split(':');
                if (p1.Length == 2)
                    values[p1[0]] = p1[1];
            }
            foreach (PropertyInfo pi in objectToDeserialzeTo.GetType().GetProperties())
            {
                object[] attrs = pi.GetCustomAttributes(typeof(NGSerializableProperty), true);
                foreach (NGSerializableProperty attr in attrs)
                {
                    if (pi.PropertyType == typeof(int))
                    {
                        // int.Parse throws when a known key carries a non-numeric value.
                        if (values.ContainsKey(attr.SerializeTo))
                            pi.SetValue(objectToDeserialzeTo, int.Parse(values[attr.SerializeTo]), null);
                        else
                            pi.SetValue(objectToDeserialzeTo, attr.DefaultValueInt, null);
                    }
                }
            }
        }
    }
}
