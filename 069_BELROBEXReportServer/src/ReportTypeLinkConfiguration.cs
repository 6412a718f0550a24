/*
 * Builds the rows of a link configuration report for a chosen set of nodes, and saves or reloads
 * that node choice as report links in the configuration database. GenerateReportDataSource hands
 * off to ReportingGetLinkConfiguration. That method gets a service-wizard data handler, the links
 * with usage, each link's usage, type and alarm state through ILinkConfigurationReportDataSource.
 * It then nests tunnel and service bandwidth objects under each link row. SerializeReportLinks
 * writes one database link per entry of NodeAddressList, and DeserializeReportLinks appends the
 * stored entries back to it. LinkConfigurationReportDataSource is the implementation that forwards
 * each call to the TXCare scripting context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.ReportServer.ReportServerDevExReport;

namespace BELROBEX.ReportServer
{
    
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeLinkConfiguration : ReportType
    {
        #region public variables
        /// <summary>
        /// Selected nodes; a link enters the report when either of its endpoints sits on one of
        /// these nodes, and the same list is what gets persisted as report links.
        /// </summary>
        [DataMember] public List<Address> NodeAddressList { get; set; }
        #endregion  // public variables

        #region constructors

        public ReportTypeLinkConfiguration()
        {
            // Starts empty so Contains and foreach work on a new instance; an empty list makes the
            // generated report contain no links.
            NodeAddressList = new List<Address>();
        }        

        #endregion // constructors

        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            // The returned object is a List<LinkConfigurationReportLinkObject>, empty when the
            // data handler or link list could not be obtained.
            return ReportingGetLinkConfiguration(reportFileName, out result);
        }

        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            // Each selected node becomes one row tying this report to the node's network element,
            // all inside the caller's transaction with result passed along by ref.
            foreach (Address address in NodeAddressList)
            {
                Belrobex_Networkelement ne = database.GetNetworkElementByAddress(transactionId, address, ref result);

                Belrobex_Lt_Reports_Link rep_link = new Belrobex_Lt_Reports_Link();
                rep_link.Lnk_Belrobex_Reports = reportId;
                // The report row is linked through the element's database id, not through its
                // address.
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
                // SetElementAddress turns the stored element id back into an Address; entries are
                // appended, so anything already in NodeAddressList stays and a second call adds
                // the same nodes again.
                Address address = SetElementAddress(database, link.Lnk_Belrobex_NetworkElements, ref result);
                NodeAddressList.Add(address);
            }
        }

        /// <summary>
        /// Fixed report file name for this type, paired with the template name below.
        /// </summary>
        public override string GetReportFileName()
        {
            return "LCR";
        }
        public override string GetReportFileTemplateName()
        {
            return "LCRT";
        }

        /// <summary>
        /// DevExpress layout object that renders this report type.
        /// </summary>
        protected override XtraReport CreateReport()
        {
            return new LinkConfigurationReport();
        }
        
        /// <summary>
        /// Produces one row per qualifying link; every early exit returns the empty list instead of
        /// throwing, so a failure yields a report with no rows plus a log entry.
        /// </summary>
        private List<LinkConfigurationReportLinkObject> ReportingGetLinkConfiguration(string reportFileName, out MethodResult result)
        {
            result = new MethodResult();

            List<LinkConfigurationReportLinkObject> reportData = new List<LinkConfigurationReportLinkObject>();

            // Fetching the handler can fail through result or by returning null; both cases are
            // checked separately below.
            IServiceWizardDataHandler dataHandler = LinkConfigurationReportDataSource.RetrieveLinkConfigurationDataHandler(ref result);
            if (result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                      "ReportTypeLinkConfiguration: ReportingGetLinkConfiguration error {0}",
                                      result.ToString());
                return reportData;
            }

            if (dataHandler == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                              "ReportTypeLinkConfiguration: RetrieveLinkConfigurationDataHandler return data is null");
                return reportData;
            }

            // Each LinkAddress has two endpoints, and their node addresses drive the filter below.
            List<LinkAddress> allConnections = LinkConfigurationReportDataSource.GetAllKnownLinksWithUsage(dataHandler);
            if (allConnections == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                              "ReportTypeLinkConfiguration: GetAllKnownLinksWithUsage return data is null");
                return reportData;
            }

            foreach (LinkAddress address in allConnections)
            {
                // Keeps a link if at least one endpoint's node is selected: a link between nodes A
                // and B is kept when only A is in NodeAddressList, and skipped when neither is.
                if ((NodeAddressList.Contains(address.FirstEndPoint.NodeAddress) == false) &&
                    (NodeAddressList.Contains(address.SecondEndPoint.NodeAddress) == false))
                {
                    continue;
                }

                // Links without usage data are skipped entirely, so they produce no row rather
                // than a partial one.
                LinkUsage linkUsage = LinkConfigurationReportDataSource.GetLinkUsageForLink(dataHandler, address);
                if (linkUsage == null)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                                  "ReportTypeLinkConfiguration: GetLinkUsageForLink for address {0} return data is null", address.ToString());
                    continue;
                }

                LinkConfigurationReportLinkObject linkReportData = new LinkConfigurationReportLinkObject();
                linkReportData.TXCareInfo.ReportFileName = reportFileName;
                linkReportData.LinkName = address.Name;
                linkReportData.LinkTermination1 = address.FirstEndPoint.ToString();
                linkReportData.LinkTermination2 = address.SecondEndPoint.ToString();
                // Layer 1 capacity is shown as the link bandwidth, layer 2 capacity as the minimum
                // total bandwidth, and the reserved bandwidth as DCN bandwidth.
                linkReportData.LinkBandwidth = linkUsage.LinkCapacityLayer1;
                linkReportData.MinTotalLinkBandwidth = linkUsage.LinkCapacityLayer2;
                linkReportData.DcnBandwidth = linkUsage.ReservedBandwidth;
                // This call overwrites result, and GetLinkState overwrites it again, so after the
                // loop result holds the outcome of the last link's state query.
                linkReportData.LinkType = ReportingGetLinkTypeByLinkAddress(address, out result);
                // Totals start at zero and grow over every service of every tunnel on this link.
                linkReportData.TotalForwardCIR = 0;
                linkReportData.TotalReverseCIR = 0;

                PropertyData linkStateProperty = LinkConfigurationReportDataSource.GetLinkState(address, out result);
                if  (result.Success)
                {
                    // The link state property carries an int that is cast to AlarmSeverity, and
                    // its enum name becomes the status text; a failed query gives the name of
                    // AlarmSeverity.None.
                    linkReportData.Status = ((AlarmSeverity) ((GenericPropertyData<int>) linkStateProperty).Value).ToString();
                }
                else
                {
                    linkReportData.Status = AlarmSeverity.None.ToString();
                }

                // find all the tunnels and proceed for each one of it.
                foreach (KeyValuePair<Address, LinkConnectionUsage> connectionUsage in linkUsage.ConnectionUsage)
                {
                    // One tunnel object per connection usage entry, labelled with the entry's
                    // address key.
                    LinkConfigurationReportTunnelObject tunnelDataObject = new LinkConfigurationReportTunnelObject();
                    tunnelDataObject.TunnelAddress = connectionUsage.Key.ToString();

                    LinkConnectionUsage connectionUsageObject = connectionUsage.Value;
                    // The forward profiles decide which services are listed; a service that
                    // appears only among the reverse profiles gets no entry.
                    foreach (KeyValuePair<Address, BandwidthProfile> bandwidthProfile in connectionUsageObject.ForwardBandwidthProfiles)
                    {
                        LinkConfigurationReportServiceObject serviceObject = new LinkConfigurationReportServiceObject();
                        serviceObject.ServiceAddress = bandwidthProfile.Key.ToString();

                        // A separate result keeps a failed service lookup from touching the outer
                        // result; on failure ServicePriority is simply not set.
                        MethodResult methodResult = MethodResult.OK;                      
                        IServiceWizardDataHandler serviceData = LinkConfigurationReportDataSource.GetServiceData(bandwidthProfile.Key, ref methodResult);
                        if (methodResult.Success && (serviceData != null))
                        {
                            // Priority 3, for example, is shown as "P3".
                            serviceObject.ServicePriority = "P" + serviceData.ServicePriority;
                        }

                        serviceObject.ForwardCIR = bandwidthProfile.Value.Cir;
                        serviceObject.ForwardCBS = bandwidthProfile.Value.Cbs;
                        // Two services with forward CIR 10 and 20 give TotalForwardCIR 30.
                        linkReportData.TotalForwardCIR = linkReportData.TotalForwardCIR + bandwidthProfile.Value.Cir;

                        BandwidthProfile reverseBandwidthProfile;
                        // The reverse profile is matched by the same service address key; when it
                        // is missing, the reverse fields keep their defaults, the reverse total is
                        // unchanged and only a warning is logged.
                        if (connectionUsageObject.ReverseBandwidthProfiles.TryGetValue(bandwidthProfile.Key, out reverseBandwidthProfile) == true)
                        {
                            serviceObject.ReverseCIR = reverseBandwidthProfile.Cir;
                            serviceObject.ReverseCBS = reverseBandwidthProfile.Cbs;
                            linkReportData.TotalReverseCIR = linkReportData.TotalReverseCIR + reverseBandwidthProfile.Cir;
                        }
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                                          "ReportTypeLinkConfiguration: Get ReverseCIR and ReverseCBS failed");
                        }

                        tunnelDataObject.Services.Add(serviceObject);
                    }

                    linkReportData.Tunnels.Add(tunnelDataObject);
                }

                reportData.Add(linkReportData);
            }

            return reportData;
        }

        /// <summary>
        /// Gets the full list of configured links on every call, once per report row. It returns a
        /// display name for the first link whose two endpoints match in the same order, or
        /// "DefaultLinkType" when nothing matches or the query fails.
        /// </summary>
        private string ReportingGetLinkTypeByLinkAddress(LinkAddress linkAddress, out MethodResult result)
        {
            List<BELROBEX.Links.LinkData> configuredLinks = new List<BELROBEX.Links.LinkData>();
            configuredLinks = LinkConfigurationReportDataSource.RetrieveAllConfiguredLinks(out result);
            if (result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                              "ReportTypeLinkConfiguration: ReportingGetLinkTypeByLinkAddress error {0} for {1}",
                              result.ToString(), linkAddress.ToString());
                return "DefaultLinkType";
            }

            if (configuredLinks != null)
            {
                foreach (BELROBEX.Links.LinkData linkData in configuredLinks)
                {
                    // Endpoints are compared by their string forms and in order, so a configured
                    // link stored with its endpoints swapped does not match.
                    if ((linkData.LinkAddress.FirstEndPoint.ToString() == linkAddress.FirstEndPoint.ToString()) &&
                        (linkData.LinkAddress.SecondEndPoint.ToString() == linkAddress.SecondEndPoint.ToString()))
                    {
                        // Three LAN/WAN type names are mapped to readable Ethernet labels, and any
                        // other type name is returned unchanged.
                        if (linkData.LinkType == "LANWAN1GLink")
                        {
                            return "Ethernet 1G";
                        }
                        else if (linkData.LinkType == "LANWAN10GLink")
                        {
                            return "Ethernet 10G";
                        }
                        else if (linkData.LinkType == "LANWAN40GLink")
                        {
                            return "Ethernet 40G";
                        }
                        else
                        {
                            return linkData.LinkType;
                        }
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                              "ReportTypeLinkConfiguration: ReportingGetLinkTypeByLinkAddress return data is null for {0}",
                              linkAddress.ToString());
            }

            return "DefaultLinkType";
        }

        /// <summary>
        /// Resolved from the IoC container on each access, so whichever
        /// ILinkConfigurationReportDataSource is registered there serves every call.
        /// </summary>
        private ILinkConfigurationReportDataSource LinkConfigurationReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<ILinkConfigurationReportDataSource>();
            }
        }
    }

    /// <summary>
    /// Default data source; each method forwards directly to the TXCare scripting layer without
    /// checks of its own.
    /// </summary>
    internal class LinkConfigurationReportDataSource : ILinkConfigurationReportDataSource 
    {
        #region ILinkConfigurationReportDataSource

        public IServiceWizardDataHandler RetrieveLinkConfigurationDataHandler(ref MethodResult result)
        {
            return TXCare_Script.PythonTXCare.RetrieveDetailedLinkUsage(ref result);
        }

        public List<BELROBEX.Links.LinkData> RetrieveAllConfiguredLinks(out MethodResult result)
        {
            // Passes a new Cookie on each call.
            return TXCare_Script.PythonTXCare.Context.WcfNetworkConfiguratorClient.GetAllConfiguredLinks(new Cookie(), out result);
        }

        public List<LinkAddress> GetAllKnownLinksWithUsage(IServiceWizardDataHandler dataHandler)
        {
            // GetAllKnownLinksWithUsage is read as a property of the handler, not called as a
            // method.
            return dataHandler.GetAllKnownLinksWithUsage;
        }

        public LinkUsage GetLinkUsageForLink(IServiceWizardDataHandler dataHandler,  LinkAddress address)
        {
            return dataHandler.GetLinkUsageForLink(address);
        }

        public IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result)
        {
            return TXCare_Script.PythonTXCare.GetServiceData(address, ref result);
        }

        public PropertyData GetLinkState(LinkAddress address, out MethodResult result)
        {
            TXCare_Script.IScriptingContext context = TXCare_Script.PythonTXCare.Context;
            // Uses the scripting context's own cookie, unlike the configured-links query above.
            return context.WcfNetworkMonitorClient.GetLinkState(address, context.Cookie, out result);
        }

        #endregion  // ILinkConfigurationReportDataSource
    }
}
