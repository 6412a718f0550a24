using System.Collections;
using System.Text;

namespace BELROBEX.SNMP.DART
{
    public static class ICollectionExtension
    {
        /// <summary>
        ///  Returns a string that represents the elements of the <paramref name="collection"/> concatenated with ', ' as seperator.
        /// </summary>
        public static string ToCommaSeparatedString(this IEnumerable collection)
        {
            return ToSeparatedString(collection, ", ");
        }

        /// <summary>
        ///  Returns a string that represents the elements of the <paramref name="collection"/> 
        ///  concatenated with <paramref name="seperator"/> as seperator.
        /// </summary>
        public static string ToSeparatedString(this IEnumerable collection, string seperator)
        {
            var sb = new StringBuilder();
            foreach (var element in collection)
            {
                // Checking the builder length instead of a first-item flag means an element whose
                // text is empty adds no separator, so ["", "a"] gives "a" rather than ", a".
                if (sb.Length > 0)
                {
                    sb.Append(seperator);
                }

                // Null elements are written as "<null>", so ["a", null] gives "a, <null>".
                sb.Append(element == null ? "<null>" : element.ToString());
            }

            return sb.ToString();
        }
    }
}
