namespace BELROBEX.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class containing methods related to handling enums
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Get the values in a specified enum specified in the type T
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <returns>All name and values in the enum type T</returns>
        public static Dictionary<int, string> GetValues<T>()
        {
            // Cast<int> throws when the enum's underlying type is not int. Enum members sharing a
            // value make ToDictionary throw on the duplicate key.
            return Enum.GetValues(typeof(T))
                .Cast<int>()
                .ToDictionary(i => i, i => Enum.GetName(typeof(T), i));
        }
    }
}
