/*
 * Five value kinds, from integer widths to string and enum, serializable by name as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    [DataContract]
    public enum PropertyNetType
    {
        [EnumMember]
        Int,
        [EnumMember]
        Uint,
        [EnumMember]
        Ulong,
        [EnumMember]
        String,
        [EnumMember]
        Enum,
    }
}
