/*
 * Caches each enum value's ToString text, grouped by enum type in a two-level static map filled on
 * demand, so repeated calls for the same value return the stored string.
 */
using System;
using System.Collections.Generic;


namespace Assets.Plugins.MobaEditor.Scripts.BasicExtension
{
    public static class EnumExtension
    {
        static Dictionary<Type, Dictionary<Enum, string>> StrContainer = new Dictionary<Type, Dictionary<Enum, string>>();

        public static string ToStringEx(this Enum value)
        {
            Type type = value.GetType();
            Dictionary<Enum, string> stringMap = null;
            if (StrContainer.TryGetValue(type, out stringMap))
            {
                string str = null;
                // A known type with a value not seen before adds that value to the existing inner
                // map.
                if (!stringMap.TryGetValue(value, out str))
                {
                    str = value.ToString();
                    stringMap.Add(value, str);
                }

                return str;
            }
            else
            {
                Dictionary<Enum, string> dict = new Dictionary<Enum, string>();
                string str = value.ToString();
                dict.Add(value, str);
                StrContainer.Add(type, dict);

                return str;
            }
        }
    }
}
