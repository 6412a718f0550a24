/*
 * Declares the contract for a node element. It combines six element interfaces and adds card
 * creation and deletion, line and recovery state setters, connect, reconnect and disconnect,
 * license queries, and SNMP agent reboot, restore and switchover. Many members take a MethodResult
 * by reference, so the caller supplies one result object that the implementation can update.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager
{
    public interface INode : IElement, INetworkElement, IAddressedElement, ISerializable, IAggregatableElement, IAggregatableElementProvider
    {
        ISlotContainer SlotContainer { get; set; }

        SaveSnmpAgentRequiredAlarmState SaveSnmpAgentRequiredAlarmState { get; }

        /// <summary>
        /// A card is created from a slot name and a type string, but it is deleted by its Address.
        /// </summary>
        Card CreateCard(string slotName, string type, ref MethodResult result);
        
        void DeleteCard(Address address, ref MethodResult result);

        void SetLineState(LineState.Values state);
        void SetRecoveryState(RecoveryState.Values state);
        void Connect(bool startPolling);
        void Reconnect();
        void Disconnect();

        AlarmSeverity GetLocalAlarmSeverity();

        LicenseType GetNodeLicenseType();
        string GetNodeLicenseTypeFriendlyName();
        LicenseType GetPoELicenseType();
        
        int GetFreeVirtualPortNumber(ref MethodResult result);

        string GetTimestampPropertyName();

        bool CheckAndUseNodeLicense(out MethodResult resultPerNode);

        string GetDDMibTimestamp(ref MethodResult result);

        void RebootSNMPAgent();

        void RebootSNMPAgentWithParam(List<RebootType> rebootType);

        void RestoreSNMPAgent();
        void SwitchoverSNMPAgent(bool performActualSwitchover, ref MethodResult result);

        void SetIpAddress(string ipAddress);

        SNMPSecurityParameters SecurityParameters { get; }

        int CycleIntervalDefaultValue { get; }

        /// <summary>
        /// The cycle interval is asked for per connection state, while CycleIntervalDefaultValue is
        /// exposed as its own property.
        /// </summary>
        int GetCycleInterval(ConnectionState.Values connectionState);

        void NotifyCycleIntervalChanged();
    }
}
