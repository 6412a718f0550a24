using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.OmsProxy
{
    // The network monitor operations the OMS proxy does not support: each answers with
    // OPErrorCode.operationNotSupported (and default values).
    public partial class NetworkMonitorProxy
    {
        private static MethodResult NotSupported(string operation)
        {
            var result = new MethodResult();
            result.AddErrorCode(new OPMethodResult(OPErrorCode.operationNotSupported, operation));
            return result;
        }

        public override void AddService(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddService");
        }

        public override void DeleteService(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteService");
        }

        public override void CanDeleteService(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CanDeleteService");
        }

        public override void ModifyService(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("ModifyService");
        }

        public override bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("IsServiceModificationAllowed");
            return default(bool);
        }

        public override void AddConnection(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddConnection");
        }

        public override void ModifyConnection(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("ModifyConnection");
        }

        public override void CanDeleteConnection(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CanDeleteConnection");
        }

        public override void DeleteConnection(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteConnection");
        }

        public override void NetworkConfiguratorStarted(Cookie cookie, out MethodResult result)
        {
            result = NotSupported("NetworkConfiguratorStarted");
        }

        public override AlarmSeverity GetState(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetState");
            return default(AlarmSeverity);
        }

        public override void AddConnections(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddConnections");
        }

        public override void AddServices(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddServices");
        }

        public override void ChangeConnectionName(Address newAddress, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("ChangeConnectionName");
        }

        public override Address CreateMeasurement(string name, MeasurementParameters param, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CreateMeasurement");
            return default(Address);
        }

        public override void DeleteMeasurement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteMeasurement");
        }

        public override Dictionary<Address, MeasurementSummary> GetAllMeasurements(Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetAllMeasurements");
            return default(Dictionary<Address, MeasurementSummary>);
        }

        public override MeasurementParameters GetMeasurementParameters(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetMeasurementParameters");
            return default(MeasurementParameters);
        }

        public override void StartMeasurement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("StartMeasurement");
        }

        public override void StopMeasurement(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("StopMeasurement");
        }

        public override Dictionary<Address, ResultSummary> GetMeasurementResults(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetMeasurementResults");
            return default(Dictionary<Address, ResultSummary>);
        }

        public override ResultDetails GetResultDetails(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetResultDetails");
            return default(ResultDetails);
        }

        public override void DeleteMeasurementResult(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteMeasurementResult");
        }

        public override void MeasurementsRunning(Cookie cookie, out MethodResult result)
        {
            result = NotSupported("MeasurementsRunning");
        }

        public override byte[] ExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("ExportMeasurementResults");
            return default(byte[]);
        }

        public override int GetMaxMeasurementsPerNode(out MethodResult result)
        {
            result = NotSupported("GetMaxMeasurementsPerNode");
            return default(int);
        }

        public override List<GroupData> GetAllGroups(Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetAllGroups");
            return default(List<GroupData>);
        }

        public override GroupData GetGroup(string groupName, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("GetGroup");
            return default(GroupData);
        }

        public override void CreateGroup(string groupName, Address owningGroupAddress, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CreateGroup");
        }

        public override void RenameGroup(Address group, string newName, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RenameGroup");
        }

        public override void DeleteGroup(Address group, bool deleteChildGroups, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteGroup");
        }

        public override void AddGroupElement(Address group, Address element, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddGroupElement");
        }

        public override void AddGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddGroupElements");
        }

        public override void RemoveGroupElement(Address group, Address element, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RemoveGroupElement");
        }

        public override void RemoveGroupElements(Address group, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("RemoveGroupElements");
        }

        public override void MoveGroupElementFromGroup(Address group, Address element, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("MoveGroupElementFromGroup");
        }

        public override void MoveGroupElementsFromGroup(Address group, List<Address> elements, GroupElementMoveMode groupElementMoveMode, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("MoveGroupElementsFromGroup");
        }

        public override void MoveGroupElementToGroup(Address group, Address element, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("MoveGroupElementToGroup");
        }

        public override void MoveGroupElementsToGroup(Address group, List<Address> elements, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("MoveGroupElementsToGroup");
        }

        public override int CreateLink(LinkAddress linkAddress, string linkType, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("CreateLink");
            return default(int);
        }

        public override void DeleteLink(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteLink");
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

        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Warning, "{0} is not supported", "Trace");
            return default(string);
        }

        public override void AddProtocols(List<WCFWizardData> wizardData, List<MonitoringData> monitoringproperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddProtocols");
        }

        public override void AddProtocol(WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("AddProtocol");
        }

        public override void DeleteProtocol(Address address, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("DeleteProtocol");
        }

        public override void ModifyProtocol(Address address, WCFWizardData wizardData, MonitoringData monitoringProperties, Cookie cookie, out MethodResult result)
        {
            result = NotSupported("ModifyProtocol");
        }
    }
}
