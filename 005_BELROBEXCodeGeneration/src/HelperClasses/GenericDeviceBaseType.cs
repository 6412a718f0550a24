/*
 * Base types a generic device can be generated from, marked as a data contract so each value
 * serializes by its name.
 */
using System.Runtime.Serialization;

namespace BELROBEX.CodeGeneration.HelperClasses
{
    /// <summary>
    /// Provides information about the base type which will be used for code generation.
    /// </summary>
    [DataContract]
    public enum GenericDeviceBaseType
    {
        /// <summary>
        /// Base type is 'GenericDevice'
        /// </summary>
        [EnumMember]
        GenericDevice,

        [EnumMember]
        Dorbevo,

        [EnumMember]
        ETS
    }
}
