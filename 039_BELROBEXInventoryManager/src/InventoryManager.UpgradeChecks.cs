/*
 * Drives firmware upgrades of network elements for the inventory manager's service interface. It
 * saves download settings, lists elements that are in an upgrading state, starts upgrades, and
 * checks whether a commit, accept or revert-to-backup is allowed. StartUpgrade first has the FTP
 * server verify signatures for each distinct hardware type and target version. It then starts
 * download status threads on every entry point, configures each parent element once with firmware
 * and FTP settings, and writes the target version and a command to each element. The three Check
 * methods wrap private IsValid methods that gather status info for the CSMs and listed card types
 * under an element's parent, adjust that info to model the requested step, and pass it to
 * UpgradeScenarioValidator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.SNMP;
using BELROBEX.UserFeedback;
using BELROBEX.InventoryManager.Download;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Handle the accesses to NetworkElementIMs instances
    /// </summary>
    public partial class InventoryManager : WCFInventoryManagerServer
    {
        #region - Private attributes -

        #region IInventoryManager Members

        /// <summary>
        /// Stores the two version settings in the database first. It then pushes the settings
        /// object into every entry point, caches it in downloadSettings and asks each entry point's
        /// VersionValidator to re-evaluate. Because the database writes come first, a failed save
        /// leaves the entry points and the cache on their old settings.
        /// </summary>
        public override void SaveDownloadSettings(DownloadSettings value, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "SaveDownloadSettings({0})",
                          value);

            Stopwatch stopwatch = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                // Save 
                SaveSetting(value.VersionValidationPolicy, DatabaseSettingVersionValidationPolicy, out result);
                // SaveSetting replaces result through its out parameter, so each check reads only
                // that one save. The return happens inside the try, so returning here also skips
                // the stopwatch stop and the closing log line below.
                if (!result.Success) return;
                SaveSetting(value.RaiseAlarmWhenVersionConflict, DatabaseSettingRaiseAlarmWhenVersionConflict, out result);
                if (!result.Success) return;

                // Entry points are updated before the cached field and before validation, so each
                // VersionValidator.Update below sees the new settings on its entry point.
                foreach (EntryPoint entryPoint in entryPoints.Values)
                    entryPoint.DownloadSettings = value;
                downloadSettings = value;
                // All validators share result by ref. There is no break, so an error from one
                // entry point stays in result while later entry points are still updated.
                foreach (var item in entryPoints)
                {
                    ((EntryPoint)item.Value).VersionValidator.Update((EntryPoint)item.Value, ref result);
                }
            }
            catch (Exception ex)
            {
                // An exception thrown partway through the loops leaves the earlier entry points
                // already updated. The error is only added to result and is not rethrown.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            stopwatch.Stop();

            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "SaveDownloadSettings finished : result = {0} (time in method: {1})",
                          result,
                          stopwatch.ElapsedMilliseconds);

        }

        /// <summary>
        /// Returns the addresses of every network element, across all entry points, whose current
        /// upgrade state property holds the value 4. Elements without that property are skipped.
        /// The list order follows parallel scheduling and may differ between calls.
        /// </summary>
        public override List<Address> CheckUpgradeStatus(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "CheckUpgradeStatus()");
            
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            MethodResult entryPointResult = new MethodResult();
            var upgradeElements = new List<Address>();
            
            try
            {
                // Entry points and their elements are both scanned with PLINQ ForAll, so the
                // lambda runs on several threads at once. An exception inside it arrives as an
                // AggregateException and is caught below.
                entryPoints.AsParallel().ForAll(entryPoint =>
                {
                    entryPoint.Value.GetAllChildrenOfType<NetworkElementIM>(true).AsParallel().ForAll(networkElement =>
                    {
                        PropertyIM<int> currentUpgradeState = networkElement.CurrentUpgradeStateProperty;
                        if (currentUpgradeState != null &&
                            currentUpgradeState.GetValue().Value == 4)
                        {
                            // only consider elements that are currently upgrading as necessary to check upgrade status for
                            Address address = networkElement.GetElementAddress();
                            // List<T> is not thread-safe, so every Add from the parallel lambda is
                            // serialized by locking the list itself.
                            lock (upgradeElements)
                            {
                                upgradeElements.Add(address);
                            }
                        }
                    });
                });

                result.AddErrorCodes(entryPointResult);
            }
            catch (Exception ex)
            {
                // If the scan throws, the addresses collected so far are still returned alongside
                // the error.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            stopwatch.Stop();

            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "CheckUpgradeStatus finished : result = {0} (time in method: {1})",
                          result,
                          stopwatch.ElapsedMilliseconds);

            return upgradeElements;
        }

        /// <summary>
        /// Runs in three stages, each gated on result.Success: a firmware signature check for every
        /// distinct hardware type and target version, download status tracking on every entry
        /// point, and then per-element configuration and commands. upgradeData is enumerated once
        /// per stage, so it must yield the same items each time. Per-element outcomes go into
        /// logRecords and are written as SWUpgradeStarted events in finally, even when the method
        /// returns early or throws.
        /// </summary>
        public override void StartUpgrade(
            IEnumerable<UpgradeData> upgradeData,
            FeedbackData feedback,
            Cookie cookie,
            out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "StartUpgrade");

            Stopwatch stopwatch = Stopwatch.StartNew();
            // Keyed by the UpgradeData item. Dictionary.Add throws on a key equal to one already
            // present, and that exception is caught below like any other.
            Dictionary<UpgradeData, MethodResult> logRecords = new Dictionary<UpgradeData, MethodResult>();
            
            result = MethodResult.OK;
            try
            {
                // Holds keys of the form hardwareType_version without duplicates. For example, two
                // upgrades of card name A to 2.0 and one of B to 2.0 give the two keys A_2.0 and
                // B_2.0.
                List<string> hardwareTypesToCheckForSignature = new List<string>();
                foreach (UpgradeData upgrade in upgradeData)
                {
                    // Stays empty when the element is neither a CSM model nor a card model, which
                    // gives a key such as _2.0.
                    string hwType = "";
                    MethodResult intResult = new MethodResult();
                    // CSM elements take their hardware type from the CcDiCardName property. Other
                    // cards, tried second, take it from IfcDlCardName.
                    var cardMeasuredModel = GetMeasuredElement(upgrade.NetworkElementAddress, ref intResult) as CSMMeasuredModel;
                    if (cardMeasuredModel != null)
                    {
                        hwType = cardMeasuredModel.GetPropertyValue<string>(typeof(CcDiCardName).Name).Value;
                    }
                    else
                    {
                        // The element is looked up a second time here, and the result is cast to
                        // CardMeasuredModel.
                        var lcMeasuredModel = GetMeasuredElement(upgrade.NetworkElementAddress, ref intResult) as CardMeasuredModel;
                        if (lcMeasuredModel != null)
                        {
                            hwType = lcMeasuredModel.GetPropertyValue<string>(typeof(IfcDlCardName).Name).Value;
                        }
                    }
                    if (!hardwareTypesToCheckForSignature.Contains(hwType + "_" + upgrade.UpgradeToVersion))
                    {
                        hardwareTypesToCheckForSignature.Add(hwType + "_" + upgrade.UpgradeToVersion);
                    }
                }
                // The out parameter replaces result, so any earlier value is discarded, and
                // TrustedCookie is used instead of the caller's cookie. If the check fails,
                // nothing is configured and no SWUpgradeStarted event is logged, because
                // logRecords is still empty.
                FtpServer.CheckFirmwareSignature(hardwareTypesToCheckForSignature, TrustedCookie, out result);

                
                if (result.Success)
                {
                    // The full address list is handed to every entry point, not only to the one
                    // that holds each element.
                    var addresses = new List<Address>();
                    foreach (var data in upgradeData)
                    {
                        addresses.Add(data.NetworkElementAddress);

                    }
                    
                    foreach (EntryPoint entryPoint in entryPoints.Values)
                    {
                        // result is shared by ref. A failure on any entry point stops the
                        // per-element stage below, while the calls for the remaining entry points
                        // still run.
                        entryPoint.StartDownloadStatusThread(addresses, DownloadPhase.Upgrade, ref result);
                    }
                    
                    if (result.Success)
                    {
                        // names2 records parents already given firmware download settings, and
                        // names records those given FTP server settings. Both are keyed by the
                        // parent's Name, so each parent is configured at most once per call even
                        // when several of its children are upgraded. i is the 1-based progress
                        // counter sent through feedback.
                        var names = new HashSet<string>();
                        var names2 = new HashSet<string>();
                        int i = 1;

                        foreach (UpgradeData upgrade in upgradeData)
                        {
                            // Null items and items without an address are skipped without a log
                            // record and without advancing the progress counter.
                            if (upgrade != null && upgrade.NetworkElementAddress != null)
                            {
                                var intResult = new MethodResult();
                                NetworkElementIM networkElementIm = null;

                                // Every entry point is asked for the element, and intResult is
                                // cleared before each try so an earlier miss does not hide a later
                                // hit. When more than one entry point finds it, the last one wins.
                                // The parent of the found NetworkElement, cast to
                                // NetworkElementIM, is what gets configured.
                                foreach (var entryPoint in entryPoints.Values)
                                {
                                    intResult.Clear();
                                    NetworkElement networkElement = entryPoint.GetElement<NetworkElement>(upgrade.NetworkElementAddress, ref intResult);
                                    if (intResult.Success)
                                    {
                                        networkElementIm = networkElement.Parent as NetworkElementIM;
                                    }
                                }

                                // Firmware settings are applied before FTP settings. A parent
                                // whose Name was already handled is not configured again, so two
                                // distinct parents sharing one Name are configured only once.
                                if (networkElementIm != null && !names2.Contains(networkElementIm.Name))
                                {
                                    SetFirmWareDownLoadProperties(networkElementIm, cookie, ref result);
                                    if (!result.Success)
                                    {
                                        Logging.Write(KnownTracer.InventoryManager, 
                                                      TracingLevel.Error, 
                                                      "StartUpgrade failed: failed to configure entry point with Firmware settings: " + result);
                                        logRecords.Add(upgrade, result);
                                        // Returning here leaves later upgrades untouched. The
                                        // finally block still logs an event for this upgrade with
                                        // its failed result, along with events for the upgrades
                                        // already done.
                                        return;
                                    }
                                    names2.Add(networkElementIm.Name);
                                }

                                if (networkElementIm != null && !names.Contains(networkElementIm.Name))
                                {
                                    // SetFtpServerProperties adds its errors to result instead of
                                    // throwing, and the Success check just below relies on that.
                                    SetFtpServerProperties(networkElementIm, cookie, ref result);
                                    if (!result.Success)
                                    {
                                        Logging.Write(KnownTracer.InventoryManager, 
                                                      TracingLevel.Error, 
                                                      "StartUpgrade failed: failed to configure entry point with FTP server settings: " + result);
                                        logRecords.Add(upgrade, result);
                                        return;
                                    }
                                    names.Add(networkElementIm.Name);
                                }

                                // When no parent was found, the target version and the command are
                                // still written, because SetNetworkElementIMProperty works from
                                // the address.
                                SetNetworkElementIMProperty(
                                    upgrade.NetworkElementAddress,
                                    ne => ne.UpgradeVersionWriteProperty, upgrade.UpgradeToVersion);
                                // ForceDownload selects the command value 6 instead of 1. Both are
                                // written after the target version.
                                if (upgrade.ForceDownload)
                                {
                                    SetNetworkElementIMProperty(
                                        upgrade.NetworkElementAddress,
                                        ne => ne.NmsCommandWriteProperty,
                                        6);
                                }
                                else
                                {   
                                    SetNetworkElementIMProperty(
                                        upgrade.NetworkElementAddress,
                                        ne => ne.NmsCommandWriteProperty, 1);
                                }
                                // The value stored is the method-wide result rather than a result
                                // made for this upgrade alone.
                                logRecords.Add(upgrade,result);
                                if (feedback != null)
                                {
                                    // Progress is the count of upgrades processed so far, starting
                                    // at 1, and Status names the element just handled.
                                    feedback.Progress = i;
                                    feedback.Status = upgrade.NetworkElementAddress.ToString();
                                    feedback.SendUpdates();
                                }
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged at error level. The full exception text
                // goes into result.
                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Error,
                              "StartUpgrade Error: {0}", ex.Message);
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopwatch.Stop();

                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Information,
                              "StartUpgrade finished : result = {0} (time in method: {1})",
                              result,
                              stopwatch.ElapsedMilliseconds);
                // Runs even after an early return or an exception. It logs one SWUpgradeStarted
                // event per recorded upgrade, with the target version and that upgrade's result as
                // parameters.
                foreach (var logEvent in logRecords)
                {
                    UpgradeData network = logEvent.Key;
                    object[] logParameters = {network.UpgradeToVersion, logEvent.Value};


                    LogSWUpgradeEvent(
                        cookie,
                        logEvent.Value,
                        LogEventCode.SWUpgradeStarted,
                        logEvent.Key.NetworkElementAddress,                                               
                        logParameters);
                }
            }
        }

        /// <summary>
        /// Thin wrapper over IsValidCommit that starts from MethodResult.OK and lets the helper set
        /// result. The helper catches only FormatException, so any other exception lands in the
        /// catch here.
        /// </summary>
        public override void CheckCommitIsValid(
            IEnumerable<Address> networkElements,
            Cookie cookie,
            out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "CheckUpgradeIsValid");

            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            try
            {
                IsValidCommit(networkElements, ref result);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Error,
                              "CheckUpgradeIsValid Error: {0}", ex.Message);
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopwatch.Stop();

                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Information,
                              "CheckUpgradeIsValid finished : result = {0} (time in method: {1})",
                              result,
                              stopwatch.ElapsedMilliseconds);
            }
        }

        /// <summary>
        /// Same wrapper pattern as the commit check, around IsValidRevertToBackup, with its own
        /// catch for exceptions other than FormatException.
        /// </summary>
        public override void CheckRevertToBackupIsValid(
            IEnumerable<Address> networkElements,
            Cookie cookie,
            out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "CheckUpgradeIsValid");

            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            try
            {
                IsValidRevertToBackup(networkElements, ref result);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Error,
                              "CheckRevertToBackupIsValid Error: {0}", ex.Message);
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopwatch.Stop();

                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Information,
                              "CheckRevertToBackupIsValid finished : result = {0} (time in method: {1})",
                              result,
                              stopwatch.ElapsedMilliseconds);
            }
        }
        /// <summary>
        /// Same wrapper pattern as the commit check, around IsValidAccept, turning stray exceptions
        /// into an unknownException error.
        /// </summary>
        public override void CheckAcceptIsValid(
            IEnumerable<Address> networkElements,
            Cookie cookie,
            out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager,
                          TracingLevel.Information,
                          "CheckUpgradeIsValid");

            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            try
            {
                IsValidAccept(networkElements, ref result);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Error,
                              "CheckAcceptIsValid Error: {0}", ex.Message);
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            finally
            {
                stopwatch.Stop();

                Logging.Write(KnownTracer.InventoryManager,
                              TracingLevel.Information,
                              "CheckAcceptIsValid finished : result = {0} (time in method: {1})",
                              result,
                              stopwatch.ElapsedMilliseconds);
            }
        }
        /// <summary>
        /// Checks that reverting the listed elements to their backup firmware is a valid scenario.
        /// For each element that needs the check, it gathers status info for the CSMs and listed
        /// card types under the element's parent. Entries among the requested addresses are marked
        /// WaitForCommit with the backup version as UpgradeVersion, so the revert is modelled as an
        /// upgrade to the backup version awaiting commit. The check stops at the first failing
        /// element; on success result is reset to MethodResult.OK, which discards errors collected
        /// along the way.
        /// </summary>
        private bool IsValidRevertToBackup(
            IEnumerable<Address> networkElements,
            ref MethodResult result)
        {
            try
            {
                foreach (Address address in networkElements)
                {
                    NetworkElementIM networkElement = GetMeasuredElement(address, ref result) as NetworkElementIM;
                    if (!result.Success && networkElement != null)
                    {
                        return false;
                    }
                    // Elements that are neither a listed card type nor a CSM are accepted without
                    // further checks.
                    if (CsmOrCardFirmwareUpgradeMustBeChecked(networkElement))
                    {
                        List<NetworkElementIM> csms;
                        List<NetworkElementIM> cards;
                        GetAllCsmsAndCardsOfTypeForNode(
                            networkElement.Parent,
                            cardTypesThatNeedFirmwareUpgradeCheck,
                            out csms,
                            out cards,
                            ref result);
                        var scenarioValidator = new UpgradeScenarioValidator();
                        Dictionary<Address, IfmFirmwareStatusInfo> csmInfo = csms.GetFirmwareStatusInfo(ref result);
                        // Only entries whose address is in the request are altered; the others
                        // keep their current state. Contains here is the LINQ extension, so
                        // networkElements is walked once per entry.
                        foreach (KeyValuePair<Address, IfmFirmwareStatusInfo> info in csmInfo.Where(c => networkElements.Contains(c.Key)))
                        {
                            var element = GetMeasuredElement(info.Key, ref result) as NetworkElementIM;
                            info.Value.TheUpgradeState = IfmFirmwareStatusInfo.UpgradeState.WaitForCommit;
                            // The IfmFirmwareStatusInfo objects are changed in place, so the
                            // dictionaries handed to the validator carry these changes.
                            info.Value.UpgradeVersion = element.GetBackupFirmwareVersion(ref result);
                        }
                        Dictionary<Address, IfmFirmwareStatusInfo> cardInfo = cards.GetFirmwareStatusInfo(ref result);
                        foreach (KeyValuePair<Address, IfmFirmwareStatusInfo> info in cardInfo.Where(c => networkElements.Contains(c.Key)))
                        {
                            var element = GetMeasuredElement(info.Key, ref result) as NetworkElementIM;
                            info.Value.TheUpgradeState = IfmFirmwareStatusInfo.UpgradeState.WaitForCommit;
                            info.Value.UpgradeVersion = element.GetBackupFirmwareVersion(ref result);
                        }
                        IfmFirmwareStatusInfo nodeInfo = networkElement.ToIfmFirmwareStatusInfo(ref result);
                        nodeInfo.TheUpgradeState = IfmFirmwareStatusInfo.UpgradeState.WaitForCommit;
                        nodeInfo.UpgradeVersion = networkElement.GetBackupFirmwareVersion(ref result);
                        // IsValidUpgrade receives the whole request list alongside the adjusted
                        // info. A false answer ends the check at once and leaves result as the
                        // validator left it.
                        if (!scenarioValidator.IsValidUpgrade(networkElements, nodeInfo, csmInfo, cardInfo, ref result))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (FormatException ex)
            {
                // Only FormatException is handled here, turned into a false answer with an
                // unknownException error. Other exceptions go up to the public wrapper.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
                return false;
            }
            result = MethodResult.OK;
            return true;
        }

        /// <summary>
        /// Returns true when the element is a card of any type in
        /// cardTypesThatNeedFirmwareUpgradeCheck, or otherwise when it is a CSM. The list is walked
        /// in order, and the first matching type ends the search.
        /// </summary>
        private static bool CsmOrCardFirmwareUpgradeMustBeChecked(NetworkElementIM measuredElement)
        {
            foreach (int cardType in cardTypesThatNeedFirmwareUpgradeCheck)
            {
                if (measuredElement.IsCardOfType(cardType))
                {
                    return true;
                }
            }
            // For now we just check all CsmType's.
            return measuredElement.IsCsm();
        }

        /// <summary>
        /// Checks that accepting the listed elements is valid by recasting the accept as a commit
        /// test. Every CSM and listed card under the parent is converted with
        /// ConvertFirmwareStatusInfoToTestAccept. The node itself is marked WaitForCommit with its
        /// backup version as current version. Unlike the revert check, all gathered entries are
        /// converted, not only the requested addresses. Success resets result to MethodResult.OK.
        /// </summary>
        private bool IsValidAccept(
            IEnumerable<Address> networkElements,
            ref MethodResult result)
        {
            try
            {
                foreach (Address address in networkElements)
                {
                    NetworkElementIM networkElement = GetMeasuredElement(address, ref result) as NetworkElementIM;
                    if (!result.Success && networkElement != null)
                    {
                        return false;
                    }
                    if (CsmOrCardFirmwareUpgradeMustBeChecked(networkElement))
                    {
                        List<NetworkElementIM> csms;
                        List<NetworkElementIM> cards;
                        GetAllCsmsAndCardsOfTypeForNode(networkElement.Parent,
                                                        cardTypesThatNeedFirmwareUpgradeCheck,
                                                        out csms,
                                                        out cards,
                                                        ref result);
                        var scenarioValidator = new UpgradeScenarioValidator();

                        // The info returned by these calls is not kept. The dictionaries used
                        // below come from GetFirmwareStatusInfo.
                        foreach (var csm in csms)
                        {
                            Logging.Write(
                                KnownTracer.InventoryManager,
                                TracingLevel.Information,
                                "FirmwareUpdate element {0} getting info", csm.GetElementAddress());
                            csm.ToIfmFirmwareStatusInfo(ref result);
                        }

                        foreach (var card in cards)
                        {
                            Logging.Write(
                                KnownTracer.InventoryManager,
                                TracingLevel.Information,
                                "FirmwareUpdate element {0} getting info", card.GetElementAddress());
                            card.ToIfmFirmwareStatusInfo(ref result);
                        }

                        Dictionary<Address, IfmFirmwareStatusInfo> csmInfo = csms.GetFirmwareStatusInfo(ref result);
                        foreach (KeyValuePair<Address, IfmFirmwareStatusInfo> info in csmInfo)
                        {
                            // Conversion edits each info object in place, so csmInfo and cardInfo
                            // already hold the test states when they reach the validator.
                            ConvertFirmwareStatusInfoToTestAccept(ref result, info);
                        }
                        Dictionary<Address, IfmFirmwareStatusInfo> cardInfo = cards.GetFirmwareStatusInfo(ref result);
                        foreach (KeyValuePair<Address, IfmFirmwareStatusInfo> info in cardInfo)
                        {
                            ConvertFirmwareStatusInfoToTestAccept(ref result, info);
                        }

                        IfmFirmwareStatusInfo nodeInfo = networkElement.ToIfmFirmwareStatusInfo(ref result);
                        nodeInfo.TheUpgradeState = IfmFirmwareStatusInfo.UpgradeState.WaitForCommit;
                        // Here CurrentVersion takes the backup version, whereas the revert check
                        // sets UpgradeVersion.
                        nodeInfo.CurrentVersion = networkElement.GetBackupFirmwareVersion(ref result);
                        if (!scenarioValidator.IsValidUpgrade(networkElements, nodeInfo, csmInfo, cardInfo, ref result))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (FormatException ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
                return false;
            }
            result = MethodResult.OK;
            return true;
        }

        /// <summary>
        /// Rewrites one status entry for the accept test: WaitForCommit becomes AnyOtherState, and
        /// WaitForAccept becomes WaitForCommit with CurrentVersion replaced by the backup version.
        /// Because the WaitForCommit test runs first, a WaitForAccept entry ends as WaitForCommit;
        /// with the tests swapped it would fall through to AnyOtherState. Other states pass
        /// unchanged. The field writes through info.Value compile only for a reference type, so the
        /// changes reach the caller's dictionary.
        /// </summary>
        private void ConvertFirmwareStatusInfoToTestAccept(
            ref MethodResult result,
            KeyValuePair<Address, IfmFirmwareStatusInfo> info)
        {
            // element is used only in the WaitForAccept branch, to read the backup version.
            var element = GetMeasuredElement(info.Key, ref result) as NetworkElementIM;

            Logging.Write(
                KnownTracer.InventoryManager, TracingLevel.Information,
                "FirmwareUpdate element {0} ConvertFirmwareStatusInfoToTestAccept", info.Key);
            if (info.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForCommit)
            {
                // Have to set the state to something else or testupgrade will fail because we already have waitforcommit state on card.
                info.Value.TheUpgradeState = IfmFirmwareStatusInfo.UpgradeState.AnyOtherState;
                Logging.Write(
                    KnownTracer.InventoryManager, TracingLevel.Information,
                    "FirmwareUpdate element {0} ConvertFirmwareStatusInfoToTestAccept, changed state from waitforcommit to anyotherstate", info.Key);
            }
            if (info.Value.TheUpgradeState == IfmFirmwareStatusInfo.UpgradeState.WaitForAccept)
            {
                // Test accept will be called once for any online status info, so we change accept to commit to test upgrade with commit.
                info.Value.TheUpgradeState = IfmFirmwareStatusInfo.UpgradeState.WaitForCommit;
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information,
                              "FirmwareUpdate element {0} ConvertFirmwareStatusInfoToTestAccept, changed state from WaitForAccept to WaitForCimmot",
                              info.Key);
                // We need to set the backup version to current version, so testupdate will succeed.
                Version backupVersion = element.GetBackupFirmwareVersion(ref result);
                Logging.Write(
                    KnownTracer.InventoryManager,
                    TracingLevel.Information,
                    "FirmwareUpdate element {0} ConvertFirmwareStatusInfoToTestAccept, changed currentversion {1} to backupversion {2}",
                    info.Key, info.Value.CurrentVersion, backupVersion);
                info.Value.CurrentVersion = backupVersion;
            }
            Logging.Write(
                KnownTracer.InventoryManager, TracingLevel.Information,
                "FirmwareUpdate element {0} info after ConvertFirmwareStatusInfoToTestAccept: {1}",
                info.Key, info.Value.ToString());
        }

        /// <summary>
        /// Checks a commit using the gathered status info as it stands, with no state changes,
        /// against the whole request list. It stops at the first failing element, and success
        /// resets result to MethodResult.OK.
        /// </summary>
        private bool IsValidCommit(
            IEnumerable<Address> networkElements,
            ref MethodResult result)
        {
            try
            {
                foreach (Address address in networkElements)
                {
                    NetworkElementIM networkElement = GetMeasuredElement(address, ref result) as NetworkElementIM;
                    if (!result.Success && networkElement != null)
                    {
                        return false;
                    }
                    if (CsmOrCardFirmwareUpgradeMustBeChecked(networkElement))
                    {
                        List<NetworkElementIM> csms;
                        List<NetworkElementIM> cards;
                        GetAllCsmsAndCardsOfTypeForNode(
                            networkElement.Parent, 
                            cardTypesThatNeedFirmwareUpgradeCheck, 
                            out csms, 
                            out cards, 
                            ref result);
                        var scenarioValidator = new UpgradeScenarioValidator();
                        Dictionary<Address, IfmFirmwareStatusInfo> csmInfo = csms.GetFirmwareStatusInfo(ref result);
                        Dictionary<Address, IfmFirmwareStatusInfo> cardInfo = cards.GetFirmwareStatusInfo(ref result);
                        IfmFirmwareStatusInfo nodeInfo = networkElement.ToIfmFirmwareStatusInfo(ref result);
                        if (!scenarioValidator.IsValidUpgrade(networkElements, nodeInfo, csmInfo, cardInfo, ref result))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (FormatException ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
                return false;
            }
            result = MethodResult.OK;
            return true;
        }

        /// <summary>
        /// Splits the children of node into CSM models and card models whose measured card type is
        /// in cardTypes. Both lists are created new on every call and stay empty when node has no
        /// matching children.
        /// </summary>
        private void GetAllCsmsAndCardsOfTypeForNode(INetworkElement node, List<int> cardTypes, out List<NetworkElementIM> csms, out List<NetworkElementIM> cards, ref MethodResult result)
        {
            csms = new List<NetworkElementIM>();
            cards = new List<NetworkElementIM>();
            foreach (KeyValuePair<int, INetworkElement> keyValuePair in node.GetChildren(ref result))
            {
                if (keyValuePair.Value is CSMMeasuredModel)
                {
                    csms.Add(keyValuePair.Value as CSMMeasuredModel);
                }
                // The && chain asks for the card type only when the child is a CardMeasuredModel.
                // result.Success is read after that lookup, so a failed type lookup keeps the card
                // out. result is shared with the caller, so its Success also depends on errors
                // recorded before this call.
                if (keyValuePair.Value is CardMeasuredModel && cardTypes.Contains((keyValuePair.Value as CardMeasuredModel).GetMeasuredCardType(ref result)) && result.Success)
                {
                    cards.Add(keyValuePair.Value as CardMeasuredModel);
                }
            }
        }

        /// <summary>
        /// Returns the local IP address used to reach the entry point that holds the element, or
        /// null when no entry point finds it. Every entry point is tried, and if several find the
        /// element, the last one's address is returned. intResult is cleared before each lookup so
        /// an earlier failure does not mask a later success.
        /// </summary>
        public string FindLocalIpAddresForElement(Address elementAddress)
        {
            string localIp = null;
            var intResult = new MethodResult();
            foreach (var entryPoint in entryPoints.Values)
            {
                intResult.Clear();
                entryPoint.GetElement<NetworkElement>(elementAddress, ref intResult);
                if (intResult.Success)
                {
                    // The address is derived from the entry point's IpAddress and port 161, not
                    // from the element's own address.
                    localIp = SNMPManager.GetLocalIpToNode(entryPoint.IpAddress, 161).ToString();
                }
            }
            return localIp;
        }

        /// <summary>
        /// Points the element at this host for FTP transfers. One SetPropertyValues call writes the
        /// server IP from FindLocalIpAddresForElement, a port, a user name, a password and a log
        /// directory. A null IP, which happens when no entry point holds the element, is passed on
        /// as the value. Errors are added to result rather than thrown.
        /// </summary>
        private void SetFtpServerProperties (NetworkElementIM networkElement, Cookie cookie, ref MethodResult result)
        {
            Address elementAddress = networkElement.GetElementAddress();
            string localIp = FindLocalIpAddresForElement(elementAddress);

            // Configure ip and port of the Ftp server on the network element
            // so it knows where to fetch the files needed.
            try
            {
                // Locking the element's SnmpManager keeps these writes from interleaving with
                // other code that locks the same object.
                lock (networkElement.SnmpManager)
                {
                    List<MethodResult> returnValues;

                    // Each property name is the type name of the matching property class, and
                    // every entry uses SuppliedValueAndWrite.
                    SetPropertyValues(elementAddress,
                                      new Dictionary<PropertyData, SetTo>
                                              {
                                                  {
                                                      new GenericPropertyData<string>
                                                              {
                                                                  PropertyName = typeof (SysFtpManServer).Name,
                                                                  Value = localIp
                                                              }, SetTo.SuppliedValueAndWrite
                                                  },
                                                  {
                                                      new GenericPropertyData<uint>
                                                              {
                                                                  PropertyName = typeof (SysFtpManPort).Name,
                                                                  Value = 21
                                                              }, SetTo.SuppliedValueAndWrite
                                                  },
                                                  {
                                                      new GenericPropertyData<string>
                                                              {
                                                                  PropertyName = typeof (SysFtpManUser).Name,
                                                                  Value = "ftp"
                                                              }, SetTo.SuppliedValueAndWrite
                                                  },
                                                  {
                                                      new GenericPropertyData<string>
                                                              {
                                                                  PropertyName = typeof (SysFtpManPassword).Name,
                                                                  Value = "ftp"
                                                              }, SetTo.SuppliedValueAndWrite
                                                  },
                                                  {
                                                      new GenericPropertyData<string>
                                                              {
                                                                  PropertyName = typeof (SysGetLogDir).Name,
                                                                  Value = "Logs"
                                                              },SetTo.SuppliedValueAndWrite
                                                  }
                                              }, cookie, out returnValues);
                    // The loop stops at the first failed set. Its errors are added to result, so
                    // the caller stops.
                    foreach (MethodResult returnValue in returnValues)
                    {
                        if (!returnValue.Success)
                        {
                            result.AddErrorCodes(returnValue);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is added to result, not rethrown, so the Success check in StartUpgrade
                // sees it.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
                return;
            }
        }
        #endregion
    }
        #endregion
}
