/*
 * Declares an SNMP-managed element. It has getters and setters for rollback, connection and
 * save-required state, and getters for line and recovery state. It also offers configuration and
 * agent saving, agent clearing, CLI command output, and a connect and disconnect pair for
 * dedicated SNMP managers. Polling thread start and stop come as a pair as well.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager
{
    public interface ISNMPElement : IElement, INetworkElement, IAddressedElement, ISerializable, ITrapOidRegistrationOwner
    {
        bool GetRollbackRequired();
        void SetRollbackRequired(bool rollbackRequired);
        LineState.Values GetLineState();

        /// <summary>
        /// This suppression flag is a settable property of its own, separate from the Get and Set
        /// pair for the save-required flag.
        /// </summary>
        bool SuppressSaveSnmpAgentRequired { get; set; }
        ConnectionState.Values GetConnectionState();
        void SetConnectionState(ConnectionState.Values state);
        /// <summary>
        /// Both save operations report their outcome through a MethodResult passed by reference.
        /// </summary>
        void SaveConfiguration(ref MethodResult result);
        void ClearSNMPAgent(bool includeDcn);
        /// <summary>
        /// The openMelremex flag is passed through to the CLI session; output comes back one line per
        /// entry.
        /// </summary>
        List<string> GetCliOutput(string command, bool openMelremex, ref MethodResult result);        
        ISNMP GetSnmpManager();
        string GetIpAddress();
        bool GetSaveSnmpAgentRequired();
        void SetSaveSnmpAgentRequired(bool saveSnmpAgentRequired);
        RecoveryState.Values GetRecoveryState();
        int GetPollInterval();
        void ConnectDedicatedSnmpManagers();
        void DisconnectDedicatedSnmpManagers();
        void SaveSNMPAgent(ref MethodResult result);
        void StartPollingThread();
        void StopPollingThread();
    }
}
