/*
 * Declares what a port must offer to take part in a Serial Ethernet service: a master/slave flag,
 * scenario-returning calls to load, unload and update the service for a given termination, serial
 * line setters, link preparation and clearing, and getters for slave polling monitoring property
 * identifiers. Setters return nothing and report problems through a MethodResult the caller passes
 * in.
 */
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Serial Ethernet port service. Models a port that works in a Serial Ethernet service.
    /// </summary>
    public interface INCPortServiceSerialEthernet: INCPort
    { 
        /// <summary>
        /// CheckPortMasterSlaveModeWizardStep writes this flag from the user's selection before it
        /// checks the master and slave counts.
        /// </summary>
        bool IsMaster { get; set; }
        Scenario LoadSerialEthernetService(SerialEthernetServiceTermination termination);
        Scenario UnloadSerialEthernetService(SerialEthernetServiceTermination termination);
        Scenario UpdatePollingSetting(SerialEthernetServiceTermination termination);

        /// <summary>
        /// Each setter takes the result by reference, so error codes land in the caller's own
        /// result object.
        /// </summary>
        void SetPortSpeed(uint speed, ref Common.MethodResult result);
        void SetAsyncInterfaceType(SerialEthernetDefines.SerialAsyncInterface mode, ref Common.MethodResult result);
        void SetDceDte(SerialEthernetDefines.DceDteModes dceDte, ref Common.MethodResult result);
        void SetMapMode(SerialEthernetDefines.MapModes mapMode, ref Common.MethodResult result);
        SerialEthernetDefines.MapModes DefaultMapMode { get; }
        void SetDataBits(int dataBits, ref Common.MethodResult result);
        void SetStopBits(int stopBits, ref Common.MethodResult result);
        void SetParity(SerialEthernetDefines.SerialParitySetting parity, ref Common.MethodResult result);
        void SetAsyncSpeedOffset(int speedOffset, ref Common.MethodResult result);
        void SetAsyncPortConfigCommit(ref Common.MethodResult result);

		Scenario PrepareLinkBeforeServiceLoad();
		Scenario ClearLinkAfterServiceUnload();
        Scenario UpdateAdvancedSettings(SerialEthernetServiceTermination termination);

        /// <summary>
        /// Unlike the two getters below, this one also takes the slave port, so it yields an
        /// identifier for that one port.
        /// </summary>
        Common.FullPropertyIdentifier GetSlavePollingMonitoringProperty(SerialEthernet service, INCPort slavePort);

        Common.FullPropertyIdentifier GetSlavePollingSlavePollMonitoringProperty(SerialEthernet service);
        Common.FullPropertyIdentifier GetSlavePollingSlaveSpecPollMonitoringProperty(SerialEthernet service);
    }
}
