using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// One value of an enum property: the number the device uses (Id), the name of the value, and
    /// the text the GUI shows for it (Value, falling back to Name when blank) with its
    /// translations.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Id = {Id}, Name = {Name}, Value = {Value}")]
    public class EnumValue : Description
    {
        #region Constants

        internal const string EnumValueElementName = "EnumValue";
        private const string IdAttributeName = "Id";
        private const string ValueAttributeName = "Value";
        private const string ValueTranslationsElementName = "ValueTranslations";

        #endregion

        #region Properties

        /// <summary>
        /// The number the device uses for this value.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The text the GUI shows for this value.
        /// </summary>
        [DataMember]
        public string Value { get; set; } = string.Empty;

        [DataMember]
        public Translations ValueTranslations { get; set; } = new Translations();

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(EnumValueElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(IdAttributeName, Id.ToString(CultureInfo.InvariantCulture));
            element.SetAttributeValue(ValueAttributeName, Value ?? string.Empty);
            element.Add((ValueTranslations ?? new Translations()).Serialize(ValueTranslationsElementName));
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }

            // The id is what the device sends; a value without a valid id cannot be matched and is
            // rejected.
            if (!int.TryParse(element.Attribute(IdAttributeName)?.Value ?? string.Empty, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
            {
                return false;
            }
            Id = id;
            Value = element.Attribute(ValueAttributeName)?.Value ?? string.Empty;
            ValueTranslations = Translations.FromXElement(element.Element(ValueTranslationsElementName)) ?? new Translations();
            return true;
        }

        public new static EnumValue FromXElement(XElement element)
        {
            try
            {
                var enumValue = new EnumValue();
                return enumValue.Deserialize(element) ? enumValue : null;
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
