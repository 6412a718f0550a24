/*
 * Models one controller card as a network element whose properties are read and written over SNMP.
 * The constructor registers every property, and several also get a backup SNMP implementation.
 * Update and UpdateProperties then pick the active or the standby source, depending on whether the
 * controller slot status names this card. CompletePropertyIdentifier fixes the table row each
 * property is addressed in. A download is driven by calling SetDownloadPhase and then
 * UpdateVersionStatusProperties repeatedly; the two share downloadPhase and pollCounter, and the
 * poll returns true once the phase is Done.
 */
using System.Collections.Generic;
using BELROBEX.Common;

using System.Threading;
using BELROBEX.InventoryManager.Download;

namespace BELROBEX
{
   namespace InventoryManager
   {
      using SelectionEnum = global::BELROBEX.Common.Selection;
      public partial class CSMMeasuredModel : NetworkElementIM
      {
            /// <summary>
            /// Properties always addressed in row "1", whichever card this model stands for;
            /// CompletePropertyIdentifier checks this list after the per-card and empty-row cases,
            /// so it overrides them.
            /// </summary>
            private static readonly List<string> row1Properties = new List<string>
                    {
                        typeof(PldStatusThisControllerSlot).Name,
                        typeof(SysBootloaderVersion).Name,
                        typeof(SysPldVersion).Name,
                        typeof(SysHwEdition).Name,
                        typeof(SysVoltageMonitorSettingsVersion).Name,
                        typeof(SysMemoryCardStatus).Name,
                        typeof(CSMType).Name
                    };
            /// <summary>
            /// Properties always addressed in row "0"; checked last in CompletePropertyIdentifier,
            /// so a name here wins over every earlier rule, including row1Properties.
            /// </summary>
            private static readonly List<string> row0Properties = new List<string>
                    {
                        typeof(CcCommitDelay).Name,
                        typeof(FmFtpPathUpgradeLoad).Name
                    };

            /// <summary>
            /// Current stage of a download: Idle turns polling off in
            /// UpdateVersionStatusProperties, and Done is what makes that method return true.
            /// Changed only by SetDownloadPhase and by UpdateVersionStatusProperties itself.
            /// </summary>
            private DownloadPhase downloadPhase = DownloadPhase.Idle;
            /// <summary>
            /// Counts polls in UpdateVersionStatusProperties from 0 to 10 and wraps, so the full
            /// property refresh runs on every eleventh poll; SetDownloadPhase does not reset it.
            /// </summary>
            private int pollCounter = 0;

