/*
 * Builds the rows for the hardware inventory report. For each selected node address it loads the
 * network element tree and turns it into a three-level tree of node, module (IFM) and port report
 * objects. Status fields come from separate property reads: three for the node and one for each
 * module and port. These go through an IHardwareInventoryReportDataSource taken from the IoC
 * container. A failed read is logged and leaves that field unset, and the report goes on. Node
 * addresses are persisted as report link rows, and an address with no network element row is
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;
using BELROBEX.IocContainer;
using TXCare_Script;
using NetworkElementData = BELROBEX.Common.Model.NetworkElementData;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// Subclass of the hardware inventory report. This class holds all hardware inventory report specific methods and fields.
    /// </summary>
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeHardwareInventory : ReportType
    {
        #region --- DataMember ---
        /// <summary>
        /// Selected node addresses; each address that resolves to an element gives one node row.
        /// </summary>
        [DataMember]
        public List<Address> NodeAddressList { get; set; }
        #endregion --- DataMember ---

        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportTypeHardwareInventory"/> class.
        /// </summary>
        public ReportTypeHardwareInventory()
        {
            // A new report starts with no nodes selected.
            NodeAddressList = new List<Address>();
        }
        #endregion

        /// <summary>
        /// result ends as the outcome of the last address processed. With an empty list it stays OK
        /// and an empty list is returned.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            result = MethodResult.OK;

            List<HardwareInventoryReportNodeObject> elementList =
                new List<HardwareInventoryReportNodeObject>();

            foreach (var address in NodeAddressList)
            {
                // On failure the error is logged inside ReportingGetNetworkElement and again
                // below.
                var nwElement = ReportingGetNetworkElement(address, out result);

                if (result.Success)
                {
                    if (nwElement != null)
                    {
                        // The conversion makes further status reads for the node, each module and
                        // each port, so the cost grows with the size of the tree.
                        var reportObject = Convert_NetworkElementData_To_HardwareInventoryReport_Node_Object(nwElement);
                        reportObject.TXCareInfo.ReportFileName = reportFileName;
                        elementList.Add(reportObject);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportTypeHardwareInventory: ReportingGetNetworkElement for address {0} is null", address.ToString());
                    }
                }
                else
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "ReportTypeHardwareInventory: GenerateReportDataSource error {0}", result.ToString());
                }
            }
            return elementList;
        }

        #region --- Methods ---
        #region --- IReportType implementations ---
        /// <summary>
        /// Serialize address list in database.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            foreach (var address in NodeAddressList)
            {
                Belrobex_Networkelement nwEl = database.GetNetworkElementByAddress(transactionId, address, ref result);
                // An address without a matching row is logged with the lookup result and skipped,
                // so the remaining addresses still get their links.
                if (nwEl == null)
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "ReportTypeHardwareInventory: no network element row for address {0}: {1}", address.ToString(), result.ToString());
                    continue;
                }

                var reportLink = new Belrobex_Lt_Reports_Link();
                reportLink.Lnk_Belrobex_Reports = reportId;
                reportLink.Lnk_Belrobex_NetworkElements = nwEl.NetworkElement_Id;

                database.InsertReportLink(transactionId, reportLink, ref result);
            }

        }

        /// <summary>
        /// Deserialize address list via database.
        /// </summary>
        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            // Rebuilds NodeAddressList by appending one Address for each stored link of reportId.
            List<Belrobex_Lt_Reports_Link> links = database.GetReportLinksForReport(-1, reportId, ref result);
            foreach (var link in links)
            {
                var address = SetElementAddress(database, link.Lnk_Belrobex_NetworkElements, ref result);
                NodeAddressList.Add(address);
            }
        }

        /// <summary>
        /// Report file name, for MEF and file system
        /// </summary>
        public override string GetReportFileName()
        {
            // File name of the hardware inventory report; the template name below adds a trailing
            // T.
            return "HIR";
        }

        /// <summary>
        /// Report template file name, for MEF and file system
        /// </summary>
        public override string GetReportFileTemplateName()
        {
            return "HIRT";
        }
        #endregion --- IReportType implementations ---

        protected override XtraReport CreateReport()
        {
            return new ReportServerDevExReport.HardwareInventoryReport();
        }

		#region --- Report Data Source ---

        /// <summary>
        /// Gets the network element.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="result">The method result.</param>
        /// <returns>NetworkElementData</returns>
        private NetworkElementData ReportingGetNetworkElement(Address address, out MethodResult result)
        {
            // The element is returned only when result reports success; on failure the error is
            // logged and null is returned.
            var element =
                HardwareInventoryReportDataSource.GetNetworkElement(address, out result);

            if (result.Success)
            {
                return element;
            }

            Logging.Write(KnownTracer.ReportServer, TracingLevel.Error,
                "ReportTypeHardwareInventory: ReportingGetNetworkElement error {0} for address {1} ", result.ToString(),
                address.ToString());
            return null;
        }

        private string ReportingGetNetworkElementStatus(Address address, string propertyString, out MethodResult result)
        {
            result = MethodResult.OK;

            string value =
                HardwareInventoryReportDataSource.GetNetworkElementStatus(address, propertyString, out result);

            if (result.Success)
            {
                return value;
            }

            Logging.Write(KnownTracer.ReportServer, TracingLevel.Error,
                "ReportTypeHardwareInventory: ReportingGetNetworkElementStatus error {0} for address {1} ",
                result.ToString(), address.ToString());
            // On failure "Unknown" is returned, but the converters assign a status only on
            // success, so a failed read leaves the field at its default.
            return "Unknown";
        }
        #endregion
		
        #region --- Scripting wrapper ---

        #region --- NetworkElementData ---
        /// <summary>
        /// Converts the network element data of a node into a hardware inventory node object.
        /// </summary>
        /// <param name="data">The network element data of the node.</param>
        private HardwareInventoryReportNodeObject Convert_NetworkElementData_To_HardwareInventoryReport_Node_Object(NetworkElementData data)
        {
            var returnData = new HardwareInventoryReportNodeObject();

            returnData.ChassisType = data.Type;
            returnData.ChassisName = data.Name;
            returnData.NodeID = data.Id;
            // The node's address text is used for display and is also the address that the status
            // reads below query.
            returnData.ChassisAddress = data.ElementAddress.ToString();

            MethodResult methodResult;
            // Three status reads on the node, each keyed by the name of a PropertyName member.
            string line = ReportingGetNetworkElementStatus(data.ElementAddress, PropertyName.LineState.ToString(), out methodResult);
            if (methodResult.Success)
            {
                returnData.LineStatus = line;
            }

            string sysConnStatus = ReportingGetNetworkElementStatus(data.ElementAddress, PropertyName.ConnectionState.ToString(), out methodResult);
            if (methodResult.Success)
            {
                returnData.ConnectionStatus = sysConnStatus;
            }

            string status = ReportingGetNetworkElementStatus(data.ElementAddress, PropertyName.AlarmStateProperty.ToString(), out methodResult);
            if (methodResult.Success)
            {
                returnData.Status = status;
            }
            if (data.Children.Count > 0)
            {                
                foreach (var child in data.Children)
                {               
                    var ifmReport = Convert_NetworkElementData_To_HardwareInventoryReport_IFM_Object(child);
                    // A module is left out only when its name contains "BE" and its address also
                    // contains "PORT". For example, a module named "BE-1" whose address lacks
                    // "PORT" is kept. Both tests are case-sensitive.
                    if (!ifmReport.IFMName.Contains("BE") || !ifmReport.IFMAddress.Contains("PORT"))
                        returnData.Children.Add(ifmReport);
                }
            }
            return returnData;
        }

        /// <summary>
        /// Builds one module row with its alarm status and converts each direct child into a port
        /// row.
        /// </summary>
        private HardwareInventoryReportIFMObject Convert_NetworkElementData_To_HardwareInventoryReport_IFM_Object(NetworkElementData data)
        {
            var returnData = new HardwareInventoryReportIFMObject();

            returnData.IFMType = data.Type;
            returnData.IFMName = data.Name;
            returnData.IFMAddress = data.ElementAddress.ToString();

            MethodResult methodResult;
            string status = ReportingGetNetworkElementStatus(data.ElementAddress, PropertyName.AlarmStateProperty.ToString(), out methodResult);
            if (methodResult.Success)
            {
                returnData.Status = status;
            }

            // Each direct child becomes a port row; children below the ports are not visited.
            if (data.Children.Count > 0)
            {
                foreach (var child in data.Children)
                {
                    var portReport = Convert_NetworkElementData_To_HardwareInventoryReport_Port_Object(child);
                    returnData.Children.Add(portReport);
                }
            }
            return returnData;
        }

        /// <summary>
        /// Leaf of the tree: type, name, address and alarm status of one port.
        /// </summary>
        private HardwareInventoryReportPortObject Convert_NetworkElementData_To_HardwareInventoryReport_Port_Object(NetworkElementData data)
        {
            var returnData = new HardwareInventoryReportPortObject();

            returnData.PortType = data.Type;
            returnData.PortName = data.Name;
            returnData.PortAddress = data.ElementAddress.ToString();

            MethodResult methodResult;
            string status = ReportingGetNetworkElementStatus(data.ElementAddress, PropertyName.AlarmStateProperty.ToString(), out methodResult);
            if (methodResult.Success)
            {
                returnData.Status = status;
            }

            return returnData;
        }
        #endregion
        #endregion

        #region --- Cached services ---

        /// <summary>
        /// Resolved from the IoC container on every access; no instance is stored in this class.
        /// </summary>
        private IHardwareInventoryReportDataSource HardwareInventoryReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IHardwareInventoryReportDataSource>();
            }
        }
        #endregion

        #endregion --- Methods ---
    }

    /// <summary>
    /// Default IHardwareInventoryReportDataSource, working through the global PythonTXCare
    /// scripting context.
    /// </summary>
    internal class HardwareInventoryReportDataSource : IHardwareInventoryReportDataSource
    {
        public Common.Model.NetworkElementData GetNetworkElement(Address address, out MethodResult result)
        {
            IScriptingContext scripting = PythonTXCare.Context;

            // The element tree is requested with the context's cookie.
            return scripting.WcfNetworkConfiguratorClient.GetNetworkElement(address, scripting.Cookie, out result);
        }

        public string GetNetworkElementStatus(Address address, string propertyString, out MethodResult result)
        {
            IScriptingContext scripting = PythonTXCare.Context;

            // Status reads use Selection.Measured. Any change here affects every chassis, module
            // and port row.
            return scripting.FirstElementManager.GetPropertyValueAsString(address, new PropertyIdentifier(propertyString), Selection.Measured, scripting.Cookie, out result);
        }
    }
}
