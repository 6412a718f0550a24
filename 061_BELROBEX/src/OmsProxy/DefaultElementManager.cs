using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BELROBEX.Common;
using BELROBEX.UserFeedback;

namespace BELROBEX.ElementProxy.DefaultElementManager
{
    /// <summary>
    /// An element manager that supports none of the element manager operations: each answers with
    /// OPErrorCode.operationNotSupported (and default values). A proxy derives from it and
    /// overrides the operations it handles.
    /// </summary>
    public abstract class DefaultElementManager : WCFElementManagerServer
    {
        protected static MethodResult NotSupported(string operation)
        {
            var result = new MethodResult();
            result.AddErrorCode(new OPMethodResult(OPErrorCode.operationNotSupported, operation));
            return result;
        }

        public override PropertyData GetPropertyValue(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyValue");
            return default(PropertyData);
        }

        public override List<PropertyData> GetPropertyValues(Address address, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyValues");
            return default(List<PropertyData>);
        }

        public override List<KeyValuePair<Address, PropertyData>> GetPropertyValues(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyValues");
            return default(List<KeyValuePair<Address, PropertyData>>);
        }

        public override Dictionary<Address, List<PropertyData>> GetPropertyValues(List<Address> addresses, List<PropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyValues");
            return default(Dictionary<Address, List<PropertyData>>);
        }

        public override List<KeyValuePair<FullPropertyIdentifier, string>> GetPropertyValuesAsString(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyValuesAsString");
            return default(List<KeyValuePair<FullPropertyIdentifier, string>>);
        }

        public override void GetBothPropertyValues(Address address, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
        {
            configuredValues = default(List<PropertyData>);
            measuredValues = default(List<PropertyData>);
            result = NotSupported("GetBothPropertyValues");
        }

        public override void SetPropertyValue(Address address, string propertyName, string propertyValue, SetTo setTo, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SetPropertyValue");
        }

        public override void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, bool saveSNMPAgent, Cookie cookie, out List<MethodResult> result)
        {
            result = new List<MethodResult> { NotSupported("SetPropertyValues") };
        }

        public override void TrySetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("TrySetPropertyValues");
        }

        public override string GetPropertyValueAsString(Address address, PropertyIdentifier propertyIdentifier, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyValueAsString");
            return default(string);
        }

