using System.Runtime.Serialization;
using BELROBEX.Common;
#pragma warning disable 1591

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Several enums here mirror schema constraints; their names and order must match the schema.
    /// </summary>
    public class TdmDefines
    {
        // MAKE SURE TO SET Constraint IN dl_service.xsd UP TO DATE !
        public enum TdmProtocol
        {
            E1,
            T1,
            C3794,
            Serial,
            FourWire,
            FourCodir,
            OpticalLowSpeedSerial
        }

        // MAKE SURE TO SET Constraint IN dl_service.xsd UP TO DATE !
        public enum TdmType
        {
            Satop,
            Cesop
        }

        // MAKE SURE TO SET Constraint IN dl_service.xsd UP TO DATE !
        [DataContract]
        public enum ServiceCardTypes
        {
            [EnumMember]only4portsE1,
            [EnumMember]only4portsT1,
            [EnumMember]only16portsE1,
            [EnumMember]only16portsT1,
            [EnumMember]mixedE1,
            [EnumMember]mixedT1
        }

        /// <summary>
        /// Separate from the serial Ethernet enum of the same name; the two are not interchangeable
        /// types.
        /// </summary>
        public enum SerialAsyncInterface
        {
            RS232,
            RS422,
            RS485
        }

        public enum SerialSyncInterface
        {
            RS232,
            RS422,
            X21,
            V35
        }

        public enum SerialSyncType
        {
            Async,
            Sync
        }

        // MAKE SURE TO SET Constraint IN dl_port.xsd UP TO DATE !
        public enum CardType
        {
            portx16,
            portx4
        }

        // this is not persisted, needed for handling through the gui
        public enum AllowedService
        {
            nonHitless,
            both,
            none
        }
    }
}
