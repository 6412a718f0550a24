using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Linq;
using BELROBEX.Common;
using static BELROBEX.Common.IPropertyImplementationGUI;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Definition of a property of a generic device: where its value is read (OID, SNMP type),
    /// how it is kept (property type), how the GUI shows it, and the alarm it raises. The kinds of
    /// value (int, string, enum) are the subclasses; each is written as its own element.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(IntPropertyDescription))]
    [KnownType(typeof(StringPropertyDescription))]
    [KnownType(typeof(EnumPropertyDescription))]
    [DebuggerDisplay("Name = {Name}, Oid = {Oid}, Property Type = {PropertyType}, Snmp Type = {SnmpType}")]
    public abstract class PropertyDescription : Description
    {
        #region Constants

        private const string OidAttributeName = "Oid";
        private const string PropertyTypeAttributeName = "PropertyType";
        private const string SnmpTypeAttributeName = "SnmpType";
        private const string DisplayNameAttributeName = "DisplayName";
        private const string DisplayNameTranslationsElementName = "DisplayNameTranslations";
        private const string AlarmNameAttributeName = "AlarmName";
        private const string IsExpertAttributeName = "IsExpert";
        private const string GuiTypeOverrideAttributeName = "GuiTypeOverride";
        private const string ExtraGuiTypeOverrideAttributeName = "ExtraGuiTypeOverride";
        private const string IndicatorStatusOverrideAttributeName = "IndicatorStatusOverride";
        private const string GuiReadOnlyOverrideAttributeName = "GuiReadOnlyOverride";
        private const string ExtraGuiReadOnlyOverrideAttributeName = "ExtraGuiReadOnlyOverride";
        private const string DisplayNameResourceSuffix = "DisplayName";

        #endregion

        #region Properties

        /// <summary>
        /// The OID the value is read from (and written to).
        /// </summary>
        [DataMember]
        public string Oid { get; set; } = string.Empty;

        [DataMember]
        public PropertyType PropertyType { get; set; }

        [DataMember]
        public SNMPType SnmpType { get; set; }

        /// <summary>
        /// The label the GUI shows; when blank, the compiler uses Name instead.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; } = string.Empty;

        [DataMember]
        public Translations DisplayNameTranslations { get; set; } = new Translations();

        /// <summary>
        /// The name of the alarm description raised for this property; empty for none.
        /// </summary>
        [DataMember]
        public string AlarmName { get; set; } = string.Empty;

        /// <summary>
        /// Whether the GUI shows the property among the expert settings only.
        /// </summary>
        [DataMember]
        public bool IsExpert { get; set; }

        /// <summary>
        /// For each override, null keeps the default that follows from PropertyType, and a value
        /// replaces it.
        /// </summary>
        [DataMember]
        public EGuiType? GuiTypeOverride { get; set; }

        [DataMember]
        public EGuiType? ExtraGuiTypeOverride { get; set; }

        [DataMember]
        public EIndicatorStatus? IndicatorStatusOverride { get; set; }

        [DataMember]
        public bool? GuiReadOnlyOverride { get; set; }

        [DataMember]
        public bool? ExtraGuiReadOnlyOverride { get; set; }

        #endregion

        #region IXmlSerializable

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(OidAttributeName, Oid ?? string.Empty);
            element.SetAttributeValue(PropertyTypeAttributeName, PropertyType.ToString());
            element.SetAttributeValue(SnmpTypeAttributeName, SnmpType.ToString());
            element.SetAttributeValue(DisplayNameAttributeName, DisplayName ?? string.Empty);
            if (!string.IsNullOrWhiteSpace(AlarmName))
            {
                element.SetAttributeValue(AlarmNameAttributeName, AlarmName);
            }
            // Flags and overrides are written only when set, keeping the XML minimal; a missing
            // attribute loads back as false or null.
            if (IsExpert)
            {
                element.SetAttributeValue(IsExpertAttributeName, IsExpert.ToString());
            }
            if (GuiTypeOverride.HasValue)
            {
                element.SetAttributeValue(GuiTypeOverrideAttributeName, GuiTypeOverride.Value.ToString());
            }
            if (ExtraGuiTypeOverride.HasValue)
            {
                element.SetAttributeValue(ExtraGuiTypeOverrideAttributeName, ExtraGuiTypeOverride.Value.ToString());
            }
            if (IndicatorStatusOverride.HasValue)
            {
                element.SetAttributeValue(IndicatorStatusOverrideAttributeName, IndicatorStatusOverride.Value.ToString());
            }
            if (GuiReadOnlyOverride.HasValue)
            {
                element.SetAttributeValue(GuiReadOnlyOverrideAttributeName, GuiReadOnlyOverride.Value.ToString());
            }
            if (ExtraGuiReadOnlyOverride.HasValue)
            {
                element.SetAttributeValue(ExtraGuiReadOnlyOverrideAttributeName, ExtraGuiReadOnlyOverride.Value.ToString());
            }
            element.Add((DisplayNameTranslations ?? new Translations()).Serialize(DisplayNameTranslationsElementName));
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }

            // The property and SNMP types decide the generated code; a definition without known
            // types is rejected rather than guessed.
            if (!Enum.TryParse(element.Attribute(PropertyTypeAttributeName)?.Value ?? string.Empty, true, out PropertyType propertyType)
                || !Enum.TryParse(element.Attribute(SnmpTypeAttributeName)?.Value ?? string.Empty, true, out SNMPType snmpType))
            {
                return false;
            }
            PropertyType = propertyType;
            SnmpType = snmpType;

            Oid = element.Attribute(OidAttributeName)?.Value ?? string.Empty;
            DisplayName = element.Attribute(DisplayNameAttributeName)?.Value ?? string.Empty;
            DisplayNameTranslations = Translations.FromXElement(element.Element(DisplayNameTranslationsElementName)) ?? new Translations();
            AlarmName = element.Attribute(AlarmNameAttributeName)?.Value ?? string.Empty;
            IsExpert = bool.TryParse(element.Attribute(IsExpertAttributeName)?.Value ?? string.Empty, out bool isExpert) && isExpert;

            // An override that is absent or unparsable stays null, so the default applies.
            GuiTypeOverride = ParseNullableEnum<EGuiType>(element.Attribute(GuiTypeOverrideAttributeName)?.Value);
            ExtraGuiTypeOverride = ParseNullableEnum<EGuiType>(element.Attribute(ExtraGuiTypeOverrideAttributeName)?.Value);
            IndicatorStatusOverride = ParseNullableEnum<EIndicatorStatus>(element.Attribute(IndicatorStatusOverrideAttributeName)?.Value);
            GuiReadOnlyOverride = ParseNullableBool(element.Attribute(GuiReadOnlyOverrideAttributeName)?.Value);
            ExtraGuiReadOnlyOverride = ParseNullableBool(element.Attribute(ExtraGuiReadOnlyOverrideAttributeName)?.Value);
            return true;
        }

        /// <summary>
        /// Creates the definition of the kind the element name gives (IntPropertyDefinition,
        /// StringPropertyDefinition, EnumPropertyDefinition). Any other name, and any definition
        /// that fails to parse, gives null.
        /// </summary>
        public new static PropertyDescription FromXElement(XElement element)
        {
            switch (element?.Name.LocalName)
            {
                case IntPropertyDescription.IntPropertyDefinitionElementName:
                    return IntPropertyDescription.FromXElement(element);
                case StringPropertyDescription.StringPropertyDefinitionElementName:
                    return StringPropertyDescription.FromXElement(element);
                case EnumPropertyDescription.EnumPropertyDefinitionElementName:
                    return EnumPropertyDescription.FromXElement(element);
                default:
                    return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The resource key of the display name, e.g. "G_3fa09c12_7b1e04d2_DisplayName".
        /// </summary>
        internal string GetDisplayNameResourceName()
        {
            return GetClassName(DisplayNameResourceSuffix);
        }

        /// <summary>
        /// Integers in attributes are written and read in the invariant culture.
        /// </summary>
        protected static string FormatNullableInt(int? value)
        {
            return value?.ToString(CultureInfo.InvariantCulture);
        }

        protected static int? ParseNullableInt(string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : (int?)null;
        }

        private static bool? ParseNullableBool(string value)
        {
            return bool.TryParse(value, out bool result) ? result : (bool?)null;
        }

        private static T? ParseNullableEnum<T>(string value) where T : struct
        {
            return Enum.TryParse(value, true, out T result) ? result : (T?)null;
        }

        #endregion
    }
}