            /// <summary>
            /// With csmId 0 the element is named CSM-1 and 100 is passed as the last base argument;
            /// the methods below treat Id - 100 as the zero-based card index.
            /// </summary>
            public CSMMeasuredModel(int csmId)
                : base("CSM-" + (csmId + 1).ToString(), -1,
                                    global::BELROBEX.Common.AddressType.CardAddress, InventoryManager.TYPE_XTRAN_CSM,
                                    100 + csmId)
            {
                // Card type is an Indication with a measured-value implementation; the other
                // Indications below pass null in that place.
                AddProperty(new Indication<string>(this, new CSMType(), new CSMTypeSNMP(), new CSMTypeMeasuredValue()));
                AddProperty(new ReadThrough<int>(this, new PldStatusThisControllerSlot(), new PldStatusThisControllerSlotSNMP()));

                AddProperty(new ReadThrough<string>(this, new CcCurrentVersion(), new CcCurrentVersionSNMP()));
                AddProperty(new ReadThrough<int>(this, new CcAcceptTime(), new CcAcceptTimeSNMP()));
                AddProperty(new ReadThrough<string>(this, new CcDiCardName(), new CcDiCardNameSNMP()));
                AddProperty(new ReadThrough<string>(this, new CcSpareVersion(), new CcSpareVersionSNMP()));
                AddProperty(new ReadThrough<int>(this, new CcAutoFallback(), new CcAutoFallbackSNMP()));

                AddProperty(new ReadThrough<int>(this, new CcUpgradeStatus(), new CcUpgradeStatusSNMP()));
                AddProperty(new ReadThrough<int>(this, new CcUpgradeProgress(), new CcUpgradeProgressSNMP()));

                AddProperty(new ReadThrough<string>(this, new CcUpgradeVersion(), new CcUpgradeVersionSNMP()));
                // The read property and its Write counterpart share one SNMP implementation type,
                // so writes target the same object the value is read from; the NMS command and
                // configuration action pairs follow the same pattern.
                AddProperty(new CachedWriteThrough<string>(this, new CcUpgradeVersionWrite(), new CcUpgradeVersionSNMP()));

                AddProperty(new ReadThrough<int>(this, new CcNmsCommand(), new CcNmsCommandSNMP()));
                AddProperty(new CachedWriteThrough<int>(this, new CcNmsCommandWrite(), new CcNmsCommandSNMP()));

                // Commit delay is a plain WriteThrough with no separate read property, and
                // CompletePropertyIdentifier pins it to row "0".
                AddProperty(new WriteThrough<int>(this, new CcCommitDelay(), new CcCommitDelaySNMP()));

                AddProperty(new ReadThrough<int>(this, new CcConfigurationAction(), new CcConfigurationActionSNMP()));
                AddProperty(
                    new CachedWriteThrough<int>(this, new CcConfigurationActionWrite(), new CcConfigurationActionSNMP()));

                // From here on each Sys property also gets a backup SNMP implementation;
                // SwitchActiveAndStandbySnmp in Update and UpdateProperties decides on each poll
                // which one is used, based on ThisCardIsActive.
                Indication<string> sysBootloaderVersion = new Indication<string>(this, new SysBootloaderVersion(),
                                                                                 new SysBootloaderVersionSNMP(), null);
                sysBootloaderVersion.ConfigureStandbySnmpImplementation(new SysBackupBootloaderVersionSNMP());
                AddProperty(sysBootloaderVersion);

                Indication<string> sysPldVersion = new Indication<string>(this, new SysPldVersion(), new SysPldVersionSNMP(), null);
                sysPldVersion.ConfigureStandbySnmpImplementation(new SysBackupPldVersionSNMP());
                AddProperty(sysPldVersion);

                ReadThrough<string> sysHwEdition = new ReadThrough<string>(this, new SysHwEdition(), new SysHwEditionSNMP());
                sysHwEdition.ConfigureStandbySnmpImplementation(new SysBackupHwEditionSNMP());
                AddProperty(sysHwEdition);

                ReadThrough<int> sysMemoryCardStatus = new ReadThrough<int>(this, new SysMemoryCardStatus(), new SysMemoryCardStatusSNMP());
                sysMemoryCardStatus.ConfigureStandbySnmpImplementation(new SysBackupMemoryCardStatusSNMP());
                AddProperty(sysMemoryCardStatus);

                // The log result and log operation state are the two properties that
                // CompletePropertyIdentifier gives an empty row index.
                ReadThrough<int> sysLogResult = new ReadThrough<int>(this, new SysGetLogResult(), new SysGetLogResultSNMP());
                sysLogResult.ConfigureStandbySnmpImplementation(new SysBackupGetLogResultSNMP());
                AddProperty(sysLogResult);

                // Cached write-through, because GetLogfilesOverFtp starts a log transfer by
                // writing 1 to it.
                CachedWriteThrough<int> sysLogState = new CachedWriteThrough<int>(this, new SysGetLogOperationState(), new SysGetLogOperationStateSNMP());
                sysLogState.ConfigureStandbySnmpImplementation(new SysBackupGetLogOperationStateSNMP());
                AddProperty(sysLogState);

                ReadThrough<string> sysVoltageMonitorSettingsVersion = new ReadThrough<string>(this, new SysVoltageMonitorSettingsVersion(), new SysVoltageMonitorSettingsVersionSNMP());
                sysVoltageMonitorSettingsVersion.ConfigureStandbySnmpImplementation(new SysBackupVoltageMonitorSettingsVersionSNMP());
                AddProperty(sysVoltageMonitorSettingsVersion);
            }

