/*
 * Exposes script-callable static operations for IP ACLs, MAC ACLs, VRRP and virtual ports, built
 * on the network configurator's wizard session. Most operations come in pairs: a string overload
 * parses its text arguments, catches any exception and passes its message to Context.ReportError,
 * while a typed overload does the work. Where a guard is present, it calls Context.StartScript and
 * continues only when the result succeeds and the context is authenticated. Wizard-based
 * operations set a step on a data handler, send Context.WizardData with Context.Cookie through
 * TakeWizardStep, store the reply back in Context.WizardData and often load it into the handler.
 * Create and Modify leave the shared wizard data at an editing step, and the edit calls then reach
 * that state through GetDataHandlerOfType. Report logs each operation's name, arguments and
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.VRRP;
using BELROBEX.NetworkConfigurator.AclIpXtran;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region IP ACL

        /// <summary>
        /// Creates rule in IP ACL.
        /// If portAddress is a CSM port, only default values can be used.
        /// If other values are specified, the default values are used.
        /// </summary>
        public static void AddIPACLRule(Address portAddress, string sourceAddress, string destinationAddress, IPACL.Filter filter, int priority, out MethodResult result)
        {
            // The catch block returns normally, so the out parameter must be assigned before the
            // try. If StartScript itself throws, result is left as OK and the failure shows only
            // through Context.ReportError.
            result = MethodResult.OK;
            try
            {
                // When the script cannot start or the session is not authenticated, no rule is
                // added and no Report line is written. The caller sees only the result that
                // StartScript returned.
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Gets the IP ACL handler from the shared wizard state instead of creating a
                    // new one. The rule therefore goes into whichever IP ACL session
                    // Context.WizardData currently holds.
                    IpAclDataHandler wizardData = GetDataHandlerOfType<IpAclDataHandler>();

                    // A port counts as a CSM port when Equals matches any address in
                    // CSMPortsInService.
                    if (wizardData.CSMPortsInService.Any(p => p.Equals(portAddress)))
                    {
                        // Any CSM request that differs from Permit with priority 1 is replaced by
                        // those values. For example, Deny at priority 1 becomes Permit at 1, and
                        // Permit at priority 3 also becomes Permit at 1.
                        if (priority != 1 || filter != IPACL.Filter.Permit)
                        {
                            Console.Write("Setting IP ACL Rule on CSM ports always use default settings for filter(permit) and priority(4) \n");
                            wizardData.AddRule(portAddress, sourceAddress, destinationAddress, IPACL.Filter.Permit,
                                               1, ref result);
                        }
                        else
                        {
                            // This branch is reached only when filter is already Permit and
                            // priority is already 1, so it sends the same values as the forced
                            // branch.
                            wizardData.AddRule(portAddress, sourceAddress, destinationAddress, filter,
                                               priority, ref result);
                        }
                        
                    }
                    else
                    {
                        // Non-CSM ports take the caller's filter and priority unchanged.
                        wizardData.AddRule(portAddress, sourceAddress, destinationAddress, filter,
                                               priority, ref result);    
                    }
                    // The log records the filter and priority the caller asked for, not the
                    // Permit/1 values substituted for CSM ports.
                    Report("AddIPACLRule",
                           new[]
                               {
                                   portAddress.ToString(),
                                   sourceAddress,
                                   destinationAddress,
                                   filter.ToString(),
                                   priority.ToString()
                               }, result);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is reported, and result keeps whatever value it held
                // when the exception was thrown.
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// GetAddress runs before the typed overload's try block, so an exception from it reaches
        /// this caller instead of ReportError. The MethodResult is discarded, and the outcome is
        /// visible only through Report.
        /// </summary>
        public static void RemoveIPACLRule(string portAddress, string sourceAddress, string destinationAddress)
        {
            MethodResult result;
            RemoveIPACLRule(GetAddress(portAddress), sourceAddress, destinationAddress, out result);
        }

        public static void RemoveIPACLRule(Address portAddress, string sourceAddress, string destinationAddress, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    IpAclDataHandler wizardData = GetDataHandlerOfType<IpAclDataHandler>();

                    // The rule to remove is identified by the combination of port, source and
                    // destination.
                    wizardData.RemoveRule(portAddress, sourceAddress, destinationAddress, ref result);
                    Report("RemoveIPACLRule", new[] {portAddress.ToString(), sourceAddress, destinationAddress}, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Like the other string overloads, this one converts the address with GetAddress outside
        /// any try block and discards the result.
        /// </summary>
        public static void DisableIPACL(string portAddress)
        {
            MethodResult result;
            DisableIPACL(GetAddress(portAddress), out result);
        }

        public static void DisableIPACL(Address portAddress, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    IpAclDataHandler wizardData = GetDataHandlerOfType<IpAclDataHandler>();

                    // SetPortEnabled is not given result, so the Report below shows the result
                    // returned by StartScript.
                    wizardData.SetPortEnabled(portAddress, false);
                    Report("DisableIPACL", new[] {portAddress.ToString()}, result);

                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        private static void ReportIPACL(IpAclDataHandler wizardData)
        {
            wizardData.CreatedProtocol.ToString().WriteLineToConsole("IPACLAddress");

            Console.WriteLine("Inserted Ports:");
            foreach (IpAclPort port in wizardData.PortConfiguration)
            {
                if (port.IpAclAvailable)
                {
                    Console.WriteLine("{0}: {1}", port.PortAddress, port.EnableIpAcl ? "Enabled" : "Disabled");
                    Console.WriteLine("====================================");

                    // idx is the position in port.Rules, so skipped blank rules leave gaps in the
                    // numbering. If rule 1 is blank, the output shows Rule 0 and then Rule 2.
                    for (int idx = 0; idx < port.Rules.Count; idx++)
                    {
                        if (!string.IsNullOrEmpty(port.Rules[idx].SourceNetworkAddress) ||
                            !string.IsNullOrEmpty(port.Rules[idx].DestinationNetworkAddress))
                        {
                            Console.WriteLine("Rule {0}: scr {1}; dst {2}; Filter: {3}; Prio: {4}",
                                              idx,
                                              string.IsNullOrEmpty(port.Rules[idx].SourceNetworkAddress)
                                                  ? "Any"
                                                  : port.Rules[idx].SourceNetworkAddress,
                                              string.IsNullOrEmpty(port.Rules[idx].DestinationNetworkAddress)
                                                  ? "Any"
                                                  : port.Rules[idx].DestinationNetworkAddress,
                                              port.Rules[idx].Filter,
                                              port.Rules[idx].Priority);
                        }
                    }
                    Console.WriteLine("==================================== \n");
                }
            }
        }
        #endregion IP ACL

        #region MACACL

        /// <summary>
        /// Creates MAC address port only supported on vlan services
        /// </summary>
        /// <param name="vlanAddress">VLAN Service address</param>
        public static void CreateMACACL(string vlanAddress)
        {
            // This overload starts the script and checks authentication itself. The ref overloads
            // it calls do neither, so a direct caller of those must have already done both.
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The text is resolved as a service address, which becomes the VLAN the MAC
                    // ACL is built on.
                    Address serviceAddress = GetServiceAddress(vlanAddress);
                    CreateMACACL(serviceAddress, ref result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Creates MAC address port only supported on vlan services
        /// </summary>
        /// <param name="serviceAddress">VLAN Service address</param>
        public static void CreateMACACL(Address serviceAddress, ref MethodResult result)
        {
            // Uses the NetworkConfigurator property as the default client for the three-argument
            // overload.
            CreateMACACL(NetworkConfigurator, serviceAddress, ref result);
        }

        /// <summary>
        /// Starts a new MAC ACL wizard session. The GetNodesAndPorts step is sent with the selected
        /// VLAN, and the reply is loaded into the handler. The handler is then moved to CreateAcl
        /// and its data becomes Context.WizardData. Later calls such as AddMACAddress and
        /// SetPortMACACLEnabled fetch this handler and edit that session.
        /// </summary>
        public static void CreateMACACL(IWCFNetworkConfigurator nc, Address serviceAddress, ref MethodResult result)
        {
            var wizardData = CreateDataHandlerOfType<MACACLDataHandler>(MACACLWizard.WizardType);

            wizardData.SelectedVLAN = serviceAddress;
            wizardData.WizardStep = MACACLWizardStep.GetNodesAndPorts;

            // The reply replaces Context.WizardData, and its result is the one reported below,
            // even if the step failed.
            Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            wizardData.LoadWizardData(Context.WizardData);

            // this will load MACACL-specific variable into IM data
            // in case if a user wants to change it during next visit to this page
            wizardData.WizardStep = MACACLWizardStep.CreateAcl;

            // Without this assignment, the CreateAcl step set above would not reach the shared
            // state that later edit calls read.
            Context.WizardData = wizardData.WizardData;

            Report("CreateMACACL", new[] { serviceAddress.ToString() }, result);
        }

        /// <summary>
        /// Always creates a new handler of the MAC ACL wizard type, so Modify and Retrieve each
        /// begin a new session instead of reusing the current one.
        /// </summary>
        private static MACACLDataHandler GetMACACLDataHandler()
        {
            return CreateDataHandlerOfType<MACACLDataHandler>(MACACLWizard.WizardType);
        }

        public static void ModifyMACACL(string protocolAddress)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Modify resolves its text as a protocol address. DeleteMACACL uses the
                    // general GetAddress instead.
                    Address address = GetProtocolAddress(protocolAddress);
                    ModifyMACACL(address, ref result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void ModifyMACACL(Address protocolAddress, ref MethodResult result)
        {
            ModifyMACACL(NetworkConfigurator, protocolAddress, ref result);
        }

        /// <summary>
        /// Opens an existing MAC ACL for editing. CreatedProtocol picks the ACL, and the
        /// RetreiveAcl step makes the server return its contents, which are loaded into the
        /// handler. ModifyMode is then switched on and the step is set to CreateAcl, so later edits
        /// apply to the existing protocol instead of a new one.
        /// </summary>
        public static void ModifyMACACL(IWCFNetworkConfigurator nc, Address protocolAddress, ref MethodResult result)
        {
            var wizardData = GetMACACLDataHandler();

            wizardData.CreatedProtocol = protocolAddress;
            wizardData.WizardStep = MACACLWizardStep.RetreiveAcl;

            Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            wizardData.LoadWizardData(Context.WizardData);
            // ModifyMode is set after LoadWizardData, so it is the value left on the handler once
            // the loaded data is in place.
            wizardData.ModifyMode = true;

            wizardData.WizardStep = MACACLWizardStep.CreateAcl;

            Context.WizardData = wizardData.WizardData;

            Report("ModifyMACACL", new[] { protocolAddress.ToString() }, result);
        }

        public static void DeleteMACACL(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Deletion goes straight to the configurator and does not open a wizard
                    // session.
                    DeleteMACACL(GetAddress(address), ref result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void DeleteMACACL(Address address, ref MethodResult result)
        {
            DeleteMACACL(NetworkConfigurator, address, ref result);
        }

        public static void DeleteMACACL(IWCFNetworkConfigurator nc, Address address, ref MethodResult result)
        {
            // Deletes through the configurator without touching Context.WizardData, so any open
            // wizard session stays as it was.
            nc.DeleteProtocol(address, Context.Cookie, out result);
            Report("DeleteMACACL", new[] { address.ToString() }, result);
        }

        public static void SetPortMACACLEnabled(string address, string value)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    Address portAddress = GetPortAddress(address);
                    // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                    // whitespace allowed. Any other text throws a FormatException, which the catch
                    // below reports.
                    SetPortMACACLEnabled(portAddress, bool.Parse(value), ref result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void SetPortMACACLEnabled(Address address, bool value, ref MethodResult result)
        {
            // Edits the MAC ACL handler in the shared wizard state, which CreateMACACL or
            // ModifyMACACL leave at the CreateAcl step. No StartScript or authentication check is
            // made here.
            MACACLDataHandler wizardData = GetDataHandlerOfType<MACACLDataHandler>();
            wizardData.SetPortAclEnabled(address, value, ref result);
            Report("SetPortMACACLEnabled", new[] {address.ToString(), value.ToString()}, result);
        }

        public static void AddMACAddress(string portAddress, string macAddress)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    Address address = GetPortAddress(portAddress);
                    AddMACAddress(address, macAddress, ref result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void AddMACAddress(Address portAddress, string macAddress, ref MethodResult result)
        {
            // Like SetPortMACACLEnabled, this relies on the MAC ACL session already held in
            // Context.WizardData. The handler sets result.
            MACACLDataHandler wizardData = GetDataHandlerOfType<MACACLDataHandler>();
            wizardData.AddMACAddress(portAddress, macAddress, ref result);
            Report("AddMACAddress", new[] { portAddress.ToString(), macAddress.ToString() }, result);
        }

        public static void RemoveMACAddress(string portAddress, string macAddress)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    Address address = GetPortAddress(portAddress);
                    RemoveMACAddress(address, macAddress, ref result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        public static void RemoveMACAddress(Address portAddress, string macAddress, ref MethodResult result)
        {
            // Removal uses the same shared MAC ACL session as AddMACAddress, matched by port
            // address and MAC text.
            MACACLDataHandler wizardData = GetDataHandlerOfType<MACACLDataHandler>();
            wizardData.RemoveMACAddress(portAddress, macAddress, ref result);
            Report("RemoveMACAddress", new[] { portAddress.ToString(), macAddress }, result);
        }

        /// <summary>
        /// Prints the protocol address, then one line per rule with its port and MAC, then only the
        /// ports whose MACACLEnabled flag is set.
        /// </summary>
        private static void ReportMACACL(IMACACLDataHandler wizardData)
        {
            wizardData.CreatedProtocol.ToString().WriteLineToConsole("MACACLAddress");

            Console.WriteLine(@"Rules:");
            foreach (var mac in wizardData.MACACLRules)
            {
                Console.WriteLine(string.Format(@"    {0}    {1}", mac.Value.PortAddress, mac.Value.MacAddress));
            }
            Console.WriteLine(@"Included ports:");
            foreach (var port in wizardData.MACACLPorts)
            {
                if (port.Value.MACACLEnabled)
                {
                    port.Value.Address.ToString().WriteLineToConsole("    Address");
                }
            }
            Console.WriteLine();
        }

        public static void PrintMACACL(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    Address portAddress = GetProtocolAddress(address);
                    // The handler returned here is the source of everything ReportMACACL prints.
                    // The Report line is written first, so the status comes before the details.
                    IMACACLDataHandler wizardData = RetrieveMACACL(portAddress, ref result);
                    Report("PrintMACACL", new[] {address}, result);
                    ReportMACACL(wizardData);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sends the RetreiveAcl step for the given protocol on a new handler and stores the reply
        /// in Context.WizardData. No StartScript or authentication check is made, so callers must
        /// start the script first.
        /// </summary>
        public static IMACACLDataHandler RetrieveMACACL(Address address, ref MethodResult result)
        {
            var wizardData = GetMACACLDataHandler();
            wizardData.WizardStep = MACACLWizardStep.RetreiveAcl;
            wizardData.CreatedProtocol = address;

            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            return wizardData;
        }
        #endregion MACACL

        #region VRRP

        /// <summary>
        /// Create VRRP Protocol
        /// </summary>
        /// <param name="name">VRRP Protocol Name</param>
        /// <param name="vrId">VRId: range 1-255</param>
        internal static void CreateVRRP(string name, int vrId, out MethodResult result)
        {
            // No try block here: exceptions reach the public string overload, which reports them.
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Runs three steps in order. InitializeVRRPStep is sent, then GetAvailableVRRPIds
                // is sent and its reply loaded into the handler. Finally the handler is set to
                // CreateModifyVRRP with the given name and ID, which is left pending in
                // Context.WizardData for AddInterface and the interface setters.
                var dh = CreateDataHandlerOfType<VRRPDataHandler>(VRRPWizard.WizardType);

                dh.WizardStep = VRRPWizardStep.InitializeVRRPStep;
                // Creation sends its steps through Context.WcfNetworkConfiguratorClient, while
                // Modify, Print and Retrieve use NetworkConfigurator or a passed-in client.
                Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData,
                                                                                         Context.Cookie, out result);

                dh.WizardStep = VRRPWizardStep.GetAvailableVRRPIds;
                // The first step's result is overwritten here without being checked, so only the
                // outcome of the ID step reaches Report.
                Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData,
                                                                                         Context.Cookie, out result);
                // The handler is loaded from the reply to the ID step, so it holds that data
                // before the name and ID are assigned.
                dh.LoadWizardData(Context.WizardData);

                dh.WizardStep = VRRPWizardStep.CreateModifyVRRP;
                dh.Name = name;
                dh.VRRPId = vrId;
                Context.WizardData = dh.WizardData;

                // No arguments are logged for this operation, only its result.
                Report("CreateVRRP", null, result);
            }
        }

        public static void CreateVRRP(string name, string vrId)
        {
            try
            {
                MethodResult result;
                // The ID text is parsed first: "12" becomes 12, and non-numeric text throws a
                // FormatException that is reported below.
                CreateVRRP(name, int.Parse(vrId), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Always creates a new VRRP handler, so each retrieve or modify starts its own session.
        /// </summary>
        private static VRRPDataHandler GetVRRPDataHAndler()
        {
            return CreateDataHandlerOfType<VRRPDataHandler>(VRRPWizard.WizardType);
        }

        internal static void ModifyVRRP(string address, IWCFNetworkConfigurator nc, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var dh = GetVRRPDataHAndler();
                // Modification first reports the existing protocol so the server loads it, then,
                // if it was found, steps to SelectVR before the handler is loaded.
                dh.WizardStep = VRRPWizardStep.RetrieveVRRP;
                dh.CreatedProtocol = GetAddress(address);
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                // If the retrieve step fails, the ID step is skipped but the method still
                // continues. It loads whatever came back, sets the modify flag and the edit step,
                // and the failed result is what gets reported.
                if (result.Success)
                {
                    dh.WizardStep = VRRPWizardStep.GetAvailableVRRPIds;
                    Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                }

                dh.LoadWizardData(Context.WizardData);
                // This flag, set after loading, marks the pending CreateModifyVRRP step as a
                // change to the retrieved protocol instead of a new one.
                dh.IsModifying = true;

                dh.WizardStep = VRRPWizardStep.CreateModifyVRRP;
                Context.WizardData = dh.WizardData;

                Report("ModifyVRRP", null, result);
            }
        }

        public static void ModifyVRRP(string address)
        {
            try
            {
                MethodResult result;
                ModifyVRRP(address, NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void DeleteVRRP(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Deletes directly through the configurator, outside any wizard session.
                    NetworkConfigurator.DeleteProtocol(GetAddress(address), Context.Cookie, out result);

                    Report("DeleteVRRP", new[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void PrintVRRP(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Runs the same retrieve step as RetrieveVRRP and then prints from the
                    // handler. Unlike PrintMACACL, the details are printed before the Report line.
                    VRRPDataHandler dh = GetVRRPDataHAndler();
                    dh.WizardStep = VRRPWizardStep.RetrieveVRRP;
                    dh.CreatedProtocol = GetAddress(address);
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie,
                                                                            out result);
                    ReportVRRP(dh);

                    Report("PrintVRRP", new[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Fetches the VRRP protocol at the given address into Context.WizardData and returns the
        /// handler. No StartScript or authentication check is made.
        /// </summary>
        public static IVRRPDataHandler RetrieveVRRP(Address address, ref MethodResult result)
        {
            var dh = GetVRRPDataHAndler();
            dh.WizardStep = VRRPWizardStep.RetrieveVRRP;
            dh.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            return dh;
        }

        /// <summary>
        /// Same as RetrieveVRRP, except it sends the RetrieveVRRPWithTableIndexes step.
        /// </summary>
        public static IVRRPDataHandler RetrieveVRRPWithTableIndexes(Address address, ref MethodResult result)
        {
            var dh = GetVRRPDataHAndler();
            dh.WizardStep = VRRPWizardStep.RetrieveVRRPWithTableIndexes;
            dh.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            return dh;
        }

        /// <summary>
        /// Returns the length of the longest interface address string. The extra 0 keeps Max from
        /// throwing on an empty sequence, so no details gives 0, and address lengths of 12 and 20
        /// give 20.
        /// </summary>
        private static int GetLargestInterfaceStringLentgh(IEnumerable<VRRPDetail> vrrpDetails)
        {
            const int DefaultLenth = 0;
            return
                vrrpDetails.Select(vrrpDetail => vrrpDetail.Address.ToString().Length).Concat(
                    new[] {DefaultLenth}).Max();
        }

        private static void ReportVRRP(VRRPDataHandler wizardData)
        {
            wizardData.CreatedProtocol.ToString().WriteLineToConsole("VRRP Address");
            wizardData.VRRPId.ToString().WriteLineToConsole("VRRP ID");

            Console.WriteLine(@"VRRP settings:");

            // The interface column is the longest address plus 2 characters. With a longest
            // address of 20 characters, both the header and the rows pad that column to 22.
            int interfaceColumnLegth = GetLargestInterfaceStringLentgh(wizardData.VRRPDetails);
            const string VrrpReportInterfaceHeader = "Interface";
            Console.WriteLine(string.Format("{0}{1}{2}{3}{4}{5}{6}", "Group  ",
                                            VrrpReportInterfaceHeader.PadRight(interfaceColumnLegth + 2),
                                            "IP Address  ", "Priority  "
                                            , "Interval (msec)  ", "Preempt  ", "Auth key"));

            foreach (VRRPDetail vrrpDetail in wizardData.VRRPDetails)
            {
                // The Group, IP Address, Priority and Interval columns are padded to 7, 12, 10 and
                // 17 characters. These are the widths of their header labels, including trailing
                // spaces. The auth text is printed last without padding.
                Console.WriteLine(string.Format("{0}{1}{2}{3}{4}{5}{6}",
                                                vrrpDetail.GroupId.ToString().PadRight(7),
                                                vrrpDetail.Address.ToString().PadRight(interfaceColumnLegth + 2),
                                                vrrpDetail.IPv4.PadRight(12),
                                                vrrpDetail.Priority.ToString().PadRight(10),
                                                vrrpDetail.Interval.ToString().PadRight(17),
                                                vrrpDetail.Preempt.ToString().PadRight(7),
                                                vrrpDetail.TextAuthentication));
            }
            Console.WriteLine();
        }

        internal static void AddInterface(string protocolAddress, string interfaceAddress, int groupId, out MethodResult result)
        {
            Context.StartScript(out result);
            // This operation also requires the open wizard to be VRRP. For any other wizard type
            // nothing is changed and nothing is reported, and result keeps the StartScript value.
            if (result.Success && Context.IsAuthenticated && Context.WizardData.WizardType == VRRPWizard.WizardType)
            {
                GetDataHandlerOfType<VRRPDataHandler>().AddInterface(GetAddress(protocolAddress),
                                                                     GetAddress(interfaceAddress), groupId, ref result);
                Report("AddInterface", new[] { protocolAddress, interfaceAddress }, result);
            }
        }

        public static void AddInterface(string protocolAddress, string interfaceAddress, string groupId)
        {
            try
            {
                MethodResult result;
                AddInterface(protocolAddress, interfaceAddress, int.Parse(groupId), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Dispatches on the type of the open wizard. The VRRP handler takes the interface before
        /// the protocol, while OSPF and PIM take the protocol first. The OSPF call has no result,
        /// so its Report shows the StartScript result. Any other wizard type does nothing.
        /// </summary>
        internal static void RemoveInterface(string protocolAddress, string interfaceAddress, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                if (Context.WizardData.WizardType == VRRPWizard.WizardType)
                {
                    GetDataHandlerOfType<VRRPDataHandler>().RemoveInterface(GetAddress(interfaceAddress),
                                                                            GetAddress(protocolAddress), ref result);
                    Report("RemoveInterface", new[] { interfaceAddress }, result);
                }
                else if (Context.WizardData.WizardType == OSPFWizard.WizardType)
                {
                    GetDataHandlerOfType<OSPFDataHandler>().RemoveInterface(GetAddress(protocolAddress),
                                                                            GetAddress(interfaceAddress));
                    Report("RemoveInterface", new[] { interfaceAddress }, result);
                }
                else if (Context.WizardData.WizardType == PIMWizard.WizardType)
                {
                    GetDataHandlerOfType<PIMDataHandler>().RemoveInterface(GetAddress(protocolAddress),
                                                                           GetAddress(interfaceAddress), ref result);
                    Report("RemoveInterface", new[] { interfaceAddress }, result);
                }
            }
        }

        public static void RemoveInterface(string protocolAddress, string interfaceAddress)
        {
            try
            {
                MethodResult result;
                RemoveInterface(protocolAddress, interfaceAddress, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void RemoveGroup(string groupId, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The group ID is parsed here, so non-numeric text throws a FormatException. The
                // public wrapper reports it. The VRRP handler is used without checking the wizard
                // type.
                GetDataHandlerOfType<VRRPDataHandler>().RemoveGroup(int.Parse(groupId));
                Report("RemoveGroup", new[] { groupId }, result);
            }
        }

        public static void RemoveGroup(string groupId)
        {
            try
            {
                MethodResult result;
                RemoveGroup(groupId, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetInterfaceIPV4Address(string protocolAddress, string interfaceAddress, string value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The argument order is interface, then protocol. The log entry uses the name
                // SetVirtualIPAddress.
                GetDataHandlerOfType<VRRPDataHandler>().SetIPv4Address(GetAddress(interfaceAddress),
                                                                       GetAddress(protocolAddress), value, ref result);
                Report("SetVirtualIPAddress", new[] { protocolAddress, interfaceAddress }, result);
            }
        }

        public static void SetInterfaceIPV4Address(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                SetInterfaceIPV4Address(protocolAddress, interfaceAddress, value, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Priority works for VRRP and OSPF wizards. VRRP takes the interface before the protocol
        /// and sets result, while OSPF takes the protocol first and has no result. Any other wizard
        /// type does nothing.
        /// </summary>
        internal static void SetInterfacePriority(Address protocolAddress, Address interfaceAddress, int value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                if (Context.WizardData.WizardType == VRRPWizard.WizardType)
                {
                    GetDataHandlerOfType<VRRPDataHandler>().SetPriority(interfaceAddress,
                                                                        protocolAddress, value, ref result);
                    Report("SetInterfacePriority",
                           new[] { protocolAddress.ToString(), interfaceAddress.ToString() }, result);
                }
                else if (Context.WizardData.WizardType == OSPFWizard.WizardType)
                {
                    GetDataHandlerOfType<OSPFDataHandler>().SetInterfacePriority(protocolAddress,
                                                                                 interfaceAddress, value);
                    Report("SetInterfacePriority",
                           new[] { protocolAddress.ToString(), interfaceAddress.ToString() }, result);
                }
            }
        }

        public static void SetInterfacePriority(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // Both addresses and the number are converted inside the try block, so a bad
                // address or non-numeric priority is reported instead of thrown.
                SetInterfacePriority(GetAddress(protocolAddress), GetAddress(interfaceAddress), int.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetInterfaceAdvertisementInterval(string protocolAddress, string interfaceAddress, int value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The interval is passed as an integer, and ReportVRRP prints it under the heading
                // Interval (msec).
                GetDataHandlerOfType<VRRPDataHandler>().SetInterval(GetAddress(interfaceAddress),
                                                                    GetAddress(protocolAddress), value, ref result);
                Report("SetInterfaceAdvertisementInterval", new[] { protocolAddress, interfaceAddress }, result);
            }
        }

        public static void SetInterfaceAdvertisementInterval(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                SetInterfaceAdvertisementInterval(protocolAddress, interfaceAddress, int.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetInterfacePreempt(string protocolAddress, string interfaceAddress, bool value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                GetDataHandlerOfType<VRRPDataHandler>().SetPreempt(GetAddress(interfaceAddress),
                                                                   GetAddress(protocolAddress), value, ref result);
                Report("SetInterfacePreempt", new[] { protocolAddress, interfaceAddress }, result);
            }
        }

        public static void SetInterfacePreempt(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                // bool.Parse accepts "true" or "false" in any letter case. Other text throws a
                // FormatException, which the catch reports.
                SetInterfacePreempt(protocolAddress, interfaceAddress, bool.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetInterfaceTextAuthentication(string protocolAddress, string interfaceAddress, string value, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The text is stored as the interface's authentication key and is what ReportVRRP
                // prints in the Auth key column.
                GetDataHandlerOfType<VRRPDataHandler>().SetTextAuthentication(GetAddress(interfaceAddress),
                                                                              GetAddress(protocolAddress), value, ref result);
                Report("SetInterfaceTextAuthentication", new[] { protocolAddress, interfaceAddress }, result);
            }
        }

        public static void SetInterfaceTextAuthentication(string protocolAddress, string interfaceAddress, string value)
        {
            try
            {
                MethodResult result;
                SetInterfaceTextAuthentication(protocolAddress, interfaceAddress, value, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        #endregion
        #region Virtual Port/Interface

        public static void CreateVirtualPort(string address, string index)
        {
            try
            {
                // This path has no StartScript or authentication check, and it targets the
                // context's first element manager.
                MethodResult result = MethodResult.OK;
                var em = Context.FirstElementManager;
                // An empty or null index means 0, so "" gives 0 and "3" gives 3. Non-numeric text
                // throws a FormatException, which is reported below.
                var iIndex = string.IsNullOrEmpty(index) ? 0 : int.Parse(index);
                CreateVirtualPort(em, GetAddress(address), iIndex, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void CreateVirtualPort(IWCFElementManager em, Address address, int index, ref MethodResult result)
        {
            // With no element manager or no address, nothing is created and nothing is reported,
            // and result stays OK.
            if (em != null && address != null)
            {
                // The index is passed after the out result. The element manager's reply sets the
                // result that Report logs.
                em.CreateVirtualPort(address, Context.Cookie, out result, index);
                Report("CreateVirtualPort", new[] { address.ToString(), index.ToString() }, result);
            }
        }

        public static void DeleteVirtualPort(string address)
        {
            try
            {
                // Like creation, deletion runs without StartScript or an authentication check.
                MethodResult result = MethodResult.OK;
                DeleteVirtualPort(GetAddress(address), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void DeleteVirtualPort(Address address, ref MethodResult result)
        {
            // A null address is skipped silently, with no Report.
            if (address != null)
            {
                List<string> problems;

                // Deletes the port through the network configurator, not the element manager used
                // for creation. Only result is passed to Report.
                NetworkConfigurator.DeletePort(address, Context.Cookie, out problems, out result);
                Report("DeleteVirtualPort", new[] { address.ToString() }, result);
            }
        }
        #endregion Virtual Port/Interface
    }
}