        public override void SetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SetPropertyValue");
        }

        public override void SetTablePropertyValue(Address address, string tableName, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SetTablePropertyValue");
        }

        public override List<string> GetPropertyTableNames(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyTableNames");
            return default(List<string>);
        }

        public override List<Common.Property.ExpertPropertyDescription> GetExpertPropertyNames(Category category, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetExpertPropertyNames");
            return default(List<Common.Property.ExpertPropertyDescription>);
        }

        public override void GetPropertyTable(Address address, string tableName, ref DataTable dataTable, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetPropertyTable");
        }

        public override void CreatePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CreatePropertyTableRow");
        }

        public override void DeletePropertyTableRow(Address address, string tableName, string rowIndex, Selection select, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeletePropertyTableRow");
        }

        public override void LoadScenario(Stream stream, out MethodResult result)
        {
            result = NotSupported("LoadScenario");
        }

        public override void PrepareLoadScenario(out MethodResult result)
        {
            result = NotSupported("PrepareLoadScenario");
        }

        public override int CreateNode(Address parentAddress, string type, string name, string ipAddress, int number, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CreateNode");
            return default(int);
        }

        public override void DeleteNode(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteNode");
        }

        public override List<int> GetNodeIds(Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetNodeIds");
            return default(List<int>);
        }

        public override List<string> GetNodeNames(Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetNodeNames");
            return default(List<string>);
        }

        public override void ClearNode(List<Address> nodeAddresses, Cookie cookie, bool clearDcn, out MethodResult result)
        {
            result = NotSupported("ClearNode");
        }

        public override void RebootNode(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RebootNode");
        }

        public override void RebootNodeWithType(List<Address> address, Dictionary<Address, List<RebootType>> rebootType, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RebootNodeWithType");
        }

        public override void ConnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("ConnectNodes");
        }

        public override void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DisconnectNodes");
        }

        public override void RollbackNode(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RollbackNode");
        }

        public override void SaveSNMPAgent(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SaveSNMPAgent");
        }

        public override void SaveConfiguration(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SaveConfiguration");
        }

        public override void SwitchOver(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SwitchOver");
        }

        public override bool CanSwitchOver(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CanSwitchOver");
            return default(bool);
        }

        public override void SetSaveSnmpAgentRequired(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SetSaveSnmpAgentRequired");
        }

        public override void RunScenario(Scenario scenario, FeedbackData feedback, string fromSyncStep, string toSyncStep, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RunScenario");
        }

        public override void RunScenarios(List<Address> nodes, string fromSyncStep, string toSyncStep, FeedbackData feedback, Cookie cookie, Guid communicationId)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Warning, "{0} is not supported", "RunScenarios");
        }

        public override void Subscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("Subscribe");
        }

        public override void Unsubscribe(Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("Unsubscribe");
        }

        public override void SubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SubscribeProperties");
        }

        public override void UnsubscribeProperties(List<PropertyIdentifier> properties, Address address, NotificationProfile profile, bool applyToChildren, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("UnsubscribeProperties");
        }

        public override List<string> GetCliOutput(Address nodeAddress, string command, bool openMelremex, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetCliOutput");
            return default(List<string>);
        }

        public override void PreLoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("PreLoadNetworkElement");
        }

        public override void LoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("LoadNetworkElement");
        }

        public override void CommitNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CommitNetworkElement");
        }

        public override void PostLoadNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("PostLoadNetworkElement");
        }

        public override void SaveNetworkElement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SaveNetworkElement");
        }

        public override BELROBEX.Common.Model.NetworkElementData CreateLag(Address address, int portNumber, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            callbackData = default(List<CallbackDataNC>);
            result = NotSupported("CreateLag");
            return default(BELROBEX.Common.Model.NetworkElementData);
        }

        public override void DeleteLag(Address address, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            callbackData = default(List<CallbackDataNC>);
            result = NotSupported("DeleteLag");
        }

        public override void AddPortsToLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            callbackData = default(List<CallbackDataNC>);
            result = NotSupported("AddPortsToLag");
        }

        public override void RemovePortsFromLag(Address lagAddress, List<Address> portAddresses, out List<CallbackDataNC> callbackData, Cookie cookie, out MethodResult result)
        {
            callbackData = default(List<CallbackDataNC>);
            result = NotSupported("RemovePortsFromLag");
        }

        public override Address CreateCard(Address nodeAddress, string slotName, string cardType, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CreateCard");
            return default(Address);
        }

        public override void DeleteCard(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteCard");
        }

        public override List<BELROBEX.Common.Model.NetworkElementData> GetChildren(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetChildren");
            return default(List<BELROBEX.Common.Model.NetworkElementData>);
        }

        public override DataTable GetMeasuredPropertyTableOfMibTable(Address address, string name, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetMeasuredPropertyTableOfMibTable");
            return default(DataTable);
        }

        public override bool NeedsToLoad(Address address, out int nbrOfPropertiesToLoad, out MethodResult result)
        {
            nbrOfPropertiesToLoad = default(int);
            result = NotSupported("NeedsToLoad");
            return default(bool);
        }

        public override bool NeedsToSaveSnmpAgent(Address address, out MethodResult result)
        {
            result = NotSupported("NeedsToSaveSnmpAgent");
            return default(bool);
        }

        public override Address CreateVirtualPort(Address address, Cookie cookie, out MethodResult result, int loopbackNumber = 0)
        {
            result = NotSupported("CreateVirtualPort");
            return default(Address);
        }

        public override void DeleteVirtualPort(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteVirtualPort");
        }

        public override void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("SetNetworkSecurityParameters");
        }

        public override void AssuranceNodeChecks(Address nodeAddress, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AssuranceNodeChecks");
        }

        public override bool IsOmsProxy(out MethodResult result)
        {
            result = NotSupported("IsOmsProxy");
            return default(bool);
        }

        public override List<Tuple<int, string, AddressType>> GetUnknownDatabaseElements(out MethodResult result)
        {
            result = NotSupported("GetUnknownDatabaseElements");
            return default(List<Tuple<int, string, AddressType>>);
        }

        public override void Stop(out MethodResult result)
        {
            result = NotSupported("Stop");
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = NotSupported("UpdateComponentSetting");
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = NotSupported("GetComponentSetting");
            return default(string);
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = NotSupported("SwitchServer");
        }

        public override void CheckWCFConnections(out MethodResult result)
        {
            result = NotSupported("CheckWCFConnections");
        }

        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Warning, "{0} is not supported", "Trace");
            return default(string);
        }
    }
}