            /// <summary>
            /// Defaults every property to row Id - 100, then applies the special cases in order,
            /// each overwriting the last. Example: SysHwEdition ends at row "1" on any card,
            /// CcCommitDelay at "0", SysGetLogResult at an empty row, and CcCurrentVersion at Id -
            /// 100.
            /// </summary>
            public override void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
            {
                propertyIdentifier.RowIndex = (Id - 100).ToString();

                if (propertyIdentifier.PropertyName == typeof(SysGetLogOperationState).Name)
                {
                    propertyIdentifier.RowIndex = "";
                }

                if (propertyIdentifier.PropertyName == typeof(SysGetLogResult).Name)
                {
                    propertyIdentifier.RowIndex = "";
                }

                if (row1Properties.Contains(propertyIdentifier.PropertyName))
                {
                    propertyIdentifier.RowIndex = "1";
                }
                if (row0Properties.Contains(propertyIdentifier.PropertyName))
                {
                    propertyIdentifier.RowIndex = "0";
                }
            }

            /// <summary>
            /// Chooses the SNMP source for all properties before the base update reads them;
            /// ThisCardIsActive is asked once, so every property follows the same decision. When
            /// cancellation is requested the switch is skipped, but base.Update still runs with the
            /// token.
            /// </summary>
            public override void Update(CancellationToken token, ref MethodResult result)
            {
                if (!token.IsCancellationRequested)
                {
                    bool csmIsActive = ThisCardIsActive();

                    // The cast throws InvalidCastException if a registered property does not
                    // implement IPropertyIM.
                    foreach (IProperty p in Properties)
                    {
                        ((IPropertyIM) p).SwitchActiveAndStandbySnmp(csmIsActive);
                    }
                }

                base.Update(token, ref result);
            }

            /// <summary>
            /// These overrides look the property up by its type; because of the as cast, each
            /// returns null when the registered property is not a PropertyIM of the stated value
            /// type.
            /// </summary>
            public override PropertyIM<string> CurrentVersionProperty
            {
                get { return GetProperty<CcCurrentVersion>() as PropertyIM<string>; }
            }

            public override PropertyIM<string> UpgradeVersionProperty
            {
                get { return GetProperty<CcUpgradeVersion>() as PropertyIM<string>; }
            }

            public override PropertyIM<string> BackupVersionProperty
            {
                get { return GetProperty<CcSpareVersion>() as PropertyIM<string>; }
            }

            public override PropertyIM<int> AcceptTimeProperty
            {
                get { return GetProperty<CcAcceptTime>() as PropertyIM<int>; }
            }

            public override PropertyIM<string> UpgradeVersionWriteProperty
            {
                get { return GetProperty<CcUpgradeVersionWrite>() as PropertyIM<string>; }
            }

            public override PropertyIM<int> NmsCommandWriteProperty
            {
                get { return GetProperty<CcNmsCommandWrite>() as PropertyIM<int>; }
            }

            public override PropertyIM<int> ConfigurationActionWriteProperty
            {
                get { return GetProperty<CcConfigurationActionWrite>() as PropertyIM<int>; }
            }

            public override PropertyIM<int> CommitDelayProperty
            {
                get { return GetProperty<CcCommitDelay>() as PropertyIM<int>; }
            }

            public override PropertyIM<int> CurrentUpgradeStateProperty
            {
                get { return GetProperty<CcUpgradeStatus>() as PropertyIM<int>; }
            }

            public override PropertyIM<int> CsmMemoryCardStatusProperty
            {
                get { return GetProperty<SysMemoryCardStatus>() as PropertyIM<int>; }
            }

            public override PropertyIM<int> PldStatusThisControllerSlotProperty
            {
                get { return GetProperty<PldStatusThisControllerSlot>() as PropertyIM<int>; }
            }

            public override PropertyIM<string> SysVoltageMonitorSettingsVersionProperty
            {
                get{ return GetProperty<SysVoltageMonitorSettingsVersion>() as PropertyIM<string>; }
            }

