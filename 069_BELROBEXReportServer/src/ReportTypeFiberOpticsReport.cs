/*
 * Builds the rows for the fiber optics report. For each selected address it loads the network
 * element tree and walks two levels down to the ports. Each port whose type is one of five known
 * optical port types, and whose module kind (SFP or XFP) is selected, gives a
 * FiberOpticsReportObject filled from eight property reads. The element tree and the property
 * reads come from an IFiberOpticsReportDataSource taken from the IoC container, which
 * FiberOpticsReportDataSource implements through the scripting context. The selected kinds travel
 * as the comma-separated ReportSubType string, and the addresses are kept as report link rows.
 */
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
        /// <summary>
        /// Addresses whose element trees are scanned; each one costs one network element request
        /// plus property reads for its matching ports.
        /// </summary>
        [DataMember]
        public List<Address> AddressList { get; set; }

        /// <summary>
        /// Module kinds to include, as names of SFPTypeName members, filled from ReportSubType by
        /// SetReportSubType. A port is reported only if its kind is listed, so an empty list gives
        /// an empty report.
        /// </summary>
        [DataMember]
        public List<string> SfpTypeList { get; set; }
        #endregion --- DataMember ---

        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportTypeFiberOpticsReport"/> class.
        /// </summary>
        public ReportTypeFiberOpticsReport()
        {
            // Both lists start empty, so a new report selects no addresses and no module kinds.
            AddressList = new List<Address>();
            SfpTypeList = new List<string>();
        }
        #endregion

        protected override XtraReport CreateReport()
        {
            return new ReportServerDevExReport.FiberOpticsReport();
        }

        /// <summary>
        /// Walks element, then child, then grandchild, and treats each grandchild as a port. A port
        /// yields at most one row, and only when its Type string exactly equals one of the port
        /// type names checked below.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            List<FiberOpticsReportObject> list = new List<FiberOpticsReportObject>();

            foreach (var address in AddressList)
            {
                // Each request gets a new Cookie; the property reads further down use the
                // scripting context's cookie instead.
                NetworkElementData elementData = FiberOpticsReportDataSource.GetNetworkElement(address, new Cookie(), out result);
                if (result.Success)
                {
                    if (elementData != null)
                    {
                        // First level under the element; its own properties are not read, it only
                        // groups the ports.
                        foreach (NetworkElementData netEleNodeData in elementData.Children)
                        {
                            
                            foreach (NetworkElementData netEleLtpData in netEleNodeData.Children)
                            {
                                // Address, node id and node name are set before the type checks. A
                                // row that a continue skips is discarded without being added.
                                FiberOpticsReportObject fiberOpticsReport = new FiberOpticsReportObject();
                                fiberOpticsReport.TXCareInfo.ReportFileName = reportFileName;
                                fiberOpticsReport.Address = netEleLtpData.ElementAddress.ToString();
                                fiberOpticsReport.NodeID = netEleLtpData.ElementAddress.NodeAddress.Id;
                                fiberOpticsReport.NodeName = netEleLtpData.ElementAddress.NodeAddress.Name;

                                // A 10G port is treated as an XFP module, so its row is built only
                                // when XFP is selected. Otherwise the later checks run, none of
                                // them matches this type string, and no row is made.
                                if (netEleLtpData.Type == "1-10G-LW Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName.XFP.ToString()))
                                    {
                                        // The range value also serves as a presence test: a null
                                        // or empty string means the port is skipped before the
                                        // other seven reads.
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.Glan10XfpRange, out result);
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }
                                        // Each remaining read overwrites result. The row takes
                                        // whatever string each read returns, and only the last
                                        // read's result is left afterwards.
                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Glan10XfpWaveLength, out result);
                                        fiberOpticsReport.SingalStatus =
                                         FiberOpticsReportDataSource.GetElementPropertyString(
                                             netEleLtpData.ElementAddress, PropertyName.Glan10XfpAlarmLosWithAlarm,
                                             out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.Glan10XfpAlarmHwWithAlarm, out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Glan10XfpAlarmTxFault, out result);
                                        fiberOpticsReport.Temperature =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Glan10XfpTemperature,
                                                out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Glan10XfpTxPower, out result);
                                        fiberOpticsReport.OpticalRxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Glan10XfpRxPower, out result);
                                            
                                        // After adding the row, continue skips the later type
                                        // checks for this port.
                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }
                                // The four-port module type is treated as SFP and read through the
                                // Golw property set.
                                if (netEleLtpData.Type == "4-GO-LW Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName.SFP.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.GolwSfpRange, out result);
                                        // Same presence test as in the 10G branch: no range value,
                                        // no row.
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }
                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GolwSfpWaveLength, out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GolwSfpAlarmLosWithAlarm,
                                                out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.GolwSfpAlarmHwWithAlarm, out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GolwSfpAlarmTxFault, out result);
                                        fiberOpticsReport.Temperature =
                                           FiberOpticsReportDataSource.GetElementPropertyString(
                                               netEleLtpData.ElementAddress, PropertyName.GolwSfpTemperature,
                                               out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GolwSfpTxPower,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                         FiberOpticsReportDataSource.GetElementPropertyString(
                                             netEleLtpData.ElementAddress, PropertyName.GolwSfpRxPower,
                                             out result);
                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }
                                // The combo port is also SFP and is read through the Glan property
                                // set, which is separate from the Glan10Xfp set used for the 10G
                                // port.
                                if (netEleLtpData.Type == "4-GC-LW Combo Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName.SFP.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.GlanSfpRange, out result);
                                        // An empty or null range skips the port before any further
                                        // read.
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }
                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GlanSfpWaveLength, out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GlanSfpAlarmLosWithAlarm,
                                                out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.GlanSfpAlarmHwWithAlarm, out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GlanSfpAlarmTxFault, out result);
                                        fiberOpticsReport.Temperature =
                                          FiberOpticsReportDataSource.GetElementPropertyString(
                                              netEleLtpData.ElementAddress, PropertyName.GlanSfpTemperature,
                                              out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.GlanSfpTxPower,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                        FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.GlanSfpRxPower,
                                            out result);
                                        
                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }

                                // The L3 1G port is SFP and is read through the Ifm9l3Sfp property
                                // set.
                                if (netEleLtpData.Type == "L3 1G FE Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName.SFP.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.Ifm9l3SfpRange,
                                            out result);
                                        // The same range-based presence test applies to this port
                                        // type.
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }

                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Ifm9l3SfpWaveLength,
                                                out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3SfpAlarmLos, out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.Ifm9l3SfpAlarmTxFault,
                                            out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3SfpAlarmHw, out result);
                                        fiberOpticsReport.Temperature =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3SfpTemperature,
                                                out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3SfpTxPower,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3SfpRxPower,
                                                out result);

                                        list.Add(fiberOpticsReport);
                                        continue;
                                    }
                                }

                                // The L3 10G port is XFP and is read through the Ifm9l3Xfp
                                // property set. It is the last check, so no continue is needed
                                // after adding the row.
                                if (netEleLtpData.Type == "L3 10G FE Port")
                                {
                                    if (SfpTypeList.Contains(SFPTypeName.XFP.ToString()))
                                    {
                                        fiberOpticsReport.Type = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.Ifm9l3XfpRange,
                                            out result);
                                        // With no range value this port adds nothing.
                                        if (fiberOpticsReport.Type == "" || fiberOpticsReport.Type == null)
                                        {
                                            continue;
                                        }

                                        fiberOpticsReport.LaserWaveLength =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress, PropertyName.Ifm9l3XfpWaveLength,
                                                out result);
                                        fiberOpticsReport.SingalStatus =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3XfpAlarmLos, out result);
                                        fiberOpticsReport.Optics = FiberOpticsReportDataSource.GetElementPropertyString(
                                            netEleLtpData.ElementAddress, PropertyName.Ifm9l3XfpAlarmTxFault,
                                            out result);
                                        fiberOpticsReport.OpticalTransmitterFault =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3XfpAlarmHw, out result);
                                        fiberOpticsReport.Temperature =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3XfpTemperature,
                                                out result);
                                        fiberOpticsReport.OpticalTxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3XfpTxPower,
                                                out result);
                                        fiberOpticsReport.OpticalRxPower =
                                            FiberOpticsReportDataSource.GetElementPropertyString(
                                                netEleLtpData.ElementAddress,
                                                PropertyName.Ifm9l3XfpRxPower,
                                                out result);

                                        list.Add(fiberOpticsReport);

                                    }
                                }
                            }
                            
                        }
                    }
                    else
                    {
                        // A null element with a successful result is logged at information level,
                        // and the address contributes no rows.
                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportTypeFiberOpticsReport: GenerateReportDataSource elementData is null");
                    }
                    
                }
                else
                {
                    // A failed element request is logged as an error, and the loop moves on to the
                    // next address.
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Error, "ReportTypeFiberOpticsReport: GenerateReportDataSource error {0}", result.ToString());
                }
            }
            // Set after all addresses are processed, so failures for single addresses or property
            // reads reach the caller only through the log; the list holds the rows that were
            // built.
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
            // One link row per address, stored with the id of the network element row found for
            // that address.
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
            // Rebuilds AddressList by appending one Address for each stored link of reportId.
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
            // File name of the fiber optics report; the template name below adds a trailing T.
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
        /// <summary>
        /// Resolved from the IoC container on every access; no instance is stored in this class.
        /// </summary>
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
        /// Rebuilds SfpTypeList from ReportSubType. For example, "SFP, XFP" gives ["SFP", "XFP"]
        /// after trimming, and a null or empty string leaves the list empty, which selects no
        /// ports.
        /// </summary>
        public override void SetReportSubType()
        {
            SfpTypeList.Clear();
            if (!string.IsNullOrEmpty(this.ReportSubType))
            {
                // Empty pieces, such as the one after a trailing comma, are added as empty
                // strings.
                foreach (var split in ReportSubType.Split(','))
                {
                    SfpTypeList.Add(split.Trim());
                }
            }
        }

        /// <summary>
        /// Reverse of SetReportSubType, built from the current list with the ToCommaSeparatedString
        /// extension.
        /// </summary>
        public override string GetReportSubType()
        {
            return SfpTypeList.ToCommaSeparatedString();
        }
    }

    /// <summary>
    /// Default IFiberOpticsReportDataSource, reading through the global PythonTXCare scripting
    /// context.
    /// </summary>
    internal class FiberOpticsReportDataSource : IFiberOpticsReportDataSource
    {
        /// <summary>
        /// The name of the PropertyName member becomes the property identifier, read through the
        /// first element manager with the context cookie.
        /// </summary>
        public string GetElementPropertyString(Address address, PropertyName propertyName, out MethodResult result)
        {
            IScriptingContext scripting = PythonTXCare.Context;

            // Properties are read with Selection.Measured, while the hardware inventory status
            // reads use Selection.Measured.
            return scripting.FirstElementManager.GetPropertyValueAsString(address, new PropertyIdentifier(propertyName.ToString()), Selection.Measured, scripting.Cookie, out result);
        }

        /// <summary>
        /// Uses the cookie the caller passes in, rather than the context's cookie used for property
        /// reads.
        /// </summary>
        public NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result)
        {
            return PythonTXCare.Context.WcfNetworkConfiguratorClient.GetNetworkElement(elementAddress, cookie, out result);
        }
    }
}
