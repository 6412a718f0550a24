using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Definition of a number property, with an optional default and optional limits.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}, Oid = {Oid}, Default = {DefaultValue}, Minimum = {MinimumValue}, Maximum = {MaximumValue}")]
    public class IntPropertyDescription : PropertyDescription
    {
        #region Constants

        internal const string IntPropertyDefinitionElementName = "IntPropertyDefinition";
        private const string DefaultValueAttributeName = "DefaultValue";
        private const string MinimumValueAttributeName = "MinimumValue";
        private const string MaximumValueAttributeName = "MaximumValue";

        #endregion

        #region Properties

        /// <summary>
        /// All three are optional (null for none). Nothing checks that the minimum is below the
        /// maximum or that the default lies between them; they are kept as given.
        /// </summary>
        [DataMember]
        public int? DefaultValue { get; set; }

        [DataMember]
        public int? MinimumValue { get; set; }

        [DataMember]
        public int? MaximumValue { get; set; }

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(IntPropertyDefinitionElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            // A null value removes the attribute, so an unset value is simply absent.
            element.SetAttributeValue(DefaultValueAttributeName, FormatNullableInt(DefaultValue));
            element.SetAttributeValue(MinimumValueAttributeName, FormatNullableInt(MinimumValue));
            element.SetAttributeValue(MaximumValueAttributeName, FormatNullableInt(MaximumValue));
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }
            // Absent or unparsable values load as null (not set).
            DefaultValue = ParseNullableInt(element.Attribute(DefaultValueAttributeName)?.Value);
            MinimumValue = ParseNullableInt(element.Attribute(MinimumValueAttributeName)?.Value);
            MaximumValue = ParseNullableInt(element.Attribute(MaximumValueAttributeName)?.Value);
            return true;
        }

        public new static IntPropertyDescription FromXElement(XElement element)
        {
            try
            {
                var propertyDescription = new IntPropertyDescription();
                return propertyDescription.Deserialize(element) ? propertyDescription : null;
            }
            catch
            {
                // if it can't be parsed; return null
                return null;
            }
        }

        #endregion
    }
}
