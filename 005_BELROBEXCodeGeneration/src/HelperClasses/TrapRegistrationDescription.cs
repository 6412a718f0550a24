using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;
using BELROBEX.Common;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// A trap the generated device registers for: the trap OID, at an optional row index, with the
    /// value expected and the SNMP type it is read as. The comment is for the operator only.
    /// </summary>
    [DataContract(IsReference = true)]
    [DebuggerDisplay("Oid = {Oid}, Value = {Value}, Row Index = {RowIndex}, Snmp Type = {SnmpType}, Comment = {Comment}")]
    public class TrapRegistrationDescription : Description
    {
        #region Constants

        internal const string TrapRegistrationElementName = "TrapRegistration";
        private const string OidAttributeName = "Oid";
        private const string ValueAttributeName = "Value";
        private const string RowIndexAttributeName = "RowIndex";
        private const string SnmpTypeAttributeName = "SnmpType";
        private const string CommentElementName = "Comment";

        #endregion

        #region Properties

        [DataMember]
        public string Oid { get; set; } = string.Empty;

        [DataMember]
        public string Value { get; set; } = string.Empty;

        [DataMember]
        public string RowIndex { get; set; } = string.Empty;

        [DataMember]
        public SNMPType SnmpType { get; set; }

        [DataMember]
        public string Comment { get; set; } = string.Empty;

        #endregion

        #region IXmlSerializable

        internal override XElement Serialize()
        {
            var element = new XElement(TrapRegistrationElementName);
            Serialize(element);
            return element;
        }

        protected override void Serialize(XElement element)
        {
            base.Serialize(element);
            element.SetAttributeValue(OidAttributeName, Oid ?? string.Empty);
            element.SetAttributeValue(ValueAttributeName, Value ?? string.Empty);
            element.SetAttributeValue(RowIndexAttributeName, RowIndex ?? string.Empty);
            element.SetAttributeValue(SnmpTypeAttributeName, SnmpType.ToString());
            // The comment is free text and may run over several lines, so it is an element.
            element.SetElementValue(CommentElementName, Comment ?? string.Empty);
        }

        internal override bool Deserialize(XElement element)
        {
            if (!base.Deserialize(element))
            {
                return false;
            }

            // The SNMP type decides how the trap value is read; a registration without a known
            // type is rejected rather than guessed.
            if (!Enum.TryParse(element.Attribute(SnmpTypeAttributeName)?.Value ?? string.Empty, true, out SNMPType snmpType))
            {
                return false;
            }
            SnmpType = snmpType;

            Oid = element.Attribute(OidAttributeName)?.Value ?? string.Empty;
            Value = element.Attribute(ValueAttributeName)?.Value ?? string.Empty;
            RowIndex = element.Attribute(RowIndexAttributeName)?.Value ?? string.Empty;
            Comment = element.Element(CommentElementName)?.Value ?? string.Empty;
            return true;
        }

        public new static TrapRegistrationDescription FromXElement(XElement element)
        {
            // Any exception while parsing yields null, as does a rejected element, so callers must
            // check for null.
            try
            {
                var trapRegistration = new TrapRegistrationDescription();
                return trapRegistration.Deserialize(element) ? trapRegistration : null;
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
