/*
 * Builds one row per port for a port occupancy report covering the chosen nodes, optionally
 * limited to certain IFM types, and saves or reloads the node choice as report links.
 * GenerateReportDataSource walks each node's IFM children and their port children, reading port
 * properties as strings through IPortOccupancyReportDataSource. UpdatePortServiceStatus then
 * changes ServiceStatus from "N" to "Y" for ports used by a connection's LSP links or by the port
 * QoS settings of an Ethernet or circuit emulation service, and attaches service entries. Both
 * steps find rows by comparing the string form of port addresses. PortOccupancyReportDataSource is
 * the implementation that forwards to the TXCare scripting context and its clients.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.ReportServer.ReportServerDevExReport;

namespace BELROBEX.ReportServer
{
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypePortOccupancyReport : ReportType
    {
        #region private variables

        /// <summary>
        /// Resolved from the IoC container on every access, so each of the many property reads
        /// below goes through whichever implementation is registered.
        /// </summary>
        private IPortOccupancyReportDataSource PortOccupancyReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IPortOccupancyReportDataSource>();
            }
        }

        #endregion  // private variables

        #region public variables

        /// <summary>
        /// Selected nodes whose ports are reported; also the list persisted as report links.
        /// </summary>
        [DataMember] public List<Address> NodeAddressList { get; set; }
        /// <summary>
        /// IFM type names to include, compared exactly; an empty list means every IFM type.
        /// </summary>
        [DataMember] public List<string> IFMTypeList { get; set; }
        #endregion  // public variables

        #region constructors

        public ReportTypePortOccupancyReport()
        {
            NodeAddressList = new List<Address>();
            IFMTypeList = new List<string>();
        }

        #endregion // constructors

        protected override XtraReport CreateReport()
        {
            return new PortOccupancyReport();
        }

        /// <summary>
        /// Returns a List&lt;PortOccupancyReportObject&gt;. Nodes that fail to load are logged and
        /// skipped, and result is forced to OK before returning, so callers never see a failure
        /// from this method.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            List<PortOccupancyReportObject> dataList = new List<PortOccupancyReportObject>();

            // create the report document
            foreach (Address nodeAddress in NodeAddressList)
            {
                // A failed lookup and a null node are both logged and cause only that node to be
                // skipped.
                NetworkElementData node =  PortOccupancyReportDataSource.GetNetworkElement(nodeAddress, new Cookie(), out result);
                if (result.Success == false)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                  "ReportTypePortOccupancyReport: GetNetworkElement error {0} for address {1}", result.ToString(), nodeAddress.ToString());
                    continue;
                }

                if (node == null)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                  "ReportTypePortOccupancyReport: GetNetworkElement for address {0} return data is null", nodeAddress.ToString());
                    continue;
                }

                // Only two levels are walked: the node's children are treated as IFMs, and their
                // children as ports.
                foreach (NetworkElementData ifm in node.Children)
                {
                    // With IFMTypeList empty every IFM is used; with ["A"] only IFMs whose Type is
                    // exactly "A" are used.
                    if ((IFMTypeList.Contains(ifm.Type)) || (!IFMTypeList.Any()))
                    {
                        foreach (NetworkElementData port in ifm.Children)
                        {
                            // Each port gets its own row, and the row carries the report file
                            // name.
                            PortOccupancyReportObject portObject = new PortOccupancyReportObject();
                            portObject.TXCareInfo.ReportFileName = reportFileName;
                            portObject.PortAddress = port.ElementAddress.ToString();
                            portObject.PortType = port.Type;
                            // Node id and name come from the node part of the port's own address.
                            portObject.NodeID = port.ElementAddress.NodeAddress.Id;
                            portObject.NodeName = port.ElementAddress.NodeAddress.Name;
                            // AlarmStatus and CRCErrors keep whatever string comes back, even when
                            // the call fails; there is no "N/A" fallback for them.
                            portObject.AlarmStatus = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.AlarmStateProperty, Selection.Measured, out result);
                            portObject.CRCErrors = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.EtherStatsCRCAlignErrors, Selection.Measured, out result);
                            // Every port starts as "N"; only UpdatePortServiceStatus sets it to
                            // "Y".
                            portObject.ServiceStatus = "N";

                            {
                                // Each read is followed straight away by its own result check,
                                // because every call overwrites result; moving a check away from
                                // its call would test the wrong property.
                                portObject.Specific.LinkState = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.LinkState, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.Specific.LinkState = "N/A";
                                }

                                portObject.Specific.AdminStatus = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.IfMainAdminStatus, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.Specific.AdminStatus = "N/A";
                                }

                                portObject.Specific.OperationalStatus = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.IfMainOperStatus, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.Specific.OperationalStatus = "N/A";
                                }

                                portObject.Specific.MTU = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.IfMainMtu, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.Specific.MTU = "N/A";
                                }

                                portObject.Specific.AllowedFrameType = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.FsDot1qPortAcceptableFrameTypes, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.Specific.AllowedFrameType = "N/A";
                                }

                                // Only the exact type string "1-10G-LW Port" reads the 10G port
                                // mode property; any other port type reads GlanPortLanMode.
                                if (port.Type == "1-10G-LW Port")
                                {
                                    portObject.Specific.PortMode = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.Glan10PortLanMode, Selection.Measured, out result);
                                }
                                else
                                {
                                    portObject.Specific.PortMode = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.GlanPortLanMode, Selection.Measured, out result);
                                }
                                // One check covers whichever of the two branches ran.
                                if (result.Success == false)
                                {
                                    portObject.Specific.PortMode = "N/A";
                                }
                            }

                            // The storm control values are stored as returned, with no "N/A"
                            // fallback when a read fails.
                            portObject.StormControl.DLFStromControl = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.MelremexExtRateCtrlDLFLimitValue, Selection.Measured, out result);
                            portObject.StormControl.BCStromControl = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.MelremexExtRateCtrlBCASTLimitValue, Selection.Measured, out result);
                            portObject.StormControl.MCStromControl = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.MelremexExtRateCtrlMCASTLimitValue, Selection.Measured, out result);
                            portObject.StormControl.OutputRateLimit = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.MelremexExtRateCtrlPortRateLimit, Selection.Measured, out result);
                            portObject.StormControl.BurstSize = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.MelremexExtRateCtrlPortBurstSize, Selection.Measured, out result);

                            {
                                //Add IEEE 1588 support - add port PTP status
                                portObject.IEEE1588Status = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.XtranIEEE1588PortConfigEnable, Selection.Measured, out result);
                                // A failed read of the IEEE 1588 setting shows "N/A" rather than
                                // an empty or partial value.
                                if (result.Success == false)
                                {
                                    portObject.IEEE1588Status = "N/A";
                                }

                                //Add PoE support
                                portObject.PoEStatus = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.PethPsePortAdminEnable, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.PoEStatus = "N/A";
                                }

                                // BPDU guard follows the same pattern: read the value, and show
                                // "N/A" on failure.
                                portObject.BPDUGuardStatus = PortOccupancyReportDataSource.GetElementPropertyString(port.ElementAddress, PropertyName.IfMainPortSecurityBPDUGuard, Selection.Measured, out result);
                                if (result.Success == false)
                                {
                                    portObject.BPDUGuardStatus = "N/A";
                                }
                            }

                            dataList.Add(portObject);
                        }
                    }
                }
            }

            // Runs only after every row exists, because it edits rows already in dataList by
            // matching addresses; its outcome is only logged, at information level.
            UpdatePortServiceStatus(dataList, out result);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                          "ReportTypePortOccupancyReport: UpdatePortServiceStatus for all ports {0}", result.ToString());

            result = MethodResult.OK;
            return dataList;
        }

        /// <summary>
        /// Writes one database link per selected node, tying this report to each node's network
        /// element id within the caller's transaction.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            foreach (Address address in NodeAddressList)
            {
                Belrobex_Networkelement ne = database.GetNetworkElementByAddress(transactionId, address, ref result);

                Belrobex_Lt_Reports_Link rep_link = new Belrobex_Lt_Reports_Link();
                rep_link.Lnk_Belrobex_Reports = reportId;
                rep_link.Lnk_Belrobex_NetworkElements = ne.NetworkElement_Id;

                database.InsertReportLink(transactionId, rep_link, ref result);
            }
        }

        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            // Passes -1 rather than transactionId when reading the stored links.
            List<Belrobex_Lt_Reports_Link> linkList = database.GetReportLinksForReport(-1, reportId, ref result);

            // insert links for each network element
            foreach (Belrobex_Lt_Reports_Link link in linkList)
            {
                // Each stored element id becomes an Address again and is appended, so entries
                // already in the list remain.
                Address address = SetElementAddress(database, link.Lnk_Belrobex_NetworkElements, ref result);
                NodeAddressList.Add(address);
            }
        }

        /// <summary>
        /// Fixed report file name for this type, paired with the template name below.
        /// </summary>
        public override string GetReportFileName()
        {
            return "POR";
        }

        public override string GetReportFileTemplateName()
        {
            return "PORT";
        }

        /// <summary>
        /// Works in two independent passes, connections first and then services. The services pass
        /// always runs, because GetAllServices sets result afresh whatever happened in the first
        /// pass.
        /// </summary>
        private void UpdatePortServiceStatus(List<PortOccupancyReportObject> dataList, out MethodResult result)
        {
            ICollection<Address> connectionsList = PortOccupancyReportDataSource.GetAllConnections(new Cookie(), out result);
            if (result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                              "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetAllConnections error {0}", result.ToString());
            }
            else if (connectionsList != null)
            {
                foreach (Address address in connectionsList)
                {
                    // A connection whose data fails to load is logged and skipped; the others are
                    // still processed.
                    ConnectionWizardDataHandler connection = PortOccupancyReportDataSource.GetConnectionData(address, ref result);
                    if (result.Success == false)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                      "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetConnectionData error {0} for address {1}.", result.ToString(), address.ToString());
                        continue;
                    }

                    if (connection != null)
                    {
                        // Any port whose address string equals either endpoint of a label's LSP
                        // link is marked "Y"; connections mark usage only and add no service
                        // entry.
                        foreach (LinkLabels connectionLabel in connection.LabelInformation)
                        {
                            foreach (PortOccupancyReportObject data in dataList)
                            {
                                if ((data.PortAddress == connectionLabel.LspLinkInfo.Link.FirstEndPoint.ToString())
                                    || (data.PortAddress == connectionLabel.LspLinkInfo.Link.SecondEndPoint.ToString()))
                                {
                                    data.ServiceStatus = "Y";
                                }
                            }
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                      "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetConnectionData return data is null for address {0}", address.ToString());
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                              "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetAllConnections return data is null");
            }

            // Only the address lists in the dictionary values are used; the keys are ignored.
            Dictionary<Address, List<Address>> servicesList = PortOccupancyReportDataSource.GetAllServices(new Cookie(), out result);
            if (result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                              "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetAllServices error {0}", result.ToString());
            }
            else if (servicesList != null)
            {
                foreach (KeyValuePair<Address, List<Address>> address in servicesList)
                {
                    foreach (Address serviceAddress in address.Value)
                    {
                        // A service whose data fails to load is logged and skipped, and result
                        // keeps that failure until the next call.
                        IServiceWizardDataHandler serviceData = PortOccupancyReportDataSource.GetServiceData(serviceAddress, ref result);
                        if (result.Success == false)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                          "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetServiceData error {0} for address {1}.", result.ToString(), serviceAddress.ToString());
                            continue;
                        }

                        if (serviceData != null)
                        {

                            // The service type is compared with the class names of Ethernet and
                            // CircuitEmulation; services of any other type are left out.
                            if (serviceData.ServiceType == typeof (Ethernet).Name)
                            {
                                // The wizard data is wrapped in an Ethernet handler so its port
                                // QoS settings and VLAN details can be read.
                                DatahandlerServiceWizardEthernet ethernetService = new DatahandlerServiceWizardEthernet(((IWizardDataHandler) serviceData).WizardData);
                                foreach (PortQosSettings qosSettings in ethernetService.PortQosSettings)
                                {
                                    foreach (PortOccupancyReportObject data in dataList)
                                    {
                                        // A port that appears in several QoS settings or services
                                        // collects one service entry per match.
                                        if (data.PortAddress == qosSettings.PortAddress.ToString())
                                        {
                                            data.ServiceStatus = "Y";

                                            PortOccupancyReportServiceObject portServiceData = new PortOccupancyReportServiceObject();
                                            portServiceData.ServiceType = ethernetService.ServiceType;
                                            portServiceData.ServiceName = ethernetService.ServiceName;
                                            // A VLAN-based service with DefaultVlan 100 shows
                                            // "VLAN based, Vlan ID: 100"; a port-based one shows
                                            // only "Port based".
                                            if (ethernetService.VlanBased == true)
                                            {
                                                portServiceData.ServiceInfo = "VLAN based";
                                                portServiceData.ServiceInfo = portServiceData.ServiceInfo + ", Vlan ID: " + ethernetService.DefaultVlan.ToString();
                                            }
                                            else
                                            {
                                                portServiceData.ServiceInfo = "Port based";
                                            }
                                            
                                            data.Service.Add(portServiceData);
                                        }
                                    }
                                }
                            }
                            else if (serviceData.ServiceType == typeof(CircuitEmulation).Name)
                            {
                                // Circuit emulation services are read through a TDM wizard
                                // handler.
                                TdmWizardDataHandler tdmService = new TdmWizardDataHandler(((IWizardDataHandler)serviceData).WizardData);
                                foreach (PortQosSettings qosSettings in tdmService.PortQosSettings)
                                {
                                    foreach (PortOccupancyReportObject data in dataList)
                                    {
                                        if (data.PortAddress == qosSettings.PortAddress.ToString())
                                        {
                                            data.ServiceStatus = "Y";

                                            PortOccupancyReportServiceObject portServiceData = new PortOccupancyReportServiceObject();
                                            portServiceData.ServiceType = tdmService.ServiceType;
                                            portServiceData.ServiceName = tdmService.ServiceName;

                                            // True only for CESoP services; other TDM types get an
                                            // entry with no time slot text.
                                            if ((tdmService.TdmType == TdmDefines.TdmType.Cesop) && 
                                                (tdmService.TdmType != TdmDefines.TdmType.Satop))
                                            {
                                                // The first inserted port lists its slots, each
                                                // followed by a comma: slots 1, 2 and 5 give "Time
                                                // slot : 1,2,5,". The entry is added here, and
                                                // continue skips the shared Add below so it is not
                                                // added twice.
                                                if (data.PortAddress == tdmService.InsertedPorts[0].ToString())
                                                {
                                                    portServiceData.ServiceInfo += "Time slot : ";
                                                    foreach (int timeslot in tdmService.SelectedTimeslotsPerPort[tdmService.InsertedPorts[0]])
                                                    {
                                                        portServiceData.ServiceInfo = portServiceData.ServiceInfo + timeslot.ToString() + ",";
                                                    }
                                                    data.Service.Add(portServiceData);

                                                    continue;
                                                }

                                                // The second inserted port lists its own slots and
                                                // then reaches the shared Add; a port matching
                                                // neither inserted port gets an entry without slot
                                                // text.
                                                if (data.PortAddress == tdmService.InsertedPorts[1].ToString())
                                                {
                                                    portServiceData.ServiceInfo += "Time slot : ";
                                                    foreach (int timeslot in tdmService.SelectedTimeslotsPerPort[tdmService.InsertedPorts[1]])
                                                    {
                                                        portServiceData.ServiceInfo = portServiceData.ServiceInfo + timeslot.ToString() + ",";
                                                    }
                                                }
                                            }

                                            data.Service.Add(portServiceData);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                          "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetServiceData return data is null for address {0}", serviceAddress.ToString());
                        }
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                              "ReportTypePortOccupancyReport: UpdatePortServiceStatus - GetAllServices return data is null");
            }
        }
    }

    /// <summary>
    /// Default data source; each method hands the call on to the TXCare scripting layer.
    /// </summary>
    internal class PortOccupancyReportDataSource : IPortOccupancyReportDataSource
    {
        #region IPortOccupancyReportDataSource

        public NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result)
        {
            return TXCare_Script.PythonTXCare.Context.WcfNetworkConfiguratorClient.GetNetworkElement(elementAddress, cookie, out result);
        }

        public ConnectionWizardDataHandler GetConnectionData(Address address, ref MethodResult result)
        {
            return TXCare_Script.PythonTXCare.GetConnectionData(address, ref result);
        }

        public Dictionary<Address, List<Address>> GetAllServices(Cookie cookie, out MethodResult result)
        {
            // Passes a new Cookie to the configurator client.
            return TXCare_Script.PythonTXCare.Context.WcfNetworkConfiguratorClient.GetAllServices(new Cookie(), out result);
        }

        public IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result)
        {
            return TXCare_Script.PythonTXCare.GetServiceData(address, ref result);
        }

        public ICollection<Address> GetAllConnections(Cookie cookie ,out MethodResult result)
        {
            return TXCare_Script.PythonTXCare.Context.WcfNetworkConfiguratorClient.GetAllConnections(new Cookie(), out result);
        }

        public string GetElementPropertyString(Address address, PropertyName propertyName, Selection select, out MethodResult result)
        {
            TXCare_Script.IScriptingContext context = TXCare_Script.PythonTXCare.Context;
            // The PropertyName value is turned into a PropertyIdentifier through its string name,
            // and the context's cookie is used for the read.
            return context.FirstElementManager.GetPropertyValueAsString(address, new PropertyIdentifier(propertyName.ToString()), select, context.Cookie, out result);
        }

        #endregion  // IPortOccupancyReportDataSource
    }
}
