/*
 * Converts between plain property names and indexed names of the form name.index.
 */
using System;
using System.Linq;

namespace BELROBEX.Common.Property
{
    public static class ExpertPropertyExtensions
    {
         public static string GetIndexedName(this string propertyName, string rowIndex)
         {
	         // For example, ("Speed", "3") gives "Speed.3", and a null index gives the name
	         // unchanged.
	         return propertyName + (rowIndex != null ? "." + rowIndex : "");
         }

        public static string GetIndexFromName(this string propertyName)
        {
            var parts = propertyName.Split('.');

            if (parts.Length == 1)
            {
                return null;
            }

            // Returns everything after the first dot: "a.1.2" gives "1.2".
            return String.Join(".", parts.Skip(1));
        }

        public static string GetUnindexedName(this string propertyName)
        {
            return propertyName.Split('.').First();
        }
    }
}
