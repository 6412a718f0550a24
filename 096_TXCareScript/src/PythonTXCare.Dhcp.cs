using System;
using System.Linq;

namespace TXCare_Script
{
    using BELROBEX;

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.DHCPRelay;
    using BELROBEX.NetworkConfigurator.DHCPServer;

    public static partial class PythonTXCare
    {
        /// <summary>
        /// Prepares a relay handler at the Summary step for the relay at the given address and runs
        /// one wizard round trip. The returned handler and the updated Context.WizardData both
        /// reflect that step. The result of the round trip is passed back through the ref result.
        /// </summary>
        public static DHCPRelayDataHandler RetrieveDHCPRelay(Address address, ref MethodResult result)
        {
            var dhcpRelayDataHandler = GetDHCPRelayDataHandler();
            dhcpRelayDataHandler.WizardStep = DHCPRelayWizardStep.CreateModifyDHCPRelay;
            dhcpRelayDataHandler.CreatedProtocol = address;
            // Sends the session's current wizard data with the session cookie. The reply replaces
            // Context.WizardData.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            return dhcpRelayDataHandler;
        }

        /// <summary>
        /// Get the DHCP Relay data handler.
        /// </summary>
        /// <returns>The DHCP Relay data handler.</returns>
        private static DHCPRelayDataHandler GetDHCPRelayDataHandler()
        {
            return CreateDataHandlerOfType<DHCPRelayDataHandler>(DHCPRelayWizard.WizardType);
        }

        /// <summary>
        /// Create a DHCP Relay.
        /// </summary>
        /// <param name="name">Name of the DHCP Relay</param>        
        /// <param name="virtualRouterAddress">Address of the virtual router</param>
        /// <param name="result">The MethodResult of creating</param>
        internal static void CreateDHCPRelay(string name, Address virtualRouterAddress, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            // Returns silently, without any Report, when starting the script failed or the session
            // is not authenticated. The same guard precedes every internal command.
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            
            var dhcpRelayDataHandler = CreateDataHandlerOfType<DHCPRelayDataHandler>(DHCPRelayWizard.WizardType);
            dhcpRelayDataHandler.WizardStep = DHCPRelayWizardStep.InitializeDHCPRelay;
                        
            dhcpRelayDataHandler.Name = name;
            dhcpRelayDataHandler.SelectedRouter = virtualRouterAddress;

            // Unlike the other commands, this one sends the handler's own data with a new cookie
            // instead of Context.Cookie. The server's response replaces Context.WizardData.
            Context.WizardData = context.WcfNetworkConfiguratorClient.TakeWizardStep(dhcpRelayDataHandler.WizardData, new BELROBEX.Common.Cookie(), out result);
            // The step advances to Options after the round trip, so later option and server
            // commands apply to the relay just configured.
            dhcpRelayDataHandler.WizardStep = DHCPRelayWizardStep.CreateModifyDHCPRelay;

            Report("CreateDHCPRelay", null, result);
        }
                
