using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using static BELROBEX.NetworkConfigurator.Service.TdmDefines;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Port that terminates TDM services; loading is split between mode setup and parameter setup.
    /// </summary>
    public interface ITdmServicePort : INCPort
    {
        int NumberTimeslots { get; }
        /// <summary>
        /// SAToP and CESoP reserve separate timeslot lists, so pick the list matching the service
        /// type.
        /// </summary>
        List<int> ReservedTimeslotsSatop { get; }
        List<int> ReservedTimeslotsCesop { get; }
        TdmProtocol TdmProtocol { get; }
        /// <summary>
        /// Callers should check the protocol and type pair here before loading a service.
        /// </summary>
        bool IsServiceProtocolSupported(TdmProtocol tdmProtocol, TdmType tdmType);

        /// <summary>
        /// Maximal jitter buffer size allowed for this port.
        /// </summary>
        int MaxJitterBufferSize { get; }


        /// <summary>
        /// Sets the port- and mapMode before the service is being loaded.
        /// MapMode will be only set for Unframed, 3xDS0 Bundle and DS0 Bundle SATOP, else BELROBEX.Common.SerialMapMode.NA is used.
        /// PortMode only set for 3xDS0 Bundle and DS0 Bundle SATOP, else BELROBEX.Common.SerialAsyncMode.NA, BELROBEX.Common.SerialSyncMode.NA and false is used.
        /// </summary>
        Scenario LoadTdmService(TdmServiceTermination termination);

        /// <summary>
        /// Loads all the other TDM Parameters except port- and mapMode of a TDM service.
        /// </summary>
        Scenario LoadTdmParameters(TdmServiceTermination termination, bool closeBundle = false);

        /// <summary>
        /// Disables the port mode and CES and puts all timeslots to idle.
        /// </summary>
        Scenario UnloadTdmService(TdmServiceTermination termination);

        /// <summary>
        /// Fills the data handler with the port specific parameters of a TDM service.
        /// </summary>
        /// <param name="datahandler"></param>
        /// <param name="termination"></param>
        void InsertMonitoringParameters(CircuitEmulationServiceMonitoringDataHandler datahandler, TdmServiceTermination termination);

        /// <summary>
        /// Paired with PrepareLinkBeforeServiceLoad; both return a Scenario instead of acting right
        /// away.
        /// </summary>
        Scenario ClearLinkAfterServiceUnload();
        Scenario PrepareLinkBeforeServiceLoad(TdmType tdmType);
        /// <summary>
        /// Unlike most setters here, the result comes back through an out parameter.
        /// </summary>
        void SetRtpEnabled(bool rtpEnabled, out MethodResult result);
        void DisableLink(out MethodResult result);

        /// <summary>
        /// When there is no connection up yet, the user can select the timeslots as he likes.
        /// </summary>
        bool UserCanFreelySelectTimeslots { get; }

        void SetPortMode(SerialSyncType syncType, SerialAsyncInterface asyncPortMode, SerialSyncInterface syncPortMode,
            bool fullMode, ref MethodResult result);

        void SetMapMode(SerialEthernetDefines.MapModes mapMode, ref MethodResult result);
        void SetPortSpeed(uint speed, ref MethodResult result);

        /// <summary>
        /// Set the default clock source of the port (and other ports of the same card if the card is synchronous), trying to avoid clock loops.
        /// </summary>
        /// <param name="servicesToIgnore">enumeration of services, that should not be considered in graph analyzing</param>
        /// <param name="result"></param>
        void SetDefaultClockSource(IEnumerable<IService> servicesToIgnore, ref MethodResult result);

        void SetOpticalLowSpeedMode(SerialSyncType synctype, OpticalLowSpeedSerialDefines.OLSFm0Mode mode, int bundleId, ref  MethodResult result);

        /// <summary>
        /// Bundle enabling and disabling are done per service and returned as a Scenario.
        /// </summary>
        Scenario DisableBundle(ITdmService tdmService);
        Scenario EnableBundle(ITdmService tdmService);
        CardType CardType { get; }

        /// <summary>
        /// Port linked to this one.
        /// </summary>
        ITdmServicePort PairedPort { get; }
    }
}
