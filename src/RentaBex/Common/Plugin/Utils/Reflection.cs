/*
 * Turns an object's public fields and readable properties into a name-to-value table for logging,
 * leaving out the names listed as excluded (e.g. passwords).
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace RentaBex.Common.Plugin.Utils
{
    public static class Reflection
    {
        /// <summary>
        /// A null object gives an empty table, not null; a null exclusion set keeps every member.
        /// </summary>
        public static Hashtable HashtableFromObject(object obj, HashSet<string> excludedFields = null)
        {
            Hashtable table = new Hashtable();
            if (obj == null)
            {
                return table;
            }
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Exclusion matches names with the set's own comparer, which is case-sensitive by
                // default.
                if (excludedFields == null || !excludedFields.Contains(field.Name))
                {
                    table[field.Name] = field.GetValue(obj);
                }
            }
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped because reading one needs index arguments and GetValue with
                // none would throw.
                if (property.CanRead && property.GetIndexParameters().Length == 0
                    && (excludedFields == null || !excludedFields.Contains(property.Name)))
                {
                    // An exception thrown by a getter is not caught here and ends the whole call.
                    table[property.Name] = property.GetValue(obj, null);
                }
            }
            return table;
        }
    }
}
