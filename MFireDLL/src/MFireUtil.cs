/*
 * Flattens an object's public instance state into nested string-keyed dictionaries. ToDictionary
 * reads each member and passes it to AddValue, which stores simple values directly and calls back
 * into ToDictionary, or into itself, for objects and collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace MFireDLL
{
    public static class MFireUtil
    {
        /// <summary>
        /// Lists the public fields and properties of an object by name, with prefix before each
        /// name. Arrays and lists become a dictionary of their elements (name_index), other
        /// objects a nested dictionary; null members are left out.
        /// </summary>
        public static Dictionary<string, object> ToDictionary(string prefix, object source)
        {
            Dictionary<string, object> records = new Dictionary<string, object>();
            foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                AddValue(records, prefix + field.Name, field.GetValue(source));
            }
            foreach (PropertyInfo property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers need arguments, so they are skipped; write-only properties cannot be
                // read.
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    AddValue(records, prefix + property.Name, property.GetValue(source, null));
                }
            }
            return records;
        }

        private static void AddValue(Dictionary<string, object> records, string key, object value)
        {
            if (value == null)
            {
                return;
            }
            // Strings are enumerable, so this test must come before the IEnumerable branch or a
            // string would be split into characters.
            if (value.GetType().IsPrimitive || value is string || value is Enum || value is decimal)
            {
                records[key] = value;
            }
            else if (value is IEnumerable)
            {
                Dictionary<string, object> items = new Dictionary<string, object>();
                // The index advances for null elements too, so [5, null, 7] under key Ids gives
                // only Ids_0 and Ids_2.
                int i = 0;
                foreach (object item in (IEnumerable)value)
                {
                    AddValue(items, key + "_" + i, item);
                    i++;
                }
                records[key] = items;
            }
            else
            {
                // Nested objects use an empty prefix, so their keys are bare member names.
                records[key] = ToDictionary("", value);
            }
        }
    }
}
