/*
 * Turns a list of tunnel addresses into report rows, and stores or reloads that list as report
 * links in the configuration database. GenerateReportDataSource fetches each tunnel's connection
 * wizard data through a data source taken from the IoC container. For each tunnel it then fills
 * one TunnelConfigurationReportObject with its status, label rows, an optional LPS row, optional
 * ring protection rows and pseudowire rows. SerializeReportLinks writes one link row per address,
 * and DeserializeReportLinks reads the rows back and appends the addresses to TunnelAddressList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using static BELROBEX.NCDefinitions;
using BELROBEX.IocContainer;
using TXCare_Script;

namespace BELROBEX.ReportServer
{
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeTunnelConfigurationReport : ReportType
    {
        /// <summary>
        /// Only this list is marked as a data member here, so it is what this class adds to the
        /// contract-serialized report.
        /// </summary>
        [DataMember]
        public List<Address> TunnelAddressList { get; set; }

        /// <summary>
        /// The data source is resolved from the container on every access and is never cached in
        /// the instance.
        /// </summary>
        private ITunnelConfigurationReportDataSource TunnelConfigurationReportDataSource
        {
            get { return IoContainer.Container.GetInstanceOf<ITunnelConfigurationReportDataSource>(); }
        }

        public ReportTypeTunnelConfigurationReport()
            : base()
        {
            // Starting with an empty list lets DeserializeReportLinks append to it directly.
            TunnelAddressList = new List<Address>();
         }

        protected override XtraReport CreateReport()
        {
            return new TunnelConfigurationReport();
        }

        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            // The same result variable is reused by every call in the loop, so the value the
            // caller gets is whatever the last call left in it.
            result = MethodResult.OK;

            var tunnelConfigurationReportObjects = new List<TunnelConfigurationReportObject>();

            foreach (Address address in TunnelAddressList)
            {
                // A failed or null fetch only logs and skips that address; the remaining tunnels
                // are still reported.
                ConnectionWizardDataHandler wizardData = TunnelConfigurationReportDataSource.GetConnectionData(address, ref result);

                if (result.Success)
                {
                    if (wizardData != null)
                    {
                        var tunnelConfigReport = new TunnelConfigurationReportObject();
                        tunnelConfigReport.TXCareInfo.ReportFileName = reportFileName;

                        tunnelConfigReport.TunnelName = wizardData.ConnectionName;
                        // SelectedTopology is cast to TopologyTypes and shown by its enum name;
                        // Mesh is then relabelled "MultiPoint".
                        tunnelConfigReport.TunnelType = ((TopologyTypes)wizardData.SelectedTopology).ToString();

                        if (tunnelConfigReport.TunnelType == TopologyTypes.Mesh.ToString())
                        {
                            tunnelConfigReport.TunnelType = "MultiPoint";
                        }

                        // If the state lookup fails the tunnel is still reported, with status
                        // Indeterminate instead of being dropped.
                        AlarmSeverity state = TunnelConfigurationReportDataSource.GetState(address, out result);

                        if (result.Success)
                        {
                            tunnelConfigReport.Status = state.ToString();
                        }
                        else
                        {
                            tunnelConfigReport.Status = AlarmSeverity.Indeterminate.ToString();
                        }

                        // tunnel labels
                        foreach (LinkLabels labels in wizardData.LabelInformation)
                        {
                            var labelReport = new TunnelConfigurationReportTunnelObject();
                            labelReport.LinkName = labels.LspLinkInfo.Link.FullNameWithoutNodeName;
                            labelReport.ForwardLabel = labels.ForwardLabel;
                            labelReport.ReverseLabel = labels.ReverseLabel;
                            labelReport.LinkTermDevice1 = labels.LspLinkInfo.Link.FirstEndPoint.ToString();
                            labelReport.LinkTermDevice2 = labels.LspLinkInfo.Link.SecondEndPoint.ToString();

                            if (labels.LspLinkInfo.LSP.IsShareableLsp)
                            {
                                labelReport.Shared = "Yes";
                            }
                            else
                            {
                                labelReport.Shared = "No";
                            }

                            labelReport.MaintenanceID = labels.LspLinkInfo.LSP.MaintenanceId;

                            tunnelConfigReport.Tunnel.Add(labelReport);
                        }

                        // LPS
                        if (wizardData.BfdSessionInterval != -1)
                        {
                            var bidirectionalOAMReport = new TunnelConfigurationReportLPSObject();

                            bidirectionalOAMReport.WTRTime = wizardData.WtrTime;
                            bidirectionalOAMReport.Revertive = wizardData.IsProtectionRevertive.ToString();
                            bidirectionalOAMReport.BFDInterval = wizardData.BfdSessionInterval;

                            tunnelConfigReport.LPS.Add(bidirectionalOAMReport);
                        }

                        // Ring Protection
                        if (wizardData.ProtectNode != null && wizardData.NeighborNode != null)
                        {
                            // Finds the pseudowire joining the neighbor and protect nodes in
                            // either direction; its name is shown as the RPL port.
                            var rapsPW = wizardData.PseudoWires.FirstOrDefault(x => (x.SourceAddress.Equals(wizardData.NeighborNode) && x.DestinationAddress.Equals(wizardData.ProtectNode))
                                                                                  || (x.SourceAddress.Equals(wizardData.ProtectNode) && x.DestinationAddress.Equals(wizardData.NeighborNode)));

                            // One row per selected node; WTR time, revertive flag, BFD interval
                            // and ring priority are the same on every row.
                            foreach (Address node in wizardData.SelectedNodes)
                            {
                                var ringProtectionReport = new TunnelConfigurationReportRingProtectionObject();

                                // The ring id comes from the first RapsPseudowireInfo in the list,
                                // so every row gets the same id; it is left unset when there is
                                // none.
                                RapsPseudowireInfo rapsPw = wizardData.PseudoWires.OfType<RapsPseudowireInfo>().FirstOrDefault();
                                if (rapsPw != null)
                                {
                                    ringProtectionReport.RingID = rapsPw.RingId;
                                }

                                ringProtectionReport.DeviceName = node.Name;
                                if (rapsPW != null)
                                {
                                    ringProtectionReport.RPLPort = rapsPW.PwName;
                                }

                                // Example: with nodes A, B and C, where A is the protect node and
                                // B the neighbor, A is "Owner", B is "Neighbor", and C gets "--"
                                // with its RPL port cleared.
                                if (node.Equals(wizardData.ProtectNode))
                                {
                                    ringProtectionReport.DeviceRole = "Owner";
                                }
                                else if (node.Equals(wizardData.NeighborNode))
                                {
                                    ringProtectionReport.DeviceRole = "Neighbor";
                                }
                                else
                                {
                                    ringProtectionReport.RPLPort = String.Empty;
                                    ringProtectionReport.DeviceRole = "--";
                                }

                                ringProtectionReport.WTRTime = wizardData.WtrTime;
                                ringProtectionReport.Revertive = wizardData.IsProtectionRevertive.ToString();
                                ringProtectionReport.BFDInterval = wizardData.BfdSessionInterval;
                                ringProtectionReport.RingPriority = wizardData.RingPriority;

                                tunnelConfigReport.RingProtection.Add(ringProtectionReport);
                            }
                        }
                        // Pseudowires
                        foreach (RapsPseudowireInfo pw in wizardData.PseudoWires)
                        {
                            var pseudoWireReport = new TunnelConfigurationReportPWObject();

                            pseudoWireReport.PWID = pw.PseudowireId;
                            pseudoWireReport.PWName = pw.PwName;
                            // The name is built from the pseudowire's first tunnel address and its
                            // end points, for example "T1 - A -> B", so that list needs at least
                            // one entry.
                            pseudoWireReport.TunnelName = pw.TunnelAddressList[0].Name + " - " + pw.SourceAddress.Name + " -> " + pw.DestinationAddress.Name;
                            pseudoWireReport.SourceDevice = pw.SourceAddress.ToString();
                            pseudoWireReport.DestinationDevice = pw.DestinationAddress.ToString();
                            pseudoWireReport.ForwardLable = pw.LocalLabel;
                            pseudoWireReport.ReverseLable = pw.RemoteLabel;
                            pseudoWireReport.Priority = pw.Priority;
                            pseudoWireReport.MaintenanceID = pw.MaintenanceId;

                            tunnelConfigReport.PseudoWires.Add(pseudoWireReport);
                        }

                        tunnelConfigurationReportObjects.Add(tunnelConfigReport);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeTunnelConfigurationReport: GetConnectionData return data is null. ");
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "ReportTypeTunnelConfigurationReport: GetConnectionData error {0}", new object[] { result.ToString() });
                }
            }

            // The list may be empty, for instance when every fetch failed or the address list was
            // empty.
            return tunnelConfigurationReportObjects;
        }

        /// <summary>
        /// For each address the connection row is looked up by address.Id within the same
        /// transaction, and a link pairing the report id with that connection's id is inserted.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            foreach (Address address in TunnelAddressList)
            {
                // The result passes by ref through the lookup and the insert for every address in
                // turn.
                Belrobex_Connection connection = database.GetConnection(transactionId, address.Id, ref result);
                var reportLink = new Belrobex_Lt_Reports_Link
                {
                    Lnk_Belrobex_Reports = reportId,
                    Lnk_Belrobex_Connections = connection.Connection_Id
                };

                database.InsertReportLink(transactionId, reportLink, ref result);
            }

        }

        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            // The links are read with a transaction id of -1, not the transactionId passed in.
            List<Belrobex_Lt_Reports_Link> addresses = database.GetReportLinksForReport(-1, reportId, ref result);
            foreach (Belrobex_Lt_Reports_Link selectedAddress in addresses)
            {
                // Each stored connection id goes to SetConnectionAddress, and the Address it
                // returns is appended, so calling this twice repeats entries.
                Address address = SetConnectionAddress(database, selectedAddress.Lnk_Belrobex_Connections, ref result);
                TunnelAddressList.Add(address);
            }
        }

        public override string GetReportFileName()
        {
            // Fixed base name for the generated report file.
            return "TCR";
        }

        public override string GetReportFileTemplateName()
        {
            // Fixed base name for the report template file.
            return "TCRT";
        }

    }
}
