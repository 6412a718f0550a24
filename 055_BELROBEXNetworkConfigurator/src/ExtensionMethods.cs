/*
 * Turns collections of IElementNc into collections keyed or listed by each element's Address,
 * preserving the element order.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.NetworkConfigurator
{
    public static class ElementNcExtensionMethods
    {
        /// <summary>
        /// Returns an empty list for a null input, and keeps duplicate addresses if two elements
        /// share one.
        /// </summary>
        public static List<Common.Address> ToAddressList(this IEnumerable<IElementNc> elementList)
        {
            List<Common.Address> addressList = new List<Common.Address>();

            if (elementList != null)
            {
                foreach (var element in elementList)
                {
                    addressList.Add(element.Address);
                }
            }

            return addressList;
        }

        /// <summary>
        /// Expects a non-null dictionary. Dictionary.Add throws ArgumentException if two keys map
        /// to the same Address.
        /// </summary>
        public static Dictionary<Common.Address, T> ToAddressDictionary<T>(this Dictionary<IElementNc, T> elementDictionary)
        {
            Dictionary<Common.Address, T> addressDictionary = new Dictionary<Common.Address, T>();

            foreach (var keyValuePair in elementDictionary)
            {
                addressDictionary.Add(keyValuePair.Key.Address, keyValuePair.Value);
            }

            return addressDictionary;
        }
    }
}
