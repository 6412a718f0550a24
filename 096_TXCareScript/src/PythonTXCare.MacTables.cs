/*
 * Exposes script commands for several configuration wizards: TDM differential clocking, Ethernet
 * VLAN tag conversion, optical low-speed serial settings, MAC table limits, sticky MAC and trusted
 * ports, printing the measured MAC table, exporting link usage to XML, and ring and protection
 * tunnels. Most public methods take plain strings from the script, turn them into typed values,
 * and pass a lambda to Try, which supplies the MethodResult for a typed overload. Retrieve methods
 * start the script context, create a handler for the wizard type, set its step, take that step and
 * read Context.WizardData back. Setter methods fetch the current handler with
 * GetDataHandlerOfType, so a wizard must already have been created earlier in the script.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.GlueLinkWizard;
using BELROBEX.LmDmWizard;
using BELROBEX.LspPingAndTraceWizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.VLANRouting;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        public static void EnableDifferentialClocking()
        {
            // Try supplies the MethodResult that the ref overload fills in.
            Try(result => EnableDifferentialClocking(ref result));
        }

        internal static void EnableDifferentialClocking(ref MethodResult result)
        {
            // SetProperty works on the handler of the given type and sets only the flag, so
            // clocking is switched on without touching the rest of the TDM wizard data.
            SetProperty<TdmWizardDataHandler>(handler => { handler.DifferentialClocking = true; }, ref result);
        }

        internal static void DisableDifferentialClocking(ref MethodResult result)
        {
            // Same as the enabling overload but writes false; it has no string-based public
            // wrapper in this part of the class.
            SetProperty<TdmWizardDataHandler>(handler => { handler.DifferentialClocking = false; }, ref result);
        }

        #region EthernetWizard

        /// <summary>
        /// Turns a single number or an inclusive "start-end" range into a list. For example, "5"
        /// gives [5] and "3-6" gives [3, 4, 5, 6]. If start is greater than end, the loop never
        /// runs and the list is empty. Only the first two pieces of the split are read, so "1-2-9"
        /// gives [1, 2]. A null input throws at Contains.
        /// </summary>
        private static List<int> GetIntRange(string input)
        {
            if (!input.Contains("-"))
            {
                return new List<int> { input.ToInt() };
            }
            else
            {
                string[] parts = input.Split('-');
                int startArgs = parts[0].ToInt();
                int endArgs = parts[1].ToInt();

                List<int> result = new List<int>();
                for (int args = startArgs; args <= endArgs; args++)
                {
                    result.Add(args);
                }
                return result;
            }
        }


        /// <summary>
        /// Maps the script's egress mode names onto the enum. The script name "AddTag" maps to
        /// DoubleTag. Any other text, including null or a different letter case, falls to default
        /// and gives Keep.
        /// </summary>
        private static EthernetDefines.VlanTagConversionMode GetEgressMode(string mode)
        {
            switch (mode)
            {
                case "Untag":
                    return EthernetDefines.VlanTagConversionMode.Untag;
                case "PriorityTag":
                    return EthernetDefines.VlanTagConversionMode.PriorityTag;
                case "OtherTag":
                    return EthernetDefines.VlanTagConversionMode.OtherTag;
                case "AddTag":
                    return EthernetDefines.VlanTagConversionMode.DoubleTag;
                default:
                    return EthernetDefines.VlanTagConversionMode.Keep;
            }
        }
        public static void SetVlanTagUntag(string portAddress, string ingressuntag, string ingresspriotag, string egressmode, string vlanid)
        {
            EthernetDefines.IngressConvertMode ingressConvertUntagged;
            EthernetDefines.IngressConvertMode ingressConvertPriotagged;
            // The TryParse return values are ignored. On text that doesn't parse, each out value
            // becomes default(IngressConvertMode), the enum's zero value, and no error is raised.
            Enum.TryParse(ingressuntag,out ingressConvertUntagged);
            Enum.TryParse(ingresspriotag, out ingressConvertPriotagged);

            // These arguments are evaluated only when Try runs the lambda. A non-numeric vlanid
            // therefore throws inside Try, while a null vlanid converts to 0.
            Try(result => SetVlanTagUntag(GetAddress(portAddress), ingressConvertUntagged, ingressConvertPriotagged, GetEgressMode(egressmode), Convert.ToInt32(vlanid), ref result));
        }

        /// <summary>
        /// Builds one port's tag/untag configuration and hands it to the Ethernet service wizard
        /// handler, then reports the arguments with the result that handler left.
        /// </summary>
        internal static void SetVlanTagUntag(Address portAddress, EthernetDefines.IngressConvertMode ingressuntag, EthernetDefines.IngressConvertMode ingresspriotag, EthernetDefines.VlanTagConversionMode egressmode, int vlanId, ref MethodResult result)
        {
            var tagUntagConfig = new EthernetPortVlanTagUntagConfig();
            tagUntagConfig.IngressConvertUntagged = ingressuntag;
            tagUntagConfig.IngressConvertPriotagged = ingresspriotag;
            // Double-tagged ingress frames are always set to Tag; the script gives no way to
            // choose this.
            tagUntagConfig.IngressConvertDoubletagged = EthernetDefines.IngressConvertMode.Tag;
            tagUntagConfig.EgressConvertMode = egressmode;
            // Any VLAN id of zero or below is stored as -1. For example, 0 becomes -1 and 100
            // stays 100.
            tagUntagConfig.EgressConvertVlan = vlanId > 0 ? vlanId : -1;
            GetDataHandlerOfType<DatahandlerServiceWizardEthernet>().SetVlanTagUntagConfig(portAddress, tagUntagConfig, ref result);
            Report("SetVlanTagUntag", new[] { portAddress.ToString(), ingressuntag.ToString(), ingresspriotag.ToString(), egressmode.ToString(), vlanId.ToString() }, result);
        }
    

        #endregion

        #region OpticalSerialWizard
        public static void SetOLSSynchronisationMode(string synchronisation)
        {
            // ToEnum receives Synchronous together with the script text, and the resulting value
            // is fixed before Try starts.
            OpticalLowSpeedSerialDefines.OLSSynchronisation synch = ToEnum(synchronisation, OpticalLowSpeedSerialDefines.OLSSynchronisation.Synchronous);
            Try(result => SetOLSSynchronisationMode(synch, ref result));
        }

        internal static void SetOLSSynchronisationMode(OpticalLowSpeedSerialDefines.OLSSynchronisation synchronisation, ref MethodResult result)
        {
            // The value's text is passed as args alongside the setter so SetProperty can include
            // it with the result.
            SetProperty<OpticalLowSpeedSerialWizardDataHandler>(handler => handler.Synchronisation = synchronisation, ref result, args: synchronisation.ToString());
        }

        public static void SetOLSBaudrate(string baudrate)
        {
            // ToInt runs inside the lambda, so a bad baud rate string surfaces within Try.
            Try(result => SetOLSBaudrate(baudrate.ToInt(), ref result));
        }

        internal static void SetOLSBaudrate(int baudrate, ref MethodResult result)
        {
            SetProperty<OpticalLowSpeedSerialWizardDataHandler>(handler => handler.Baudrate = baudrate, ref result, args: baudrate.ToString());
        }

        public static void SetOLSFm0Coding(string fm0Mode)
        {
            // ToBool converts the script text before the typed overload chooses which handler to
            // change.
            Try(result => SetOLSFm0Coding(ToBool(fm0Mode), ref result));
        }
        /// <summary>
        /// The property to set depends on which wizard is current. On a TDM wizard handler it sets
        /// OpticalLowSpeedFm0Mode, and on an optical serial wizard handler it sets Fm0Mode. With
        /// any other handler nothing is changed. Neither call passes result, so result keeps
        /// whatever Try handed in.
        /// </summary>
        internal static void SetOLSFm0Coding(bool enabled, ref MethodResult result)
        {
            OpticalLowSpeedSerialDefines.OLSFm0Mode fm0 = enabled ? OpticalLowSpeedSerialDefines.OLSFm0Mode.Enabled : OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled;
            if (Context.DataHandler is TdmWizardDataHandler)
            {
                SetProperty<TdmWizardDataHandler>(handler => handler.OpticalLowSpeedFm0Mode = fm0, args: enabled.ToString());
            }
            else if (Context.DataHandler is OpticalLowSpeedSerialWizardDataHandler)
            {
                SetProperty<OpticalLowSpeedSerialWizardDataHandler>(handler => handler.Fm0Mode = fm0, args: enabled.ToString());
            }
        }

        public static void SetOLSShortHaulLink(string port, string shorthaul)
        {
            Try(result => SetOLSShortHaulLink(GetPortAddress(port), ToBool(shorthaul), ref result));
        }
        internal static void SetOLSShortHaulLink(Address port, bool shorthaul, ref MethodResult result)
        {
            // The explicit name "SetShortHaulLink" and both values are passed along, so they
            // appear with the result rather than the method's own name.
            SetProperty<OpticalLowSpeedSerialWizardDataHandler>(handler => handler.SetShortHaulLink(port, shorthaul), ref result, "SetShortHaulLink", new[] { port.ToString(), shorthaul.ToString() });
        }
        #endregion

        #region Mac Table Limits

        /// <summary>
        /// Retrieves the limits, loads them into a new standalone handler only to read
        /// ServiceMacAddressLimits, and prints one line per service. Report runs whether or not
        /// retrieval succeeded, so a failure is still recorded.
        /// </summary>
        public static void PrintMacTableLimitsForNode(string nodeAddress)
        {
            MethodResult result;
            XtranMacTableWizardData data = RetrieveMacTableLimitsForNode(GetAddress(nodeAddress), out result);
            if (result.Success)
            {
                XtranMacTableWizardDataHandler handler = new XtranMacTableWizardDataHandler();
                handler.LoadWizardData(data);

                Console.WriteLine("MAC Table limitations for node {0}", nodeAddress);
                foreach (KeyValuePair<Address, int> serviceMacAddressLimit in handler.ServiceMacAddressLimits)
                {
                    Console.WriteLine("- {0}: {1} MAC addresses", serviceMacAddressLimit.Key, serviceMacAddressLimit.Value);
                }
            }

            Report("PrintMacTableLimitsForNode", new[] { nodeAddress }, result);
        }

        /// <summary>
        /// The wizard step is only taken when StartScript succeeds and the context is
        /// authenticated. If it is not authenticated, result may still be successful even though
        /// nothing was retrieved. The "as" cast returns null when Context.WizardData is not MAC
        /// table data.
        /// </summary>
        public static XtranMacTableWizardData RetrieveMacTableLimitsForNode(Address nodeAddress,
                                                                            out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                XtranMacTableWizardDataHandler dataHandler =
                    CreateDataHandlerOfType<XtranMacTableWizardDataHandler>(XtranMacTableWizard.WizardType);
                // The node address must be set before the step is taken, because the retrieve step
                // reads limits for this node.
                dataHandler.NodeAddress = nodeAddress;
                dataHandler.WizardStep = XtranMacTableWizardStep.RetrieveMacTableLimits;
                TakeWizardStep(ref result);
            }

            return Context.WizardData as XtranMacTableWizardData;
        }

        /// <summary>
        /// The result from the typed overload is discarded here; the outcome is visible only
        /// through the Report call inside it.
        /// </summary>
        public static void ConfigureMacTableLimitsForNode(string nodeAddress)
        {
            MethodResult result;
            ConfigureMacTableLimitsForNode(GetAddress(nodeAddress), out result);
        }

        /// <summary>
        /// Retrieves the current limits, loads them into a fresh handler and sets that handler's
        /// step to ApplyMacTableLimits. It then reports using the result of the retrieval.
        /// </summary>
        public static void ConfigureMacTableLimitsForNode(Address nodeAddress, out MethodResult result)
        {
            XtranMacTableWizardData data = RetrieveMacTableLimitsForNode(nodeAddress, out result);

            XtranMacTableWizardDataHandler dataHandler = new XtranMacTableWizardDataHandler();
            dataHandler.LoadWizardData(data);

            dataHandler.WizardStep = XtranMacTableWizardStep.ApplyMacTableLimits;

            Report("ConfigureMacTableLimitsForNode", new[] { nodeAddress.ToString() }, result);
        }

        public static void DisableMACLimitForNode()
        {
            MethodResult result;
            DisableMACLimitForNode(out result);
        }

        /// <summary>
        /// result is always set to OK. When no MAC table handler is current, nothing changes but
        /// the call is still reported as OK.
        /// </summary>
        public static void DisableMACLimitForNode(out MethodResult result)
        {
            result = MethodResult.OK;
            XtranMacTableWizardDataHandler dataHandler = GetDataHandlerOfType<XtranMacTableWizardDataHandler>();
            if (dataHandler != null)
            {
                dataHandler.MacLimitsEnabledForThisNode = false;
            }

            Report("DisableMACLimitForNode", new string[0], result);
        }

        /// <summary>
        /// Convert.ToInt32 turns a null limit into 0 and throws on non-numeric text. Both happen
        /// inside Try.
        /// </summary>
        public static void SetLimitForService(string serviceAddress, string newLimit)
        {
            Try(result => SetLimitForService(GetAddress(serviceAddress), Convert.ToInt32(newLimit), ref result));
        }
        /// <summary>
        /// Changes the current MAC table wizard data for one service; it reports OK even when no
        /// such handler exists.
        /// </summary>
        public static void SetLimitForService(Address serviceAddress, int newLimit, ref MethodResult result)
        {
            result = MethodResult.OK;
            XtranMacTableWizardDataHandler dataHandler = GetDataHandlerOfType<XtranMacTableWizardDataHandler>();
            if (dataHandler != null)
            {
                // Only a positive limit switches node limits on first. For example, 500 sets the
                // flag and then stores 500, while 0 or a negative value is stored without touching
                // the flag.
                if (newLimit > 0)
                {
                    // setting the limit only works when the limits are enabled
                    dataHandler.MacLimitsEnabledForThisNode = true;
                }
                dataHandler.SetMacLimitConfigurationForService(serviceAddress, newLimit);
            }

            Report("SetLimitForService", new[] { serviceAddress.ToString(), newLimit.ToString() }, result);
        }

        #endregion

        #region Sticky Mac
        /// <summary>
        /// Retrieves the sticky MAC data, loads it into a fresh handler and sets that handler's
        /// step to ApplyStickyMacConfig. It then reports the retrieval result.
        /// </summary>
        public static void ConfigureStickyMAC()
        {
            MethodResult result;
            XtranStickyMacWizardData data = RetrieveStickyMAC(out result);

            XtranStickyMacWizardDataHandler dataHandler = new XtranStickyMacWizardDataHandler();
            dataHandler.LoadWizardData(data);

            dataHandler.WizardStep = XtranStickyMacWizardStep.ApplyStickyMacConfig;

            Report("ConfigureStickyMAC", new string[0], result);
        }

        public static void SetStickyMACForService(string serviceAddress, string enabled)
        {
            // Convert.ToBoolean accepts "true" or "false" in any letter case and turns null into
            // false. Other text throws inside Try.
            Try(result => SetStickyMACForService(GetAddress(serviceAddress), Convert.ToBoolean(enabled), ref result));
        }

        public static void SetTrustedPort(string serviceAddress, string portAddress, string isTrusted)
        {
            // bool.Parse also ignores letter case but, unlike Convert.ToBoolean, throws on null.
            Try(result => SetTrustedPort(GetAddress(serviceAddress), GetAddress(portAddress), bool.Parse(isTrusted), ref result));
        }

        /// <summary>
        /// Follows the same start, create, step and read-back sequence as the MAC limit retrieval,
        /// but no node address is set, so the step runs on whatever the context targets.
        /// </summary>
        public static XtranStickyMacWizardData RetrieveStickyMAC(out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                XtranStickyMacWizardDataHandler dataHandler =
                    CreateDataHandlerOfType<XtranStickyMacWizardDataHandler>(XtranStickyMacWizard.WizardType);
                dataHandler.WizardStep = XtranStickyMacWizardStep.RetrieveStickyMacConfig;
                TakeWizardStep(ref result);
            }

            return Context.WizardData as XtranStickyMacWizardData;
        }

        public static void SetStickyMACForService(Address serviceAddress, bool enabled, ref MethodResult result)
        {
            XtranStickyMacWizardDataHandler dataHandler = GetDataHandlerOfType<XtranStickyMacWizardDataHandler>();
            if (dataHandler != null)
            {
                // Nothing happens when no sticky MAC handler is current, yet the call is still
                // reported with the result it was given.
                dataHandler.ConfigureStickyMacEnabledForService(serviceAddress, enabled);
            }

            Report("SetStickyMACForService", new[] { serviceAddress.ToString(), enabled.ToString() }, result);
        }

        public static void SetTrustedPort(Address serviceAddress, Address portAddress, bool isTrusted, ref MethodResult result)
        {
            // Adds or removes the port in the service's trusted set according to isTrusted. Unlike
            // the other setters, Report is called only when a handler exists, so with no handler
            // nothing is reported.
            XtranStickyMacWizardDataHandler dataHandler = GetDataHandlerOfType<XtranStickyMacWizardDataHandler>();
            if (dataHandler != null)
            {
                if (isTrusted)
                {
                    dataHandler.AddTrustedPort(serviceAddress, portAddress);
                }
                else
                {
                    dataHandler.RemoveTrustedPort(serviceAddress, portAddress);
                }
                Report("SetTrustedPort", new[] { serviceAddress.ToString(), portAddress.ToString(), isTrusted.ToString() }, result);
            }
        }

        /// <summary>
        /// Prints ENABLED or DISABLED per service from the retrieved sticky MAC data; the result is
        /// reported whether retrieval succeeded or failed.
        /// </summary>
        public static void PrintStickyMAC()
        {
            MethodResult result;
            XtranStickyMacWizardData data = RetrieveStickyMAC(out result);

            if (result.Success)
            {
                XtranStickyMacWizardDataHandler handler = new XtranStickyMacWizardDataHandler();
                handler.LoadWizardData(data);

                Console.WriteLine("Sticky MAC Table configuration");
                foreach (KeyValuePair<Address, bool> stickyMacEnabled in handler.ServiceStickyMacEnabled)
                {
                    Console.WriteLine("- {0}: Sticky MAC {1}", stickyMacEnabled.Key, stickyMacEnabled.Value ? "ENABLED" : "DISABLED");
                }
            }

            Report("PrintStickyMAC", new string[0], result);
        }
        #endregion

        #region MAC Table Browsing
        /// <summary>
        /// Identical to the limit retrieval except for the step, which asks for the currently
        /// learned MAC table of the node.
        /// </summary>
        public static XtranMacTableWizardData RetrieveCurrentMacTableForNode(Address nodeAddress,
                                                                             out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                XtranMacTableWizardDataHandler dataHandler =
                    CreateDataHandlerOfType<XtranMacTableWizardDataHandler>(XtranMacTableWizard.WizardType);
                dataHandler.NodeAddress = nodeAddress;
                dataHandler.WizardStep = XtranMacTableWizardStep.RetrieveCurrentMacTable;
                TakeWizardStep(ref result);
            }

            return Context.WizardData as XtranMacTableWizardData;
        }

        /// <summary>
        /// Prints the measured MAC table of a node. When serviceAddress is given, only the rows
        /// whose Service column equals that address are printed.
        /// </summary>
        public static void PrintCurrentMacTable(string nodeAddress, string serviceAddress)
        {
            MethodResult result;
            XtranMacTableWizardData data = RetrieveCurrentMacTableForNode(GetAddress(nodeAddress), out result);
            if (result.Success)
            {
                Address svcAddress = null;
                // A null or empty serviceAddress leaves svcAddress null, which makes the row
                // filter below accept every row.
                if (!String.IsNullOrEmpty(serviceAddress))
                {
                    svcAddress = GetAddress(serviceAddress);
                }

                XtranMacTableWizardDataHandler handler = new XtranMacTableWizardDataHandler();
                handler.LoadWizardData(data);

                if (svcAddress == null)
                {
                    Console.WriteLine("Measured MAC Table for node {0}", nodeAddress);
                }
                else
                {
                    Console.WriteLine("Measured MAC Table for node {0}, service {1}", nodeAddress, svcAddress);
                }

                foreach (DataRow row in handler.CurrentMeasuredMacTable.Rows)
                {
                    // Equals compares the cell's stored object with the parsed Address, so the
                    // match depends on how that type defines equality.
                    if (svcAddress == null || row["Service"].Equals(svcAddress))
                    {
                        object sourceNode = row["SourceNode"];
                        // An empty DataRow cell comes back as DBNull.Value, whose ToString is "",
                        // so this test covers database nulls as well as empty strings.
                        if (sourceNode == null || sourceNode.ToString() == "")
                        {
                            Console.WriteLine("- {0} (source: {1})", row["MacAddress"], row["SourceAddress"]);
                        }
                        else
                        {
                            Console.WriteLine("- {0} (source: {1} - connection {2})", row["MacAddress"], row["SourceNode"], row["SourceAddress"]);
                        }
                    }
                }
            }

            // serviceAddress is reported as given, which may be null or empty.
            Report("PrintCurrentMacTable", new[] { nodeAddress, serviceAddress }, result);
        }
        #endregion

        #region Enhanced Link Usage Browsing
        /// <summary>
        /// Creates an Ethernet service wizard handler, takes wizard step 19 on it, and returns the
        /// handler even if the step failed. The caller must check result before using the data.
        /// </summary>
        public static IServiceWizardDataHandler RetrieveDetailedLinkUsage(ref MethodResult result)
        {
            DatahandlerServiceWizardEthernet dataHandler = CreateDataHandlerOfType<DatahandlerServiceWizardEthernet>(ServiceWizardEthernetBase<INCPortServiceEthernet, IDatahandlerServiceWizardEthernet, Ethernet>.WizardType);
            TakeWizardStep(19, dataHandler, ref result);
            return dataHandler;
        }

        public static void PrintDetailedLinkUsage(string fileName)
        {
            // The XML is written only when the wizard step succeeded; otherwise the failure is reported.
            var result = MethodResult.OK;
            IServiceWizardDataHandler dataHandler = RetrieveDetailedLinkUsage(ref result);
            if (!result.Success)
            {
                Report("PrintDetailedLinkUsage", new[] { fileName }, result);
                return;
            }
            // The file has a "Links" root holding one "Link" per known link. Each Link has
            // "ForwardTunnels" and "ReverseTunnels", each of those holds "Tunnel" elements, and
            // each Tunnel holds "Services" with CIR and CBS per service.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode declarationNode = xmlDoc.CreateXmlDeclaration("1.0", null, null);
            xmlDoc.AppendChild(declarationNode);

            XmlNode linksNode = xmlDoc.CreateElement("Links");
            xmlDoc.AppendChild(linksNode);

            foreach (var link in dataHandler.GetAllKnownLinksWithUsage)
            {
                var usageData = dataHandler.GetLinkUsageForLink(link);

                var linkNode = xmlDoc.CreateElement("Link");
                // DcnBandwidth is filled from ReservedBandwidth; the attribute name and the
                // property name differ.
                AddAttributeToXml(linkNode, "Address", link.ToString());
                AddAttributeToXml(linkNode, "CapacityL1", usageData.LinkCapacityLayer1);
                AddAttributeToXml(linkNode, "CapacityL2", usageData.LinkCapacityLayer2);
                AddAttributeToXml(linkNode, "DcnBandwidth", usageData.ReservedBandwidth);
                linksNode.AppendChild(linkNode);

                var forwardTunnels = xmlDoc.CreateElement("ForwardTunnels");
                linkNode.AppendChild(forwardTunnels);
                // Forward tunnels list every connection's ForwardBandwidthProfiles.
                foreach (var usage in usageData.ConnectionUsage)
                {
                    var usageObject = usage.Value;
                    var tunnelNode = xmlDoc.CreateElement("Tunnel");
                    forwardTunnels.AppendChild(tunnelNode);
                    AddAttributeToXml(tunnelNode, "Address", usage.Key);
                    var servicesNode = xmlDoc.CreateElement("Services");
                    tunnelNode.AppendChild(servicesNode);

                    foreach (var service in usageObject.ForwardBandwidthProfiles)
                    {
                        var svcNode = xmlDoc.CreateElement("Service");
                        servicesNode.AppendChild(svcNode);
                        AddAttributeToXml(svcNode, "Address", service.Key);
                        AddAttributeToXml(svcNode, "CIR", service.Value.Cir);
                        AddAttributeToXml(svcNode, "CBS", service.Value.Cbs);
                    }
                }

                // The forwardTunnels variable is reused for the ReverseTunnels element. The loop
                // walks the same ConnectionUsage entries, so every tunnel appears in both
                // sections, here with its ReverseBandwidthProfiles.
                forwardTunnels = xmlDoc.CreateElement("ReverseTunnels");
                linkNode.AppendChild(forwardTunnels);
                foreach (var usage in usageData.ConnectionUsage)
                {
                    var usageObject = usage.Value;
                    var tunnelNode = xmlDoc.CreateElement("Tunnel");
                    forwardTunnels.AppendChild(tunnelNode);
                    AddAttributeToXml(tunnelNode, "Address", usage.Key);
                    var servicesNode = xmlDoc.CreateElement("Services");
                    tunnelNode.AppendChild(servicesNode);

                    foreach (var service in usageObject.ReverseBandwidthProfiles)
                    {
                        var svcNode = xmlDoc.CreateElement("Service");
                        servicesNode.AppendChild(svcNode);
                        AddAttributeToXml(svcNode, "Address", service.Key);
                        AddAttributeToXml(svcNode, "CIR", service.Value.Cir);
                        AddAttributeToXml(svcNode, "CBS", service.Value.Cbs);
                    }
                }
            }

            // XmlDocument.Save creates the file or overwrites an existing one. On this success
            // path the method only prints an empty line and makes no Report call.
            xmlDoc.Save(fileName);

            Console.WriteLine();
        }

        /// <summary>
        /// Creates the attribute from the parent's OwnerDocument, because XmlAttributeCollection
        /// only accepts attributes made by the same document. Any value is written through
        /// ToString, so a null value throws.
        /// </summary>
        private static void AddAttributeToXml<T>(XmlNode parent, string attributeName, T attributeValue)
        {
            var attribute = parent.OwnerDocument.CreateAttribute(attributeName);
            attribute.Value = attributeValue.ToString();
            parent.Attributes.Append(attribute);
        }
        #endregion

#region TempChange
        #region Master Ring
        /// <summary>
        /// Start Creating a tunnel, using the wizards. name is the desired name and topologyType the desired ring type.
        /// </summary>
        public static void CreateTunnel(string name, string topologyType)
        {
            // CreateTunnel and ModifyTunnel call the single-argument Try, while the ring and
            // protection commands below pass false as Try's first argument.
            Try(result => CreateTunnel(name, topologyType, ref result));
        }

        public static void ModifyTunnel(string url)
        {
            Try(result => ModifyTunnel(GetTunnelAddress(url), ref result));
        }

        /// <summary>
        /// Add a node to the ring.
        /// </summary>
        public static void AddNode(string nodeAddress)
        {
            // The node address is converted inside the lambda, so a bad address fails within Try.
            Try(false, result => AddNode(GetNodeAddress(nodeAddress), ref result));
        }

        /// <summary>
        /// Specify which ring is master.
        /// </summary>
        public static void SetMasterRing(string ringAddress)
        {
            Try(false, result => SetMasterRing(GetTunnelAddress(ringAddress), ref result));
        }

        public static void AddLink(string linkAddress)
        {
            // GetLinkAddress's result is cast to Address because the typed AddLink overload takes
            // an Address.
            Try(false, result => AddLink((Address) GetLinkAddress(linkAddress), ref result));
        }
        #endregion
        #region MSP
        public static void AddProtection(string fromNode, string toNode, string protectionType)
        {
            // The two node texts become node addresses, while protectionType is passed through as
            // text for the typed overload to interpret.
            Try(false, result => AddProtection(GetNodeAddress(fromNode), GetNodeAddress(toNode), protectionType, ref result));
        }

        public static void AddProtectionLink(string linkAddress)
        {
            // This uses the same link-address cast as AddLink, but for the protection link.
            Try(false, result => AddProtectionLink((Address) GetLinkAddress(linkAddress), ref result));
        }

        /// <summary>
        /// Sends a protection command from the Script to the given tunnel:
        /// ManualSwitchToWorking link between source and destination node
        /// ManualSwitchToProtection link between source and destination node
        /// ForcedSwitchToWorking link between source and destination node
        /// ForcedSwitchToProtection link between source and destination node
        /// ClearProtectionCommand link between source and destination node
        /// ClearProtectionCommand node
        /// ResetSwitchingCounters node
        /// </summary>
        public static void SendTunnelProtectionCommand(string tunnelAddres, string sourceNode, string destinationNode, string command)
        {
            // All four arguments, including the command name, are passed on as raw strings; the
            // typed overload interprets them.
            Try(false, result => SendTunnelProtectionCommand(tunnelAddres, sourceNode, destinationNode, command, ref result));
        }

        /// <summary>
        /// Sends a protection command from the Script to the given tunnel:
        /// ClearProtectionCommand node
        /// ResetSwitchingCounters node
        /// </summary>
        public static void SendTunnelProtectionCommand(string tunnelAddres, string address, string command)
        {
            // This three-argument form sends node-level commands that need only one address
            // besides the tunnel.
            Try(false, result => SendTunnelProtectionCommand(tunnelAddres, address, command, ref result));
        }

        public static void SetOwnerNode(string nodeAddress)
        {
            // The node text is not converted here, unlike AddNode; the typed overload receives the
            // string.
            Try(false, result => SetOwnerNode(nodeAddress, ref result));
        }

        public static void SetNeighborNode(string nodeAddress)
        {
            // Like SetOwnerNode, the address text is forwarded unchanged.
            Try(false, result => SetNeighborNode(nodeAddress, ref result));
        }

        public static void SetWaitToRestoreTime(string wtr)
        {
            // The wait-to-restore value stays a string until the typed overload handles it.
            Try(false, result => SetWaitToRestoreTime(wtr, ref result));
        }

        public static void SetRevertive(string revertive)
        {
            // The revertive flag is forwarded as text rather than converted with ToBool.
            Try(false, result => SetRevertive(revertive, ref result));
        }
        #endregion
        #region C-Tags
        /// <summary>
        /// Enables common tagging over MPLS
        /// </summary>
        public static void SetUseSharedLsps(string trueFalse)
        {
            // Convert.ToBoolean turns null into false and throws on text other than true or false.
            Try(false, result => SetUseSharedLsps(Convert.ToBoolean(trueFalse), ref result));
        }
        #endregion
        #region Shared Bandwidth
        /// <summary>
        /// Enables H-QOS. The c-Tag as well as the PIM-PHY wizard must have been configured.
        /// </summary>
        public static void SetUseHQos(string trueFalse, string appPrio)
        {
            // appPrio is converted with -1 passed to ToInt, and trueFalse goes through ToBool,
            // before the typed overload runs.
            Try(false, result => SetUseHQos(ToBool(trueFalse), appPrio.ToInt(-1), ref result));
        }

        public static void SetRingPriority(string prio)
        {
            // int.Parse throws on non-numeric or null text. Because it runs inside the lambda, the
            // exception is raised within Try.
            Try(false, result => SetRingPriority(int.Parse(prio),ref result));
        }
        #endregion
#endregion
    }
}