        /// <summary>
        /// Create a DHCP Relay.
        /// The node or virtual router where the DHCP Relay is active, must be connected to a VLAN object.
        /// </summary>
        /// <param name="name">Name of the DHCP Relay</param>        
        /// <param name="virtualRouterAddress">Address of the virtual router</param>        
        public static void CreateDHCPRelay(string name, string virtualRouterAddress)
        {
            // Script-facing wrappers turn any exception into a reported error instead of letting
            // it escape to the script.
            try
            {
                var result = MethodResult.OK;
                CreateDHCPRelay(name, GetAddress(virtualRouterAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Delete a DHCP Realy.
        /// </summary>
        /// <param name="address">Identifies the DHCP Relay</param>
        /// <param name="result">The MethodResult of deleting</param>
        internal static void DeleteDHCPRelay(Address address, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            // The relay is deleted as a protocol object by address. The result of the service call
            // replaces the incoming result before it is reported.
            context.WcfNetworkConfiguratorClient.DeleteProtocol(address, Context.Cookie, out result);
            Report("DeleteDHCPRelay", new[] { address.ToString() }, result);
        }

        /// <summary>
        /// Deletes a DHCP Relay.
        /// </summary>
        /// <param name="address">Identifies the DHCP Relay</param>        
        public static void DeleteDHCPRelay(string address)
        {
            try
            {
                var result = MethodResult.OK;
                DeleteDHCPRelay(GetAddress(address), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Modifies a DHCP Relay.
        /// </summary>
        /// <param name="nc">A network configurator</param>
        /// <param name="address">The address of the DHCP relay that needs to be modified</param>
        /// <param name="result">The MethodResult of modifying</param>
        internal static void ModifyDHCPRelay(IWCFNetworkConfigurator nc, string address, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            var modifyDhcpRelay = CreateDataHandlerOfType<DHCPRelayDataHandler>(DHCPRelayWizard.WizardType);
            // Selecting the Summary step with CreatedProtocol set makes the round trip return the
            // stored data of the relay at that address.
            modifyDhcpRelay.WizardStep = DHCPRelayWizardStep.CreateModifyDHCPRelay;
            modifyDhcpRelay.CreatedProtocol = GetAddress(address);
            Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            // The order here matters. The data returned by the server is loaded first, so the
            // existing relay's settings are in the handler before it is flagged as modifying and
            // moved on.
            modifyDhcpRelay.LoadWizardData(Context.WizardData);
            modifyDhcpRelay.IsModifying = true;
            modifyDhcpRelay.WizardStep = DHCPRelayWizardStep.CreateModifyDHCPRelay;
            // The handler's data is written back to the context, so later relay commands in the
            // script work on this relay at the Options step.
            Context.WizardData = modifyDhcpRelay.WizardData;
            Report("ModifyDHCPRelay", null, result);
        }

        /// <summary>
        /// Modifies a DHCP Relay.
        /// </summary>
        /// <param name="address">The address of the DHCP relay that needs to be modified</param>        
        public static void ModifyDHCPRelay(string address)
        {
            try
            {
                var result = MethodResult.OK;
                ModifyDHCPRelay(NetworkConfigurator, address, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds a DHCP Server.
        /// IPv6 is unsupported.
        /// </summary>
        /// <param name="ipAddress">The IP address of the DHCP server</param>
        /// <param name="result">The MethodResult of the adding</param>
        internal static void AddDHCPServer(string ipAddress, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            // Works on the handler of the wizard already in progress rather than creating one. A
            // relay create or modify command is therefore expected to have run first in the
            // script.
            GetDataHandlerOfType<DHCPRelayDataHandler>().AddDHCPServer(ipAddress, ref result);
            Report("AddDHCPServer", new[] { ipAddress }, result);
        }

        /// <summary>
        /// Adds a DHCP Server.
        /// IPv6 is unsupported.
        /// </summary>
        /// <param name="ipAddress">The IP address of the DHCP server</param>        
        public static void AddDHCPServer(string ipAddress)
        {
            try
            {
                var result = MethodResult.OK;
                AddDHCPServer(ipAddress, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the DHCP RelayInformationOption.
        /// Cannot be set when an Option 82 reforward policy is set.
        /// </summary>
        /// <param name="value">DHCP Relay Information Option</param>
        /// <param name="result">The MethodResult of the setting</param>
        internal static void SetDHCPRelayInformationOption(bool value, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            GetDataHandlerOfType<DHCPRelayDataHandler>().RelayInformationOption = value;
            Report("SetDHCPRelayInformationOption", new[] { value.ToString() }, result);
        }

        /// <summary>
        /// Sets the DHCP RelayInformationOption.
        /// Cannot be set when an Option 82 reforward policy is set.
        /// </summary>
        /// <param name="value">DHCP Relay Information Option</param>        
        public static void SetDHCPRelayInformationOption(string value)
        {
            try
            {
                var result = MethodResult.OK;
                // bool.Parse accepts only "true" or "false", in any case. Any other text throws,
                // and the catch below reports that to the script.
                SetDHCPRelayInformationOption(bool.Parse(value), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the DHCP Relay Option82 Reforward policy
        /// </summary>
        /// <param name="vlanAddress">The address of the vlan from which the DHCP message is received</param>
        /// <param name="policy">ForwardAndAppendTheNotEmptyOption82, ForwardAfterReplacingTheOption82</param>
        /// <param name="result">The MethodResult of the setting</param>
        internal static void SetDHCPRelayOption82ReforwardPolicy(Address vlanAddress, DHCPRelay.ReforwardPolicy policy, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            GetDataHandlerOfType<DHCPRelayDataHandler>().SetReforwardPolicy(vlanAddress, policy, ref result);
            Report("SetDHCPRelayOption82ReforwardPolicy", new[] { vlanAddress.ToString(), policy.ToString() }, result);
        }

        /// <summary>
        /// Sets the DHCP Relay Option82 Reforward policy
        /// </summary>
        /// <param name="vlanAddress">The address of the vlan from which the DHCP message is received</param>
        /// <param name="policy">ForwardAndAppendTheNotEmptyOption82, ForwardAfterReplacingTheOption82</param>        
        public static void SetDHCPRelayOption82ReforwardPolicy(string vlanAddress, string policy)
        {
            try
            {
                var result = MethodResult.OK;
                // Policy text that does not match an enum name falls back to ReforwardUnchanged
                // instead of failing.
                SetDHCPRelayOption82ReforwardPolicy(GetAddress(vlanAddress), GetEnum<DHCPRelay.ReforwardPolicy>(policy, DHCPRelay.ReforwardPolicy.Keep), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Removes a DHCP Server.
        /// </summary>
        /// <param name="ipAddress">The IP address of the DHCP server</param>
        /// <param name="result">The MethodResult of the removing</param>
        internal static void RemoveDHCPServer(string ipAddress, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            GetDataHandlerOfType<DHCPRelayDataHandler>().RemoveDHCPServer(ipAddress, ref result);
            Report("RemoveDHCPServer", new[] { ipAddress }, result);
        }

        /// <summary>
        /// Removes a DHCP Server.
        /// </summary>
        /// <param name="ipAddress">The IP address of the DHCP server</param>        
        public static void RemoveDHCPServer(string ipAddress)
        {
            try
            {
                var result = MethodResult.OK;
                RemoveDHCPServer(ipAddress, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        /// <summary>
        /// Prints the content of a DHCP Relay in the console
        /// </summary>
        /// <param name="address">The address of the DHCP Relay</param>
        public static void PrintDHCPRelay(string address)
        {
            try
            {
                var dhcpRelay = CreateDataHandlerOfType<DHCPRelayDataHandler>(DHCPRelayWizard.WizardType);
                dhcpRelay.WizardStep = DHCPRelayWizardStep.CreateModifyDHCPRelay;
                dhcpRelay.CreatedProtocol = GetAddress(address);
                // Assigned by TakeWizardStep, so it is always set before Report uses it.
                MethodResult result;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                dhcpRelay.LoadWizardData(Context.WizardData);

                Report("PrintDHCPRelay", new[] { address }, result);

                // The relay is printed after the status report. Any exception while printing, such
                // as a null address or router, is caught below and reported as an error.
                ReportDHCPRelay(dhcpRelay);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        private static void ReportDHCPRelay(DHCPRelayDataHandler wizardData)
        {
            // The labels are passed to WriteLineToConsole alongside each value. ToString on a null
            // address or router throws here.
            wizardData.CreatedProtocol.ToString().WriteLineToConsole("DHCPAddress");
            wizardData.SelectedRouter.ToString().WriteLineToConsole("Virtual Router");
            
            Console.WriteLine("DHCP Servers:");
            foreach (var server in wizardData.DHCPServers)
            {
                server.IpAddress.WriteLineToConsole("\tIPV4");
            }

            Console.WriteLine("Option 82 Reforward Policies:");
            foreach (var policy in wizardData.ReforwardPolicy)
            {
                // Each policy is keyed by the VLAN it applies to, as set through
                // SetDHCPRelayOption82ReforwardPolicy.
                Console.WriteLine("\t{0} : {1}", policy.Key, policy.Value.ToString());
            }

            Console.WriteLine();
        }

        /// <summary>
        /// Creates a DHCP Server.
        /// </summary>
        /// <param name="name">Name of the DHCP Server</param>
        /// <param name="nodeAddress">The node to which the DHCP server needs to be connected</param>
        /// <param name="result">The MethodResult of creating</param>
        internal static void CreateDHCPServer(string name, Address nodeAddress, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            var dhcpServerDataHandler = CreateDataHandlerOfType<DHCPServerDataHandler>(DHCPServerWizard.WizardType);

            // The current context data is loaded first so that the SelectNode round trip starts
            // from the script's state. The wizard then moves on to Configuration.
            dhcpServerDataHandler.LoadWizardData(Context.WizardData);
            dhcpServerDataHandler.WizardStep = DHCPServerWizardStep.InitializeDHCPServer;
            dhcpServerDataHandler.WizardData = context.WcfNetworkConfiguratorClient.TakeWizardStep(dhcpServerDataHandler.WizardData, new BELROBEX.Common.Cookie(), out result);
            dhcpServerDataHandler.WizardStep = DHCPServerWizardStep.CreateModifyDHCPServer;

            // Name and owner are set after the round trip, so they end up in the handler data that
            // is stored back to the context below.
            dhcpServerDataHandler.Name = name;
            dhcpServerDataHandler.LoadOwner = nodeAddress;

            Context.WizardData = dhcpServerDataHandler.WizardData;
            Report("CreateDHCPServer", new[] { name, nodeAddress.ToString() }, result);
        }

        /// <summary>
        /// Creates a DHCP Server.
        /// </summary>
        /// <param name="name">Name of the DHCP Server</param>
        /// <param name="nodeAddress">The node to which the DHCP server needs to be connected</param>        
        public static void CreateDHCPServer(string name, string nodeAddress)
        {
            try
            {
                var result = MethodResult.OK;
                CreateDHCPServer(name, GetAddress(nodeAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a DHCP Server.
        /// </summary>
        /// <param name="address">Identifies the DHCP Server</param>
        /// <param name="result">The MethodResult of deleting</param>
        internal static void DeleteDHCPServer(Address address, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            // The server is deleted through the same protocol delete call as the relay, identified
            // only by its address.
            Context.WcfNetworkConfiguratorClient.DeleteProtocol(address, Context.Cookie, out result);
            Report("DeleteDHCPServer", new[] { address.ToString() }, result);
        }

        /// <summary>
        /// Deletes a DHCP Server.
        /// </summary>
        /// <param name="address">Identifies the DHCP Server</param>        
        public static void DeleteDHCPServer(string address)
        {
            try
            {
                var result = MethodResult.OK;
                DeleteDHCPServer(GetAddress(address), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

        }

        /// <summary>
        /// Modifies a DHCP Server.
        /// </summary>        
        /// <param name="address">The address of the DHCP server that needs to be modified</param>
        /// <param name="result">The MethodResult of modifying</param>
        internal static void ModifyDHCPServer(Address address, ref MethodResult result)
        {
            Context.StartScriptRef(ref result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            var modifyDhcpServer = CreateDataHandlerOfType<DHCPServerDataHandler>(DHCPServerWizard.WizardType);
            modifyDhcpServer.WizardStep = DHCPServerWizardStep.CreateModifyDHCPServer;
            modifyDhcpServer.CreatedProtocol = address;
            // Sends the current context data at the Summary step for the server at the given
            // address. The reply is then loaded into the handler before it is switched to modify
            // mode at Configuration.
            Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            modifyDhcpServer.LoadWizardData(Context.WizardData);
            modifyDhcpServer.IsModifying = true;
            modifyDhcpServer.WizardStep = DHCPServerWizardStep.CreateModifyDHCPServer;
            // The modified handler's data becomes the script's wizard state for the pool, option
            // and boot commands that follow.
            Context.WizardData = modifyDhcpServer.WizardData;

            Report("ModifyDHCPServer", null, result);
        }

        /// <summary>
        /// Modifies a DHCP Server.
        /// </summary>        
        /// <param name="address">The address of the DHCP server that needs to be modified</param>                
        public static void ModifyDHCPServer(string address)
        {
            try
            {
                var result = MethodResult.OK;
                ModifyDHCPServer(GetAddress(address), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

        }

        /// <summary>
        /// Add a DHCP pool.
        /// </summary>
        /// <param name="dhcpPool">A DHCP pool</param>
        /// <param name="result">The MethodResult of adding</param>
        internal static void AddDHCPServerPool(DHCPPool dhcpPool, ref MethodResult result)
        {
            // A lambda cannot capture a ref parameter, so the handler call works on a local copy
            // of the result.
            var tempResult = result;
            SetProperty<DHCPServerDataHandler>(handler => handler.AddDhcpPool(dhcpPool, ref tempResult), ref result,
                "AddDHCPServerPool",
                dhcpPool.StartIPAddress, dhcpPool.EndIPAddress, dhcpPool.LeaseTime.ToString(),
                dhcpPool.UtilizationThreshold.ToString(), dhcpPool.DnsServer, dhcpPool.NetBiosNameServer,
                dhcpPool.NetBiosNodeType.ToString());
        }

        /// <summary>
        /// Add a DHCP pool.
        /// </summary>
        /// <param name="name">Name of the pool</param>        
        /// <param name="startIpAddress">The start of Ip address of the pool</param>
        /// <param name="endIpAddress">The end of Ip address of the pool</param>
        /// <param name="defaultGateway">The gateway defines IP address. Only working for IPv4</param>
        /// <param name="dnsServer">The Dnsserver defines IP address.</param>
        /// <param name="leaseTime">The lease time of the IP address</param>
        /// <param name="utilizationThreshold">Is a value between 0 and 100</param>
        /// <param name="netBiosNameServer">The NetBiosNameServer defines IP address.</param>
        /// <param name="netBiosNodeType">Is an enum. It can be Broadcast, Peer, Mixed or Hybrid</param>
        public static void AddDHCPServerPool(string name, string startIpAddress, string endIpAddress, string defaultGateway, string dnsServer, string leaseTime, string utilizationThreshold, string netBiosNameServer, string netBiosNodeType)
        {
            var result = MethodResult.OK;
            // No try/catch here, so exceptions from building the pool or from GetEnum reach the
            // script caller directly. Lease time and utilization threshold fall back to 0 when the
            // text is not a number. The node type falls back to the enum's default value.
            AddDHCPServerPool(new DHCPPool(name, startIpAddress, endIpAddress, GetInt(leaseTime, 0), GetInt(utilizationThreshold, 0), dnsServer, netBiosNameServer, GetEnum<DHCPPool.NetBiosNodeTypes>(netBiosNodeType, default(DHCPPool.NetBiosNodeTypes)), defaultGateway),
                ref result);
        }

        /// <summary>
        /// Add a DHCP  excluded range to a specifed pool.
        /// Cannot contain the gateway or VRRP virtual IP address.
        /// When you configure the IP address of a specifec pool as the startIpAddressPool parameter,
        /// then the DHCP offer message will not contain this IP address.
        /// </summary>
        /// <param name="startIpAddressPool">The start Ip address of the pool</param>
        /// <param name="excludedRange">DHCP excluded range</param>
        /// <param name="result">The MethodResult of adding</param>
        internal static void AddDHCPExcludedRange(string startIpAddressPool, DHCPExcludedRange excludedRange, ref MethodResult result)
        {
            var tempResult = result;
            SetProperty<DHCPServerDataHandler>(handler => handler.AddExcludedRange(excludedRange, ref tempResult), ref result,
                "AddDHCPExcludedRange", startIpAddressPool, excludedRange.StartIPAddress, excludedRange.EndIPAddress);
        }

        /// <summary>
        /// Add a DHCP  excluded range to a specifed pool.
        /// Cannot contain the gateway or VRRP virtual IP address.
        /// When you configure the IP address of a specifec pool as the startIpAddressPool parameter,
        /// then the DHCP offer message will not contain this IP address.
        /// </summary>
        /// <param name="startIpAddressPool">The start Ip address of the pool</param>
        /// <param name="startIpAddress">The start ip address of the DHCP excluded range</param> 
        /// <param name="endIpAddress">The end ip address of the DHCP excluded range</param>        
        public static void AddDHCPExcludedRange(string startIpAddressPool, string startIpAddress, string endIpAddress)
        {
            var result = MethodResult.OK;
            // The pool's start address is passed both to the range itself and to the report, and
            // it identifies which pool the range belongs to.
            AddDHCPExcludedRange(startIpAddressPool, new DHCPExcludedRange(startIpAddressPool, startIpAddress, endIpAddress), ref result);
        }

        /// <summary>
        /// Set the server ping packets for the hidden DHCP Server parameters. 
        /// Determines whether the DHCP server pings an IP address before it offers it. 
        /// </summary>
        /// <param name="value">Configures the DHCP server to ping that address before offering the IP address to a DHCP client.</param>
        /// <param name="result">The MethodResult of the setting</param>
        internal static void SetDHCPServerPingBeforeOffer(bool value, ref MethodResult result)
        {
            // The value controls whether the server pings an address before it offers it.
            SetProperty<DHCPServerDataHandler>(handler => handler.ServerPingPackets = value, ref result, "SetDHCPServerPingBeforeOffer", value.ToString());
        }

        /// <summary>
        /// Set the server ping packets for the hidden DHCP Server parameters. 
        /// Determines whether the DHCP server pings an IP address before it offers it. 
        /// </summary>
        /// <param name="value">Configures the DHCP server to ping that address before offering the IP address to a DHCP client.</param>
        public static void SetDHCPServerPingBeforeOffer(string value)
        {
            // The script-facing setters use the SetProperty overload without a result argument.
            // The internal overloads pass the caller's result through.
            SetProperty<DHCPServerDataHandler>(handler => handler.ServerPingPackets = bool.Parse(value), "SetDHCPServerPingBeforeOffer", value);
        }

        /// <summary>
        /// Set the Boot server for the hidden DHCP Server parameters.
        /// The boot server. Advertises method to boot the client (specific IP address – TFTP directory or IP address – TFTP Server)
        /// </summary>
        /// <param name="value">The server from which the client is booted, which is included in the DHCP protocol message</param>
        /// <param name="result">The MethodResult of the setting</param>
        internal static void SetDHCPServerBootServer(string value, ref MethodResult result)
        {
            SetProperty<DHCPServerDataHandler>(handler => handler.BootServer = value, ref result, "SetDHCPServerBootServer", value);
        }

        /// <summary>
        /// Set the Boot server for the hidden DHCP Server parameters.
        /// The boot server. Advertises method to boot the client (specific IP address – TFTP directory or IP address – TFTP Server)
        /// </summary>
        /// <param name="value">The server from which the client is booted, which is included in the DHCP protocol message</param>        
        public static void SetDHCPServerBootServer(string value)
        {
            SetProperty<DHCPServerDataHandler>(handler => handler.BootServer = value, "SetDHCPServerBootServer", value);
        }

        /// <summary>
        /// Set the Boot file for the hidden DHCP Server parameters.
        /// The boot file. Indicates the file which should be used to boot the client.
        /// </summary>
        /// <param name="value">The boot file to be sent to client.</param>
        /// <param name="result">The MethodResult of the setting</param>
        internal static void SetDHCPServerBootFile(string value, ref MethodResult result)
        {
            SetProperty<DHCPServerDataHandler>(handler => handler.BootFile = value, ref result, "SetDHCPServerBootFile", value);
        }

        /// <summary>
        /// Set the Boot file for the hidden DHCP Server parameters. 
        /// The boot file. Indicates the file which should be used to boot the client.
        /// </summary>
        /// <param name="value">The boot file to be sent to client.</param>        
        public static void SetDHCPServerBootFile(string value)
        {
            SetProperty<DHCPServerDataHandler>(handler => handler.BootFile = value, "SetDHCPServerBootFile", value);
        }

        /// <summary>
        /// Set the offer reuse timeout for the hidden DHCP Server parameters. 
        /// The offer reuse timeout. Defines the number of miliseconds, the DHCP server will reserve the IP-address for the client, if it did not receive an acknowledgement on its offer.
        /// A value of 0 will disable the offer reserve timeout.
        /// </summary>
        /// <param name="value">The offer reuse timeout. Defines the number of miliseconds, the DHCP server will reserve the IP-address for the client, if it did not receive an acknowledgement on its offer.</param>
        /// <param name="result">The MethodResult of the setting</param>
        internal static void SetDHCPServerOfferReuseTimeout(int value, ref MethodResult result)
        {
            SetProperty<DHCPServerDataHandler>(handler => handler.OfferReuseTimeout = value, ref result, "SetDHCPServerOfferReuseTimeout", value.ToString());
        }

        /// <summary>
        /// Set the offer reuse timeout for the hidden DHCP Server parameters. 
        /// The offer reuse timeout. Defines the number of miliseconds, the DHCP server will reserve the IP-address for the client, if it did not receive an acknowledgement on its offer.
        /// A value of 0 will disable the offer reserve timeout.
        /// </summary>
        /// <param name="value">The offer reuse timeout. Defines the number of miliseconds, the DHCP server will reserve the IP-address for the client, if it did not receive an acknowledgement on its offer.</param>        
        public static void SetDHCPServerOfferReuseTimeout(string value)
        {
            // int.Parse throws on non-numeric or out-of-range text. No catch is present here, so
            // that exception reaches the caller. A value of 0 disables the offer reserve timeout.
            SetProperty<DHCPServerDataHandler>(handler => handler.OfferReuseTimeout = int.Parse(value), "SetDHCPServerOfferReuseTimeout", value);
        }

        /// <summary>
        /// Removes a DHCP pool.
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the DHCP pool</param>
        /// <param name="result">The MethodResult of the removing</param>
        internal static void RemoveDHCPServerPool(string startIpAddressPool, ref MethodResult result)
        {
            // The handler call receives a fresh OK result of its own, separate from the incoming
            // one.
            var tempResult = MethodResult.OK;

            SetProperty<DHCPServerDataHandler>(handler => handler.RemoveDhcpPool(startIpAddressPool, ref tempResult), ref result,
                "RemoveDHCPServerPool", startIpAddressPool);
        }

        /// <summary>
        /// Removes a DHCP pool.
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the DHCP pool</param>        
        public static void RemoveDHCPServerPool(string startIpAddressPool)
        {
            var result = MethodResult.OK;
            SetProperty<DHCPServerDataHandler>(handler => handler.RemoveDhcpPool(startIpAddressPool, ref result),
                "RemoveDHCPServerPool", startIpAddressPool);
        }

        /// <summary>
        /// Removes a DHCP excluded range.
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the DHCP pool</param>
        /// <param name="startIpAddressExcludedRange">The start ip address of the exclude range</param>
        /// <param name="result">The MethodResult of the removing</param>
        internal static void RemoveDHCPExcludedRange(string startIpAddressPool, string startIpAddressExcludedRange, ref MethodResult result)
        {
            var tempResult = result;
            SetProperty<DHCPServerDataHandler>(handler => handler.RemoveExcludedRange(startIpAddressPool, startIpAddressExcludedRange, ref tempResult),
                "RemoveDHCPExcludedRange", startIpAddressPool, startIpAddressExcludedRange);
        }

        /// <summary>
        /// Remove a DHCP excluded range
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the Dhcp pool</param>
        /// <param name="startIpAddressExcludedRange">The start ip address of the exclude range</param>        
        public static void RemoveDHCPExcludedRange(string startIpAddressPool, string startIpAddressExcludedRange)
        {
            var result = MethodResult.OK;
            SetProperty<DHCPServerDataHandler>(handler => handler.RemoveExcludedRange(startIpAddressPool, startIpAddressExcludedRange, ref result),
                "RemoveDHCPExcludedRange", startIpAddressPool, startIpAddressExcludedRange);
        }

        /// <summary>
        /// Add a DHCP option for a specific DHCP Pool.
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the Dhcp pool</param>
        /// <param name="option">A DHCP option</param>
        /// <param name="result">The MethodResult of adding</param>
        public static void AddDHCPOption(string startIpAddressPool, DHCPOption option, ref MethodResult result)
        {
            var tempResult = result;
            SetProperty<DHCPServerDataHandler>(handler => handler.AddOption(option, ref tempResult), ref result,
                "AddDHCPOption", startIpAddressPool, option.Number, option.Value, option.Type.ToString());
        }

        /// <summary>
        /// Add a DHCP option for a specific DHCP Pool.
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the Dhcp pool</param>
        /// <param name="number">The option number. It has a value between 0 and 205</param>
        /// <param name="value">The option value</param>
        /// <param name="type">Can be hex, string or ipAddress</param>
        public static void AddDHCPOption(string startIpAddressPool, string number, string value, string type)
        {
            var result = MethodResult.OK;
            // An unknown type name falls back to the default DhcpOptionsType. The option number
            // and value are passed on as text.
            AddDHCPOption(startIpAddressPool, new DHCPOption(startIpAddressPool, number, value, GetEnum<DHCPOption.DhcpOptionsType>(type, default(DHCPOption.DhcpOptionsType))), ref result);
        }

        /// <summary>
        /// Remove a DHCP option for a specific DHCP Pool. 
        /// </summary>
        /// <param name="startIpAddressPool">The start ip address of the Dhcp pool</param>
        /// <param name="number">The option number. It has a value between 0 and 205</param>
        public static void RemoveDHCPOption(string startIpAddressPool, string number)
        {
            var result = MethodResult.OK;
            SetProperty<DHCPServerDataHandler>(handler => handler.RemoveOption(startIpAddressPool, number, ref result),
                "RemoveDHCPOption",
                startIpAddressPool, number);
        }

        /// <summary>
        /// Prints the content of a DHCP Server in the console
        /// </summary>
        /// <param name="nc">IWCF network configurator interface</param>
        /// <param name="address">Address of the DHCP Server</param>
        /// <param name="result">The MethodResult of printing</param>
        internal static void PrintDHCPServer(IWCFNetworkConfigurator nc, string address, out MethodResult result)
        {
            // This uses the out variant of StartScript because the caller passes no initial
            // result.
            Context.StartScript(out result);
            if (!result.Success || !Context.IsAuthenticated)
            {
                return;
            }

            var dhcpServer = CreateDataHandlerOfType<DHCPServerDataHandler>(DHCPServerWizard.WizardType);
            dhcpServer.WizardStep = DHCPServerWizardStep.CreateModifyDHCPServer;
            dhcpServer.CreatedProtocol = GetAddress(address);
            Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            dhcpServer.LoadWizardData(Context.WizardData);
                        
            Report("PrintDHCPServer", new[] { address }, result);

            ReportDHCPServer(dhcpServer);
        }

        /// <summary>
        /// Prints the content of a DHCP Server in the console
        /// </summary>        
        /// <param name="address">Address of the DHCP Server</param>        
        public static void PrintDHCPServer(string address)
        {
            try
            {
                MethodResult result;
                PrintDHCPServer(NetworkConfigurator, address, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        private static void ReportDHCPServer(DHCPServerDataHandler wizardData)
        {
            var data = wizardData;
            // Nothing is printed, not even the blank separator line, when no handler is given.
            if (data != null)
            {
                data.CreatedProtocol.ToString().WriteLineToConsole("DHCPServer");
                data.LoadOwner.ToString().WriteLineToConsole("Node:");
                data.ServerPingPackets.ToString().WriteLineToConsole("Server Ping Packets:");
                data.BootServer.WriteLineToConsole("Boot Server:");
                data.BootFile.WriteLineToConsole("Boot File:");
                data.OfferReuseTimeout.ToString().WriteLineToConsole("Offer Reuse Timeout:");                
                Console.WriteLine("DHCP Pools:");
                // Pools are numbered from 1 for display. For example, the third pool prints as
                // "DHCP Pool 3:".
                var i = 0;
                foreach (var pool in data.DhcpPools)
                {
                    i++;
                    Console.WriteLine(@"DHCP Pool " + i + ":");                    
                    pool.Name.WriteLineToConsole("Name:");                    
                    pool.StartIPAddress.WriteLineToConsole("Start IP Address:");                    
                    pool.EndIPAddress.WriteLineToConsole("End IP Address:");
                    var result = MethodResult.OK;
                    // The network address and subnet mask are derived from the pool's start
                    // address. They are printed only when that address parses. Otherwise they are
                    // skipped and the rest of the pool is still printed.
                    var ipAddress = IPAddressHelper.FromString(pool.StartIPAddress, ref result);
                    if (result.Success)
                    {
                        ipAddress.NetworkAddress.ToString().WriteLineToConsole("Network Address:");
                        ipAddress.SubnetMask.ToString().WriteLineToConsole("Subnetmask:");
                    }
                    pool.LeaseTime.ToString().WriteLineToConsole("Lease Time:");
                    pool.UtilizationThreshold.ToString().WriteLineToConsole("Utilization Threshold:");                    
                    Console.WriteLine("DHCP Pool Options :");
                    foreach (var option in pool.Options)
                    {
                        option.ToString().WriteLineToConsole("Option:");
                    }
                    pool.DnsServer.WriteLineToConsole("DNS-Server:");
                    pool.NetBiosNameServer.WriteLineToConsole("NET-BIOS name server:");
                    pool.NetBiosNodeType.ToString().WriteLineToConsole("NET-BIOS node type:");
                    pool.DefaultGateway.WriteLineToConsole("Default Gateway:");                    
                    foreach (var excludedRange in pool.ExcludedRanges)
                    {
                        // The range heading uses the excluded range's own ToString, not a counter.
                        Console.WriteLine(@"DHCP Excluded Range " + excludedRange + ":");                        
                        excludedRange.StartIPAddress.WriteLineToConsole("Start IP Address:");                        
                        excludedRange.EndIPAddress.WriteLineToConsole("End IP Address:");                        
                    }
                }
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Prepares a server handler at the Summary step for the given address and runs one round
        /// trip. Context.WizardData holds the reply.
        /// </summary>
        public static DHCPServerDataHandler RetrieveDHCPServer(Address address, ref MethodResult result)
        {
            var dhcpServerDataHandler = GetDHCPServerDataHandler();
            dhcpServerDataHandler.WizardStep = DHCPServerWizardStep.CreateModifyDHCPServer;
            dhcpServerDataHandler.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            
            return dhcpServerDataHandler;

        }

        /// <summary>
        /// Get the DHCPServer data handler.
        /// </summary>
        /// <returns>The DHCPServer data handler.</returns>
        private static DHCPServerDataHandler GetDHCPServerDataHandler()
        {
            return CreateDataHandlerOfType<DHCPServerDataHandler>(DHCPServerWizard.WizardType);
        }
    }
}
