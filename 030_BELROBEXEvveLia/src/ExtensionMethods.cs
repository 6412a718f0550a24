/*
 * GetComboItemById returns the first combo item whose IntValue equals id, and throws
 * InvalidOperationException when none matches, including on an empty list.
 */
namespace BELROBEX.EvveLia
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ExtensionMethods
    {
        public static IntComboItem GetComboItemById(this IEnumerable<IntComboItem> list, int id)
        {
            return list.First(s => s.IntValue.Equals(id));
        }
    }
}
