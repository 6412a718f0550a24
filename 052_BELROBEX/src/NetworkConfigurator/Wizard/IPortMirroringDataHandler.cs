using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Contract for the port mirroring wizard's data, with destination, source, ingress and egress
    /// ports kept per mirroring session. Methods that take a ref MethodResult report failure
    /// through that argument rather than by return value, so callers should check it after each
    /// call.
    /// </summary>
    public interface IPortMirroringDataHandler : IWizardDataHandler
    {
        #region Properties

        /// <summary>
        /// Active session (SelectedSession in GuiModel)
        /// </summary>
        SessionObjectIdentifier ActiveSession { get; set; }

        /// <summary>
        /// Selected node. Similar as in RSTPs
        /// </summary>
        Address SelectedNode { get; set; }

        /// <summary>
        /// List of available nodes
        /// </summary>
        List<Address> AvailableNodes { get; set; }

        /// <summary>
        /// Clear the session elements
        /// </summary>
        void ClearSessionElements();

        /// <summary>
        /// Clear the retrieved session elements
        /// </summary>
        void ClearRetrievedSessionElements();

        /// <summary>
        /// Entire session elements
        /// </summary>
        List<SessionObject> SessionElements { get; set; }

        /// <summary>
        /// Session elements that are retrieved from the NDA
        /// </summary>
        List<SessionObject> RetrievedSessionElements { get; set; }

        #region Destination port

        /// <summary>
        /// All available destination ports
        /// </summary>
        List<Address> AvailableDestinationPorts { get; set; }

        /// <summary>
        /// All available source ports
        /// </summary>
        List<Address> AvailableSourcePorts { get; set; }

        /// <summary>
        /// The selected destination port
        /// </summary>
        Address SelectedDestinationPort { get; set; }

        /// <summary>
        /// Get the selected destination port
        /// </summary>
        Address GetSelectedDestinationPort(SessionObjectIdentifier mirrorSessionIdentifier);

        /// <summary>
        /// Set the selected destination port
        /// </summary>
        void SetSelectedDestinationPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Clear all available destination ports
        /// </summary>
        void ClearAvailableDestinationPorts();

        /// <summary>
        /// Add a destination port
        /// </summary>
        void AddAvailableDestinationPort(Address portAddress);

        /// <summary>
        /// Get all available destination ports
        /// </summary>
        List<Address> GetAvailableDestinationPorts();

        /// <summary>
        /// Set all destination ports
        /// </summary>
        void SetAvailableDestinationPorts(List<Address> portAddresses);

        #endregion

        #region Source port selection

        /// <summary>
        /// Clear all available source ports
        /// </summary>
        void ClearAvailableSourcePorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

        /// <summary>
        /// Add a source port
        /// </summary>
        void AddAvailableSourcePort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Remove a source port from the given mirroring session. Failure is reported through
        /// result, the same way as for adding.
        /// </summary>
        void RemoveSourcePort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Get all available source ports
        /// </summary>
        List<Address> GetSourcePorts(SessionObjectIdentifier mirrorSessionIdentifier);

        #endregion

        #region Ingress port selection

        /// <summary>
        /// Clear all available ingress ports
        /// </summary>
        void ClearIngressPorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

        /// <summary>
        /// Add a ingress port
        /// </summary>
        void AddIngressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Remove an ingress port from the given mirroring session. Failure is reported through
        /// result, the same way as for adding.
        /// </summary>
        void RemoveIngressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Get all available ingress ports
        /// </summary>
        List<Address> GetIngressPorts(SessionObjectIdentifier mirrorSessionIdentifier);

        /// <summary>
        /// Set ingress ports
        /// </summary>
        void SetIngressPorts(List<Address> ingressAddresses, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Set ingress port enabled
        /// </summary>
        void SetIngressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, bool value,
            ref MethodResult result);

        /// <summary>
        /// Is port ingress enabled?
        /// </summary>
        bool IsPortIngressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier);

        #endregion

        #region Egress port selection

        /// <summary>
        /// Clear all available egress ports
        /// </summary>
        void ClearEgressPorts(SessionObjectIdentifier mirrorSessionIdentifier, ref MethodResult result);

        /// <summary>
        /// Add a egress port
        /// </summary>
        void AddEgressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Remove an egress port
        /// </summary>
        void RemoveEgressPort(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Get all available egress ports
        /// </summary>
        List<Address> GetEgressPorts(SessionObjectIdentifier mirrorSessionIdentifier);

        /// <summary>
        /// Set egress ports
        /// </summary>
        void SetEgressPorts(List<Address> egressAddresses, SessionObjectIdentifier mirrorSessionIdentifier,
            ref MethodResult result);

        /// <summary>
        /// Set egress port enabled
        /// </summary>
        void SetEgressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier, bool enabled,
            ref MethodResult result);

        /// <summary>
        /// Is port egress enabled?
        /// </summary>
        bool IsPortEgressEnabled(Address portAddress, SessionObjectIdentifier mirrorSessionIdentifier);

        #endregion

        #region Wizard

        /// <summary>
        /// Current step of the wizard. The step type is nested in PortMirroringDataHandler, so this
        /// interface depends on that implementing class for its step values.
        /// </summary>
        PortMirroringDataHandler.PortMirroringWizardStep WizardStep { get; set; }

        #endregion

        /// <summary>
        /// Address recorded for the configuration the wizard created.
        /// </summary>
        Address CreatedProtocol { get; set; }

        #endregion
    }
}
