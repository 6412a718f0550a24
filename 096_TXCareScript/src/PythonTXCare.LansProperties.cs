/*
 * Turns script calls into requests against the configurator, inventory and security services, and
 * exports link aggregations as lines of script commands. Most public methods call
 * Context.StartScript, go on only when it succeeds and the context is authenticated, and pass any
 * exception's message to Context.ReportError. The wizard methods fill a data handler inside
 * Context.WizardData, set its step selection and send it with TakeWizardStep, replacing
 * Context.WizardData with the returned data. Later calls such as SetVlanID or AddExternalLan fetch
 * the handler without passing wizard data, so they rely on an earlier Create or Modify call.
 * UmAuthenticate sets Context.Cookie, which every service call then sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ServiceModel;

using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.AccessControl;
using System.Security.Permissions;
using BELROBEX;
using BELROBEX.Common.Model;
using BELROBEX.Common;
using BELROBEX.Links;
using BELROBEX.UserManagement;
using BELROBEX.PIM;
using BELROBEX.NetworkConfigurator;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using BELROBEX.WizardExternalLan;
using BELROBEX.WizardVirtualLan;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator.Layer2;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        //Link Aggregation Export

        public static List<string> ExportLinkAggregations(bool delete = false)
        {
            var result = new List<string>();

            var nodeElements = GetAllNodes();

            // LAGs are found two levels below each node: first the node's children with a port
            // address type, then those children's own children whose address subtype is LAG.
            var lagGroups = nodeElements.SelectMany(n => n.Children)
                .Where(c => c.AddressType == AddressType.PortAddress)
                .SelectMany(c => c.Children).Where(c => c.ElementAddress.AddressSubtype == AddressSubtypes.LAG);

            // Each LAG adds its own block of lines in the order the nodes and ports are
            // enumerated, so a network with no LAGs gives an empty list.
            foreach (var eachLag in lagGroups)
            {
                // The same delete flag applies to every LAG, so one call exports either all create
                // blocks or all delete lines.
                result.AddRange(ExportLinkAggregation(eachLag.ElementAddress, delete));
            }

            return result;
        }
        
        public static List<string> ExportLinkAggregation(Address lagAddress, bool delete)
        {
            MethodResult result;
            // When the result is not successful the method returns an empty list and adds no error
            // line of its own, so a LAG that cannot be read drops silently out of
            // ExportLinkAggregations.
            var lag = RetrieveLinkAggConfiguration(lagAddress, out result, true);

            var returnValue = new List<string>();

            if (result.Success)
            {
                if (!delete)
                {
                    // For a LAG with two ports and LACP the block reads CreateLinkAgg(),
                    // SetDescription("desc"), AddPort("port1"), AddPort("port2"),
                    // EnableLACP("True"), Finish(), in that order.
                    returnValue.Add("CreateLinkAgg()");
                    // Each value goes through GetEscapeStringForScripting before it is put between
                    // the quotes of the emitted call.
                    returnValue.Add(string.Format("SetDescription(\"{0}\")", GetEscapeStringForScripting(lag.LinkAggregationPortDescription)));

                    // The cast to IPortDependentWizardDataHandler is what exposes InsertedPorts;
                    // one AddPort line is written per port, in the handler's order.
                    foreach (Address eachPort in ((IPortDependentWizardDataHandler)lag).InsertedPorts)
                    {
                        returnValue.Add(string.Format("AddPort(\"{0}\")", GetEscapeStringForScripting(eachPort)));
                    }

                    // Any protocol other than LACP is written as EnableLACP("False").
                    returnValue.Add((lag.Protocol == BELROBEX.NetworkConfigurator.LinkAggregation.LinkAggregation.LinkAggregationProtocol.LACP) ? "EnableLACP(\"True\")" : "EnableLACP(\"False\")");
                    returnValue.Add("Finish()");
                }
                else
                {
                    // Delete mode emits a single line keyed by the LAG's created address, with no
                    // description, ports or protocol.
                    returnValue.Add(string.Format("DeleteLinkAgg(\"{0}\")", GetEscapeStringForScripting(lag.CreatedLinkAggregation)));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only fills a fresh External LAN handler with the findFreePorts step, the name and the
        /// connection type; no wizard step is sent here.
        /// </summary>
        internal static void CreateExternalLan(string name, string type, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && Context.IsAuthenticated)
            {
                var handler = CreateDataHandlerOfType<ExternalLanWizardDataHandler>("ExternalLanWizard");
                handler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.findFreePorts;
                handler.ExternalLanName = name;
                // Enum.Parse needs the exact member name of ConnectionTypes, case-sensitive;
                // unknown text throws ArgumentException, which reaches the public wrapper's catch.
                handler.ExternallanType = (ConnectionTypes)System.Enum.Parse(typeof(ConnectionTypes), type);

                // Report is reached only inside the success branch; when StartScript fails or the
                // context is not authenticated nothing is reported, and result keeps StartScript's
                // outcome.
                Report("CreateExternalLan", new string[] { name }, result);
            }
        }

        public static void CreateExternalLan(string name, string type)
        {
            try
            {
                MethodResult result;
                // The result is discarded; the only feedback the caller sees comes from Report or
                // from ReportError on an exception.
                CreateExternalLan(name, type, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes configured connection (External Lan)
        /// </summary>
        /// <param name="address">Connection Address ('4/114/200453')</param>
        public static void DeleteConnection(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    // Uses the same NetworkConfigurator.DeleteConnection call as DeleteTunnel, and
                    // differs only in running StartScript and the authentication check first and
                    // in the name it reports under.
                    NetworkConfigurator.DeleteConnection(GetAddress(address), Context.Cookie, out result);
                    Report("DeleteConnection", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes configured tunnel
        /// </summary>
        /// <param name="address">Tunnel address ('16/114/1')</param>
        public static void DeleteTunnel(string address)
        {
            Try((result) =>
            {
                // The lambda's parameter receives the out result of DeleteTunnel(Address), which
                // sends the delete without calling StartScript or checking authentication itself.
                DeleteTunnel(GetAddress(address), out result);
            });
        }

        public static void DeleteTunnel(Address address, out MethodResult result)
        {
            NetworkConfigurator.DeleteConnection(address, Context.Cookie, out result);
            Report("DeleteTunnel", new string[] { address.ToString() }, result);
        }

        #region External Lan

        /// <summary>
        /// Prints the given wizard data's inserted ports, its trunking mode and the measured
        /// bandwidth of the created External LAN, followed by a blank line.
        /// </summary>
        private static void ReportExternalLan(WCFWizardData wizardData)
        {
            var handler = GetDataHandlerOfType<ExternalLanWizardDataHandler>(wizardData);
            
            foreach (var port in handler.InsertedPorts)
            {
                Console.WriteLine(port.ToString());
            }

            Console.WriteLine("Trunking: " + handler.AcceptableFrameTypes);

            MethodResult result;
            // The identifier is built from the type name of BandwidthProperty. The read's result
            // is not checked, so whatever string comes back, possibly empty, is what gets
            // reported.
            string bandWith = GetPropertyValue(handler.CreatedExternalLan, new PropertyIdentifier(typeof(BandwidthProperty).Name), Selection.Measured, out result);
            Report(typeof(BandwidthProperty).Name, bandWith);
            Console.WriteLine();
        }

        public static void SetAcceptableFrameTypes(string value)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    // The handler is taken from the current wizard data, so a CreateExternalLan or
                    // ModifyExternalLan call has to come first; only the field is set and no step
                    // is sent.
                    var ex = GetDataHandlerOfType<ExternalLanWizardDataHandler>();
                    // The text must match a TrunkingMode member name exactly, or Enum.Parse throws
                    // and the catch reports the message.
                    ex.AcceptableFrameTypes = (BELROBEX.NetworkConfigurator.Layer2.ExternalLan.TrunkingMode) System.Enum.Parse(typeof(BELROBEX.NetworkConfigurator.Layer2.ExternalLan.TrunkingMode), value);
                    
                    Report("SetAcceptableFrameTypes", new string[] { value }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void ModifyExternalLan(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    var handler = CreateDataHandlerOfType<ExternalLanWizardDataHandler>("ExternalLanWizard");
                    // Two phases: the getExternalLanConfiguration step, carrying the LAN address,
                    // is sent first so the handler holds the existing settings; then the selection
                    // is switched to a modification.
                    handler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.getExternalLanConfiguration;
                    handler.CreatedExternalLan = GetAddress(address);
                    // The returned wizard data replaces Context.WizardData, and result now holds
                    // this step's outcome, so Report shows the read's result and not
                    // StartScript's.
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                    // Nothing is sent after the switch, so the modification only runs when later
                    // code takes another wizard step.
                    handler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.modifyExternalLanConfiguration;

                    Report("ModifyExternalLan", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void PrintExternalLan(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    var handler = CreateDataHandlerOfType<ExternalLanWizardDataHandler>("ExternalLanWizard");
                    handler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.getExternalLanConfiguration;
                    handler.CreatedExternalLan = GetAddress(address);
                    // Same read as ModifyExternalLan, but the step selection is left as it is
                    // afterwards.
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                    Report("PrintExternalLan", new string[] { address }, result);

                    // The printout runs even when the read failed, because only the earlier
                    // StartScript result guards this block.
                    ReportExternalLan(Context.WizardData);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion

        #region Virtual Lan
        // Virtual Lan Wizard
        internal static void CreateVirtualLan(string name, IWCFNetworkConfigurator nc, out MethodResult result)
        {
            // The configurator is a parameter, so a caller can choose which instance runs the
            // steps; the public overload passes NetworkConfigurator.
            Context.StartScript(out result);

            // Authenticate towards Configurator Server.
            if (result.Success && Context.IsAuthenticated)
            {
                var handler = CreateDataHandlerOfType<VirtualLanWizardDataHandler>("VirtualLanWizard");
                /* Step 0 (Create VLAN) */
                handler.VirtualLanName = name;

                /* Step 5 to Step 2 */
                handler.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.findFreePorts;
                // Each TakeWizardStep replaces Context.WizardData and overwrites result, so after
                // the second step Report sees only that step's outcome.
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                handler.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.findConnectableExternalLans;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                // The final createVirtualLanStep selection is set but not sent here; SetVlanID and
                // AddExternalLan then adjust this handler before a later step.
                handler.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.createVirtualLanStep;

                Report("CreateVirtualLan", new string[] { name }, result);
            }
        }

        public static void CreateVirtualLan(string name)
        {
            try
            {
                MethodResult result;
                CreateVirtualLan(name, NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Modifies Virtual Lan - Have to SetVlanID afterwards
        /// </summary>
        /// <param name="address">Vlan Address ('4/0/180')</param>
        public static void ModifyVirtualLan(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    // LoadVirtualLanConfiguration sends the getVirtualLanConfiguration step. Its
                    // result is overwritten by the findConnectableExternalLans step below, so
                    // Report shows only the second step's outcome.
                    var handler = LoadVirtualLanConfiguration(address, out result);
                    handler.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.findConnectableExternalLans;
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    // Leaves the wizard set to modifyVirtualLan without sending it, so the VLAN ID
                    // and External LAN changes that follow are made on this handler first.
                    handler.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.modifyVirtualLan;

                    Report("ModifyVirtualLan", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes configured Virtual Lan
        /// </summary>
        /// <param name="address">Virtual Lan address ('4/0/180')</param>
        public static void DeleteVirtualLan(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    // Virtual LANs use their own DeleteVirtualLan service call, not the
                    // DeleteConnection used for External LANs and tunnels.
                    NetworkConfigurator.DeleteVirtualLan(GetAddress(address), Context.Cookie, out result);
                    Report("DeleteVirtualLan", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetVlanID(int value, out MethodResult result)
        {
            Context.StartScript(out result);

            // Authenticate towards Configurator Server.
            if (result.Success && Context.IsAuthenticated)
            {
                // Writes the ID into the Virtual LAN handler of the current wizard data. The value
                // is not range-checked here, so any int, including zero or negatives, is stored.
                var handler = GetDataHandlerOfType<VirtualLanWizardDataHandler>();
                handler.UsedVLanID = value;
                Report("SetVlanID", new string[] { value.ToString() }, result);
            }
        }

        public static void SetVlanID(string value)
        {
            try
            {
                MethodResult result;
                // Convert.ToInt32 turns null into 0, throws FormatException on text that is not a
                // number and OverflowException beyond the int range; both exceptions end in
                // ReportError.
                SetVlanID(Convert.ToInt32(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void AddExternalLan(string address, string unTagged, out MethodResult result)
        {
            Context.StartScript(out result);

            // Authenticate towards Configurator Server.
            if (result.Success && Context.IsAuthenticated)
            {
                // The handler comes from the current wizard data, so CreateVirtualLan or
                // ModifyVirtualLan must have run first.
                var handler = GetDataHandlerOfType<VirtualLanWizardDataHandler>();

                var add = GetAddress(address);
                // Every External LAN goes into the connection list; untagged ones also go into the
                // tagging list below.
                handler.InsertConnection(add);

                //If Untagged, the connection needs to be added in both lists
                if(Convert.ToBoolean(unTagged.ToLower()))
                {
                    // The error is recorded in result when the LAN is neither available for
                    // tagging nor already selected, but the method carries on, so the insertion
                    // below still runs.
                    if (!handler.IsExternalLanAvailableForTagging(add) && !handler.IsExternalLanlectedForTagging(add))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.ExternalLanIsNotAvailableForAdding, add));
                    }

                    // Checking the selection first keeps the same External LAN from being inserted
                    // twice into the tagging list when the call is repeated.
                    if (!handler.IsExternalLanlectedForTagging(add))
                        handler.InsertConnectionForTagging(add);
                }
                Report("AddExternalLan", new string[] { address }, result);
            }
        }

        /// <summary>
        /// Public script name for AddExternalLan; what it reports still appears under
        /// "AddExternalLan".
        /// </summary>
        public static void InsertExtLan(string address, string unTagged)
        {
            try
            {
                MethodResult result;
                AddExternalLan(address, unTagged, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        public static void RemoveExtLan(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    var handler = GetDataHandlerOfType<VirtualLanWizardDataHandler>();
                    var add = GetAddress(address);

                    // The LAN is taken out of the tagging list only when it is both selected and
                    // available for tagging; it is always removed from the connection list below.
                    if (handler.IsExternalLanlectedForTagging(add) && handler.IsExternalLanAvailableForTagging(add))
                    {
                        handler.RemoveExternalLanForTagging(add);
                    }
                    handler.RemoveExternalLan(add);

                    Report("RemoveExtLan", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        private static VirtualLanWizardDataHandler LoadVirtualLanConfiguration(string address, out MethodResult result)
        {
            // Builds a new Virtual LAN handler, which replaces any earlier wizard state. It does
            // not call StartScript itself, so callers do that first.
            var handler = CreateDataHandlerOfType<VirtualLanWizardDataHandler>("VirtualLanWizard");
            /* Step 3 (Vlan Info) */
            handler.VirtualLanWizardStepSelection = VirtualLanWizardDataHandler.VirtualLanWizardStep.getVirtualLanConfiguration;
            handler.CreatedVirtualLan = GetAddress(address);

            // The handler returned is the one set up before the step; its caller reads the
            // server's answer from Context.WizardData.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            return handler;
        }

        public static void PrintVirtualLan(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);

                // Authenticate towards Configurator Server.
                if (result.Success && Context.IsAuthenticated)
                {
                    LoadVirtualLanConfiguration(address, out result);
                    Report("PrintVirtualLan", new string[] { address }, result);

                    // Prints from Context.WizardData as returned by the load step, not from the
                    // handler, and runs even when that step failed.
                    ReportVirtualLan(Context.WizardData);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Prints the inserted ports, then the inserted External LANs, then the VLAN ID, and ends
        /// with a blank line.
        /// </summary>
        private static void ReportVirtualLan(WCFWizardData wizardData)
        {
            var handler = GetDataHandlerOfType<VirtualLanWizardDataHandler>(wizardData);

            foreach (var port in handler.InsertedPorts)
            {
                Console.WriteLine(port.ToString());
            }
            foreach (var vlan in handler.InsertedExternalLans)
            {
                Console.WriteLine(vlan.ToString());
            }

            Console.WriteLine("VlanID: " + handler.UsedVLanID);
            Console.WriteLine();
        }
        #endregion
        
        /// <summary>
        /// Logs in to the TXCare program
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="password">password</param>
        public static void UmAuthenticate(string username, string password)
        {
            try
            {
                MethodResult result;
                UmAuthenticate(username, password, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void UmAuthenticate(string username, string password, out MethodResult result)
        {
            // Unlike the other entry points it does not check IsAuthenticated, because this call
            // is what obtains the cookie.
            Context.StartScript(out result);

            // Authenticate towards Configurator Server.
            if (result.Success)
            {
                UserAuthenticationData authenticationData = new UserAuthenticationData();
                authenticationData.UserName = username;
                // Only the encrypted form of the password is sent; Report below logs the user name
                // but not the password.
                authenticationData.EncryptedPassword = Encryption.GetEncryptedPassword(password);

                // Context.Cookie is assigned whatever Authenticate returns, whether or not result
                // reports success.
                Context.Cookie = Context.WcfSecurityServiceClient.Authenticate(authenticationData,
                                                                               out result,
                                                                               true);

                Report("Authenticate", new string[] { username }, result);
            }
        }

        /// <summary>
        /// Set a property on an object managed by the intended NetworkElement.
        /// </summary>
        /// <param name="address">Full address '16/114/3'</param>
        /// <param name="propertyName">Property Name - Visible in Modify Window</param>
        /// <param name="propertyValue">Value to set in Modify Window</param>
        /// <param name="nc">NetworkConfiguration instance</param>
        /// <param name="result">Result of the operation</param>
        public static void SetProperty(Address address, string propertyName, string propertyValue, IWCFNetworkConfigurator nc,
                                  out MethodResult result)
        {
            // Set hardware element properties directly from the element manager level
            if (IsHardwareElement(address))
            {
                // Hardware elements are written through the first element manager with
                // SetTo.SuppliedValueAndWrite; any other address goes to the given configurator.
                // Both paths report the same arguments.
                Context.FirstElementManager.SetPropertyValue(address, propertyName, propertyValue, SetTo.SuppliedValueAndWrite, Context.Cookie, out result);
                Report("SetProperty", new string[] { address.ToString(), propertyName, propertyValue }, result);
            }
            else
            {
                nc.SetPropertyValue(address, propertyName, propertyValue, Context.Cookie, out result);
                Report("SetProperty", new string[] { address.ToString(), propertyName, propertyValue }, result);
            }
        }

        public static void SetProperty(string address, string propertyName, string propertyValue)
        {
            MethodResult result;
            // GetAddress runs before SetPropertyValue's try block, so anything it throws is not
            // caught here; the result is discarded.
            SetPropertyValue(GetAddress(address), propertyName, propertyValue, out result);
        }
        
        /// <summary>
        /// Set a property on an object managed by the intended NetworkElement.
        /// </summary>
        /// <param name="address">Full address '16/114/3'</param>
        /// <param name="propertyName">Property Name - Visible in Modify Window</param>
        /// <param name="propertyValue">Value to set in Modify Window</param>
        public static void SetPropertyValue(Address address, string propertyName, string propertyValue, out MethodResult result)
        {
            // result is preset to OK so the out parameter is always assigned. If SetProperty
            // throws before setting it, the caller sees OK while the message goes to ReportError.
            result = MethodResult.OK;
            try
            {
                SetProperty(address, propertyName, propertyValue, NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Gets a property from TXCare
        /// </summary>
        /// <param name="address">Address</param>
        /// <param name="property">Property identifier, set this by PropertyIdentifier(propertyName)</param>
        /// <param name="selection">Selection: Expected/Measured/Configured</param>
        public static string GetPropertyValue(Address address, PropertyIdentifier property, Selection selection, out MethodResult result)
        {
            var returnValue = string.Empty;
            
            // For hardware the element manager honours selection; for other addresses the
            // configurator gets only the property name, so selection has no effect there.
            if (IsHardwareElement(address))
            {
                // When no element manager is obtained the method returns an empty string along
                // with that failing result.
                var em = GetElementManager(out result);

                if (result.Success)
                {
                    returnValue = em.GetPropertyValueAsString(address, property, selection, Context.Cookie, out result);
                }
            }
            else
            {
                returnValue = NetworkConfigurator.GetPropertyValueAsString(address, property.PropertyName, Context.Cookie, out result);
            }
            
            return returnValue;
        }

        public static bool WaitForPropertyValue(Address address, string propertyName, string expectedValue, Selection selection, int timeout = 5)
        {
            // The deadline is a fixed point in time, not a count of polls. With the default 5
            // seconds and 500 ms sleeps, at most about ten reads run, fewer when each read is
            // slow; a timeout of 0 or below never reads and returns false.
            var waitUntil = DateTime.Now.AddSeconds(timeout);

            while (waitUntil > DateTime.Now)
            {
                MethodResult result;
                string actualValue = GetPropertyValue(address, new PropertyIdentifier(propertyName),
                    selection, out result);

                // The comparison is ordinal and case-sensitive, so "Up" does not match "up". A
                // failed read just leads to another try until the deadline.
                if (result.Success && actualValue.Equals(expectedValue))
                {
                    return true;
                }
                Thread.Sleep(TimeSpan.FromMilliseconds(500));
            }

            return false;
        }


        public static string GetIMPropertyValue(Address address, string propertyName, Selection propertySelection, out MethodResult result,
            Selection? elementSelection = null)
        {
            // Reads from the inventory manager, not the element manager or configurator, and gets
            // the measured and configured values in one call.
            var returnValue = string.Empty;

            result = MethodResult.OK;
            var wc = Context.WcfInventoryManagerClient;

            // Prepare result
            if (result.Success)
            {
                var proProp = new PropertyIdentifier(propertyName);

                List<PropertyData> propertyDataMeasured;
                List<PropertyData> propertyDataConfigured;

                if (elementSelection == null)
                {
                    // With no element selection given, the element is looked up with the same
                    // selection as the property.
                    elementSelection = propertySelection;
                }

                wc.GetBothPropertyValues(address, elementSelection.Value,new List<PropertyIdentifier> { proProp },
                    out propertyDataMeasured, out propertyDataConfigured,
                    Context.Cookie, out result);
                // Code 24 of the InventoryManagement error domain is passed to IgnoreErrorCode
                // before Success is checked, so the check below runs after that adjustment.
                result.IgnoreErrorCode(ErrorCode.ErrorDomain.InventoryManagement, 24);
                
                if (result.Success)
                {
                    // A Measured request looks in the measured list first; any other selection
                    // looks in the configured list first. Each falls back to the other list, skips
                    // null lists and entries with null values, and yields an empty string when
                    // nothing matches.
                    if (propertySelection == Selection.Measured)
                    {
                        // Expected prefers the measured value and falls back to the configured
                        // one; if neither list holds a non-null value for the name, p is null and
                        // the return value stays empty.
                        var p = propertyDataMeasured?.FirstOrDefault(val => val.PropertyName == propertyName && val.GetValue() != null)
                            ?? propertyDataConfigured?.FirstOrDefault(val => val.PropertyName == propertyName && val.GetValue() != null);
                        returnValue = p?.GetValue().ToString() ?? string.Empty;
                    }
                    else
                    {
                        var p = propertyDataConfigured?.FirstOrDefault(val => val.PropertyName == propertyName && val.GetValue() != null)
                        ?? propertyDataMeasured?.FirstOrDefault(val => val.PropertyName == propertyName && val.GetValue() != null);
                        returnValue = p?.GetValue().ToString() ?? string.Empty;
                    }
                }
            }

            return returnValue;
        }

        public static List<EntryPointData> GetEntryPointData(out MethodResult result)
        {
            var returnValue = new List<EntryPointData>();

            result = MethodResult.OK;
            var wc = Context.WcfInventoryManagerClient;

            // Prepare result
            if (result.Success)
            {
                // The returned list replaces the empty default, so the result is whatever the
                // service returns.
                returnValue = wc.GetAllEntryPoints(Context.Cookie,
                    out result);
            }

            return returnValue;
        }

        internal static void SetAllDcnExpectedValues(string entrypointName, out MethodResult result)
        {
            // These DCN methods each forward one call to the inventory manager with the cookie and
            // then report it under the method's own name; only GetNodesForEntryPoint reports
            // nothing.
            Context.WcfInventoryManagerClient.SetAllDcnExpectedValues(entrypointName, Context.Cookie,
                out result);

            Report("SetAllDcnExpectedValues", new string[] { entrypointName }, result);
        }

        internal static void ClearAllDcnExpectedValues(string entrypointName, out MethodResult result)
        {
            Context.WcfInventoryManagerClient.ClearAllDcnExpectedValues(entrypointName, Context.Cookie,
                out result);

            Report("ClearAllDcnExpectedValues", new string[] { entrypointName }, result);
        }

        internal static void RepollEntrypoints(List<string> entrypointNames, out MethodResult result)
        {
            Context.WcfInventoryManagerClient.RepollEntryPoint(entrypointNames, Context.Cookie,
                out result);

            // The names are reported as one comma-separated argument, so the report holds a single
            // entry however many entry points are repolled.
            Report("RepollEntrypoints", new string[] { entrypointNames.ToCommaSeparatedString() }, result);
        }

        internal static void ClearDcnExpectedValues(Address endpointAddress, out MethodResult result)
        {
            Context.WcfInventoryManagerClient.ClearDcnExpectedValues(endpointAddress, Context.Cookie,
                out result);

            Report("ClearDcnExpectedValues", new string[] { endpointAddress.ToString() }, result);
        }

        internal static void SetDcnExpectedValues(LinkAddress linkAddress, out MethodResult result)
        {
            Context.WcfInventoryManagerClient.SetDcnExpectedValues(linkAddress, Context.Cookie, out result);
            Report("SetDcnExpectedValues", new string[] { linkAddress.ToString() }, result);
        }

        internal static NetworkElementData GetNodesForEntryPoint(string entrypointName, out MethodResult result)
        {
            return Context.WcfInventoryManagerClient.GetNodesForEntryPoint(entrypointName, Context.Cookie, out result);
        }

        public static NetworkElementData GetMeasuredModel(out MethodResult result)
        {
            NetworkElementData returnValue = null;

            result = MethodResult.OK;
            var wc = Context.WcfInventoryManagerClient;

            // Prepare result
            if (result.Success)
            {
                // Asks for the root address with Selection.Measured, so the measured model is
                // returned as one element tree starting at the root.
                returnValue = wc.GetNetworkElement(Address.CreateAddress(AddressType.RootAddress),
                    Selection.Measured, Context.Cookie, out result);
            }

            return returnValue;
        }

        public static List<LinkData> GetConfiguredLinks(out MethodResult result)
        {
            // Makes the same call as GetConfigueredLinks.
            return NetworkConfigurator.GetAllConfiguredLinks(Context.Cookie, out result);
        }

        public static List<Address> GetLinksForTunnel(Address tunnel, out MethodResult result)
        {
            // result has to be set before GetConnectionData because it is passed by ref, and C#
            // requires a ref argument to be definitely assigned.
            result = MethodResult.OK;
            return GetConnectionData(tunnel, ref result).SelectedLinks;
        }

        public static List<Address> GetProtectionLinksForTunnel(Address tunnel, out MethodResult result)
        {
            result = MethodResult.OK;
            // The protection links of every entry are merged into one list, and duplicates are
            // removed with AddressEqualityComparer; if two entries both list link A, it appears
            // once, at its first position.
            return GetConnectionData(tunnel, ref result).SelectedProtectionLinks.SelectMany(lsplink => lsplink.Value).Distinct(new AddressEqualityComparer()).ToList();
        }

        public static List<LinkAddress> GetMeasuredLinks(out MethodResult result)
        {
            List<LinkAddress> returnValue = new List<LinkAddress>();

            result = MethodResult.OK;
            var wc = Context.WcfInventoryManagerClient;

            // Prepare result
            if (result.Success)
            {
                returnValue = wc.GetAllMeasuredLinks(Context.Cookie, out result);
            }
            return returnValue;
        }

        public static List<NetworkElementData> GetConfigueredNodes(out MethodResult result)
        {
            // Three stages run in order: the element manager, the node IDs, then their children.
            // Any failing stage returns an empty list with that stage's result.
            var elementManager = GetElementManager(out result);

            if (result.Success)
            {
                var nodeIDs = elementManager.GetNodeIds(Context.Cookie, out result);

                if (result.Success)
                {
                    // Node addresses are built from the raw IDs so the element manager can return
                    // each node together with its children in one call.
                    var addresses = nodeIDs.Select(id => Address.CreateNodeAddress(id)).ToList();

                    if (result.Success)
                    {
                        return elementManager.GetChildren(addresses, Context.Cookie, out result);
                    }
                }
            }

            return new List<NetworkElementData>();
        }

        internal static List<Address> GetNetworkConfiguratorNodes(out MethodResult result)
        {
            // Only node addresses directly below the root are requested from the configurator.
            return NetworkConfigurator.GetChildren(Address.CreateAddress( AddressType.RootAddress), new AddressType[] { AddressType.NodeAddress }, Context.Cookie, out result);
        }

        internal static List<Address> GetNetworkConfiguratorPorts(Address node, out MethodResult result)
        {
            // Same query as for nodes, filtered to port addresses directly below the given node.
            return NetworkConfigurator.GetChildren(node, new AddressType[] { AddressType.PortAddress }, Context.Cookie, out result);
        }

        public static List<NetworkElementData> GetConfigueredCards(Address node, out MethodResult result)
        {
            var elementManager = GetElementManager(out result);
            if (!result.Success)
            {
                return new List<NetworkElementData>();
            }
            var nodeAdds = new List<Address>();
            
            nodeAdds.Add(node);
            var cards = elementManager.GetChildren(nodeAdds, Context.Cookie, out result);
            // Only the first returned element's children are used. If the service returns an empty
            // list, the method returns null instead of an empty list.
            return cards.FirstOrDefault()?.Children;
        }

        public static List<LinkData> GetConfigueredLinks(out MethodResult result)
        {
            return NetworkConfigurator.GetAllConfiguredLinks(Context.Cookie, out result);
        }

        public static List<Address> GetConfigueredTunnels(out MethodResult result)
        {
            // Tunnels are all configurator connections, sorted by Id in ascending order; OrderBy
            // is stable, so equal Ids keep their service order.
            return NetworkConfigurator.GetAllConnections(Context.Cookie, out result).OrderBy(a => a.Id).ToList();
        }
    }
}
