using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Definition of a property whose value is one of a list of enum values, with an optional
    /// default value (an Id of one of them).
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}, Oid = {Oid}, Default = {DefaultValue}, Number Enum Values = {EnumValues.Count}")]
    public class EnumPropertyDescription : PropertyDescription
    {
        #region Constants

        internal const string EnumPropertyDefinitionElementName = "EnumPropertyDefinition";
        private const string DefaultValueAttributeName = "DefaultValue";
        private const string EnumValuesElementName = "EnumValues";
        private const string EnumValueResourceSuffix = "EnumValue";

        #endregion

        #region Properties

        /// <summary>
        /// The Id of the default value, or null for none. Nothing ties it to an entry of
        /// EnumValues; it is kept as given.
        /// </summary>
        [DataMember]
        public int? DefaultValue { get; set; }

        [DataMember]
        public List<EnumValue> EnumValues { get; private set; } = new List<EnumValue>();

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(EnumPropertyDefinitionElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(DefaultValueAttributeName, FormatNullableInt(DefaultValue));
            // Null entries (from a view model giving no EnumValue) are not written.
            element.Add(new XElement(EnumValuesElementName, EnumValues.Where(ev => ev != null).Select(ev => ev.Serialize())));
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }
            DefaultValue = ParseNullableInt(element.Attribute(DefaultValueAttributeName)?.Value);
            // Values that fail to parse come back null and are dropped; only children named
            // EnumValue are read.
            EnumValues = element.Element(EnumValuesElementName)?
                .Elements(EnumValue.EnumValueElementName)
                .Select(EnumValue.FromXElement)
                .Where(ev => ev != null)
                .ToList() ?? new List<EnumValue>();
            return true;
        }

        public new static EnumPropertyDescription FromXElement(XElement element)
        {
            try
            {
                var propertyDescription = new EnumPropertyDescription();
                return propertyDescription.Deserialize(element) ? propertyDescription : null;
            }
            catch
            {
                // if it can't be parsed; return null
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The resource key of the shown text of an enum value, made from its Id, e.g. Id 3 gives
        /// "G_3fa09c12_7b1e04d2_EnumValue3" and Id -1 gives "..._EnumValueMinus1", so the key stays
        /// a valid identifier.
        /// </summary>
        internal string GetEnumValueResourceName(EnumValue enumValue)
        {
            string id = enumValue.Id < 0
                ? "Minus" + (-(long)enumValue.Id).ToString(CultureInfo.InvariantCulture)
                : enumValue.Id.ToString(CultureInfo.InvariantCulture);
            return GetClassName(EnumValueResourceSuffix + id);
        }

        #endregion
    }
}
