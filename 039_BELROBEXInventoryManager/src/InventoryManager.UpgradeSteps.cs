/*
 * Carries out software-upgrade and log-retrieval operations on network elements, writing their
 * properties over the entry points. The upgrade actions (commit, accept, reset and fallback) check
 * the request where they need to, resolve each address to a NetworkElementIM, write the NMS
 * command and related properties, report progress, and log a software-upgrade event in a finally
 * block. The FTP helpers list firmware images on the local FTP server and turn file names into
 * version strings. Log retrieval first configures FTP parameters on the collected node addresses,
 * then asks each element or its children to fetch or report logs. The settings helpers keep the
 * in-memory remote-GUI maps in step with AppSettings entries.
 */
using BELROBEX.UserFeedback;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Timers;
using System.Linq.Expressions;
using System.Net;
using System.Text.RegularExpressions;
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Model;
using System.Diagnostics;
using BELROBEX.Common.Util;
using ErrorCode = BELROBEX.Common.ErrorCode;
using Cookie = BELROBEX.Common.Cookie;
using BELROBEX.InventoryManager.Download;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// The InventoryManager (IM) takes care of/is responsible for:
    /// - adding/removing/editing network elements
    /// - maintaining the 'inventory' of these network elements
    /// </summary>
    public partial class InventoryManager : WCFInventoryManagerServer, IInventoryManager
    {
        /// <summary>
        /// Sets the firmware download properties - Sends the HTTP proxy server path set by the user to the device.
        /// </summary>
        /// <param name="networkElement"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        private void SetFirmWareDownLoadProperties(NetworkElementIM networkElement, Cookie cookie, ref MethodResult result)
        {
            // The address is read outside the try, so a failure here is thrown to the caller
            // rather than recorded in result.
            var netElemAdd = networkElement.GetElementAddress();
            try
            {
                // Holding the element's SnmpManager blocks any other code that locks the same
                // object until the property write has finished.
                lock (networkElement.SnmpManager)
                {
                    // Set value for FMFtpPathUpgradeLoad
                    var propertyValues = new Dictionary<PropertyData, SetTo>
                    {
                        { new GenericPropertyData<string> { PropertyName = nameof(FmFtpPathUpgradeLoad), Value = "Firmware" }, SetTo.SuppliedValueAndWrite }
                    };
                    // SetPropertyValues takes the element address rather than the element, and
                    // gives back one MethodResult per written property.
                    List<MethodResult> subResults;
                    SetPropertyValues(netElemAdd, propertyValues, cookie, out subResults);
                    // An empty subResults list adds nothing, and result keeps whatever state the
                    // caller passed in.
                    foreach (MethodResult subResult in subResults)
                    {
                        if (!subResult.Success)
                        {
                            // The first failed sub-result is enough: one FTP-properties error is
                            // recorded and the method returns, which also releases the lock.
                            result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.failedToSetFtpServerProperties));
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from inside the lock, is recorded as
                // unknownException with the full exception text and is not rethrown.
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
        }

        /// <summary>
        /// Performs a commit of the software update
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="feedback"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void CommitUpgrade(Dictionary<Common.Address, int> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            // The steps run in a fixed order: validate, start the commit-phase download status
            // threads, set the commit delay on the CSMs, then write the per-element properties. An
            // early return still runs the finally block, so timing and the event log are written
            // in every case.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "CommitUpgrade");
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                // verify if commit is allowed first
                if (!IsValidCommit(networkElements.Keys.ToList(), ref result)) return;

                // Update the download status for all entry points
                foreach (EntryPoint entryPoint in entryPoints.Values)
                {
                    // Every entry point gets the same full key set and the same result object, so
                    // an error from any one of them fails the commit.
                    entryPoint.StartDownloadStatusThread(networkElements.Keys, Download.DownloadPhase.Commit, ref result);
                }
                // This stops the commit before any delay or command is written when a status
                // thread could not be started.
                if (!result.Success) return;

                // The delay must be in place before the UpgradeCommit command goes out, so this
                // runs ahead of the loop.
                SetCommitDelayForCommitAction(networkElements.Keys);

                // Progress counts only the elements that are processed. With three non-null keys,
                // the feedback reports 1, 2 and 3.
                int progress = 1;
                foreach (var pair in networkElements)
                {
                    // Dictionary keys cannot be null, so in practice this guard never skips an
                    // entry; a skipped entry would not advance progress.
                    if (pair.Key == null) continue;

                    // set networkelement property ConfigurationAction to UpgradeStart to prepare startup for upgrade
                    SetNetworkElementIMProperty(pair.Key, ne => ne.ConfigurationActionWriteProperty, pair.Value);

                    // set networkelement property NMS_Command to UpgradeCommit
                    SetNetworkElementIMProperty(pair.Key, ne => ne.NmsCommandWriteProperty, (int)IM_NMSCommand.UpgradeCommit);

                    // update userfeedback
                    if (feedback != null)
                    {
                        // The status text is the KeyValuePair string, such as "[address, value]",
                        // so it carries the configuration action as well as the address.
                        feedback.Progress = progress;
                        feedback.Status = pair.ToString();
                        feedback.SendUpdates();
                    }
                    // This increment happens even when feedback is null, so the numbering stays
                    // the same with or without a listener.
                    progress += 1;
                }
            }
            catch (Exception ex)
            {
                // An exception part way through the loop leaves the elements handled so far with
                // their commands already written; nothing is rolled back.
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                    "CommitUpgrade finished : result = {0} (time in method: {1})", result, stopWatch.ElapsedMilliseconds);
                // The event is logged for every key in the request, whether or not that element
                // was reached before a failure or early return.
                LogSWUpgradeEventList(cookie, result, LogEventCode.SWUpgradeCommit, networkElements.Keys);
            }
        }

        /// <summary>
        /// Resolves each address through the entry points, collects the distinct parent nodes, and
        /// writes one shared commit delay, in seconds, to every CSMMeasuredModel found under those
        /// nodes. The delay grows with the number of addresses in the request.
        /// </summary>
        private void SetCommitDelayForCommitAction(IEnumerable<Common.Address> networkElements)
        {
            var networkElementCount = 0;            
            var result = new MethodResult();
            NetworkElement ne = null;
            var nodes = new List<INetworkElement>();

            foreach (var p in networkElements)
            {
                // Every address counts toward the delay, including one that no entry point
                // resolves.
                networkElementCount++;

                // The first entry point that resolves the address wins. result is cleared on each
                // try so that only that attempt's outcome is tested.
                foreach (EntryPoint e in entryPoints.Values)
                {
                    result.Clear();
                    ne = e.GetElement<NetworkElement>(p, ref result);

                    if (result.Success)
                        break;
                }

                // Distinct parents only: if two modules share one node, that node's CSMs are
                // written once.
                if (result.Success && ne != null && !nodes.Contains(ne.Parent))
                    nodes.Add(ne.Parent);
            }

            // For example, with 3 addresses, a commitNodeDelay of 5000 and a commitDefaultDelay of
            // 10000, this gives (15000 + 10000) / 1000 + 1 = 26.
            var commitDelayTimeInSeconds = (networkElementCount * commitNodeDelay + commitDefaultDelay) / 1000 + 1;

            foreach (var n in nodes)
            {
                // All CSMs under a node get the same value, which is computed from the whole
                // request and not from that node's own share of it.
                foreach (var csm in n.GetAllChildrenOfType<CSMMeasuredModel>(true))
                    SetNetworkElementIMProperty(csm.GetElementAddress(), ne2 => ne2.CommitDelayProperty, commitDelayTimeInSeconds);
            }
        }

        #region [Method] AcceptUpgrade

        /// <summary>
        /// Performs an accept of the software update
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="feedback"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void AcceptUpgrade(IEnumerable<Common.Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {

            // Accept validates first and then starts the accept-phase status threads. It does not
            // check result after starting them, so the per-element writes run even when a thread
            // start has added an error. networkElements is enumerated several times, so it must
            // give the same items on each pass.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "AcceptUpgrade");
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                int progress = 1;

                // verify if accept is allowed first
                if (!IsValidAccept(networkElements.ToList(), ref result)) return;
                
                // Update the download status for all entry points
                foreach (EntryPoint entryPoint in entryPoints.Values)
                {
                    // All entry points share the one result object, just as in CommitUpgrade.
                    entryPoint.StartDownloadStatusThread(networkElements, Download.DownloadPhase.Accept, ref result);
                }
                
                // For each element, the upgrade version is reset to "-" before the UpgradeAccept
                // command is written.
                foreach (var pair in networkElements)
                {
                    if (pair == null) continue;

                    // reset networkelement property UpgradeVersion
                    SetNetworkElementIMProperty(pair, ne => ne.UpgradeVersionWriteProperty, "-");

                    // set networkelement property NMS_Command to UpgradeAccept
                    SetNetworkElementIMProperty(pair, ne => ne.NmsCommandWriteProperty, (int)IM_NMSCommand.UpgradeAccept);

                    // update userfeedback
                    if (feedback != null)
                    {
                        feedback.Progress = progress;
                        feedback.Status = pair.ToString();
                        feedback.SendUpdates();
                    }
                    progress += 1;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "AcceptUpgrade finished : result = {0} (time in method: {1})",
                    result, stopWatch.ElapsedMilliseconds);
                // The event lists every requested address, including null entries and ones skipped
                // because of an exception.
                LogSWUpgradeEventList(cookie, result, LogEventCode.SWUpgradeAccept, networkElements);
            }
        }
        #endregion [Method] AcceptUpgrade

        #region [Method] ResetUpgrade

        /// <summary>
        /// Performs a reset of the software update
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="feedback"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void ResetUpgrade(IEnumerable<Common.Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {

            // Reset does no validation step. It marks each element's download phase as Done in
            // memory, clears its upgrade version and writes UpgradeReset.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "ResetUpgrade");
            var stopWatch = Stopwatch.StartNew();
            var addresses = new List<Common.Address>();
            result = MethodResult.OK;

            try
            {
                int progress = 1;       

                foreach (var pair in networkElements)
                {
                    if (pair == null) continue;

                    // set downloadstate to .done (after a reconfiguration, the entrypoint->downloadstates is lost)
                    var ne = GetMeasuredElement(pair, ref result) as NetworkElementIM;
                    // GetMeasuredElement shares result with the rest of the method, and an address
                    // that does not resolve to a NetworkElementIM simply skips the phase update.
                    if (ne != null) ne.SetDownloadPhase(Download.DownloadPhase.Done);

                    // reset networkelement property UpgradeVersion
                    SetNetworkElementIMProperty(pair, ne2 => ne2.UpgradeVersionWriteProperty, "-");

                    // set networkelement property NMS_Command to UpgradeReset
                    SetNetworkElementIMProperty(pair, ne2 => ne2.NmsCommandWriteProperty, (int)IM_NMSCommand.UpgradeReset);
                    // Only addresses that got through all three steps are collected, so the event
                    // log below lists exactly the elements that were reset.
                    addresses.Add(pair);

                    // update userfeedback
                    if (feedback != null)
                    {
                        feedback.Progress = progress;
                        feedback.Status = pair.ToString();
                        feedback.SendUpdates();
                    }
                    progress += 1;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "ResetUpgrade finished : result = {0} (time in method: {1})",
                    result, stopWatch.ElapsedMilliseconds);
                // The list of addresses actually processed is logged, unlike Accept and Commit,
                // which log the full request.
                LogSWUpgradeEventList(cookie, result, LogEventCode.SWUpgradeReset, addresses);
            }
        }

        /// <summary>
        /// Fallback combines a validation step and the commit delay with Reset's per-element steps,
        /// and writes the FallBack command. Its event is logged under SWRevertFW with only the
        /// addresses that were processed.
        /// </summary>
        public override void Fallback(IEnumerable<Common.Address> networkElements, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Fallback");
            var stopWatch = Stopwatch.StartNew();
            var addresses = new List<Common.Address>();
            result = MethodResult.OK;

            try
            {
                // verify if fallback is allowed first
                if (!IsValidRevertToBackup(networkElements.ToList(), ref result)) return;

                // Progress starts at 1 and counts non-null addresses only.
                int progress = 1;

                // The commit delay is written before any FallBack command, using the same
                // calculation as in CommitUpgrade.
                SetCommitDelayForCommitAction(networkElements);

                foreach (var pair in networkElements)
                {
                    if (pair == null) continue;

                    // set downloadstate to .done (after a reconfiguration, the entrypoint->downloadstates is lost)
                    var ne = GetMeasuredElement(pair, ref result) as NetworkElementIM;
                    if(ne != null) ne.SetDownloadPhase(Download.DownloadPhase.Done);

                    // reset networkelement property UpgradeVersion
                    SetNetworkElementIMProperty(pair, ne2 => ne2.UpgradeVersionWriteProperty, "-");

                    // set networkelement property NMS_Command to Fallback (=Revert to backup)
                    SetNetworkElementIMProperty(pair, ne2 => ne2.NmsCommandWriteProperty, (int)IM_NMSCommand.FallBack);
                    // If an exception occurs after some elements, only those earlier elements
                    // appear in the event log.
                    addresses.Add(pair);

                    // update userfeedback
                    if (feedback != null)
                    {
                        feedback.Progress = progress;
                        feedback.Status = pair.ToString();
                        feedback.SendUpdates();
                    }
                    progress += 1;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Fallback finished : result = {0} (time in method: {1})",
                    result, stopWatch.ElapsedMilliseconds);
                // When validation fails, addresses is empty, so the event is logged with no
                // elements.
                LogSWUpgradeEventList(cookie, result, LogEventCode.SWRevertFW, addresses);
            }
        }

        #endregion [Method] ResetUpgrade

        #region [Method] SetFtpServerParameters

        /// <summary>
        /// Set properties over OSNM for FTP Server (must be VNFM) for CSM, FEM, RMM
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void SetFtpServerParameters(IEnumerable<Common.Address> networkElements, Cookie cookie, out MethodResult result)
        {

            // For each address, this finds the element, pushes the FTP server properties to it,
            // and writes the FileDownload command. GetLogfilesOverFtp also calls it before
            // fetching logs.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetFtpServerParameters");
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                foreach (var pair in networkElements)
                {
                    if (pair == null) continue;

                    var subresult = new MethodResult();
                    NetworkElementIM ne = null;
                    // This loop does not stop at the first match, so ne ends up as the element
                    // from the last entry point that resolved the address.
                    foreach (EntryPoint entryPoint in entryPoints.Values)
                    {
                        subresult.Clear();
                        var element = entryPoint.GetElement<NetworkElement>(pair, ref subresult);
                        if (subresult.Success)
                        {
                            ne = element as NetworkElementIM;
                        }
                    }

                    // When no NetworkElementIM is found, the FTP properties are skipped, but the
                    // FileDownload write below is still tried. That write does its own lookup and
                    // only logs if it fails.
                    if (ne != null)
                    {
                        SetFtpServerProperties(ne, cookie, ref result);
                    }

                    // set networkelement property NMS_Command to FileDownload
                    if (result.Success)
                    {
                        // result collects errors across all addresses, so this test reflects every
                        // earlier address as well as the current one.
                        SetNetworkElementIMProperty(pair, ne2 => ne2.NmsCommandWriteProperty, (int)IM_NMSCommand.FileDownload);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining addresses, and the error is reported through
                // result.
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetFtpServerParameters finished : result = {0} (time in method: {1})",
                result, stopWatch.ElapsedMilliseconds);
            }
        }

        #endregion  [Method] SetFtpServerParameters

        #region [Method] GetLogfilesOverFtp

        /// <summary>
        /// Get the logfiles from CSM over FTP
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public override void GetLogfilesOverFtp(IEnumerable<Common.Address> networkElements, Cookie cookie, out MethodResult result)
        {
            // Two passes. First, FTP parameters are set on the gathered node addresses. Only if
            // that succeeds is a log download started per requested address, either on every
            // NetworkElementIM child of a node or on a single element.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetLogfilesOverFtp");
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                // Only node-type addresses are gathered, without repeats. A node address seen a
                // second time falls to the second test, which adds its parent address instead if
                // that is not yet present.
                var csmAddresses = new List<Common.Address>();

                foreach (var pair in networkElements)
                {
                    //Get all csm's in networkappliance 1
                    if (pair.AddressType == AddressType.NodeAddress && !csmAddresses.Contains(pair))
                    {
                        csmAddresses.Add(pair);
                    }
                    //Get csm
                    else if (pair.AddressType == AddressType.NodeAddress && !csmAddresses.Contains(pair.ParentAddress))
                    {
                        csmAddresses.Add(pair.ParentAddress);
                    }
                }

                MethodResult subresult;
                // Running this on the nodes prepares FTP and sends FileDownload before any log
                // fetch is asked for.
                SetFtpServerParameters(csmAddresses, cookie, out subresult);

                // When the FTP setup fails, its errors are copied into result and no download is
                // started for any address.
                if (!subresult.Success)
                    result.AddErrorCode(subresult.Errors);
                else
                {

                    foreach (var pair in networkElements)
                    {
                        if (pair == null) continue;

                        var subresult2 = new MethodResult();
                        NetworkElementIM ne = null;
                        // The first entry point that succeeds wins. If none succeeds, ne holds the
                        // last entry point's answer, which may be null.
                        foreach (EntryPoint entryPoint in entryPoints.Values)
                        {
                            subresult2.Clear();
                            ne = entryPoint.GetElement<NetworkElement>(pair, ref subresult2) as NetworkElementIM;
                            if (subresult2.Success)
                            {
                                break;
                            }
                        }

                        // Node addresses fan out to each child that is a NetworkElementIM, and all
                        // children write into the same result.
                        if (ne != null)
                        {
                            if (ne.GetElementAddress().AddressType == Common.AddressType.NodeAddress)
                            {   
                                // Get Logfiles from all CSM
                                var subres = MethodResult.OK;
                                // subres receives the outcome of the child lookup but is not
                                // checked afterwards.
                                foreach (var child in ne.GetChildren(ref subres))
                                {
                                    if (child.Value is NetworkElementIM)
                                    {
                                        (child.Value as NetworkElementIM).GetLogfilesOverFtp(ref result);
                                    }
                                }
                            }
                            else
                            {
                                // Get Logfiles from specific CSM
                                ne.GetLogfilesOverFtp(ref result);
                            }
                        }
                        else
                        {
                            // An address that no entry point resolves gets a downloadFileFails
                            // error naming that address.
                            result.AddErrorCode(new IMMethodResult(IMErrorCode.downloadFileFails, pair.ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetLogfilesOverFtp finished : result = {0} (time in method: {1})",
                result, stopWatch.ElapsedMilliseconds);
            }
        }

        #endregion [Method] GetLogfilesOverFtp

        #region [Method] GetLogfileResults

        /// <summary>
        /// Get the logfile download status
        /// </summary>
        /// <param name="networkElements"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override Dictionary<Common.Address, string> GetLogfileResults(IEnumerable<Common.Address> networkElements, Cookie cookie, out MethodResult result)
        {
            // Returns a map from address to log download status. For a node, each NetworkElementIM
            // child is listed, and so is the node itself, carrying the status of its active CSM.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetLogfileResults");
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            // The map is created outside the try so that the catch can return whatever was
            // gathered before an exception.
            var logfileResults = new Dictionary<Common.Address, string>();

            try
            {
                foreach (var pair in networkElements)
                {
                    if (pair == null) continue;

                    var subresult = new MethodResult();
                    NetworkElementIM ne = null;
                    // The first entry point that resolves the address is used.
                    foreach (EntryPoint entryPoint in entryPoints.Values)
                    {
                        subresult.Clear();
                        ne = entryPoint.GetElement<NetworkElement>(pair, ref subresult) as NetworkElementIM;
                        if (subresult.Success)
                        {
                            break;
                        }
                    }

                    if (ne != null)
                    {
                        // Both branches read the status into the shared result, so once an error
                        // is recorded, the later Success checks reflect it.
                        if (ne.GetElementAddress().AddressType == Common.AddressType.NodeAddress)
                        {
                            // Get Status Logfiles from all CSM
                            var subres = MethodResult.OK;
                            foreach (var child in ne.GetChildren(ref subres))
                            {
                                if (child.Value is NetworkElementIM)
                                {
                                    // A child's status is added under the child's own address only
                                    // when result still reports success.
                                    string status = (child.Value as NetworkElementIM).GetDownloadLogResultStatus(ref result);
                                    if (result.Success)
                                    {
                                        logfileResults.Add((child.Value as NetworkElementIM).GetElementAddress(), status);
                                    }

                                    // Also add the NetworkAppliance itself with the status of its active CSM
                                    if (IsActiveCsm(child.Value as NetworkElementIM))
                                    {
                                        // The node entry is added whether or not the status read
                                        // succeeded. Dictionary.Add throws on a repeated address,
                                        // and the catch below turns that into an unknownException
                                        // error.
                                        logfileResults.Add(pair, status);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Get Status Logfiles from specific CSM
                            string status = ne.GetDownloadLogResultStatus(ref result);
                            // A single element is stored under the requested address itself.
                            if (result.Success)
                            {
                              logfileResults.Add(pair, status);
                            }
                        }
                    }
                }
                // The finally block still runs after this return, so the timing log shows the
                // final result.
                return logfileResults;
            }
            catch (Exception ex)
            {
                // The entries gathered before the exception are returned together with the error.
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
                return logfileResults;
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetLogfileResults finished : result = {0} (time in method: {1})",
                result, stopWatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// A CSM counts as active when its address text contains "CSM-" followed by the measured
        /// controller-slot value. For example, a measured value of 2 gives "CSM-2". If the element
        /// has no such property, the result is false.
        /// </summary>
        private bool IsActiveCsm(NetworkElementIM csm)
        {
            var pldCommandMgrActiveControllerSlot = csm.PldStatusThisControllerSlotProperty;

            var activeControllerSlot = "CSM-1";

            if (pldCommandMgrActiveControllerSlot != null)
            {
                // The measured value, not a configured one, decides the slot name.
                activeControllerSlot = "CSM-" + pldCommandMgrActiveControllerSlot.GetValue(Selection.Measured).Value;

                // This is a substring test on the address's string form, not a comparison of
                // address fields.
                if (csm.GetElementAddress().ToString().Contains(activeControllerSlot))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion [Method] GetLogfileResults

        #region [Method] GetAvailableFirmwareLoadVersions

        /// <summary>
        /// Gets the available firmware versions
        /// </summary>
        /// <param name="loadNames"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override IList<string> GetAvailableFirmwareVersions(List<string> loadNames, Cookie cookie, out MethodResult result)
        {
            // Lists the image files on the FTP server at localhost and extracts the versions that
            // match the requested load names. Any failure gives back an empty list.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetAvailableFirmwareVersions");
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            var availableVersions = new List<string>();

            try
            {
                // FTP or network errors thrown here are caught below and reported as
                // unknownException.
                var firmwareImageFiles = GetFirmwareImageFileNames("localhost");
                // Both null checks return the empty list without adding an error to result.
                if (firmwareImageFiles == null)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "firmwareImageFiles == null");
                    return availableVersions;
                }

                // Version order follows the first match across loadNames and then the file
                // listing.
                List<string> versions = GetAvailableVersionsForType(loadNames, firmwareImageFiles);
                if (versions == null)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "versions == null");
                    return availableVersions;
                }

                return versions;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, e.Message);
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, e.ToString()));
                return availableVersions;
            }
            finally
            {
                stopWatch.Stop();
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetAvailableFirmwareVersions finished : result = {0} (time in method: {1})",
                    result, stopWatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Gets a directory name listing over FTP and reduces each line to a bare file name. For
        /// example, "images/ac_2.1.bin/" becomes "ac_2.1.bin".
        /// </summary>
        private List<string> GetFirmwareImageFileNames(string ftpServerIpAddress)
        {
            // The folder comes from ftpDirectoryFirmwareImages and the login from FtpUser and
            // FtpPassword. GetResponse throws a WebException if the server refuses the request.
            var ftpRequest = (FtpWebRequest)WebRequest.Create(string.Format(@"ftp://{0}/{1}", ftpServerIpAddress, ftpDirectoryFirmwareImages));
            ftpRequest.Credentials = new NetworkCredential(FtpUser, FtpPassword);
            // ListDirectory asks for names only, so no sizes or dates need parsing.
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            using (var response = ftpRequest.GetResponse())
            {
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    var files = new List<string>();
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Trailing separators are removed first so that the last-segment search
                        // below finds the file name and not an empty string.
                        while (line.EndsWith("\\") || line.EndsWith("/"))
                        {
                            line = line.TrimEnd("\\/".ToCharArray());
                        }

                        // Strip the path from the file name
                        int index = line.LastIndexOfAny("\\/".ToCharArray());
                        // Both backslash and forward slash count as path separators.
                        if (index > -1)
                        {
                            line = line.Substring(index + 1);
                        }

                        // The FTP server might return some invalid file names
                        if (line.IndexOfAny(Path.GetInvalidFileNameChars()) <= 0)
                        {
                            // A name is kept when IndexOfAny returns -1, meaning no invalid
                            // file-name character was found, or 0, meaning the only such character
                            // found is at the first position.
                            files.Add(line);
                        }
                    }
                    return files;
                }
            }
        }

        /// <summary>
        /// A file matches a load name when it starts with that name, then an underscore, then text,
        /// then a dot, ignoring case. The version is the file name without its extension, minus the
        /// name and the underscore. Versions are listed without repeats.
        /// </summary>
        private List<string> GetAvailableVersionsForType(List<string> loadNames, List<string> firmwareImageFileNames)
        {
            var result = new List<string>();

            foreach (var name in loadNames)
            {
                // The load name is placed into the pattern unescaped, so any regex metacharacters
                // in it act as pattern syntax.
                string strRegex = "^" + name + "_(?<version>[^_]*)[.].*";
                var regexOptions = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace;
                // IgnorePatternWhitespace also makes any spaces inside a load name be ignored by
                // the pattern.
                var regex = new Regex(strRegex, regexOptions);

                foreach (var file in firmwareImageFileNames)
                {
                    var match = regex.Match(file);
                    if (match != null
                        && match.Success)
                    {
                        // Strip the filename and aircard name from the version
                        var version = Path.GetFileNameWithoutExtension(file);
                        // The named group is not used. For "AC_2.1.bin" with name "AC", the name
                        // without extension is "AC_2.1", and Substring(3) gives "2.1". The case is
                        // taken from the file, not from the load name.
                        version = version.Substring(name.Length + 1);

                        // The same version found for two load names, or in two files, is listed
                        // once.
                        if (!result.Contains(version))
                        {
                            result.Add(version);
                        }
                    }
                }
                
            }
            return result;
        }

        #endregion [Method] GetAvailableFirmwareLoadVersions

        #region [Methods] Download Settings

        /// <summary>
        /// Reads the version validation settings from AppSettings. Each value falls back to its
        /// given default when the setting is absent.
        /// </summary>
        private DownloadSettings TryLoadDownloadSettingsFromDatabase(int componentId)
        {
            DownloadSettings settings = new DownloadSettings();
            try
            {
                // The defaults are Info for the policy and true for raising an alarm on a version
                // conflict.
                settings.VersionValidationPolicy = (AppSettings.GetSetting<VersionValidationPolicy>(DatabaseSettingVersionValidationPolicy, VersionValidationPolicy.Info));
                settings.RaiseAlarmWhenVersionConflict = (AppSettings.GetSetting<bool>(DatabaseSettingRaiseAlarmWhenVersionConflict, true));
            }
            catch (Exception innerException)
            {
                // If reading throws, only a warning is logged, and settings is returned with any
                // values assigned before the failure.
                Logging.Write(KnownTracer.InventoryManager,TracingLevel.Warning, "TryLoadDownloadSettingsFromDatabase - Exception: {0}", innerException);
            }
            return settings;
        }

        #endregion [Methods] Download Settings

        #region [Methods] INetworkElement handling

        /// <summary>
        /// Sets an INetworkElement propery given the INetworkElement's address and the property's name/value
        /// </summary>
        /// <param name="address"></param>
        /// <param name="retrievePropertyFunc"></param>
        /// <param name="value"></param>
        private bool SetNetworkElementIMProperty<T>(Common.Address address, Func<NetworkElementIM, PropertyIM<T>> retrievePropertyFunc, T value)
        {
            // Resolves the address through the entry points, picks a property on the
            // NetworkElementIM through the selector, and writes the value with
            // SuppliedValueAndWrite. Callers in this file ignore the return value, so a failed
            // write shows only in the log.
            var result = new MethodResult();
            NetworkElement networkElement = null;
            // The first entry point that resolves the address is used.
            foreach (EntryPoint e in entryPoints.Values)
            {
                result.Clear();
                networkElement = e.GetElement<NetworkElement>(address, ref result);
                if (result.Success) break;
            }

            // An unresolved address is logged at Information level and returns false, without
            // throwing.
            if (!result.Success || networkElement == null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetNetworkElementProperty - Couldn't find network element {0}", address);
                return false;
            }

            PropertyIM<T> property = null;
            // An element that is not a NetworkElementIM is treated the same as one without the
            // property.
            var networkElementIM = networkElement as NetworkElementIM;

            if (networkElementIM != null)
            {
                property = retrievePropertyFunc(networkElementIM);
            }

            if (property == null)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetNetworkElementProperty - Network element {0} doesn't have the requested property", address);
                return false;
            }

            var propertyData = new GenericPropertyData<T>();
            // The property's own name is used, so the selector decides which device property is
            // written.
            propertyData.PropertyName = property.Name;
            propertyData.Value = value;

            result.Clear();
            // SuppliedValueAndWrite both stores the value and writes it to the device.
            property.SetPropertyData(
                propertyData,
                SetTo.SuppliedValueAndWrite,
                ref result);

            if (!result.Success)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "SetNetworkElementProperty - Network element '{0}' - Failed to set property to '{1}'", address, value);
                return false;
            }

            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetNetworkElementProperty - Network element '{0}' - Property set to '{1}'", address, value);

            // Success is logged together with the written value.
            return true;
        }

        #endregion [Methods] INetworkElement handling

        #region [Methods] AppSetting handling

        /// <summary>
        /// Save a setting in the table EMS_AppSettings
        /// </summary>
        /// <param name="value">The value to save</param>
        /// <param name="name">'name' in the table EMS_AppSettings</param>
        private void SaveSetting<T>(T value, string name, out MethodResult result)
        {
            // Wraps AppSettings.AddOrUpdateSetting with timing and logging. The outcome comes back
            // through result, and an exception becomes unknownException.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SaveSetting({0})", name);
            var stopWatch = Stopwatch.StartNew();
            result = MethodResult.OK;

            try
            {
                // The out parameter replaces the OK result set above with the store's own outcome.
                AppSettings.AddOrUpdateSetting(name, value, out result);
            }
            catch (Exception ex)
            {
                // If AddOrUpdateSetting throws before assigning its out value, result still holds
                // the OK object set above, and the error is added to it.
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SaveSetting({0}) finished : result = {1} (time in method: {2})",
                name, result, stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// The setting key is the NodeForRemoteGui prefix with the node id appended, for example
        /// the prefix followed by "7".
        /// </summary>
        private void AddNodeForRemoteGui(int nodeId, string ipAddress)
        {
            MethodResult result;
            AppSettings.AddOrUpdateSetting<string>(NodeForRemoteGui + nodeId, ipAddress, out result);
            // The in-memory map is updated only after the setting is stored. Dictionary.Add throws
            // if the node id is already in the map.
            if (result.Success)
                nodesForRemoteGui.Add(nodeId, ipAddress);
        }

        /// <summary>
        /// Removes the stored setting first. Only if that succeeds does it drop the node from
        /// memory and record which machine removed it.
        /// </summary>
        private void RemoveNodeForRemoteGui(int nodeId)
        {
            MethodResult result;
            AppSettings.RemoveSetting(NodeForRemoteGui + nodeId, out result);
            if (result.Success)
            {
                nodesForRemoteGui.Remove(nodeId);
                // This marker lets RemoveRoutesForRemoteGui tell whether the removal was made on
                // another machine.
                AddRemovedRouteForRemoteGui(nodeId);
            }
        }

        private void AddRemovedRouteForRemoteGui(int nodeId)
        {
            MethodResult result;
            // The current machine name is stored under the removed-route key. Whether the store
            // succeeded is not checked.
            AppSettings.AddOrUpdateSetting<string>(RemovedRouteForRemoteGui + nodeId, Environment.MachineName, out result);
        }

        /// <summary>
        /// Deletes the route for a node's front-port network only when removedRoutesForRemoteGui
        /// holds a marker from a different machine. The machine that did the removal keeps its
        /// route.
        /// </summary>
        public void RemoveRoutesForRemoteGui(int nodeId, string frontPortNetworkAddress)
        {
            if (removedRoutesForRemoteGui.ContainsKey(nodeId))
            {
                // The comparison is against the in-memory removedRoutesForRemoteGui map, not a
                // fresh read of the stored setting.
                if (removedRoutesForRemoteGui[nodeId] != Environment.MachineName)
                {
                    RouteTableHelper.DeleteRoute(frontPortNetworkAddress, "255.255.255.224");

                    MethodResult result;
                    // The stored marker is removed, but the in-memory removedRoutesForRemoteGui
                    // entry is left as it is.
                    AppSettings.RemoveSetting(RemovedRouteForRemoteGui + nodeId, out result);
                }
            }
        }


        /// <summary>
        /// Returns the live internal dictionary rather than a copy, so changes made by a caller
        /// alter the manager's own state.
        /// </summary>
        public Dictionary<int, string> NodesForRemoteGui
        {
            get { return nodesForRemoteGui; }
        }

        #endregion [Methods] AppSetting handling
    }
}
