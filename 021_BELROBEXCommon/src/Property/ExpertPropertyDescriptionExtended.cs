/*
 * Adds a serializable OID, SNMP type and generic argument name to a property description. The
 * constructor rebuilds the base part from p.PropertyType and its attribute rather than copying p's
 * values, and Oid and SnmpType stay unset.
 */
using System;
using System.Runtime.Serialization;

namespace BELROBEX.Common.Property
{
    [Serializable]
    [DataContract]
    [System.Diagnostics.DebuggerDisplay("{PropertyName}<{GenericArgumentTypeString}>: Table={IsTableProperty} (0..{MaxRowIndex}) (Oid [SnmpType])")]
    public class ExpertPropertyDescriptionExtended : ExpertPropertyDescription
    {
        public ExpertPropertyDescriptionExtended(ExpertPropertyDescription p) : base(p.PropertyType)
        {
            GenericArgumentTypeString = p.GenericArgumentType.Name;
        }

        [DataMember]
        public string Oid { get; set; }

        [DataMember]
        public SNMPType SnmpType { get; set; }

        [DataMember]
        public string GenericArgumentTypeString { get; set; }
    }
}
