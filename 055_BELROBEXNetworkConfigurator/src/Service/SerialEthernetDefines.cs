using BELROBEX.Common;
#pragma warning disable 1591

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Values of these enums are mirrored in the schema constraint, so adding, removing or
    /// reordering members must be done there too.
    /// </summary>
    public class SerialEthernetDefines
    {
        // MAKE SURE TO SET Constraint IN dl_service_port.xsd UP TO DATE !
        public enum SerialAsyncInterface
        {
            RS232,
            RS422,
            RS485
        }
        // MAKE SURE TO SET Constraint IN dl_service_port.xsd UP TO DATE !
        public enum SerialParitySetting { NoParity, ParityOdd, ParityEven, ParityMark, ParitySpace }
        // MAKE SURE TO SET Constraint IN dl_service_port.xsd UP TO DATE !
        public enum DceDteModes { Dce, Dte }
        // MAKE SURE TO SET Constraint IN dl_service_port.xsd UP TO DATE !
        public enum MapModes { CircuitEmulationCesop = 1, MacMode, PortServer, CircuitEmulationSatop }
    }
}
