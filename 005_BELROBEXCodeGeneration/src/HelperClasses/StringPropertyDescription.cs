using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Definition of a text property, with an optional default.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Name = {Name}, Oid = {Oid}, Default = {DefaultValue}")]
    public class StringPropertyDescription : PropertyDescription
    {
        #region Constants

        internal const string StringPropertyDefinitionElementName = "StringPropertyDefinition";
        private const string DefaultValueElementName = "DefaultValue";

        #endregion

        #region Properties

        /// <summary>
        /// Null means no default; an empty string is a default of its own. Both survive the XML
        /// round trip: null writes no element.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(StringPropertyDefinitionElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            // The default is free text (it may hold line breaks), so it is an element; a null
            // value writes none.
            element.SetElementValue(DefaultValueElementName, DefaultValue);
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }
            DefaultValue = element.Element(DefaultValueElementName)?.Value;
            return true;
        }

        public new static StringPropertyDescription FromXElement(XElement element)
        {
            try
            {
                var propertyDescription = new StringPropertyDescription();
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
