/*
 * Models one node of a network switch family as a managed element. The constructor builds its
 * SNMP-backed properties and tables, and the other methods drive device-wide actions through those
 * properties. Clear, reboot and restore each take the shared SNMP manager lock, write a fixed
 * chain of properties, and then poll until the device answers; the recovery and connection states
 * are moved around that chain. The PoE part computes critical, high and low power budgets from two
 * supply budgets and an external limit, and ValidatePoeBudgets checks the power configured on PoE
 * ports against them, taking pending values of a change set into account. License checks for MRP
 * and PoE consume or release licenses through the element manager's license manager, and Serialize
 * stores the node in the configuration database.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.SNMP;

namespace BELROBEX.ElementManager.Nx0
{
    #region Nx0xx class

    public abstract partial class Nx0xx : Node, IAggregatableElement, INetworkElement, IAddressedElement
    {
        /// <summary>
        /// Watts subtracted from the chosen supply budget in each of the three budget calculations
        /// before any power counts as available for PoE. A budget at or below this value yields 0.
        /// </summary>
        private const int InternalPowerDraw = 100; // In Watts.

        /// <summary>
        /// Upper bound in watts for an available PoE budget. Any budget whose remainder after
        /// InternalPowerDraw reaches this value returns it times 1000.
        /// </summary>
        private const int MaximalPoePower = 1612; // In Watts.

        private const int UnlimitedPortPower = 40000; // If Max PoE power is not configured, then it is unlimited, so we have to use a very high number to make validation fail.

        abstract internal int GetHardwarePortNumber(int portNumber);

        /// <summary>
        /// Builds the node's whole property model at construction. Single-value properties come
        /// first, then property tables, then one helper per MIB group, each adding its own
        /// properties and tables with this node as owner.
        /// </summary>
        public Nx0xx(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            // Both PoE groups must be in PropertyGroups before
            // AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib runs near the end of this
            // constructor. That method finds them by name with FirstOrDefault and skips
            // registering the supply budgets if they are missing. ValidatePoeBudgets is the
            // callback of the validation group.
            PropertyGroups.Add(new ValidationGroup(ValidatePoeBudgets, POE_BUDGET_VALIDATION));
            PropertyGroups.Add(new DependencyGroup(POE_BUDGET_CALCULATION));
            // Create the IProperty Objects
            AddProperty(new SysLocation(this));
            AddProperty(new FsLaSystemControl(this));
            AddProperty(new FsLaStatus(this));
            AddProperty(new NetMask(this));
            AddProperty(new MelremexSwitchBaseMacAddress(this));
            // The restart property, the config save and restore options, the file names and the
            // save status are looked up by type name in SaveSNMPAgent, ClearSNMPAgent,
            // RebootSNMPAgent, RestoreSNMPAgent and Initialize, so each of them must stay
            // registered here.
            AddProperty(new MelremexRestart(this));
            AddProperty(new MelremexConfigSaveOption(this));
            AddProperty(new MelremexInitiateConfigSave(this));
            AddProperty(new MelremexInitiateConfigSaveStatus(this));
            AddProperty(new MelremexConfigRestoreOption(this));
            AddProperty(new MelremexConfigRestoreFileName(this));
            AddProperty(new MelremexConfigSaveFileName(this));
            AddProperty(new FsVrrpStatus(this));
            AddProperty(new dhcpRelayServersOnly(this));
            AddProperty(new dhcpRelaying(this));
            AddProperty(new DHCPRelayRAISubnetMaskSubOptionControl(this));
            AddProperty(new DHCPRelayRAIRemoteIDSubOptionControl(this));
            AddProperty(new DHCPRelayRAICircuitIDSubOptionControl(this));
            AddProperty(new DHCPRelayRAIOptionControl(this));
            // ClearOtnData, SaveOtnData and RestoreOtnData are each written with value 1 as the
            // first step of the clear, save and restore sequences respectively.
            AddProperty(new ClearOtnData(this));
            AddProperty(new SaveOtnData(this));
            AddProperty(new RestoreOtnData(this));
            // Timestamp is the property that GetDDMibTimestamp polls and that
            // GetTimestampPropertyName names.
            AddProperty(new Timestamp(this));
            // for SNMP
            AddProperty(new UseSNMPv2(this));
            // These SNMP values, read as configured, feed the SecurityParameters getter. IpAddress
            // is the property behind GetIpAddress and SetIpAddress.
            AddProperty(new SNMPCommunity(this));
            AddProperty(new SNMPUser(this));
            AddProperty(new SNMPAuthPassword(this));
            AddProperty(new SNMPPrivPassword(this));
            AddProperty(new IpAddress(this));
            // Add PropertyTables
            AddPropertyTable(new FsDot1qPortVlanTable(this));
            AddPropertyTable(new IfXTable(this));
            AddPropertyTable(new FsDot1qVlanStaticTable(this));
            AddPropertyTable(new FsDot1qVlanStaticPortConfigTable(this));
            AddPropertyTable(new IpCidrRouteTable(this));
            AddPropertyTable(new Dot3adAggPortTable(this));
            AddPropertyTable(new FsLaPortTable(this));
            AddPropertiesAndTablesForARICENTMSTMIBMib();
            AddPropertiesAndTablesForARICENTCFAMIBMib();
            AddPropertiesAndTablesForARICENTISSMIBMib();
            AddPropertiesAndTablesForRFC1213MIBMib();
            AddPropertiesAndTablesForARICENTIGMPSnoopingMIB();
            AddPropertiesAndTablesForBRIDGEMIBMib();
            AddPropertiesAndTablesForARICENTACLMIB();
            AddPropertiesAndTablesForARICENTIPACLMIB();
            AddPropertiesAndTablesForARICENTVCMMIB();
            // Adds the PoE supply budget properties and registers them in the two PoE groups
            // created at the top of this constructor.
            AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib();
            AddPropertiesAndTablesForARICENTVVRPMIB();
            AddPropertiesAndTablesForARICENTIPVXMIB();
            AddPropertiesAndTablesForARICENTMIFSIP();
            AddPropertiesAndTablesForARICENTMIARP();
            AddPropertiesAndTablesForARICENTDHCPMIB();
            AddPropertiesAndTablesForARICENTIGMPMIB();
            AddPropertiesAndTablesForARICENTOSPFMIB();
            AddPropertiesAndTablesForARICENTPIMMIB();
            AddPropertiesAndTablesForMRPMib();
        }

        /// <summary>
        /// Inserts the node row and keeps the returned key as DatabaseId. The parent link is null
        /// when the parent's DatabaseId is -1, and the component link is the element manager's Id.
        /// </summary>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {

            int networkElementId = Parent.DatabaseId;
            var networkElement = new Belrobex_Networkelement { NetworkElement_Number = Number, NetworkElement_Name = Name, NetworkElement_XtranId = Id, Lnk_Belrobex_NetworkElements = (networkElementId != -1 ? networkElementId : (int?)null), Lnk_Belrobex_Components = EM.Id };
            DatabaseId = database.InsertNetworkElement(transactionId, networkElement, Type, ref result);

            // An Id of -1 means the node has none yet. It then takes the fresh DatabaseId as its
            // Id, and the row is updated so its XtranId matches; for example, Id -1 with
            // DatabaseId 57 ends with both at 57.
            if (Id == -1)
            {
                SetId(DatabaseId, ref result);
                networkElement.NetworkElement_XtranId = Id;
                database.UpdateNetworkElement(transactionId, networkElement, ref result);
            }
        }

        /// <summary>
        /// Checks whether the device is back after a restart by reading two scalars over SNMP. The
        /// check passes only when the restart scalar and the restore status both read 2; any other
        /// value adds nodeIsBeingRecovered to result. When the line is not online or the IP address
        /// is empty, it returns without touching result.
        /// </summary>
        private void PingAfterRestore(ref MethodResult result)
        {
            // These property objects are built with a null owner only to obtain their OID and SNMP
            // type; they are not registered on the node.
            MelremexInitiateConfigRestoreStatus restoreStatus = new MelremexInitiateConfigRestoreStatus(null);
            MelremexRestart restartStatus = new MelremexRestart(null);

            if (GetLineState() == LineState.Values.Online && GetIpAddress() != "")
            {
                // Every caller in this class already holds this same lock. C# monitors are
                // reentrant, so the nested lock does not block.
                lock (GetSnmpManager())
                {
                    // The read targets the property's OID followed by 0. The value comes from the
                    // SNMP manager read, not from the node's property data.
                    var restart = GetSnmpManager().Read<int>(GetIpAddress(), restartStatus.GetOid() + "0", restartStatus.GetSNMPType(), ref result);
                    if (result.Success)
                    {
                        // Only 2 counts as a finished restart. Any other value leaves an error in
                        // result, so the polling loops in ClearSNMPAgent and RebootSNMPAgent go
                        // around again.
                        if (restart == 2)
                        {
                            int restoreStatusValue = GetSnmpManager().Read<int>(GetIpAddress(), restoreStatus.GetOid() + "0", restoreStatus.GetSNMPType(), ref result);
                            if (result.Success)
                            {
                                // A restore status other than 2 marks the node as still
                                // recovering, even though the restart read succeeded.
                                if (restoreStatusValue != 2)
                                {
                                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "PingAfterRestore node {0} ({1}) failed restoreStatus= {2}", Name, GetIpAddress(), restoreStatusValue);
                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeIsBeingRecovered, GetElementAddress().ToString()));
                                }
                                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PingAfterRestore node {0} ({1}) succesfull restoreStatus= {2}", Name, GetIpAddress(), restoreStatusValue);
                            }
                            else
                                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "PingAfterRestore node {0} ({1}) failed", Name, GetIpAddress());
                        }
                        else
                        {
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "PingAfterRestore node {0} ({1}) failed restartStatus= {2}", Name, GetIpAddress(), restart);
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeIsBeingRecovered, GetElementAddress().ToString()));
                        }
                    }
                    else
                        Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "PingAfterRestore node {0} ({1}) failed", Name, GetIpAddress());
                }
            }
        }

        /// <summary>
        /// On an online node, makes sure the device both restores from and saves to OTNSTARTUPFILE.
        /// When either file name read as measured differs, it writes both, the restore name first.
        /// It then saves the configuration, unless a rollback is pending, in which case
        /// nodeRollbackRequired is reported instead. When both names already match, nothing is
        /// written.
        /// </summary>
        protected override void Initialize(ref MethodResult result)
        {
            if (GetLineState() == LineState.Values.Online)
            {
                lock (GetSnmpManager())
                {
                    var restoreConfigFileNameProperty = GetProperty(typeof(MelremexConfigRestoreFileName).Name);
                    var restoreConfigFileName = restoreConfigFileNameProperty.GetPropertyData(Selection.Measured, ref result) as GenericPropertyData<string>;
                    var saveConfigFileNameProperty = GetProperty(typeof(MelremexConfigSaveFileName).Name);
                    var saveConfigFileName = saveConfigFileNameProperty.GetPropertyData(Selection.Measured, ref result) as GenericPropertyData<string>;
                    // Either name differing is enough to rewrite both. For example, a matching
                    // restore name with a different save name still gets the restore name written
                    // again.
                    if (restoreConfigFileName.Value != OTNSTARTUPFILE || saveConfigFileName.Value != OTNSTARTUPFILE)
                    {
                        restoreConfigFileName.Value = OTNSTARTUPFILE;
                        restoreConfigFileNameProperty.SetPropertyData(restoreConfigFileName, SetTo.SuppliedValueAndWrite, ref result);
                        if (result.Success)
                        {
                            saveConfigFileName.Value = OTNSTARTUPFILE;
                            saveConfigFileNameProperty.SetPropertyData(saveConfigFileName, SetTo.SuppliedValueAndWrite, ref result);
                            if (result.Success)
                            {
                                // SaveSNMPAgent runs here inside the lock taken above; it takes no
                                // lock of its own.
                                if (!GetRollbackRequired())
                                {
                                    SaveSNMPAgent(ref result);
                                }
                                else
                                {
                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeRollbackRequired,
                                        GetElementAddress().ToString()));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forces a quick poll of the Timestamp property and returns its freshly measured string.
        /// If either the poll or the read fails, it returns an empty string and leaves the error in
        /// result.
        /// </summary>
        public override string GetDDMibTimestamp(ref MethodResult result)
        {
            IPropertyEM measured = GetProperty(typeof(Timestamp).Name) as IPropertyEM;
            measured.UpdateMeasuredValue(PollingMode.QuickPoll, ref result);
            if (result.Success)
            {
                PropertyData clocktimePropertyData = measured.GetPropertyData(Selection.Measured, ref result);
                if (result.Success)
                {
                    return ((GenericPropertyData<string>)clocktimePropertyData).Value;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the type name of Timestamp, the same key form this class uses for every
        /// GetProperty lookup.
        /// </summary>
        public override string GetTimestampPropertyName()
        {
            return typeof(Timestamp).Name;
        }

        /// <summary>
        /// Resets an online device. Under the SNMP manager lock it writes ClearOtnData, points the
        /// restore file at DEFAULTFILE with restore option 2, and writes MelremexRestart = 1, each
        /// step only if all earlier ones succeeded. After the restart it polls until the device
        /// answers, saves, and clears the rollback flag only if that save succeeded.
        /// </summary>
        public override void ClearSNMPAgent(bool clearDcn)
        {
            if (GetLineState() == LineState.Values.Online)
            {
                lock (GetSnmpManager())
                {
                    SetRecoveryState(RecoveryState.Values.clear);
                    // A fresh local result: errors from this sequence are logged or kept here and
                    // are not returned to the caller.
                    var result = new MethodResult();
                    GenericPropertyData<int> clearOtndata = new GenericPropertyData<int>();
                    clearOtndata.PropertyName = typeof(ClearOtnData).Name;
                    clearOtndata.Value = 1;
                    GetProperty(clearOtndata.PropertyName).SetPropertyData(clearOtndata, SetTo.SuppliedValueAndWrite, ref result);
                    if (result.Success)
                    {
                        GenericPropertyData<string> RestoreFileName = new GenericPropertyData<string>();
                        RestoreFileName.PropertyName = typeof(MelremexConfigRestoreFileName).Name;
                        RestoreFileName.Value = DEFAULTFILE;
                        GetProperty(RestoreFileName.PropertyName).SetPropertyData(RestoreFileName, SetTo.SuppliedValueAndWrite, ref result);
                        if (result.Success)
                        {
                            GenericPropertyData<int> RestoreOption = new GenericPropertyData<int>();
                            RestoreOption.PropertyName = typeof(MelremexConfigRestoreOption).Name;
                            RestoreOption.Value = 2;
                            GetProperty(RestoreOption.PropertyName).SetPropertyData(RestoreOption, SetTo.SuppliedValueAndWrite, ref result);
                            if (result.Success)
                            {
                                GenericPropertyData<int> RestartStatus = new GenericPropertyData<int>();
                                RestartStatus.PropertyName = typeof(MelremexRestart).Name;
                                RestartStatus.Value = 1;
                                GetProperty(RestartStatus.PropertyName).SetPropertyData(RestartStatus, SetTo.SuppliedValueAndWrite, ref result);
                                if (result.Success)
                                {
                                    // Connection state is Measuring while the device restarts and
                                    // becomes Reachable only after PingAfterRestore succeeds.
                                    SetConnectionState(ConnectionState.Values.Measuring);
                                    // Polls every 10 ms with no retry limit. The thread stays
                                    // here, holding the SNMP manager lock, until PingAfterRestore
                                    // leaves result successful.
                                    do
                                    {
                                        PingAfterRestore(ref result);
                                        System.Threading.Thread.Sleep(10);
                                    } while (!result.Success);
                                    SetConnectionState(ConnectionState.Values.Reachable);
                                    // SaveSNMPAgent writes the restore file name back to
                                    // OTNSTARTUPFILE, replacing the DEFAULTFILE set above, and
                                    // then stores the configuration.
                                    SaveSNMPAgent(ref result);
                                    if (result.Success)
                                    {
                                        SetRollbackRequired(false);
                                    }
                                }
                            }
                        }
                    }
                    // Reached whether or not the steps succeeded, barring an exception, so the
                    // clear recovery state does not outlast the lock.
                    SetRecoveryState(RecoveryState.Values.idle);
                }
            }
        }

        /// <summary>
        /// Restarts an online device without changing its restore file or options. It writes
        /// MelremexRestart = 1 under the SNMP manager lock, then keeps the lock while polling
        /// PingAfterRestore every 10 ms until that succeeds. Errors stay in a local result. The
        /// recovery state is reboot during the call and idle afterwards.
        /// </summary>
        public override void RebootSNMPAgent()
        {
            if (GetLineState() == LineState.Values.Online)
            {
                lock (GetSnmpManager())
                {
                    SetRecoveryState(RecoveryState.Values.reboot);
                    var result = new MethodResult();
                    GenericPropertyData<int> RestartStatus = new GenericPropertyData<int>();
                    RestartStatus.PropertyName = typeof(MelremexRestart).Name;
                    RestartStatus.Value = 1;
                    GetProperty(RestartStatus.PropertyName).SetPropertyData(RestartStatus, SetTo.SuppliedValueAndWrite, ref result);
                    if (result.Success)
                    {
                        SetConnectionState(ConnectionState.Values.Measuring);
                        do
                        {
                            PingAfterRestore(ref result);
                            System.Threading.Thread.Sleep(10);
                        } while (!result.Success);
                        SetConnectionState(ConnectionState.Values.Reachable);
                    }
                    SetRecoveryState(RecoveryState.Values.idle);
                }
            }
        }

        /// <summary>
        /// Delegates to RebootSNMPAgent. The same single restart sequence runs for any list passed,
        /// since the list is never read.
        /// </summary>
        public override void RebootSNMPAgentWithParam(List<RebootType> rebootType)
        {
            RebootSNMPAgent();
        }

        /// <summary>
        /// Stores the device configuration through a chain of writes: SaveOtnData = 1, save option
        /// 4, restore file name OTNSTARTUPFILE, then MelremexInitiateConfigSave = 1, each only if
        /// the previous one succeeded. It then waits for the save status to leave 1 and writes
        /// restore option 2. It takes no lock; Initialize and ClearSNMPAgent call it while holding
        /// the SNMP manager lock.
        /// </summary>
        public override void SaveSNMPAgent(ref MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveSNMPAgent : Write {0} to flash", GetElementAddress());
            GenericPropertyData<int> OtnData = new GenericPropertyData<int>();
            OtnData.PropertyName = typeof(SaveOtnData).Name;
            OtnData.Value = 1;
            GetProperty(OtnData.PropertyName).SetPropertyData(OtnData, SetTo.SuppliedValueAndWrite, ref result);
            if (result.Success)
            {
                GenericPropertyData<int> Option = new GenericPropertyData<int>();
                Option.PropertyName = typeof(MelremexConfigSaveOption).Name;
                Option.Value = 4;
                GetProperty(Option.PropertyName).SetPropertyData(Option, SetTo.SuppliedValueAndWrite, ref result);
                if (result.Success)
                {
                    GenericPropertyData<string> FileName = new GenericPropertyData<string>();
                    FileName.PropertyName = typeof(MelremexConfigRestoreFileName).Name;
                    FileName.Value = OTNSTARTUPFILE;
                    GetProperty(FileName.PropertyName).SetPropertyData(FileName, SetTo.SuppliedValueAndWrite, ref result);
                    if (result.Success)
                    {
                        GenericPropertyData<int> Restart = new GenericPropertyData<int>();
                        Restart.PropertyName = typeof(MelremexInitiateConfigSave).Name;
                        Restart.Value = 1;
                        GetProperty(Restart.PropertyName).SetPropertyData(Restart, SetTo.SuppliedValueAndWrite, ref result);
                        if (result.Success)
                        {
                            Thread.Sleep(InternalPowerDraw);
                            GenericPropertyData<int> Restored;

                            var Restore = GetProperty(typeof(MelremexInitiateConfigSaveStatus).Name);
                            // Polls every 10 ms while the save status reads 1, or while the read
                            // fails. It only stops once a successful read returns a value other
                            // than 1; each read starts from a cleared result.
                            do
                            {
                                result.Clear();
                                Restored = (GenericPropertyData<int>)Restore.GetPropertyData(Selection.Measured, ref result);
                                System.Threading.Thread.Sleep(10);
                            } while (Restored.Value == 1 || !result.Success);
                            // Because the polling loop clears result before each read, this write
                            // starts from the last successful status read. Restore option 2 is the
                            // same value that ClearSNMPAgent and RestoreSNMPAgent write before
                            // restarting.
                            GenericPropertyData<int> RestConfig = new GenericPropertyData<int>();
                            RestConfig.PropertyName = typeof(MelremexConfigRestoreOption).Name;
                            RestConfig.Value = 2;
                            GetProperty(RestConfig.PropertyName).SetPropertyData(RestConfig, SetTo.SuppliedValueAndWrite, ref result);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps the requested MRP setting to a license action: 1 consumes, 2 releases, and any
        /// other value adds unknownException. The license manager calls assign result through their
        /// out parameter, so errors already held in result are replaced on those two paths.
        /// </summary>
        public void CheckMRPLicense(int enableMRP, ref MethodResult result)
        {
            LicenseType licenseType = LicenseType.MRP;
            if (enableMRP == 1)
            {
                //MRP can only be configured when the node is reachable in the network.
                bool onlyVersionCheck = false;
                // For an Offline node, the license manager is asked for a version check only.
                if (GetConnectionState() == ConnectionState.Values.Offline)
                    onlyVersionCheck = true;
                EM.LicenseManager.ConsumeLicense(licenseType, GetElementAddress(), onlyVersionCheck, EM.TrustedCookie, out result);
            }
            else if (enableMRP == 2)
            {
                EM.LicenseManager.ReleaseLicense(licenseType, GetElementAddress(), EM.TrustedCookie, out result);
            }
            else
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException));
            }
        }

        /// <summary>
        /// Consumes or releases the node's PoE license when a port's PoE enable setting changes,
        /// but only if no other port has PoE configured on. A configured PethPsePortAdminEnable of
        /// 1 on any child or grandchild other than modifiedPort blocks the action. Otherwise
        /// enablePoE 1 consumes the license and any other value releases it. A license type other
        /// than PoE24 or PoE48 adds unknownException instead.
        /// </summary>
        public void CheckPoELicense(IElement modifiedPort, int enablePoE, ref MethodResult result)
        {
            bool poeEnabledPortsFound = false;
            LicenseType licenseType = GetPoELicenseType();
            if (licenseType == LicenseType.PoE24 || licenseType == LicenseType.PoE48)
            {
                // Check whether any PoE enabled ports are present on any element other than the modified one
                var children = GetChildren(ref result);
                if (result.Success)
                {
                    foreach (var childEntry in children)
                    {
                        var child = childEntry.Value as Element;
                        if (child != modifiedPort)
                        {
                            // Each lookup has its own result, so a child without the PoE enable
                            // property is passed over without failing the outer result.
                            var resultGetProperty = new MethodResult();
                            var property = child.GetProperty(typeof(PethPsePortAdminEnable).Name, ref resultGetProperty);
                            if (resultGetProperty.Success && ((GenericPropertyData<int>)property.GetPropertyData(Selection.Configured, ref resultGetProperty)).Value == 1)
                            {
                                poeEnabledPortsFound = true;
                            }
                        }

                        var grandChildren = child.GetChildren(ref result);
                        if (result.Success)
                        {
                            foreach (var grandChildEntry in grandChildren)
                            {
                                var grandChild = grandChildEntry.Value as Element;
                                if (grandChild != modifiedPort)
                                {
                                    var resultGetProperty = new MethodResult();
                                    var property = grandChild.GetProperty(typeof(PethPsePortAdminEnable).Name, ref resultGetProperty);
                                    if (resultGetProperty.Success && ((GenericPropertyData<int>)property.GetPropertyData(Selection.Configured, ref resultGetProperty)).Value == 1)
                                    {
                                        poeEnabledPortsFound = true;
                                    }
                                }
                            }
                        }

                        // Stops after the first child whose own value, or one of whose children,
                        // shows PoE enabled; a single such port is enough to leave the license
                        // unchanged.
                        if (poeEnabledPortsFound)
                            break;
                    }
                }

                if (!poeEnabledPortsFound)
                {
                    // The license is only consumed or released when no other PoE enabled ports are present.
                    if (enablePoE == 1)
                    {
                        // As in CheckMRPLicense, an Offline node asks only for a version check.
                        bool onlyVersionCheck = false;
                        if (GetConnectionState() == ConnectionState.Values.Offline)
                            onlyVersionCheck = true;
                        EM.LicenseManager.ConsumeLicense(licenseType, GetElementAddress(), onlyVersionCheck, EM.TrustedCookie, out result);
                    }
                    else
                    {
                        EM.LicenseManager.ReleaseLicense(licenseType, GetElementAddress(), EM.TrustedCookie, out result);
                    }
                }
            }
            else
            {
                // License type is not found. There might be some problem with getting LicenseType using configuration database. Internal Error.
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException));
            }
        }

        /// <summary>
        /// Restarts an online device from its OTNSTARTUPFILE configuration. Under the SNMP manager
        /// lock it writes RestoreOtnData = 1, restore file name OTNSTARTUPFILE, restore option 2
        /// and MelremexRestart = 1, each only after the previous write succeeded. It then waits one
        /// second, polls Ping every 10 ms until it succeeds, and clears the rollback flag.
        /// </summary>
        public override void RestoreSNMPAgent()
        {
            if (GetLineState() == LineState.Values.Online)
            {
                lock (GetSnmpManager())
                {
                    SetRecoveryState(RecoveryState.Values.restore);
                    var result = new MethodResult();
                    GenericPropertyData<int> RestoreOtnData = new GenericPropertyData<int>();
                    RestoreOtnData.PropertyName = typeof(RestoreOtnData).Name;
                    RestoreOtnData.Value = 1;
                    GetProperty(RestoreOtnData.PropertyName).SetPropertyData(RestoreOtnData, SetTo.SuppliedValueAndWrite, ref result);
                    if (result.Success)
                    {
                        GenericPropertyData<string> RestoreFileName = new GenericPropertyData<string>();
                        RestoreFileName.PropertyName = typeof(MelremexConfigRestoreFileName).Name;
                        RestoreFileName.Value = OTNSTARTUPFILE;
                        GetProperty(RestoreFileName.PropertyName).SetPropertyData(RestoreFileName, SetTo.SuppliedValueAndWrite, ref result);
                        if (result.Success)
                        {
                            GenericPropertyData<int> RestoreOption = new GenericPropertyData<int>();
                            RestoreOption.PropertyName = typeof(MelremexConfigRestoreOption).Name;
                            RestoreOption.Value = 2;
                            GetProperty(RestoreOption.PropertyName).SetPropertyData(RestoreOption, SetTo.SuppliedValueAndWrite, ref result);
                            if (result.Success)
                            {
                                GenericPropertyData<int> RestartStatus = new GenericPropertyData<int>();
                                RestartStatus.PropertyName = typeof(MelremexRestart).Name;
                                RestartStatus.Value = 1;
                                GetProperty(RestartStatus.PropertyName).SetPropertyData(RestartStatus, SetTo.SuppliedValueAndWrite, ref result);
                                if (result.Success)
                                {
                                    SetConnectionState(ConnectionState.Values.Measuring);
                                    // The one-second pause comes before the first Ping;
                                    // ClearSNMPAgent and RebootSNMPAgent start polling
                                    // PingAfterRestore at once.
                                    System.Threading.Thread.Sleep(1000);
                                    do
                                    {
                                        // No retry limit: the SNMP manager lock stays held until
                                        // Ping leaves result successful.
                                        Ping(ref result);
                                        System.Threading.Thread.Sleep(10);
                                    } while (!result.Success);
                                    // The rollback flag is cleared as soon as the device answers,
                                    // with no save afterwards as in ClearSNMPAgent.
                                    SetRollbackRequired(false);
                                }
                            }
                        }
                    }
                    // Reached whether or not the writes succeeded, barring an exception.
                    SetRecoveryState(RecoveryState.Values.idle);
                }
            }
        }

        /// <summary>
        /// These group names are shared by the constructor, which creates the groups, and by
        /// AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib, which finds the groups again by these
        /// names.
        /// </summary>
        public const string POE_BUDGET_VALIDATION = "PoePowerBudgetValidation";
        public const string POE_BUDGET_CALCULATION = "PoePowerBudgetCalculation";

        /// <summary>
        /// Returns the PoE budget for critical ports, times 1000, from the weaker of two connected
        /// supplies. Both supplies must be above 0, or the budget is 0. The weaker supply is capped
        /// by limitExternalPower when that is above 0, InternalPowerDraw is subtracted, and the
        /// remainder is capped at MaximalPoePower. Example: 600 and 1000 with no limit give 600,
        /// minus 100 is 500, so the result is 500000.
        /// </summary>
        public int CalculateCriticalPoeBudget(int psu1Power, int psu2Power, int limitExternalPower)
        {
            // 7.1. Determine the higher and lower capacities of the power supplies
            int criticalBudget = 0;

            if ((psu1Power > 0) && (psu2Power > 0)) // 7.2. If only one power supply is connected, the other supply should not be used at all
            {
                if (psu1Power < psu2Power)
                {
                    // 7.3. If the power supplies are not equal, the critical power budget has to be supported by the weaker (lower capacity) one.

                    criticalBudget = limitExternalPower > 0
                        ? Math.Min(psu1Power, limitExternalPower)
                        : psu1Power;
                }
                else
                {
                    // Equal supplies land here too. For 800 and 800 with limit 500 the budget is
                    // 500, giving (500 - 100) * 1000 = 400000.
                    criticalBudget = limitExternalPower > 0
                        ? Math.Min(psu2Power, limitExternalPower)
                        : psu2Power;
                }
            }

            // Also covers the case where only one supply is connected and criticalBudget stays 0.
            // At 100 or less, nothing is left after the internal draw.
            if (criticalBudget <= InternalPowerDraw)
            {
                return 0;
            }

            // Example: supplies of 2000 and 2000 with no limit leave 1900, which is at least 1612,
            // so 1612000 is returned.
            if (criticalBudget - InternalPowerDraw >= MaximalPoePower)
            {
                return MaximalPoePower * 1000;
            }

            return (criticalBudget - InternalPowerDraw) * 1000;
        }

        /// <summary>
        /// Same steps as CalculateCriticalPoeBudget, but from the stronger supply. With 600 and
        /// 1000 and limitExternalPower 800, the stronger 1000 is capped to 800, minus 100 gives
        /// 700, so the result is 700000. If only one supply is above 0, the result is still 0.
        /// </summary>
        public int CalculateHighPoeBudget(int psu1Power, int psu2Power, int limitExternalPower)
        {
            // 7.1. Determine the higher and lower capacities of the power supplies
            int highBudget = 0;

            if ((psu1Power > 0) && (psu2Power > 0)) // 7.2. If only one power supply is connected, the other supply should not be used at all
            {
                if (psu1Power > psu2Power)
                {
                    highBudget = limitExternalPower > 0
                        ? Math.Min(psu1Power, limitExternalPower)
                        : psu1Power;
                }
                else
                {
                    // Without the limit, 600 and 1000 would give (1000 - 100) * 1000 = 900000.
                    highBudget = limitExternalPower > 0
                        ? Math.Min(psu2Power, limitExternalPower)
                        : psu2Power;
                }
           }

            if (highBudget <= InternalPowerDraw)
            {
                return 0;
            }


            if (highBudget - InternalPowerDraw >= MaximalPoePower)
            {
                return MaximalPoePower * 1000;
            }

            return (highBudget - InternalPowerDraw) * 1000;
        }

        /// <summary>
        /// Sums both supplies instead of choosing one, and a single connected supply still counts.
        /// Each supply is capped separately by limitExternalPower when that is above 0. Example:
        /// 600 and 1000 with limit 800 add up to 600 + 800 = 1400, minus 100 gives 1300, so the
        /// result is 1300000; with no limit the sum 1600 gives 1500000.
        /// </summary>
        public int CalculateLowPoeBudget(int psu1Power, int psu2Power, int limitExternalPower)
        {
            // 7.1. Determine the higher and lower capacities of the power supplies
            int lowBudget = 0; // N.B. We should *add* the power of the two power supplies in the case of low power budget

            if (psu1Power > 0)
            {
                lowBudget += limitExternalPower > 0
                    ? Math.Min(psu1Power, limitExternalPower)
                    : psu1Power;
            }

            if (psu2Power > 0)
            {
                lowBudget += limitExternalPower > 0
                    ? Math.Min(psu2Power, limitExternalPower)
                    : psu2Power;
            }

            if (lowBudget <= InternalPowerDraw)
            {
                return 0;
            }


            // The cap is reached more easily here because two supplies add up: 1000 and 1000 leave
            // 1900, which returns 1612000.
            if (lowBudget - InternalPowerDraw >= MaximalPoePower)
            {
                return MaximalPoePower * 1000;
            }

            return (lowBudget - InternalPowerDraw) * 1000;
        }

        /// <summary>
        /// Checks the PoE power configured on the node's ports against the budgets its supplies
        /// allow, for the proposed change set in data. Supply budgets and the external limit come
        /// from configured values, replaced by pending values when address is this node. Port
        /// values are replaced the same way by ProcessPoePort for the port at address. Totals are
        /// compared critical first, then high, then low, and only the first budget exceeded is
        /// reported. Any failed lookup or read reports poePowerBudgetCheckFailed instead.
        /// </summary>
        public void ValidatePoeBudgets(Address address, Dictionary<PropertyData, SetTo> data, MethodResult result)
        {
            // DRNOTA-37316
            // Enhance validation with subelements
            bool success = true;

            int totalConfiguredCritical = 0;
            int totalConfiguredHigh = 0;
            int totalConfiguredLow = 0;

            int totalAvailableCritical = 0;
            int totalAvailableHigh = 0;
            int totalAvailableLow = 0;

            int mainPowerBudgetPs1;
            int mainPowerBudgetPs2;
            int psePower;

            // One shared result covers the three lookups and reads. Any failure among them skips
            // the budget calculation and sets success to false.
            MethodResult res = new MethodResult();

            var mainPowerBudget1 = (PethMainPowerBudget1)GetProperty("PethMainPowerBudget1", ref res);
            var mainPowerBudget2 = (PethMainPowerBudget2)GetProperty("PethMainPowerBudget2", ref res);
            var psePowerProperty = (OssPoeMainPseMaxPower)GetProperty("OssPoeMainPseMaxPower", ref res);

            if (res.Success)
            {
                GenericPropertyData<int> mainPowerBudgetPropdata1 =
                    (GenericPropertyData<int>) mainPowerBudget1.GetPropertyData(Selection.Configured, ref res);
                GenericPropertyData<int> mainPowerBudgetPropdata2 =
                    (GenericPropertyData<int>) mainPowerBudget2.GetPropertyData(Selection.Configured, ref res);
                GenericPropertyData<int> psePowerPropData =
                    (GenericPropertyData<int>) psePowerProperty.GetPropertyData(Selection.Configured, ref res);

                if (res.Success)
                {
                    mainPowerBudgetPs1 = mainPowerBudgetPropdata1.Value;
                    mainPowerBudgetPs2 = mainPowerBudgetPropdata2.Value;
                    psePower = psePowerPropData.Value;

                    // Supply values from data are used only when the change is addressed to this
                    // node itself. For a change on a port, the configured supply values stand.
                    if (address.CompareTo(GetElementAddress()) == 0)
                    {
                        foreach (var key in data.Keys)
                        {
                            // Only entries that supply a value count; other SetTo modes leave the
                            // configured value in place. If two keys carry the same property name,
                            // the one enumerated last wins.
                            if (data[key] == SetTo.SuppliedValue || data[key] == SetTo.SuppliedValueAndWrite)
                            {
                                if (key.PropertyName == "PethMainPowerBudget1")
                                {
                                    mainPowerBudgetPs1 = ((GenericPropertyData<int>)key).Value; //MAX_POE_PowerBudget1
                                }
                                if (key.PropertyName == "PethMainPowerBudget2")
                                {
                                    mainPowerBudgetPs2 = ((GenericPropertyData<int>)key).Value; //MAX_POE_PowerBudget2
                                }
                                if (key.PropertyName == "OssPoeMainPseMaxPower")
                                {
                                    psePower = ((GenericPropertyData<int>)key).Value; //MAX_POE_PowerLimit
                                }
                            }
                        }
                    }

                    // The three budgets, in watts times 1000, are compared directly with the
                    // summed port maximums below. Both sides are divided by 1000 for the error
                    // messages.
                    totalAvailableCritical = CalculateCriticalPoeBudget(mainPowerBudgetPs1, mainPowerBudgetPs2, psePower);
                    totalAvailableHigh = CalculateHighPoeBudget(mainPowerBudgetPs1, mainPowerBudgetPs2, psePower);
                    totalAvailableLow = CalculateLowPoeBudget(mainPowerBudgetPs1, mainPowerBudgetPs2, psePower);
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }

            // Ports are gathered from direct children and from the children of Lag elements. Other
            // element types add nothing.
            MethodResult getChildrenResult = new MethodResult();
            var children = GetChildren(ref getChildrenResult);
            if (getChildrenResult.Success)
            {
                foreach (var childEntry in children)
                {
                    var child = childEntry.Value as Element;

                    if (child is Nx0xxPowerOverEthernetPort || child is Nx0xxPowerOverEthernetLagPort)
                    {
                        // A port whose PoE properties cannot be read ends the scan and turns the
                        // outcome into poePowerBudgetCheckFailed.
                        if (!ProcessPoePort(address, data, child, ref totalConfiguredCritical, ref totalConfiguredHigh,
                            ref totalConfiguredLow))
                        {
                            success = false;
                            break;
                        }
                    }

                    if (child is Lag) // Process PoE ports in Aggregated Interfaces too
                    {
                        MethodResult getChildrenOfAggPortsResult = new MethodResult();

                        var grandChildren = child.GetChildren(ref getChildrenOfAggPortsResult);
                        if (getChildrenOfAggPortsResult.Success)
                        {
                            foreach (var grandchildEntry in grandChildren)
                            {
                                var grandchild = grandchildEntry.Value as Element;

                                if (grandchild is Nx0xxPowerOverEthernetPort || grandchild is Nx0xxPowerOverEthernetLagPort)
                                {
                                    if (!ProcessPoePort(address, data, grandchild, ref totalConfiguredCritical,
                                        ref totalConfiguredHigh, ref totalConfiguredLow))
                                    {
                                        success = false;
                                        // This break leaves only the loop over the Lag's children.
                                        // The outer loop continues, but success is already false,
                                        // so the totals are never compared.
                                        break;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                success = false;
            }

            // Example: an available critical budget of 500000 against a configured critical total
            // of 600000 reports Critical with 600 and 500. High and low are then not checked, even
            // if they are also exceeded.
            if (success == true)
            {
                if (totalConfiguredCritical > totalAvailableCritical)
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.poePowerBudgetExceeded, "Critical", (totalConfiguredCritical / 1000), totalAvailableCritical / 1000));
                }
                else if (totalConfiguredHigh > totalAvailableHigh)
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.poePowerBudgetExceeded, "High", (totalConfiguredHigh / 1000), totalAvailableHigh / 1000));
                }
                else if (totalConfiguredLow > totalAvailableLow)
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.poePowerBudgetExceeded, "Low", (totalConfiguredLow / 1000), totalAvailableLow / 1000));
                }
            }
            else
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.poePowerBudgetCheckFailed));
            }
        }

        /// <summary>
        /// Adds one port's maximum power into the running totals according to its priority. It
        /// reads the configured enable, priority and maximum power, and replaces them with pending
        /// values when the port is the one at address. It returns false only if a property lookup
        /// or read fails.
        /// </summary>
        private static bool ProcessPoePort(Address address, Dictionary<PropertyData, SetTo> data, Element element, ref int totalConfiguredCritical, ref int totalConfiguredHigh, ref int totalConfiguredLow)
        {
            MethodResult getPropertyResult = new MethodResult();

            var portEnable = (PethPsePortAdminEnable)element.GetProperty("PethPsePortAdminEnable", ref getPropertyResult);
            var portMaxPower = (OssPoePsePortMaxPower)element.GetProperty("OssPoePsePortMaxPower", ref getPropertyResult);
            var portPriority = (PethPsePortPowerPriority)element.GetProperty("PethPsePortPowerPriority", ref getPropertyResult);

            if (!getPropertyResult.Success)
            {
                return false;
            }


            var portEnablePropData = portEnable.GetPropertyData(Selection.Configured, ref getPropertyResult);
            var portMaxPowerPropData = portMaxPower.GetPropertyData(Selection.Configured, ref getPropertyResult);
            var portPriorityPropData = portPriority.GetPropertyData(Selection.Configured, ref getPropertyResult);

            if (!getPropertyResult.Success)
            {
                return false;
            }


            int admin = (int)((GenericPropertyData<int>)portEnablePropData).Value;
            int priority = (int)((GenericPropertyData<int>)portPriorityPropData).Value;
            int maxpower = (int)((GenericPropertyData<int>)portMaxPowerPropData).Value;

            // Pending values apply only to the port being changed; every other port contributes
            // its configured values.
            if (address.CompareTo(element.GetElementAddress()) == 0)
            {
                foreach (var key in data.Keys)
                {
                    if (data[key] == SetTo.SuppliedValue || data[key] == SetTo.SuppliedValueAndWrite)
                    {
                        if (key.PropertyName == "PethPsePortAdminEnable")
                        {
                            admin = (int)((GenericPropertyData<int>)key).Value;
                        }
                        if (key.PropertyName == "PethPsePortPowerPriority")
                        {
                            priority = (int)((GenericPropertyData<int>)key).Value;
                        }
                        if (key.PropertyName == "OssPoePsePortMaxPower")
                        {
                            maxpower = (int)((GenericPropertyData<int>)key).Value;
                        }
                    }
                }
            }


            if (maxpower == 0) //if 0 then unlimited, but we have to check validity also.
            {
                maxpower = UnlimitedPortPower;
            }

            // Calculate totals for port power configuration
            if (admin == 1)
            {
                // Each total covers its own priority and every higher one. Example: enabled ports
                // at critical 30000, high 15000 and low 15000 give totals of critical 30000, high
                // 45000 and low 60000. A disabled port, or a priority other than 1 to 3, adds
                // nothing.
                switch (priority)
                {
                    case 1: // CRITICAL port
                        totalConfiguredCritical = totalConfiguredCritical + maxpower;
                        totalConfiguredHigh = totalConfiguredHigh + maxpower;
                        totalConfiguredLow = totalConfiguredLow + maxpower;
                        break;
                    case 2: // HIGH port
                        totalConfiguredHigh = totalConfiguredHigh + maxpower;
                        totalConfiguredLow = totalConfiguredLow + maxpower;
                        break;
                    case 3: // LOW port
                        totalConfiguredLow = totalConfiguredLow + maxpower;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a new SNMPSecurityParameters on every get from the configured UseSNMPv2,
        /// community, user and both passwords, each read through its property by type name.
        /// </summary>
        public override SNMPSecurityParameters SecurityParameters
        {
            get
            {
                SNMPSecurityParameters snmpSec = new SNMPSecurityParameters();
                MethodResult result = new MethodResult();
                PropertyData propData;
                propData = GetProperty(typeof(UseSNMPv2).Name).GetPropertyData(Selection.Configured, ref result);
                snmpSec.UseSNMPv2 = ((GenericPropertyData<bool>)propData).Value;
                propData = GetProperty(typeof(SNMPCommunity).Name).GetPropertyData(Selection.Configured, ref result);
                snmpSec.SNMPCommunity = ((GenericPropertyData<string>)propData).Value;
                propData = GetProperty(typeof(SNMPUser).Name).GetPropertyData(Selection.Configured, ref result);
                snmpSec.SNMPUser = ((GenericPropertyData<string>)propData).Value;
                propData = GetProperty(typeof(SNMPAuthPassword).Name).GetPropertyData(Selection.Configured, ref result);
                snmpSec.SNMPAuthPassword = ((GenericPropertyData<string>)propData).Value;
                propData = GetProperty(typeof(SNMPPrivPassword).Name).GetPropertyData(Selection.Configured, ref result);
                snmpSec.SNMPPrivPassword = ((GenericPropertyData<string>)propData).Value;

                return snmpSec;
            }
        }

        /// <summary>
        /// Stores the address with SetTo.SuppliedValue, whereas the device-facing setters in this
        /// class use SuppliedValueAndWrite. The outcome held in the local result is not returned.
        /// </summary>
        public override void SetIpAddress(string ipAddress)
        {
            var result = new MethodResult();
            var propData = new GenericPropertyData<string>();
            propData.PropertyName = typeof(IpAddress).Name;
            propData.Value = ipAddress;
            SetPropertyValue(propData, SetTo.SuppliedValue, ref result);
        }

        /// <summary>
        /// Returns the configured IpAddress. PingAfterRestore sends its SNMP reads to this address
        /// and skips the check entirely when it is empty.
        /// </summary>
        public override string GetIpAddress()
        {
            var result = new MethodResult();
            return ((GenericPropertyData<string>)GetProperty(typeof(IpAddress).Name).GetPropertyData(Selection.Configured, ref result)).Value;
        }

        /// <summary>
        /// Called once from the constructor, like every AddPropertiesAndTablesFor method below;
        /// each one registers its tables and properties with this node as owner.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTCFAMIBMib()
        {
            AddPropertyTable(new IfIvrTable(this));
            AddPropertyTable(new IfMainTable(this));
            AddPropertyTable(new IfIpTable(this));
        }

        /// <summary>
        /// Adds the port control and mirroring tables, plus the single MelremexMirrorStatus value.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTISSMIBMib()
        {
            AddPropertyTable(new MelremexPortCtrlTable(this));
            AddPropertyTable(new MelremexMirrorCtrlTable(this));
            AddPropertyTable(new MelremexMirrorCtrlExtnTable(this));
            AddPropertyTable(new MelremexMirrorCtrlExtnSrcTable(this));
            AddPropertyTable(new MelremexMirrorCtrlExtnDestinationTable(this));
            AddProperty(new MelremexMirrorStatus(this));
        }

        public void AddPropertiesAndTablesForARICENTMIARP()
        {
            AddPropertyTable(new FsMIArpTable(this));

        }
        public void AddPropertiesAndTablesForARICENTMIFSIP()
        {
            AddPropertyTable(new FsMIFsIcmpGlobalTable(this));
        }

        public void AddPropertiesAndTablesForARICENTIPVXMIB()
        {
            AddPropertyTable(new FsMIStdInetCidrRouteTable(this));
        }

        /// <summary>
        /// Adds the spanning tree scalars first, then their four tables.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTMSTMIBMib()
        {
            AddProperty(new FsMstSystemControl(this));
            AddProperty(new FsMstCistBridgePriority(this));
            AddProperty(new FsMstCistBridgeMaxAge(this));
            AddProperty(new FsMstCistBridgeForwardDelay(this));
            AddProperty(new FsMstForceProtocolVersion(this));
            AddProperty(new FsMstMstiRegionName(this));
            AddProperty(new FsMstMstiRegionVersion(this));
            AddProperty(new FsMstCistRegionalRoot(this));
            AddPropertyTable(new FsMstMstiBridgeTable(this));
            AddPropertyTable(new FsMstVlanInstanceMappingTable(this));
            AddPropertyTable(new FsMstCistPortTable(this));
            AddPropertyTable(new FsMstMstiPortTable(this));
        }

        public void AddPropertiesAndTablesForARICENTIGMPSnoopingMIB()
        {
            AddPropertyTable(new fsSnoopInstanceGlobalTable(this));
            AddPropertyTable(new fsSnoopInstanceConfigTable(this));
            AddPropertyTable(new fsSnoopVlanFilterTable(this));
            AddPropertyTable(new fsSnoopVlanFilterXTable(this));
            AddPropertyTable(new fsSnoopPortTable(this));
            AddPropertyTable(new fsSnoopRtrPortTable(this));
        }

        public void AddPropertiesAndTablesForARICENTPIMMIB()
        {
            AddProperty(new fsPimCmnlpStatusEnable(this));
            AddPropertyTable(new fsPimStdComponentTable(this));
            AddPropertyTable(new fsPimCmnInterfaceTable(this));
            AddPropertyTable(new fsPimStdInterfaceTable(this));
            AddPropertyTable(new fsPimCmnCandidateRPTable(this));
        }


        public void AddPropertiesAndTablesForBRIDGEMIBMib()
        {
            AddProperty(new dot1dTpAgingTime(this));
        }

        public void AddPropertiesAndTablesForARICENTACLMIB()
        {
            AddPropertyTable(new melremexAclL2FilterTable(this));
        }

        public void AddPropertiesAndTablesForARICENTIPACLMIB()
        {
            AddPropertyTable(new melremexAclL3FilterTable(this));
            AddPropertyTable(new melremexL3FilterTable(this));
        }


        /// <summary>
        /// Mixes relay and server entries: one relay server table, five single DHCP server values
        /// and three server tables.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTDHCPMIB()
        {
            AddPropertyTable(new dhcpRelaySrvAddressTable(this));
            AddProperty(new dhcpSrvEnable(this));
            AddProperty(new dhcpSrvIcmpEchoEnable(this));
            AddProperty(new dhcpSrvBootServerAddress(this));
            AddProperty(new dhcpSrvDefBootFilename(this));
            AddProperty(new dhcpSrvOfferReuseTimeOut(this));
            AddPropertyTable(new dhcpSrvSubnetPoolConfigTable(this));
            AddPropertyTable(new dhcpSrvExcludeIpAddressTable(this));
            AddPropertyTable(new dhcpSrvSubnetOptTable(this));
        }

        public void AddPropertiesAndTablesForARICENTIGMPMIB()
        {
            AddPropertyTable(new fsIgmpInterfaceTable(this));
            AddPropertyTable(new igmpInterfaceTable(this));
        }

        public void AddPropertiesAndTablesForARICENTOSPFMIB()
        {
          
            AddPropertyTable(new fsMIOspfTable(this));
            AddPropertyTable(new fsMIOspfRRDRouteTable(this));
            AddPropertyTable(new fsMIStdOspfAreaTable(this));
            AddPropertyTable(new fsMIStdOspfStubAreaTable(this));
            AddPropertyTable(new fsMIOspfAsExternalAggregationTable(this));
            AddPropertyTable(new fsMIOspfIfTable(this));
            AddPropertyTable(new fsMIStdOspfTable(this));
            AddPropertyTable(new fsMIStdOspfIfTable(this));
            AddPropertyTable(new fsMIStdOspfIfMetricTable(this));
            AddPropertyTable(new fsMIStdOspfAreaAggregateTable(this));
            AddPropertyTable(new fsMIOspfExtRouteTable(this));
            AddPropertyTable(new fsMIOspfIfMD5AuthTable(this));
        }

        /// <summary>
        /// OssMrpLicense is the only property added for MRP.
        /// </summary>
        public void AddPropertiesAndTablesForMRPMib()
        {
            AddProperty(new OssMrpLicense(this));
        }

        public void AddPropertiesAndTablesForARICENTVVRPMIB()
        {
            AddPropertyTable(new VrrpOperTable(this));
            AddPropertyTable(new fsVrrpOperTable(this));
            AddPropertyTable(new VrrpRouterStatsTable(this));
        }

        /// <summary>
        /// Restore file that ClearSNMPAgent points the device at before restarting it.
        /// </summary>
        private static readonly string DEFAULTFILE = "default.conf";
        /// <summary>
        /// File name that Initialize, SaveSNMPAgent and RestoreSNMPAgent write as the restore file;
        /// Initialize also writes it as the save file.
        /// </summary>
        private static readonly string OTNSTARTUPFILE = "otn.conf";
        /// <summary>
        /// Adds the PoE scalars and ties the power budget inputs to the two PoE groups. The two
        /// supply budgets and the external limit are registered in both groups. The calculation
        /// group also gets the critical, high and low budget values as its dependent properties.
        /// </summary>
        public void AddPropertiesAndTablesForPOWEROVERETHERNETMIBMib()
        {
            AddProperty(new PethMainPsePower(this));
            AddProperty(new PethMainPseOperStatus(this));
            AddProperty(new PethMainPseConsumptionPower(this));
            AddProperty(new PethMainPseUsageThreshold(this));

            PethMainPowerBudget1 primaryPowerMeas = new PethMainPowerBudget1(this);
            PethMainPowerBudget2 backupPowerMeas = new PethMainPowerBudget2(this);
            OssPoeMainPseMaxPower limitExternalPowerMeas = new OssPoeMainPseMaxPower(this);
            // Each DependentInformation is kept in its own variable so that it can be added to the
            // node and also registered as a dependent below.
            var totalPowerBudgetCriticalMeasured =
                new DependentInformation<int>(this, new PethPowerBudgetCritical(), new PethPowerBudgetCriticalValue());
            var totalPowerBudgetHighMeasured =
                new DependentInformation<int>(this, new PethPowerBudgetHigh(), new PethPowerBudgetHighValue());
            var totalPowerBudgetLowMeasured =
                new DependentInformation<int>(this, new PethPowerBudgetLow(), new PethPowerBudgetLowValue());

            AddProperty(primaryPowerMeas);
            AddProperty(backupPowerMeas);
            AddProperty(limitExternalPowerMeas);
            AddProperty(totalPowerBudgetCriticalMeasured);
            AddProperty(totalPowerBudgetHighMeasured);
            AddProperty(totalPowerBudgetLowMeasured);

            AddProperty(new OssPoeMainPseErrorReset(this));
            AddProperty(new OssPoeMainPseInpError(this));

            // Add Main.PethMainPowerBudget.1, and Main.PethMainPowerBudget.2 to the PoePowerBudgetValidation group
            // and dependent parameters to the PoePowerBudget group
            var priorityValidationGroup = PropertyGroups.FirstOrDefault(c => c.GroupName == POE_BUDGET_VALIDATION);
            // A missing group only skips registration; no error is raised.
            if (priorityValidationGroup != null)
            {
                priorityValidationGroup.RegisterProperty(primaryPowerMeas);
                priorityValidationGroup.RegisterProperty(backupPowerMeas);
                priorityValidationGroup.RegisterProperty(limitExternalPowerMeas);
            }

            var totalBudgetValidationGroup =
                PropertyGroups.FirstOrDefault(c => c.GroupName == POE_BUDGET_CALCULATION);
            if (totalBudgetValidationGroup != null)
            {
                totalBudgetValidationGroup.RegisterProperty(primaryPowerMeas);
                totalBudgetValidationGroup.RegisterProperty(backupPowerMeas);
                totalBudgetValidationGroup.RegisterProperty(limitExternalPowerMeas);
                ((DependencyGroup)totalBudgetValidationGroup).RegisterDependentProperty(totalPowerBudgetCriticalMeasured);
                ((DependencyGroup)totalBudgetValidationGroup).RegisterDependentProperty(totalPowerBudgetHighMeasured);
                ((DependencyGroup)totalBudgetValidationGroup).RegisterDependentProperty(totalPowerBudgetLowMeasured);
            }
        }

        /// <summary>
        /// Adds the single IpForwarding value.
        /// </summary>
        public void AddPropertiesAndTablesForRFC1213MIBMib()
        {
            AddProperty(new IpForwarding(this));
        }

        /// <summary>
        /// Adds the two VCM tables.
        /// </summary>
        public void AddPropertiesAndTablesForARICENTVCMMIB()
        {
            AddPropertyTable(new FsVcmConfigTable(this));
            AddPropertyTable(new FsVcmIfMappingTable(this));
        }
    }
    #endregion Nx0xx class
}
