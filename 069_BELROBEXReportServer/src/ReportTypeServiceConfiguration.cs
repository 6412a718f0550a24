/*
 * Builds the data behind service configuration reports. A list of service addresses plus a service
 * type decide which report class, file codes and data builder are used. GenerateReportDataSource
 * hands the addresses to the Ethernet or circuit emulation builder. Each builder asks the
 * container-resolved data source for every service's wizard data, state, port types and sticky MAC
 * flag, then flattens them into report row objects. SerializeReportLinks and
 * DeserializeReportLinks store and restore the address list as link rows keyed by report id.
 * ServiceType must be set, directly or through SetReportSubType, before any type-dependent member
 * is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;
using TXCare_Script;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// ServiceAddressList and ServiceType are the two members exchanged as data contract state
    /// under the "ReportServer" namespace.
    /// </summary>
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeServiceConfiguration : ReportType
    {
        /// <summary>
        /// Only eEthernet and eCircuitEmulation are handled by the members below. The other three
        /// values lead to a logged warning, a null report or an empty file code.
        /// </summary>
        public enum ServiceTypeEnum
        {
            eEthernet,
            eCircuitEmulation,
            eOpticalLowSpeedSerial,
            eSerialEthernet,
            eVoiceService
        };

        #region Properties
        /// <summary>
        /// Services to report on. Each address yields at most one report row, and an address whose
        /// service fails to load, is null or is of another type yields none.
        /// </summary>
        [DataMember]
        public List<Address> ServiceAddressList { get; set; }

        /// <summary>
        /// Selects the builder, the report class and the file codes. It is set by callers or by
        /// SetReportSubType, and GetReportFileNames also changes it.
        /// </summary>
        [DataMember]
        public ServiceTypeEnum ServiceType { get; set; }

        /// <summary>
        /// Resolved from the IoC container on every access, so each call below goes through
        /// whatever implementation the container hands out at that point.
        /// </summary>
        private IServiceConfigurationReportDataSource ServiceConfigurationReportDataSource
        {
            get { return IocContainer.IoContainer.Container.GetInstanceOf<IServiceConfigurationReportDataSource>(); }
        }
        #endregion
        
        /// <summary>
        /// Starts with an empty list so DeserializeReportLinks can append to it.
        /// DataContractSerializer does not run constructors, so a deserialized instance gets the
        /// list only from its serialized data.
        /// </summary>
        public ReportTypeServiceConfiguration()
        {
            ServiceAddressList = new List<Address>();
        }

        /// <summary>
        /// result starts as OK and is then overwritten by the chosen builder, so the caller sees
        /// the outcome of that builder's last data source call. The returned object is a typed list
        /// of row objects.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            result = MethodResult.OK;

            if (ServiceType == ServiceTypeEnum.eEthernet)
            {
                return ReportingGetServiceConfigurationEthernetData(reportFileName, this.ServiceAddressList, out result);
            }
            else if (ServiceType == ServiceTypeEnum.eCircuitEmulation)
            {
                return ReportingGetServiceConfigurationCircuitEmulationData(reportFileName, this.ServiceAddressList, out result);

            }
            else
            {
                Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeServiceConfiguration: not supported service type {0}.", ServiceType);
                // Unsupported service types produce no data source: the caller gets null while
                // result is still OK.
                return null;
            }
        }

        /// <summary>
        /// Writes one link row per address. The service is looked up by the address's Id within the
        /// same transaction, and only its Service_Id is stored next to reportId. Every lookup and
        /// insert shares the same result by reference.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            foreach (Address add in ServiceAddressList)
            {
                Belrobex_Service service = database.GetService(transactionId, add.Id, ref result);
                var reportServiceLink = new Belrobex_Lt_Reports_Link();
                reportServiceLink.Lnk_Belrobex_Reports = reportId;
                reportServiceLink.Lnk_Belrobex_Services = service.Service_Id;
                database.InsertReportLink(transactionId, reportServiceLink, ref result);
            }
        }

        /// <summary>
        /// Rebuilds ServiceAddressList from the link rows stored for reportId. The addresses are
        /// appended to whatever the list already holds, so calling this on a filled instance
        /// repeats addresses.
        /// </summary>
        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            List<Belrobex_Lt_Reports_Link> linksList = database.GetReportLinksForReport(-1, reportId, ref result);

            foreach (var element in linksList)
            {
                // SetServiceAddress turns the stored service id back into an Address and receives
                // the shared result by reference.
                var address = SetServiceAddress(database, element.Lnk_Belrobex_Services, ref result);
                ServiceAddressList.Add(address);
            }
        }

        /// <summary>
        /// Maps the inherited ReportSubType code to ServiceType. "SER" gives eEthernet, "SCR" gives
        /// eCircuitEmulation, and any other code also gives eEthernet.
        /// </summary>
        public override void SetReportSubType()
        {
            ServiceType = ReportSubTypeToServiceType(ReportSubType);
        }

        /// <summary>
        /// These codes are the ones ReportSubTypeToServiceType accepts, so a supported type
        /// survives a round trip through ReportSubType. Unsupported types give an empty string.
        /// </summary>
        public override string GetReportFileName()
        {
            if (ServiceType == ServiceTypeEnum.eEthernet)
            {
                return "SER";
            }
            else if (ServiceType == ServiceTypeEnum.eCircuitEmulation)
            {
                return "SCR";
            }
            return string.Empty;
        }

        /// <summary>
        /// Collects the codes of both supported types by switching ServiceType and reading
        /// GetReportFileName each time. As a side effect the instance is left set to
        /// eCircuitEmulation, so a caller that needs the previous type must set it again.
        /// </summary>
        public override List<String> GetReportFileNames()
        {
            List<String> rmFileNames = new List<string>();

            this.ServiceType = ServiceTypeEnum.eEthernet;
            rmFileNames.Add(this.GetReportFileName());

            this.ServiceType = ServiceTypeEnum.eCircuitEmulation;
            rmFileNames.Add(this.GetReportFileName());

            return rmFileNames;
        }

        /// <summary>
        /// Template codes are the report codes with a trailing T, for example "SER" becomes "SERT".
        /// Unsupported types get an empty string.
        /// </summary>
        public override string GetReportFileTemplateName()
        {
            if (ServiceType == ServiceTypeEnum.eEthernet)
            {
                return "SERT";
            }
            else if (ServiceType == ServiceTypeEnum.eCircuitEmulation)
            {
                return "SCRT";
            }
            return string.Empty;
        }

        /// <summary>
        /// Picks the report layout that matches ServiceType. The other three enum values yield
        /// null.
        /// </summary>
        protected override XtraReport CreateReport()
        {
            if (ServiceType == ServiceTypeEnum.eEthernet)
            {
                return new ServiceConfigurationReportEthernet();
            }
            else if (ServiceType == ServiceTypeEnum.eCircuitEmulation)
            {
                return new ServiceConfigurationReportCircuitEmulation();

            }
            return null;
        }

        #region Private Methods
        /// <summary>
        /// Produces one ServiceConfigurationReportEthernetObject per address whose wizard data
        /// loads and reports the Ethernet type. Failed or null lookups are logged and skipped, and
        /// services of another type are skipped without a log entry. Every data source call in the
        /// loop reassigns result, so on return it holds the outcome of the last call, not a
        /// combined outcome.
        /// </summary>
        private List<ServiceConfigurationReportEthernetObject> ReportingGetServiceConfigurationEthernetData(
            string reportFileName,
            List<Address> addressList,
            out MethodResult result)
        {
            result = MethodResult.OK;
            List<ServiceConfigurationReportEthernetObject> reportData = new List<ServiceConfigurationReportEthernetObject>();

            foreach (Address address in addressList)
            {
                // result goes in by reference holding whatever the previous iteration's last call
                // left in it.
                IServiceWizardDataHandler serviceWizardData = ServiceConfigurationReportDataSource.GetServiceData(address,ref result);

                if (result.Success)
                {
                    if (serviceWizardData != null)
                    {
                        // The type is compared as a class name string, so only services whose
                        // handler reports exactly the Ethernet class name are decoded.
                        if (serviceWizardData.ServiceType == typeof(Ethernet).Name)
                        {
                            // Wraps the raw wizard data in an Ethernet handler that exposes the
                            // fields read below.
                            DatahandlerServiceWizardEthernet ethernetServiceData = new DatahandlerServiceWizardEthernet(serviceWizardData.WizardData);

                            ServiceConfigurationReportEthernetObject data = new ServiceConfigurationReportEthernetObject();

                            // Every row carries the report file name passed in by the caller.
                            data.TXCareInfo.ReportFileName = reportFileName;
                            data.ServiceName = ethernetServiceData.ServiceName;
                            data.ServiceType = ethernetServiceData.ServiceType;

                            // Only VLAN based services carry a default VLAN; for port based ones
                            // VlanID stays unset.
                            if (ethernetServiceData.VlanBased)
                            {
                                data.Usage = "VLAN based";
                                data.VlanID = ethernetServiceData.DefaultVlan;
                            }
                            else
                            {
                                data.Usage = "Port based";
                            }

                            data.Priority = ethernetServiceData.ServicePriority;

                            // A failed sticky MAC lookup and an address missing from the sticky
                            // MAC data both show as Disabled.
                            bool stickyMacEnabled = ReportingGetServiceStickyMACStatus(address, out result);
                            if (result.Success && stickyMacEnabled)
                            {
                                data.StickyMac = "Enabled";
                            }
                            else
                            {
                                data.StickyMac = "Disabled";
                            }

                            // If the state cannot be read, the status falls back to Critical
                            // instead of staying blank.
                            BELROBEX.Common.AlarmSeverity state = ServiceConfigurationReportDataSource.GetState(address, out result);
                            if (result.Success)
                            {
                                data.Status = state.ToString();
                            }
                            else
                            {
                                data.Status = AlarmSeverity.Critical.ToString();
                            }

                            //PW
                            foreach (PseudowireInfo pw in ethernetServiceData.PseudowireInfo)
                            {
                                ServiceConfigurationReportPWObject pwData = new ServiceConfigurationReportPWObject();

                                pwData.PWID = pw.PseudowireId;
                                pwData.PWName = pw.PwName;

                                // A tunnel name is built only when exactly one tunnel is listed.
                                // For example, tunnel T1 from node A to node B gives "T1 - A ->
                                // B". With no tunnels or several, TunnelName stays unset.
                                if (pw.TunnelAddressList.Count == 1)
                                {
                                    pwData.TunnelName = pw.TunnelAddressList[0].Name + " - " + pw.SourceAddress.Name + " -> " + pw.DestinationAddress.Name;
                                }

                                pwData.SourceDevice = pw.SourceAddress.ToString();
                                pwData.DestinationDevice = pw.DestinationAddress.ToString();
                                pwData.ForwardLable = pw.LocalLabel;
                                pwData.ReverseLable = pw.RemoteLabel;
                                pwData.Priority = pw.Priority;
                                pwData.SourcePWIndex = pw.SourcePwIndex;
                                pwData.DestinationPWIndex = pw.DestinationPwIndex;
                                data.PseudoWires.Add(pwData);
                            }

                            // VLAN
                            foreach (var vlanInfo in ethernetServiceData.VlanTagUntagConfigPerPort)
                            {
                                ServiceConfigurationReportVLANObject vlanData = new ServiceConfigurationReportVLANObject();
                                // One VLAN row is added per port entry. The entry's value carries
                                // the port address, and its node id and name are copied from
                                // there.
                                vlanData.EndPoint = vlanInfo.Value.PortAddress.ToString();
                                vlanData.NodeID = vlanInfo.Value.PortAddress.NodeAddress.Id;
                                vlanData.NodeName = vlanInfo.Value.PortAddress.NodeAddress.Name;

                                // A failed or empty element lookup leaves PortType unset, but the
                                // row is still added.
                                var portData = ServiceConfigurationReportDataSource.GetNetworkElement(
                                    vlanInfo.Value.PortAddress,
                                    new Cookie(),
                                    out result);
                                if (result.Success && portData != null)
                                {
                                    vlanData.PortType = portData.Type;
                                }

                                // Egress VLAN and mode are copied for both usages. The ingress
                                // fields below depend on whether the service is VLAN based.
                                vlanData.EgressVLANID = vlanInfo.Value.EgressConvertVlan;
                                vlanData.EgressMode = vlanInfo.Value.EgressConvertMode.ToString();

                                if (ethernetServiceData.VlanBased)
                                {
                                    vlanData.IngressVLANID = vlanInfo.Value.EgressConvertVlan;
                                    vlanData.IngressUntagged = vlanInfo.Value.IngressConvertUntagged.ToString();
                                    vlanData.IngressPriorityTagged = vlanInfo.Value.IngressConvertPriotagged.ToString();
                                }
                                else
                                {
                                    // Port based services have no ingress conversion, so both
                                    // ingress texts are cleared.
                                    vlanData.IngressUntagged = null;
                                    vlanData.IngressPriorityTagged = null;

                                    // An egress VLAN of -1 becomes null, so the field is empty
                                    // rather than showing -1.
                                    if (vlanData.EgressVLANID == -1)
                                    {
                                        vlanData.EgressVLANID = null;
                                    }
                                }
                                data.VLANInfo.Add(vlanData);
                            }

                            // Three frame size rows are always added, in this order. Small frames
                            // use a fixed size of 64, custom frames use the configured medium
                            // size, and large frames use the service maximum frame size. Each row
                            // carries its configured percentage.
                            ServiceConfigurationReportFrameSizeObject frameSizeData = new ServiceConfigurationReportFrameSizeObject();
                            frameSizeData.FrameSizeMode = "Small Frames";
                            frameSizeData.Percentage = ethernetServiceData.CustomPacketSizeSmallPacketsPercentage;
                            frameSizeData.FrameSize = 64;
                            data.FramSize.Add(frameSizeData);

                            ServiceConfigurationReportFrameSizeObject frameSizeData1 = new ServiceConfigurationReportFrameSizeObject();
                            frameSizeData1.FrameSizeMode = "Custom Frames";
                            frameSizeData1.Percentage = ethernetServiceData.CustomPacketSizeMediumPacketsPercentage;
                            frameSizeData1.FrameSize = ethernetServiceData.CustomPacketSizeMediumPacketsSize;
                            data.FramSize.Add(frameSizeData1);

                            ServiceConfigurationReportFrameSizeObject frameSizeData2 = new ServiceConfigurationReportFrameSizeObject();
                            frameSizeData2.FrameSizeMode = "Large Frames";
                            frameSizeData2.Percentage = ethernetServiceData.CustomPacketSizeLargePacketsPercentage;
                            frameSizeData2.FrameSize = ethernetServiceData.ServiceMaximumFrameSize;
                            data.FramSize.Add(frameSizeData2);

                            // Port QoS Data
                            foreach (PortQosSettings portQos in ethernetServiceData.PortQosSettings)
                            {
                                // One port QoS row per configured port, holding the access circuit
                                // bandwidth, burst size and maximum frame size as input values.
                                // The port type is added only when the element lookup succeeds.
                                ServiceConfigurationReportPortQosObject portQosData = new ServiceConfigurationReportPortQosObject();
                                portQosData.PortAddress = portQos.PortAddress.ToString();
                                portQosData.UserfulBandwidth_Input = portQos.AcBandwidth;
                                portQosData.BurstSize_Input = portQos.AcBurstSize;
                                portQosData.MaxFrameSize = portQos.AcMaximumFrameSize;

                                var portData = ServiceConfigurationReportDataSource.GetNetworkElement(
                                    portQos.PortAddress,
                                    new Cookie(),
                                    out result);
                                if (result.Success && portData != null)
                                {
                                    portQosData.Type = portData.Type;
                                }

                                data.PortQos.Add(portQosData);
                            }

                            // LSP QoS Data
                            foreach (LspQosSettings lspQos in ethernetServiceData.LspQosSettings.OrderBy(n => n.FromNodeAddress != null ? n.FromNodeAddress.ToString() : ""))
                            {
                                // Settings are visited sorted by the text of the source node
                                // address, with a null source sorting as an empty string. An LSP
                                // row is created only if no row for the same two endpoints exists
                                // yet, in either order. For settings A->B and B->A, A->B comes
                                // first and creates "LSP Name: A <-> B", and B->A is then skipped
                                // as its reverse.
                                if (!ReportingCheckLSPName(data.LSPs, lspQos.FromNodeAddress.ToString(), lspQos.ToNodeAddress.ToString()))
                                {
                                    ServiceConfigurationReportLSPQosObject lspQosData = new ServiceConfigurationReportLSPQosObject();
                                    // This name is the key ReportingCheckLSPName matches against,
                                    // so its format must stay in step with that method.
                                    lspQosData.LSPName = "LSP Name: " + lspQos.FromNodeAddress.ToString() + " <-> " + lspQos.ToNodeAddress.ToString();

                                    //from
                                    lspQosData.FromNode.Direction = lspQos.FromNodeAddress.Name + " -> " + lspQos.ToNodeAddress.Name;
                                    // The current setting supplies the from node's policer values
                                    // as input and the to node's shaper values as output.
                                    lspQosData.FromNode.UserfulBandwidth_Input = lspQos.PolicerUsefulBandwidth;
                                    lspQosData.FromNode.GrossBandwidth_Input = lspQos.PolicerGrossBandwidth;
                                    lspQosData.FromNode.BurstSize_Input = lspQos.PolicerGrossBurstSize;

                                    //to
                                    lspQosData.ToNode.Direction = lspQos.ToNodeAddress.Name + " -> " + lspQos.FromNodeAddress.Name;
                                    lspQosData.ToNode.UserfulBandwidth_Output = lspQos.ShaperUsefulBandwidth;
                                    lspQosData.ToNode.GrossBandwidth_Output = lspQos.ShaperGrossBandwidth;
                                    lspQosData.ToNode.BurstSize_Output = lspQos.ShaperGrossBurstSize;

                                    // Searches all settings for the reverse direction, B->A for
                                    // A->B. That setting's shaper values become the from node's
                                    // output and its policer values the to node's input. The first
                                    // match wins, and without a match those fields stay unset.
                                    foreach (LspQosSettings lspQos1 in ethernetServiceData.LspQosSettings)
                                    {
                                        if (lspQos.FromNodeAddress.ToString() == lspQos1.ToNodeAddress.ToString() && lspQos.ToNodeAddress.ToString() == lspQos1.FromNodeAddress.ToString())
                                        {
                                            //from
                                            lspQosData.FromNode.UserfulBandwidth_Output = lspQos1.ShaperUsefulBandwidth;
                                            lspQosData.FromNode.GrossBandwidth_Output = lspQos1.ShaperGrossBandwidth;
                                            lspQosData.FromNode.BurstSize_Output = lspQos1.ShaperGrossBurstSize;

                                            //to
                                            lspQosData.ToNode.UserfulBandwidth_Input = lspQos1.PolicerUsefulBandwidth;
                                            lspQosData.ToNode.GrossBandwidth_Input = lspQos1.PolicerGrossBandwidth;
                                            lspQosData.ToNode.BurstSize_Input = lspQos1.PolicerGrossBurstSize;
                                            break;
                                        }
                                    }

                                    data.LSPs.Add(lspQosData);
                                }
                            }

                            // The row is added only after every section is filled, so each service
                            // contributes a single row.
                            reportData.Add(data);
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning,
                            "ReportTypeServiceConfiguration: ReportingGetServiceConfigurationEthernetData - GetServiceData return data is null. ");

                    }
                }
                else
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, 
                        "ReportTypeServiceConfiguration: ReportingGetServiceConfigurationEthernetData error {0}",
                        result);
                }
            }

            // An empty list comes back when no address yields Ethernet data, including when the
            // address list is empty.
            return reportData;
        }

        /// <summary>
        /// Follows the same flow as the Ethernet builder for circuit emulation services. It decodes
        /// the wizard data into TDM port and timing settings instead of VLAN, frame size and sticky
        /// MAC sections. Failed or null lookups are logged, other service types are skipped
        /// silently, and result ends as the outcome of the last call.
        /// </summary>
        private List<ServiceConfigurationReportCircuitEmulationObject> ReportingGetServiceConfigurationCircuitEmulationData(
            string reportFileName,
            List<Address> addressList,
            out MethodResult result)
        {
            result = MethodResult.OK;
            List<ServiceConfigurationReportCircuitEmulationObject> reportData = new List<ServiceConfigurationReportCircuitEmulationObject>();

            foreach (Address address in addressList)
            {
                IServiceWizardDataHandler serviceWizardData = ServiceConfigurationReportDataSource.GetServiceData(address, ref result);

                if (result.Success)
                {
                    if (serviceWizardData != null)
                    {
                        // Only services whose handler reports the CircuitEmulation class name are
                        // decoded.
                        if (serviceWizardData.ServiceType == typeof(CircuitEmulation).Name)
                        {
                            // Wraps the raw wizard data in a TDM handler that exposes the ports,
                            // timeslots and timing fields read below.
                            TdmWizardDataHandler TDMServiceData = new TdmWizardDataHandler(serviceWizardData.WizardData);

                            ServiceConfigurationReportCircuitEmulationObject data = new ServiceConfigurationReportCircuitEmulationObject();

                            data.TXCareInfo.ReportFileName = reportFileName;
                            data.ServiceName = TDMServiceData.ServiceName;
                            data.ServiceType = TDMServiceData.ServiceType;

                            data.Priority = TDMServiceData.ServicePriority;

                            // As in the Ethernet builder, a failed state lookup shows as Critical.
                            BELROBEX.Common.AlarmSeverity state = ServiceConfigurationReportDataSource.GetState(address, out result);
                            if (result.Success)
                            {
                                data.Status = state.ToString();
                            }
                            else
                            {
                                data.Status = AlarmSeverity.Critical.ToString();
                            }

                            //PW
                            foreach (PseudowireInfo pw in TDMServiceData.PseudowireInfo)
                            {
                                ServiceConfigurationReportPWObject pwData = new ServiceConfigurationReportPWObject();

                                pwData.PWID = pw.PseudowireId;
                                pwData.PWName = pw.PwName;

                                // A tunnel name exists only when exactly one tunnel is listed.
                                if (pw.TunnelAddressList.Count == 1)
                                {
                                    pwData.TunnelName = pw.TunnelAddressList[0].Name + " - " + pw.SourceAddress.Name + " -> " + pw.DestinationAddress.Name;
                                }

                                pwData.SourceDevice = pw.SourceAddress.ToString();
                                pwData.DestinationDevice = pw.DestinationAddress.ToString();
                                pwData.ForwardLable = pw.LocalLabel;
                                pwData.ReverseLable = pw.RemoteLabel;
                                pwData.Priority = pw.Priority;
                                pwData.SourcePWIndex = pw.SourcePwIndex;
                                pwData.DestinationPWIndex = pw.DestinationPwIndex;
                                data.PseudoWires.Add(pwData);
                            }

                            // TDM Setting
                            if(TDMServiceData.InsertedPorts.Count == 2)
                            {
                                // Port1
                                Address port1Data = TDMServiceData.InsertedPorts[0];
                                // Port settings are filled only when exactly two ports are
                                // inserted. With any other count, all Port1 and Port2 fields stay
                                // unset, while protocol, usage and timing settings are still
                                // written.
                                data.setting.Port1Address = port1Data.ToString();
                                data.setting.Port1NodeID = port1Data.NodeAddress.Id;
                                data.setting.Port1NodeName = port1Data.NodeAddress.Name;

                                var port1PortData = ServiceConfigurationReportDataSource.GetNetworkElement(
                                    port1Data,
                                    new Cookie(),
                                    out result);
                                // A failed element lookup leaves Port1PortType unset without
                                // stopping the row.
                                if (result.Success && port1PortData != null)
                                {
                                    data.setting.Port1PortType = port1PortData.Type;
                                }
                 
                                // IsShortHaulLink returns a nullable flag. Null and false both
                                // leave the short haul field at its default; only true sets it.
                                if(TDMServiceData.IsShortHaulLink(port1Data) != null)
                                {
                                    if(TDMServiceData.IsShortHaulLink(port1Data) == true)
                                    {
                                        data.setting.Port1ShortHaul = true;
                                    }
                                }

                                // Used timeslots apply only to CESoPSN services whose protocol is
                                // not CEoXoX. They are read from the per-port selection keyed by
                                // the port address.
                                if (TDMServiceData.TdmType == TdmDefines.TdmType.Cesop && TDMServiceData.TdmProtocol != TdmDefines.TdmProtocol.CEoXoX)
                                {
                                    data.setting.Port1UsedTimeslot = TDMServiceData.SelectedTimeslotsPerPort[port1Data];
                                }

                                // Port2
                                Address port2Data = TDMServiceData.InsertedPorts[1];
                                // The second inserted port goes through the same steps as the
                                // first.
                                data.setting.Port2Address = port2Data.ToString();
                                data.setting.Port2NodeID = port2Data.NodeAddress.Id;
                                data.setting.Port2NodeName = port2Data.NodeAddress.Name;

                                var port2PortData = ServiceConfigurationReportDataSource.GetNetworkElement(
                                    port2Data,
                                    new Cookie(),
                                    out result);
                                if (result.Success && port2PortData != null)
                                {
                                    data.setting.Port2PortType = port2PortData.Type;
                                }

                                if (TDMServiceData.IsShortHaulLink(port2Data) != null)
                                {
                                    if (TDMServiceData.IsShortHaulLink(port2Data) == true)
                                    {
                                        data.setting.Port2ShortHaul = true;
                                    }
                                }

                                if (TDMServiceData.TdmType == TdmDefines.TdmType.Cesop && TDMServiceData.TdmProtocol != TdmDefines.TdmProtocol.CEoXoX)
                                {
                                    data.setting.Port2UsedTimeslot = TDMServiceData.SelectedTimeslotsPerPort[port2Data];
                                }
                            }

                            //Protocol
                            data.setting.Protocol = TDMServiceData.TdmProtocol.ToString();

                            //Usage
                            if (TDMServiceData.TdmType == TdmDefines.TdmType.Satop)
                            {
                                // Usage text covers SAToP and CESoPSN only; any other TDM type
                                // leaves it unset.
                                data.setting.Usage = "SAToP";
                            }
                            else if (TDMServiceData.TdmType == TdmDefines.TdmType.Cesop)
                            {
                                data.setting.Usage = "CESoPSN";
                            }

                            // Differential Clocking
                            data.setting.DifferentialClocking = TDMServiceData.DifferentialClocking;

                            // Hitless Switching
                            data.setting.HitlessSwitching = TDMServiceData.HitlessSwitching;

                            // TDM Frames Per Packet
                            data.setting.TDMFramesPerPacket = TDMServiceData.NumberOfFramesPerPacket;

                            // Jitter Buffer Size
                            data.setting.JitterBufferSize = TDMServiceData.NetworkJitter;

                            // Port QoS Data
                            foreach (PortQosSettings portQos in TDMServiceData.PortQosSettings)
                            {
                                // One port QoS row per configured port, built as in the Ethernet
                                // builder.
                                ServiceConfigurationReportPortQosObject portQosData = new ServiceConfigurationReportPortQosObject();
                                portQosData.PortAddress = portQos.PortAddress.ToString();
                                portQosData.UserfulBandwidth_Input = portQos.AcBandwidth;
                                portQosData.BurstSize_Input = portQos.AcBurstSize;
                                portQosData.MaxFrameSize = portQos.AcMaximumFrameSize;

                                var portData = ServiceConfigurationReportDataSource.GetNetworkElement(
                                    portQos.PortAddress,
                                    new Cookie(),
                                    out result);
                                if (result.Success && portData != null)
                                {
                                    portQosData.Type = portData.Type;
                                }

                                data.PortQos.Add(portQosData);
                            }


                            // LSP QoS Data
                            foreach (LspQosSettings lspQos in TDMServiceData.LspQosSettings.OrderBy(n => n.FromNodeAddress != null ? n.FromNodeAddress.ToString() : ""))
                            {
                                // LSP rows are merged per endpoint pair exactly as in the Ethernet
                                // builder: sorted by source text, reverse duplicates skipped,
                                // reverse values looked up below.
                                if (!ReportingCheckLSPName(data.LSPs, lspQos.FromNodeAddress.ToString(), lspQos.ToNodeAddress.ToString()))
                                {
                                    ServiceConfigurationReportLSPQosObject lspQosData = new ServiceConfigurationReportLSPQosObject();
                                    lspQosData.LSPName = "LSP Name: " + lspQos.FromNodeAddress.ToString() + " <-> " + lspQos.ToNodeAddress.ToString();

                                    //from
                                    lspQosData.FromNode.Direction = lspQos.FromNodeAddress.Name + " -> " + lspQos.ToNodeAddress.Name;
                                    lspQosData.FromNode.UserfulBandwidth_Input = lspQos.PolicerUsefulBandwidth;
                                    lspQosData.FromNode.GrossBandwidth_Input = lspQos.PolicerGrossBandwidth;
                                    lspQosData.FromNode.BurstSize_Input = lspQos.PolicerGrossBurstSize;

                                    //to
                                    lspQosData.ToNode.Direction = lspQos.ToNodeAddress.Name + " -> " + lspQos.FromNodeAddress.Name;
                                    lspQosData.ToNode.UserfulBandwidth_Output = lspQos.ShaperUsefulBandwidth;
                                    lspQosData.ToNode.GrossBandwidth_Output = lspQos.ShaperGrossBandwidth;
                                    lspQosData.ToNode.BurstSize_Output = lspQos.ShaperGrossBurstSize;

                                    // The first reverse-direction setting supplies the from node's
                                    // output and the to node's input.
                                    foreach (LspQosSettings lspQos1 in TDMServiceData.LspQosSettings)
                                    {
                                        if (lspQos.FromNodeAddress.ToString() == lspQos1.ToNodeAddress.ToString() && lspQos.ToNodeAddress.ToString() == lspQos1.FromNodeAddress.ToString())
                                        {
                                            //from
                                            lspQosData.FromNode.UserfulBandwidth_Output = lspQos1.ShaperUsefulBandwidth;
                                            lspQosData.FromNode.GrossBandwidth_Output = lspQos1.ShaperGrossBandwidth;
                                            lspQosData.FromNode.BurstSize_Output = lspQos1.ShaperGrossBurstSize;

                                            //to
                                            lspQosData.ToNode.UserfulBandwidth_Input = lspQos1.PolicerUsefulBandwidth;
                                            lspQosData.ToNode.GrossBandwidth_Input = lspQos1.PolicerGrossBandwidth;
                                            lspQosData.ToNode.BurstSize_Input = lspQos1.PolicerGrossBurstSize;
                                            break;
                                        }
                                    }

                                    data.LSPs.Add(lspQosData);
                                }
                            }

                            reportData.Add(data);
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning,
                            "ReportTypeServiceConfiguration: ReportingGetServiceConfigurationCircuitEmulationData - GetServiceData return data is null. ");

                    }
                }
                else
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error,
                        "ReportTypeServiceConfiguration: ReportingGetServiceConfigurationCircuitEmulationData error {0}",
                        result);
                }
            }

            // An empty list comes back when no address yields circuit emulation data.
            return reportData;
        }

        /// <summary>
        /// Fetches the whole sticky MAC wizard data and scans its per-service map for the entry
        /// whose key text equals the address text, returning that entry's flag. A failed fetch,
        /// null data or no matching key all return false; the first two cases are also logged. The
        /// Ethernet builder calls this once per address, so the full data is fetched again for
        /// every service.
        /// </summary>
        private bool ReportingGetServiceStickyMACStatus(
            Address address,
            out MethodResult result)
        {
            XtranStickyMacWizardData rawdata = ServiceConfigurationReportDataSource.RetrieveStickyMAC(out result);
            if (result.Success)
            {
                if (rawdata != null)
                {
                    XtranStickyMacWizardDataHandler stickymacData = new XtranStickyMacWizardDataHandler();
                    stickymacData.LoadWizardData(rawdata);
                    foreach (var service in stickymacData.ServiceStickyMacEnabled)
                    {
                        // Keys and the address are compared by their ToString text, not by object
                        // equality.
                        if (service.Key.ToString() == address.ToString())
                        {
                            return service.Value;
                        }
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning,
                        "ReportTypeServiceConfiguration: ReportingGetServiceStickyMACStatus - RetrieveStickyMAC return data is null. ");

                }
            }
            else
            {
                Logging.Write(KnownTracer.ReportServer, TracingLevel.Error,
                    "ReportTypeServiceConfiguration: ReportingGetServiceStickyMACStatus error {0}",
                    result);          
            }

            return false;
        }

        /// <summary>
        /// Reports whether lsps already holds an LSP between the two endpoints in either direction.
        /// For example, from "A" and to "B" match a name of "LSP Name: A &lt;-&gt; B" or "LSP Name:
        /// B &lt;-&gt; A". An empty list returns false.
        /// </summary>
        private bool ReportingCheckLSPName(List<ServiceConfigurationReportLSPQosObject> lsps, string lspFromName, string lspToName)
        {
            foreach (ServiceConfigurationReportLSPQosObject lsp in lsps)
            {
                string lsp1 = "LSP Name: " + lspFromName + " <-> " + lspToName;
                string lsp2 = "LSP Name: " + lspToName + " <-> " + lspFromName;

                if (lsp.LSPName == lsp1 || lsp.LSPName == lsp2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inverse of GetReportFileName. Unknown or null codes default to eEthernet rather than
        /// failing.
        /// </summary>
        private ServiceTypeEnum ReportSubTypeToServiceType(string reportSubType)
        {
            if (reportSubType == "SER")
            {
                return ServiceTypeEnum.eEthernet;
            }
            if (reportSubType == "SCR")
            {
                return ServiceTypeEnum.eCircuitEmulation;
            }
            // default is Ethernet
            return ServiceTypeEnum.eEthernet;
        }
        #endregion

    }
}
