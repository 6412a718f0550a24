/*
 * Stores a list of T as one string property, with items joined by Environment.NewLine. ValueList
 * parses the configured string back, converting each item with Convert.ChangeType. SetValueList
 * formats a list and sets it through the usual validation, and ValueType reports List<T>.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class GenericNCListProperty<T> : GenericNCProperty<string>, IGenericNCListProperty<T>
    {
        private static readonly string separator = Environment.NewLine;

        public GenericNCListProperty(INCPropertyContainer propertyContainer, NCPropertyImplementation<string> propertyImplementation)
            : base(propertyContainer, propertyImplementation)
        {
        }

        /// <summary>
        /// Example: items 1, 2, 3 give "1", newline, "2", newline, "3", and an empty list gives an
        /// empty string.
        /// </summary>
        private string ToString(IEnumerable<T> val)
        {
            StringBuilder sb = new StringBuilder();
            foreach (T i in val)
            {
                if (sb.Length > 0)
                {
                    sb.Append(separator);
                }
                sb.Append(i.ToString());
            }
            return sb.ToString();
        }

        private List<T> FromString(string input)
        {
            List<T> result = new List<T>();
            // Empty entries are dropped, so an empty string yields an empty list and blank items
            // are lost in a round trip. T must be convertible from string by Convert.ChangeType.
            string[] values = input.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in values)
            {
                result.Add((T)Convert.ChangeType(s, typeof(T)));
            }
            return result;
        }

        public List<T> ValueList
        {
            get
            {
                string val = GetValue(Selection.Configured).Value;
                return FromString(val);
            }
        }

        public virtual bool SetValueList(List<T> newList, ref MethodResult result)
        {
            string data = ToString(newList);
            return SetPropertyDataWithValidation(data, SetTo.SuppliedValue, ref result);
        }

        public override Type ValueType
        {
            get { return typeof(List<T>); }
        }
    }
}
