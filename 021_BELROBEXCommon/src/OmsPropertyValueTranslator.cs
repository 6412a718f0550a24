/*
 * Converts property values between their typed internal form and the string form used by OMS. A
 * translator built with a table maps both ways through that table and a reverse table derived from
 * it, falling back to the property's default value for input it doesn't know. A translator from
 * the parameterless constructor has no table and converts with Convert.ChangeType instead.
 */
using System.Collections.Generic;

namespace BELROBEX.Common
{
    public class OmsPropertyValueTranslator<T>
    {
        IPropertyImplementationCommon<T> prop;
        Dictionary<T, string> fem2omsLookup;
        Dictionary<string, T> oms2femLookup;
        bool translate;

        public OmsPropertyValueTranslator()
        {

        }

        public OmsPropertyValueTranslator(IPropertyImplementationCommon<T> prop, Dictionary<T, string> enumToString)
        {
            this.prop = prop;
            this.fem2omsLookup = enumToString;

            this.oms2femLookup = new Dictionary<string, T>();
            foreach(KeyValuePair<T, string> kvp in this.fem2omsLookup)
            {
                // When several values share one string, the first met while enumerating wins in
                // the reverse table. For example, {1:"On", 2:"On"} maps "On" back to 1.
                if (!this.oms2femLookup.ContainsKey(kvp.Value))
                {
                    this.oms2femLookup.Add(kvp.Value, kvp.Key);
                }
            }
            this.translate = true;
        }

        private string DefaultEnumTranslate(Dictionary<T, string> enumLookup, T femValue)
        {
            if (enumLookup.ContainsKey(femValue))
                return enumLookup[femValue];
            else
                return enumLookup[prop.GetDefaultValue()];
        }

        private T ReverseEnumTranslate(Dictionary<string, T> enumLookup, string omsValue)
        {
            if (enumLookup.ContainsKey(omsValue))
                return enumLookup[omsValue];
            else
                return this.prop.GetDefaultValue();
        }

        public string OmsPropertyValue(T femValue)
        {
            if (this.translate == true)
            {
                return DefaultEnumTranslate(this.fem2omsLookup, femValue);
            }
            else
            {
                // Without a table, the value is converted with Convert.ChangeType, so an int 5
                // becomes "5".
                return (string)System.Convert.ChangeType(femValue, typeof(string));
            }
        }

        public T FemPropertyValue(string omsValue)
        {
            if (this.translate == true)
            {
                return ReverseEnumTranslate(this.oms2femLookup, omsValue);
            }
            else
            {
                // Unparseable text throws from Convert.ChangeType rather than falling back to a
                // default.
                return (T)System.Convert.ChangeType(omsValue, typeof(T));
            }
        }
    }
}
