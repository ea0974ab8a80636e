/*
 * Caches each Type's ToString text in a static map filled on first request, so later calls for the
 * same type return the stored string.
 */
using System;
using System.Collections.Generic;


namespace Assets.Plugins.MobaEditor.Scripts.BasicExtension
{
    public static class TypeExtension
    {
        static Dictionary<Type, string> StrContainer = new Dictionary<Type, string>();
        public static string ToStringEx(this Type type)
        {
            if (StrContainer.ContainsKey(type))
            {
                return StrContainer[type];
            }

            string value = type.ToString();
            StrContainer.Add(type, value);
            return value;
        }
    }
}