            /// <summary>
            /// Starts a log transfer by writing 1 to SysGetLogOperationState, but only after the
            /// property lookup succeeds; lookup errors are copied into the caller's result.
            /// </summary>
            public override void GetLogfilesOverFtp(ref MethodResult result)
            {
                MethodResult internalResult = new MethodResult();
                // The return value is discarded; the call still refreshes
                // PldStatusThisControllerSlot and sleeps one progress interval.
                ThisCardIsActive();
                GetProperty(typeof (SysGetLogOperationState).Name, ref internalResult);
                if (internalResult.Success)
                {
                    // SuppliedValueAndWrite stores 1 and sends it, and any errors go straight into
                    // the caller's result.
                    SetPropertyValue<SysGetLogOperationState, int>(1, SetTo.SuppliedValueAndWrite, ref result);
                }
                else
                {
                    result.AddErrorCode(internalResult.ErrorCodes);
                }
            }

            /// <summary>
            /// Returns the text for the measured log transfer result, or an empty string when the
            /// lookup or the read fails; those failures are reported in result.
            /// </summary>
            public override string GetDownloadLogResultStatus(ref MethodResult result)
            {
                MethodResult internalResult = new MethodResult();
                GetProperty(typeof (SysGetLogResult).Name, ref internalResult);
                if (internalResult.Success)
                {
                    int sysGetLogResult = GetPropertyValue<SysGetLogResult, int>(SelectionEnum.Measured, ref result);
                    if (result.Success)
                    {
                        // The integer result code is turned into text through
                        // SysGetLogResult.EnumToString.
                        return SysGetLogResult.EnumToString[sysGetLogResult];
                    }
                }
                else
                {
                    result.AddErrorCode(internalResult.ErrorCodes);
                }
                return string.Empty;
            }

            /// <summary>
            /// Returns true once the current phase is done: the card's upgrade status reached the
            /// phase's end state, or a reset or fallback set it to Done. The Upgrade phase ends at
            /// Stable, UpgradePending, Fallback or Error, Commit at CommitPending and Accept at
            /// Undefined.
            /// </summary>
            public override bool UpdateVersionStatusProperties(ref MethodResult result)
            {
                bool downloadPhaseFinished = false;
                int upgradeCurrentStatus = 0;

                // While Idle nothing is polled and the method returns false; any other phase,
                // including Done, keeps polling.
                if (downloadPhase != DownloadPhase.Idle)
                {
                    // Full refresh happens on count 0. A call that finds 10 sets -1, which the
                    // increment below turns back to 0. The sequence is one refresh call, nine
                    // plain calls and one wrap call: one full refresh per eleven calls.
                    if (pollCounter == 0)
                    {
                        UpdateProperties();
                    }
                    else if (pollCounter == 10)
                    {
                        pollCounter = -1;
                    }

                    pollCounter++;
                    // Status and progress are refreshed on every poll, each followed by a sleep,
                    // and each keeps the SNMP source chosen earlier.
                    UpdateStatusAndProgress();

                    // Reads the measured status that was just refreshed; lookup errors are added
                    // to the caller's result.
                    upgradeCurrentStatus =
                        (GetProperty(typeof (CcUpgradeStatus).Name, ref result) as PropertyIM<int>).GetValue(SelectionEnum.Measured).Value;

                    // Done and Idle fall to the default case and leave downloadPhaseFinished
                    // false, so a phase already at Done returns true only because downloadPhase is
                    // still Done.
                    switch (downloadPhase)
                    {
                        case DownloadPhase.Upgrade:
                            downloadPhaseFinished =
                                (upgradeCurrentStatus == (int) UpgradeStatus.Stable ||
                                 upgradeCurrentStatus == (int) UpgradeStatus.UpgradePending ||
                                 upgradeCurrentStatus == (int) UpgradeStatus.Fallback ||
                                 upgradeCurrentStatus == (int) UpgradeStatus.Error);
                            break;
                        case DownloadPhase.Commit:
                            downloadPhaseFinished = (upgradeCurrentStatus == (int) UpgradeStatus.CommitPending);
                            break;
                        case DownloadPhase.Accept:
                            downloadPhaseFinished = (upgradeCurrentStatus == (int) UpgradeStatus.Undefined);
                            break;
						default:
						    break;
                    }
                }
                // On completion everything is refreshed once more so the final versions are
                // current, then the phase stays at Done until SetDownloadPhase changes it.
                if (downloadPhaseFinished)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "DownloadPhase.Done for element {0}, CcUpgradeStatus = {1}",
                                  GetElementAddress(), upgradeCurrentStatus);
                    UpdateProperties();
                    UpdateStatusAndProgress();
                    downloadPhase = DownloadPhase.Done;
                }

