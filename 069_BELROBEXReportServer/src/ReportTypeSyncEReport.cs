/*
 * Builds the SyncE report from the settings the SyncE wizard retrieves. The result is one report
 * object holding the global enable flag and EEC mode, plus a detail row for every clock of each
 * node that has at least one clock mapped to a port. For clocks with a port it also reads live
 * status from the node's CSM-1 card, falling back to CSM-2 when that read throws. Nothing is
 * stored as report links, so both link methods are empty and the report reflects the wizard data
 * at generation time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.InventoryManager;
using BELROBEX.NetworkConfigurator.SyncE;
using static BELROBEX.NetworkConfigurator.SyncE.SyncEWizardDataHandler;

namespace BELROBEX.ReportServer
{
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeSyncEReport : ReportType
    {
        /// <summary>
        /// Resolved from the container on every access, including the repeated property reads
        /// inside the clock loop.
        /// </summary>
        private ISyncEReportDataSource SyncEReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<ISyncEReportDataSource>();
            }
        }

        /// <summary>
        /// No per-node links exist for this report type, so there is nothing to load.
        /// </summary>
        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {

        }

        /// <summary>
        /// Returns a list holding at most one report object; when wizard retrieval fails or returns
        /// null the list is empty.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            List<SyncEReportObject> reportDataSource = new List<SyncEReportObject>();

            SyncEReportObject syncEReport = new SyncEReportObject();
            syncEReport.TXCareInfo.ReportFileName = reportFileName;

            var wizard = this.SyncEReportDataSource.RetrieveSyncEWizard(out result);
            // The failed result goes back to the caller unchanged along with the empty list.
            if (!result.Success)
            {
                return reportDataSource;
            }

            if (wizard != null)
            {
                syncEReport.SynceEnabled = wizard.SynceEnabled;
                // The wizard stores the mode as an index, which is cast to its enum member name
                // for display.
                syncEReport.SyncEEecMode = ((SyncEEecModeEnum)(wizard.SynceEecModeIndex)).ToString();

                // Outer keys are node addresses; each value maps a zero-based clock id to a port
                // number, where 0 means the clock has no port.
                foreach (var address in wizard.SyncEPortNumbers.Keys)
                {
                    var nodeAddresses = wizard.SyncEPortNumbers[address];

                    //has SyncE setting
                    if (nodeAddresses.Any(row => row.Value > 0)) 
                    {
                        // Once a node qualifies, every one of its clocks gets a row; clocks
                        // without a port keep only their clock id and node fields.
                        foreach (var clockId in nodeAddresses.Keys)
                        {
                            var detail = new SyncEReportDetailObject();
                            // Clock ids are zero-based, so id 0 is shown as Clock1.
                            detail.ClockID = "Clock" + (clockId + 1);
                            detail.NodeID = address.NodeAddress.Id;
                            detail.NodeName = address.NodeAddress.Name;

                            int portnumber = nodeAddresses[clockId];
                            if (portnumber > 0)
                            {
                                var ifmAddress = address.NodeAddress;
                                int slotnumber = wizard.SyncESlotNumbers[address][clockId];
                                detail.SelectPort = "PORT://" + ifmAddress.Name + "/IFM-" + slotnumber + "/P" + portnumber;
                                detail.ClockPriority = wizard.SyncEClockPriorities[address][clockId].ToString();
                                // The provisioned QL index is cast to its enum name, every QL in
                                // that name is removed and the rest is upper-cased.
                                detail.ProvisionedQL = ((SyncEProvisionedQLEnum)wizard.SyncEProvisionedQLs[address][clockId]).ToString().Replace("QL", string.Empty).ToUpper();
                                detail.Lockout = wizard.SyncELockouts[address][clockId].ToString();
                                detail.SwitchRequest = ((SyncESwitchRequestEnum)wizard.SyncESwitchRequests[address][clockId]).ToString();
                                detail.ClearWTR = wizard.SyncEClearWTRs[address][clockId].ToString();


                                try
                                {
                                    //get clock status from csm-1
                                    var csm1Address = Address.CreateCardAddress(ifmAddress, "CSM-1");
                                    // The card reports the active source as a clock index, which
                                    // is compared with this clock's id. The four status fields are
                                    // read only for the active clock. A non-numeric reply or any
                                    // read that throws lands in the catch below.
                                    if (Convert.ToInt32(this.SyncEReportDataSource.GetElementPropertyString(csm1Address, PropertyName.SynceActiveSource, out result)) == clockId)
                                    {
                                        detail.ActiveSource = "Yes";
                                        detail.SwitchStatus = this.SyncEReportDataSource.GetElementPropertyString(csm1Address, PropertyName.SynceSwitchStat, out result);
                                        detail.ActiveTimingMode = this.SyncEReportDataSource.GetElementPropertyString(csm1Address, PropertyName.SynceActiveTimingMode, out result);
                                        detail.TimingStatus = this.SyncEReportDataSource.GetElementPropertyString(csm1Address, PropertyName.SynceTimingStatus, out result);
                                        detail.TimingQL = this.SyncEReportDataSource.GetElementPropertyString(csm1Address, PropertyName.SynceTimingQL, out result);
                                    }
                                    else
                                    {
                                        detail.ActiveSource = "No";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeSyncEReport: get synce system info from CSM-1 for {0} failed. - {1}", address.NodeAddress.Name, ex.Message);
                                }

                                // Every path through the CSM-1 block that doesn't throw assigns
                                // ActiveSource, so it is empty only when the CSM-1 read or
                                // conversion threw first. A throw after Yes was set keeps CSM-1's
                                // partial data and skips CSM-2.
                                if (detail.ActiveSource == "" || detail.ActiveSource == null)  //couldn't get it from CSM-1, retry with CSM-2
                                {
                                    try
                                    {
                                        //get clock status from csm-2
                                        var csm2Address = Address.CreateCardAddress(ifmAddress, "CSM-2");
                                        if (Convert.ToInt32(this.SyncEReportDataSource.GetElementPropertyString(csm2Address, PropertyName.SynceActiveSource, out result)) == clockId)
                                        {
                                            detail.ActiveSource = "Yes";
                                            detail.SwitchStatus = this.SyncEReportDataSource.GetElementPropertyString(csm2Address, PropertyName.SynceSwitchStat, out result);
                                            detail.ActiveTimingMode = this.SyncEReportDataSource.GetElementPropertyString(csm2Address, PropertyName.SynceActiveTimingMode, out result);
                                            detail.TimingStatus = this.SyncEReportDataSource.GetElementPropertyString(csm2Address, PropertyName.SynceTimingStatus, out result);
                                            detail.TimingQL = this.SyncEReportDataSource.GetElementPropertyString(csm2Address, PropertyName.SynceTimingQL, out result);
                                        }
                                        else
                                        {
                                            detail.ActiveSource = "No";
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeSyncEReport: get synce system info from CSM-2 for {0} failed - {1}", address.NodeAddress.Name, ex.Message);
                                    }
                                }

                            }
                            // Added even when the clock has no port, so the report lists every
                            // clock of a qualifying node.
                            syncEReport.SyncEDetail.Add(detail);
                        }
                    }
                }

                // The property reads above overwrite result, so it is reset here; their failures
                // only leave fields blank and don't fail the report.
                result = MethodResult.OK;
                reportDataSource.Add(syncEReport);
            }
            else
                Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeSyncEReport: this.SyncEReportDataSource.RetrieveSyncEWizard returned null value");

            return reportDataSource;
        }

        /// <summary>
        /// No links are written for this report type.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {

        }

        public override string GetReportFileName()
        {
            return "SYR";
        }

        public override string GetReportFileTemplateName()
        {
            return "SYRT";
        }

        protected override XtraReport CreateReport()
        {
            return new ReportServerDevExReport.SyncEReport();
        }
    }
}
