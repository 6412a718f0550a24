/*
 * Builds the data behind the software report. For each stored node address it fetches the network
 * element and turns it into a node row. Each card whose name contains CSM or IFM becomes a child
 * row, filled from that card's measured property values. The node address list is the only state:
 * DeserializeReportLinks fills it from the report's stored links, SerializeReportLinks writes it
 * back as links, and GenerateReportDataSource reads it, so it must be filled first. Data access
 * goes through ISoftwareReportDataSource, resolved from the IoC container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.InventoryManager;

namespace BELROBEX.ReportServer
{
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeSoftwareReport : ReportType
    {
        /// <summary>
        /// Resolved from the IoC container on each access rather than held in a field, so every
        /// lookup below goes through the container again.
        /// </summary>
        private ISoftwareReportDataSource SoftwareReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<ISoftwareReportDataSource>();
            }
        }

        /// <summary>
        /// Nodes the report covers; SerializeReportLinks writes each one to the database as a
        /// report link.
        /// </summary>
        [DataMember]
        public List<Address> NodeAddressList { get; set; }

        public ReportTypeSoftwareReport()
        {
            // Starts empty so links can be appended and the list iterated without a null check.
            this.NodeAddressList = new List<Address>();
        }

        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            // Links are read with -1 as the transaction id rather than the one passed in. Each
            // link's element id is then mapped back to an address and appended to whatever the
            // list already holds.
            List<Belrobex_Lt_Reports_Link> reportLinks = database.GetReportLinksForReport(-1, reportId, ref result);

            foreach (Belrobex_Lt_Reports_Link reportLink in reportLinks)
            {
                Address address = SetElementAddress(database, reportLink.Lnk_Belrobex_NetworkElements, ref result);
                NodeAddressList.Add(address);
            }
        }

        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            // Stays OK for an empty address list; otherwise each lookup overwrites it, so the
            // caller sees the outcome of the last address only. A failed or null lookup skips that
            // node and is logged, and the remaining addresses are still processed.
            result = MethodResult.OK;
            List<SoftwareReportNodeObject> reportDataSource = new List<SoftwareReportNodeObject>();

            foreach (var address in this.NodeAddressList)
            {
                var element = this.SoftwareReportDataSource.GetNetworkElement(address, out result);

                if (result.Success)
                {
                    if (element != null)
                    {
                        var node = Convert_NetworkElementData_To_SoftwareReportNodeObject(element);
                        // The file name travels with each node row through TXCareInfo.
                        node.TXCareInfo.ReportFileName = reportFileName;
                        reportDataSource.Add(node);
                    }
                    else
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeSoftwareReport: Convert_NetworkElementData_To_SoftwareReportNodeObject for address {0} is null", address.ToString());
                }
                else
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "ReportTypeSoftwareReport: GenerateReportDataSource error {0}", result.ToString());
            }

            return reportDataSource;
        }

        /// <summary>
        /// Returns the text of the first measured property whose name matches, or null when nothing
        /// matches or the value is null; for example, asking for a name not in the list yields null
        /// rather than an exception.
        /// </summary>
        private static string GetMeasuredValueText(List<PropertyData> measuredValues, string propertyName)
        {
            var property = measuredValues.FirstOrDefault(val => val.PropertyName == propertyName);
            object value = property == null ? null : property.GetValue();
            return value == null ? null : value.ToString();
        }

        private SoftwareReportNodeObject Convert_NetworkElementData_To_SoftwareReportNodeObject(NetworkElementData data)
        {
            SoftwareReportNodeObject node = new SoftwareReportNodeObject();
            node.ChassisType = data.Type;
            node.ChassisName = data.Name;
            node.NodeID = data.Id;
            node.ChassisAddress = data.ElementAddress.ToString();

            // Only children whose names contain CSM or IFM become card rows; all other children
            // are left out of the report.
            if (data.Children.Count > 0)
                foreach (var child in data.Children)
                {
                    if (child.Name.Contains("CSM") || child.Name.Contains("IFM"))
                    {
                        SoftwareReportIFMObject ifm = new SoftwareReportIFMObject();
                        ifm.IFMType = child.Type;
                        ifm.IFMName = child.Name;
                        ifm.IFMAddress = child.ElementAddress.ToString();

                        MethodResult result;
                        List<PropertyData> configuredValues;
                        List<PropertyData> measuredValues;
                        // A null measured list drops this card from the report; the configured
                        // list is fetched by the same call but not used here.
                        this.SoftwareReportDataSource.GetPropertyValues(child.ElementAddress, out configuredValues, out measuredValues, out result);

                        if (measuredValues != null)
                        {
                            // CSM cards and interface cards expose the same information under
                            // different property names, chosen here by the address kind; each
                            // property name is the name of the matching type.
                            if (child.ElementAddress.IsCsmAddress)
                            {
                                // A property that is absent from the measured values leaves its
                                // field null instead of failing the whole report.
                                ifm.ActiveVersion = GetMeasuredValueText(measuredValues, typeof(CcCurrentVersion).Name);
                                var upgradeStatus = GetMeasuredValueText(measuredValues, typeof(CcUpgradeStatus).Name);
                                try
                                {
                                    // A missing status comes back as null, which Enum.Parse
                                    // rejects along with any text that isn't a member name or
                                    // number, so either case shows Unknown.
                                    ifm.UpgradeStatus = Enum.Parse(typeof(CcUpgradeStatus.Values), upgradeStatus).ToString();
                                }
                                catch
                                {
                                    ifm.UpgradeStatus = "Unknown";
                                }
                                ifm.BackupVersion = GetMeasuredValueText(measuredValues, typeof(CcSpareVersion).Name);
                                ifm.HardwareEdition = GetMeasuredValueText(measuredValues, typeof(SysHwEdition).Name);
                                ifm.BootloaderEdition = GetMeasuredValueText(measuredValues, typeof(SysBootloaderVersion).Name);
                                ifm.PowerFileVersion = GetMeasuredValueText(measuredValues, typeof(SysVoltageMonitorSettingsVersion).Name);
                                ifm.PLDVersion = GetMeasuredValueText(measuredValues, typeof(SysPldVersion).Name);
                            }
                            else
                            {
                                ifm.ActiveVersion = GetMeasuredValueText(measuredValues, typeof(IfcCurrentVersion).Name);
                                var upgradeStatus = GetMeasuredValueText(measuredValues, typeof(IfcUpgradeStatus).Name);
                                try
                                {
                                    ifm.UpgradeStatus = Enum.Parse(typeof(IfcUpgradeStatus.Values), upgradeStatus).ToString();
                                }
                                catch
                                {
                                    ifm.UpgradeStatus = "Unknown";
                                }
                                ifm.BackupVersion = GetMeasuredValueText(measuredValues, typeof(IfcSpareVersion).Name);
                                ifm.HardwareEdition = GetMeasuredValueText(measuredValues, typeof(IfcMgrHwEdition).Name);
                                ifm.BootloaderEdition = GetMeasuredValueText(measuredValues, typeof(IfcMgrBootLoaderVersion).Name);
                                ifm.PowerFileVersion = GetMeasuredValueText(measuredValues, typeof(IfcMgrVoltageMonitorSettingsVersion).Name);
                                // No PLD property is read for interface cards, so that column
                                // shows a dash.
                                ifm.PLDVersion = "-";
                            }

                            node.Children.Add(ifm);
                        }
                    }
                }

            return node;
        }

        /// <summary>
        /// Writes one link row per address, pairing this report's id with the database id of the
        /// element found at that address, all within the given transaction.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            foreach (Address address in this.NodeAddressList)
            {
                Belrobex_Networkelement node = database.GetNetworkElementByAddress(transactionId, address, ref result);

                Belrobex_Lt_Reports_Link reportLink = new Belrobex_Lt_Reports_Link();
                reportLink.Lnk_Belrobex_Reports = reportId;
                reportLink.Lnk_Belrobex_NetworkElements = node.NetworkElement_Id;

                database.InsertReportLink(transactionId, reportLink, ref result);
            }
        }

        /// <summary>
        /// Fixed code for this report type; the template name below is the same code with a
        /// trailing T.
        /// </summary>
        public override string GetReportFileName()
        {
            return "SWR";
        }

        public override string GetReportFileTemplateName()
        {
            return "SWRT";
        }

        /// <summary>
        /// Supplies the DevExpress layout that renders the node rows built by
        /// GenerateReportDataSource.
        /// </summary>
        protected override XtraReport CreateReport()
        {
            return new ReportServerDevExReport.SoftwareReport();
        }
    }
}