                return downloadPhase == DownloadPhase.Done;
            }

            /// <summary>
            /// No active flag is passed, so both properties keep whatever SNMP source was last
            /// chosen for them.
            /// </summary>
            private void UpdateStatusAndProgress()
            {
                UpdateProperty<int>(typeof (CcUpgradeStatus).Name);
                UpdateProperty<int>(typeof (CcUpgradeProgress).Name);
            }

            /// <summary>
            /// Returns true when the reported active slot equals Id - 100 + 1, or when that value
            /// is missing or marked invalid. Example: for Id 101 the card counts as active when the
            /// slot read is 2. The slot is always read from row "1", and refreshing it costs one
            /// sleep.
            /// </summary>
            public bool ThisCardIsActive()
            {
                bool csmIsActive = true;
                UpdateProperty<int>(typeof(PldStatusThisControllerSlot).Name);

                NullableValue<int> activeSlot = GetPropertyValue<int>(typeof(PldStatusThisControllerSlot).Name,
                    SelectionEnum.Measured);
                if (activeSlot != null && !activeSlot.ValueNotValid)
                {
                    csmIsActive = (((Id - 100 + 1) == activeSlot.Value) ? true : false);
                }
                return csmIsActive;
            }

            /// <summary>
            /// Decides active or standby once and applies it to each property just before
            /// refreshing it. Every refresh sleeps, so one call can block for up to twelve progress
            /// intervals.
            /// </summary>
            private void UpdateProperties()
            {
                bool csmIsActive = ThisCardIsActive();

                UpdateProperty<string>(typeof (CcCurrentVersion).Name, csmIsActive);
                UpdateProperty<int>(typeof (CcAcceptTime).Name, csmIsActive);
                UpdateProperty<string>(typeof (CcSpareVersion).Name, csmIsActive);
                UpdateProperty<string>(typeof (SysBootloaderVersion).Name, csmIsActive);
                UpdateProperty<int>(typeof(VersionState).Name, csmIsActive);
                UpdateProperty<string>(typeof(CcUpgradeVersion).Name, csmIsActive);
                UpdateProperty<string>(typeof(CcDiCardName).Name, csmIsActive);
                UpdateProperty<string>(typeof(SysHwEdition).Name, csmIsActive);
                UpdateProperty<string>(typeof(SysVoltageMonitorSettingsVersion).Name, csmIsActive);
                UpdateProperty<string>(typeof (SysPldVersion).Name, csmIsActive);
                UpdateProperty<int>(typeof (SysMemoryCardStatus).Name, csmIsActive);
            }

            /// <summary>
            /// Looks the property up by name and value type; a missing or differently typed
            /// property is skipped silently. Errors from the lookup and the update stay in the
            /// local res and are not passed on.
            /// </summary>
            private void UpdateProperty<T>(string propertyName, bool? csmIsActive = null)
            {
                MethodResult res = MethodResult.OK;
                IPropertyIM propertyIm = GetProperty(propertyName, ref res) as PropertyIM<T>;
                
                if (propertyIm != null)
                {
                    if (csmIsActive.HasValue)
                    {
                        // Switching happens before the update, so this read already uses the
                        // chosen source.
                        propertyIm.SwitchActiveAndStandbySnmp(csmIsActive.Value);
                    }
                    propertyIm.Update(ref res);
                    Thread.Sleep(InventoryManager.UPGRADE_PROGRESS_INTERVAL);
                      //Really ugly, but there is no better way to let IM manage time for ddFECC polling
                }
            }

            /// <summary>
            /// Only sets the phase; pollCounter keeps its count, so the first poll of a new phase
            /// does not necessarily do a full refresh.
            /// </summary>
            public override void SetDownloadPhase(DownloadPhase downloadPhase)
            {
                this.downloadPhase = downloadPhase;
            }

            public override DownloadPhase GetDownloadPhase()
            {
                return downloadPhase;
            }
      }
   }
}
