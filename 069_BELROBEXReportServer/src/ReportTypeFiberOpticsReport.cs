using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using TXCare_Script;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// Subclass of the fiber optics report. This class holds all fiber optics report specific methods and fields.
    /// </summary>
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeFiberOpticsReport : ReportType
    {
        #region --- DataMember ---
        [DataMember]
        public List<Address> AddressList { get; set; }

        [DataMember]
        public List<string> SfpTypeList { get; set; }
        #endregion --- DataMember ---

        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportTypeFiberOpticsReport"/> class.
        /// </summary>
        public ReportTypeFiberOpticsReport()
        {
            AddressList = new List<Address>();
            SfpTypeList = new List<string>();
        }
        #endregion

        protected override XtraReport CreateReport()
        {
            return new ReportServerDevExReport.FiberOpticsReport();
        }

        /// <summary>
        /// The tree is walked two levels below each node, and rows are built only for grandchildren
        /// (the ports). Each port type reads its own family of properties, and a port type is
        /// reported only when its matching SFP type is selected. The result is reset to OK at the
        /// end, so a failure on one node is only logged and never stops the report.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            List<FiberOpticsReportObject> list = new List<FiberOpticsReportObject>();

            foreach (var address in AddressList)
            {
                // A fresh Cookie is passed here instead of the scripting context's cookie, which
                // the other data-source calls use.
                NetworkElementData elementData = FiberOpticsReportDataSource.GetNetworkElement(address, new Cookie(), out result);
                if (result.Success)
                {
                    if (elementData != null)
                    {
                        foreach (NetworkElementData netEleNodeData in elementData.Children)
                        {
                            
                            foreach (NetworkElementData netEleLtpData in netEleNodeData.Children)
                            {
                                FiberOpticsReportObject fiberOpticsReport = new FiberOpticsReportObject();
                                fiberOpticsReport.TXCareInfo.ReportFileName = reportFileName;
                                fiberOpticsReport.Address = netEleLtpData.ElementAddress.ToString();
                                fiberOpticsReport.NodeID = netEleLtpData.ElementAddress.NodeAddress.Id;
                                fiberOpticsReport.NodeName = netEleLtpData.ElementAddress.NodeAddress.Name;

                                // These comparisons are exact, case-sensitive string matches on
                                // the port type, so a renamed type string silently drops those
                                // ports from the report.
                                if (netEleLtpData.Type == "1-10G-LW Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName._10G_BXD10.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMState, out result);
                                        // An empty or null state means no transceiver data for
                                        // this port, so the port is skipped without a row. Only
                                        // this first read is checked; failures on the later reads
                                        // leave whatever string came back.
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }
                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMNSApr, out result);
                                        fiberOpticsReport.SingalStatus =
                                         FiberOpticsReportDataSource.GetElementPropertyString(
                                             netEleLtpData.ElementAddress, PropertyName.PMSignalQualityDecision,
                                             out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMTransceiverFaults, out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalTxFault, out result);
                                        fiberOpticsReport.Temperature =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMTransceiverTemperature,
                                                out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalTxPower, out result);
                                        fiberOpticsReport.OpticalRxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalRxPower, out result);
                                            
                                        list.Add(fiberOpticsReport);
                                        // The continue ends handling of this port once a row is
                                        // added. Without it, the port could fall into a later type
                                        // check.
                                        continue;
                                    }
                                }
                                // Both 4-port types and the L3 1G type are gated by the _1G_BX10
                                // selection. Each reads its own numbered or script-specific
                                // property set.
                                if (netEleLtpData.Type == "4-GO-LW Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName._1G_BX10.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMState1, out result);
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }
                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMNSApr1, out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMSignalQualityDecision1,
                                                out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMTransceiverFaults1, out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalTxFault1, out result);
                                        fiberOpticsReport.Temperature =
                                           FiberOpticsReportDataSource.GetElementPropertyString(
                                               netEleLtpData.ElementAddress, PropertyName.PMTransceiverTemperature1,
                                               out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalTxPower1,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                         FiberOpticsReportDataSource.GetElementPropertyString(
                                             netEleLtpData.ElementAddress, PropertyName.PMOpticalRxPower1,
                                             out result);
                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }
                                if (netEleLtpData.Type == "4-GC-LW Combo Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName._1G_BX10.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMState2, out result);
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }
                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMNSApr2, out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMSignalQualityDecision2,
                                                out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMTransceiverFaults2, out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalTxFault2, out result);
                                        fiberOpticsReport.Temperature =
                                          FiberOpticsReportDataSource.GetElementPropertyString(
                                              netEleLtpData.ElementAddress, PropertyName.PMTransceiverTemperature2,
                                              out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PMOpticalTxPower2,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                        FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PMOpticalRxPower2,
                                            out result);
                                        
                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }

                                // The L3 ports use the PHScriptProp property names. Their fault
                                // and monitoring properties map onto the Optics and
                                // OpticalTransmitterFault columns differently from the PM-based
                                // ports above.
                                if (netEleLtpData.Type == "L3 1G FE Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName._1G_BX10.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PHScriptProp_SFP_State,
                                            out result);
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }

                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PHScriptProp_SFP_PR_NSApr,
                                                out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SFP_SignalQualityDecision, out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PHScriptProp_SFP_TX_Fault,
                                            out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SFP_TX_basic_monitoring_faults, out result);
                                        fiberOpticsReport.Temperature =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SFP_TX_enhanced_monitoring_temperature,
                                                out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SFP_TX_enhanced_monitoring_TX_power,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SFP_TX_enhanced_monitoring_RX_power,
                                                out result);

                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }

                                if (netEleLtpData.Type == "L3 10G FE Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName._10G_BXD10.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PHScriptProp_SPR_SFP_State,
                                            out result);
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }

                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.PHScriptProp_SPR_SFP_NSApr,
                                                out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SPR_SFP_SignalQualityDecision, out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.PHScriptProp_SPR_SFP_TX_Fault,
                                            out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SPR_SFP_TX_basic_monitoring_faults, out result);
                                        fiberOpticsReport.Temperature =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SPR_SFP_TX_enhanced_monitoring_temperature,
                                                out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SPR_SFP_TX_enhanced_monitoring_TX_power,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.PHScriptProp_SPR_SFP_TX_enhanced_monitoring_RX_power,
                                                out result);

                                        // This is the last type check, so no continue is needed
                                        // after the row is added.
                                        list.Add(fiberOpticsReport);

                                    }
                                }
                            }
                            
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportTypeFiberOpticsReport: GenerateReportDataSource elementData is null");
                    }
                    
                }
                else
                {
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "ReportTypeFiberOpticsReport: GenerateReportDataSource error {0}", result.ToString());
                }
            }
            // Overwrites any per-port property failure as well, so callers always see success
            // together with whatever rows were collected.
            result = MethodResult.OK;
            return list;
        }

        #region --- Methods ---
        #region --- IReportType implementations ---

        /// <summary>
        /// Serialize address list in database.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId,
            ref MethodResult result)
        {
            foreach (var address in AddressList)
            {
                Belrobex_Networkelement nwEl = database.GetNetworkElementByAddress(transactionId, address, ref result);

                var reportLink = new Belrobex_Lt_Reports_Link();
                reportLink.Lnk_Belrobex_Reports = reportId;
                reportLink.Lnk_Belrobex_NetworkElements = nwEl.NetworkElement_Id;

                database.InsertReportLink(transactionId, reportLink, ref result);
            }
        }

        /// <summary>
        /// Deserialize address list via database.
        /// </summary>
        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId,
            ref MethodResult result)
        {
            List<Belrobex_Lt_Reports_Link> links = database.GetReportLinksForReport(-1, reportId, ref result);
            foreach (var link in links)
            {
                var address = SetElementAddress(database, link.Lnk_Belrobex_NetworkElements, ref result);

                AddressList.Add(address);
            }
        }

        /// <summary>
        /// Report file name, for MEF and file system
        /// </summary>
        public override string GetReportFileName()
        {
            return "FOR";
        }

        /// <summary>
        /// Report template file name, for MEF and file system
        /// </summary>
        public override string GetReportFileTemplateName()
        {
            return "FORT";
        }
        #endregion --- IReportType implementations ---

        #region --- Cached services ---
        private IFiberOpticsReportDataSource FiberOpticsReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IFiberOpticsReportDataSource>();
            }
        }

        #endregion



        #endregion --- Methods ---

        /// <summary>
        /// Parses the comma-separated ReportSubType into SfpTypeList and trims each entry. For
        /// example, "1G_BX10, 10G_BXD10" yields two entries. Null or empty input leaves the list
        /// empty, which disables every port type.
        /// </summary>
        public override void SetReportSubType()
        {
            SfpTypeList.Clear();
            if (!string.IsNullOrEmpty(this.ReportSubType))
            {
                foreach (var split in ReportSubType.Split(','))
                {
                    SfpTypeList.Add(split.Trim());
                }
            }
        }

        /// <summary>
        /// This is the inverse of SetReportSubType. Entries must match the SFPTypeName enum names,
        /// because the filtering uses ToString of those values.
        /// </summary>
        public override string GetReportSubType()
        {
            return SfpTypeList.ToCommaSeparatedString();
        }
    }

    internal class FiberOpticsReportDataSource : IFiberOpticsReportDataSource
    {
        public string GetElementPropertyString(Address address, PropertyName propertyName, out MethodResult result)
        {
            IScriptingContext scripting = PythonTXCare.Context;

            // Properties are read with Selection.Measured, while the hardware inventory status
            // reads use Selection.Measured.
            return scripting.FirstElementManager.GetPropertyValueAsString(address, new PropertyIdentifier(propertyName.ToString()), Selection.Measured, scripting.Cookie, out result);
        }

        public NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result)
        {
            return PythonTXCare.Context.WcfNetworkConfiguratorClient.GetNetworkElement(elementAddress, cookie, out result);
        }
    }
}
