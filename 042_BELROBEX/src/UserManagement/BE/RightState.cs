/*
 * Right states, several sharing numbers, serialized by data contract.
 */
using System.Runtime.Serialization;

namespace BELROBEX.UserManagement.BE
{
    [DataContract]
    public enum RightState
    {
        [EnumMember]
        Off = 0,
        [EnumMember]
        On = 1,
        /// <summary>
        /// Config equals On (1) and TristateConfig equals Tristate (3), so a switch cannot hold
        /// both names of a pair.
        /// </summary>
        [EnumMember]
        Config = 1,
        [EnumMember]
        Monitor = 2,
        [EnumMember]
        Tristate = 3,
        [EnumMember]
        TristateConfig = 3,
        [EnumMember]
        TristateMonitor = 4
    }
}
