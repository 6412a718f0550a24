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
            OpticalLowSpeedSerial,
            // read by the TDM service (080): protocols of its ports and wizard
            Unknown,
            T1E1,
            E1Unframed,
            Ds0Bundle,
            Nx64k,
            VoicencE1,
            LinpBlf,
            LinpCif,
            SerialEthernet,
            SerialOpticalLowSpeedV11,
            SerialOpticalLowSpeedX21,
            SerialOpticalLowSpeedEia530,
            CEoXoX,
            CEloXoX,
            _10GCEPoXoCoMUX,
            // read by the TDM wizard's GUI half (080): the protocols without timeslots and the SGMII ports
            CLEAR_1G,
            Y1564,
            J1_0_MODE,
            J1_1_MODE,
            Sgmii
        }

        // MAKE SURE TO SET Constraint IN dl_service.xsd UP TO DATE !
        public enum TdmType
        {
            Satop,
            Cesop,
            CEP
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
            [EnumMember]mixedT1,
            // read by the TDM service (080): which cards of the selected ports it uses
            [EnumMember]None,
            [EnumMember]UseSmallCardsOnly,
            [EnumMember]UseLargeCardsOnly,
            [EnumMember]MixedCardTypes,
            [EnumMember]UseNoneButSmallCardsAvailable,
            [EnumMember]UseNoneButBigCardsAvailable,
            [EnumMember]NoTdmCardsAvailable,
            // read by the TDM wizard's GUI half (080): the card pair of the service's two ends
            [EnumMember]E1_E1,
            [EnumMember]T1_E1,
            [EnumMember]E1_T1,
            [EnumMember]T1_T1,
            [EnumMember]E1_GigE,
            [EnumMember]T1_GigE
        }

        /// <summary>
        /// Separate from the serial Ethernet enum of the same name; the two are not interchangeable
        /// types.
        /// </summary>
        public enum SerialAsyncInterface
        {
            RS232,
            RS422,
            RS485,
            Loopback
        }

        public enum SerialSyncInterface
        {
            RS232,
            RS422,
            X21,
            V35,
            EIA485,
            RS_530A,
            Master_Rtpm,
            Slave_Rtps
        }

        public enum SerialSyncType
        {
            Async,
            Sync,
            V11,
            X21_V35,
            OpticalLowSpeedFm0
        }

        // MAKE SURE TO SET Constraint IN dl_port.xsd UP TO DATE !
        public enum CardType
        {
            portx16,
            portx4,
            FrontPanel,
            BackPanel,
            Ns2,
            // read by the TDM wizard's GUI half (080): the E1 and T1 cards whose delays it shows
            e1,
            t1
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
