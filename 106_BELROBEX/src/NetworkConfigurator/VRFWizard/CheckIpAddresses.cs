namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.Protocol;
    using BELROBEX.NetworkConfigurator.VRF;

    /// <summary>
    /// Class to check if the IP Addresses are OK for the VRF.
    /// </summary>
    internal class CheckIpAddresses : VrfInstanceStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckIpAddresses"/> class.
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        public CheckIpAddresses(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// HandleThisStep, default overloading.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard Data handler.</param>
        /// <param name="cookie">All data is supplied in this object.</param>
        /// <param name="result">The Methodresult</param>
        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Find the Elements
            // For the Elements, we should not check the enables here, as we are in the OLD version
            // of the protocol, since the update is happening later, as we do not want to update the
            // OLD protocol.
            List<IVrfPort> ports = NetworkConfigurator.FindElements<IVrfPort>(wizardDataHandler.InsertedRouterPorts, ref result);
            // The VLAN lookup result is discarded; it is called only so that unresolvable VLAN
            // addresses add errors to result before the success check below.
            NetworkConfigurator.FindElements<IVrfEnabledInterface>(wizardDataHandler.InsertedVirtualLans, ref result);

            // Later checks dereference the found ports, so nothing further runs once any lookup
            // has failed.
            if (!result.Success)
            {
                return;
            }

            // Check for correct IP Addresses
            List<string> conflicts = wizardDataHandler.RouterPortSettings.Values.GroupBy(x => x).Where(group => group.Count() > 1).Select(group => group.Key).ToList();
            // Duplicates are found within router ports and within VLANs separately; the same
            // string used once as a port and once as a VLAN is not reported here, but the overlap
            // loop below catches it.
            conflicts.AddRange(wizardDataHandler.VirtualLanSettings.Values.GroupBy(x => x).Where(group => group.Count() > 1).Select(group => group.Key).ToList());

            foreach (string conflict in conflicts)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfDuplicateIPAddressesUsed, conflict));
            }

            foreach (var loopbackPort in ports.Where(p => p.IsLoopbackPort))
            {
                MethodResult res = MethodResult.OK;
                string iPString;
                // A missing entry leaves iPString null; the parse then fails and the port is
                // silently skipped because res is not merged into result.
                wizardDataHandler.RouterPortSettings.TryGetValue(loopbackPort.Address, out iPString);
                IPAddressHelper iPAddress = IPAddressHelper.FromString(iPString, ref res);
                if (res.Success)
                {
                    if (iPAddress.Suffix != "32" || iPAddress.IP.GetAddressBytes()[0] == 127)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInvalidLoopbackSubnetMask, loopbackPort.Address));
                    }
                }
            }

            List<string> affectedPorts = new List<string>();

            // Check for IP Subnet overlapping
            List<IPAddressHelper> allIpAdds = new List<IPAddressHelper>();
            MethodResult mRes = MethodResult.OK;

            // Protocol is set only when modifying; the loops below read it only under the same
            // condition.
            if (wizardDataHandler.IsModifying)
            {
                Protocol = NetworkConfigurator.FindElement<IVirtualRouter>(wizardDataHandler.CreatedVRFInstance);
            }

            foreach (var routerPort in wizardDataHandler.RouterPortSettings)
            {
                if (wizardDataHandler.IsModifying)
                {
                    // Check if the IP address is different, than the previous one.
                    if (Protocol.RouterPortIPAddresses.Any(p => p.Key.Address.Equals(routerPort.Key)))
                    {
                        // Only ports already in the instance whose address string changed are
                        // collected; the previous address is stored, not the new one.
                        if (!Protocol.RouterPortIPAddresses.First(p => p.Key.Address.Equals(routerPort.Key)).Value.Equals(routerPort.Value))
                        {
                            affectedPorts.Add(Protocol.RouterPortIPAddresses.First(p => p.Key.Address.Equals(routerPort.Key)).Value);
                        }
                    }
                }

                IPAddressHelper routerPortHelper = IPAddressHelper.FromString(routerPort.Value, ref mRes);
                if (mRes.Success)
                {
                    allIpAdds.Add(routerPortHelper);
                }
                else
                {
                    result.AddErrorCode(mRes.ErrorCodes);
                    // mRes is reused for every parse, so it must be cleared after a failure or
                    // every later entry would look failed.
                    mRes.Clear();
                }
            }

            foreach (var vlan in wizardDataHandler.VirtualLanSettings)
            {
                if (wizardDataHandler.IsModifying)
                {
                    // Check if the IP address is different, than the previous one.
                    if (Protocol.VlanIPAddresses.Any(p => p.Key.Address.Equals(vlan.Key)))
                    {
                        if (!Protocol.VlanIPAddresses.First(v => v.Key.Address.Equals(vlan.Key)).Value.Equals(vlan.Value))
                        {
                            affectedPorts.Add(Protocol.VlanIPAddresses.First(v => v.Key.Address.Equals(vlan.Key)).Value);
                        }
                    }
                }

                IPAddressHelper vlanHelper = IPAddressHelper.FromString(vlan.Value, ref mRes);
                if (mRes.Success)
                {
                    allIpAdds.Add(vlanHelper);
                }
                else
                {
                    result.AddErrorCode(mRes.ErrorCodes);
                    mRes.Clear();
                }
            }

            // Changed addresses may break protocols bound to the old ones; with no change the
            // stale warnings list is cleared so no outdated warning is shown.
            if (affectedPorts.Any())
            {
                // Check if the modification will cause errors
                IsIPAddressModificationInterferingWithOtherProtocols(wizardDataHandler, affectedPorts);
            }
            else
            {
                // If there is no Protocol to check or the IP Address is equal - Warning is useless.
                wizardDataHandler.ProtocolsThatNeedWarning.Clear();
            }

            // For all /31 or smaller networks, you must not use the network or the broadcast address
            for (int i = 0; i < allIpAdds.Count; i++)
            {
                // A /32 has no separate network or broadcast address, so it is exempt from that
                // check.
                if (allIpAdds[i].Suffix != "32")
                {
                    if (allIpAdds[i].IsNetworkAdress || allIpAdds[i].IsBroadcastAdress)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalIPAddress, allIpAdds[i]));
                    }
                }

                // Each pair is compared once (j starts after i); break stops at the first overlap
                // for i, so at most one overlap error is raised per address.
                for (int j = i + 1; j < allIpAdds.Count; j++)
                {
                    if (allIpAdds[i].OverlapsWith(allIpAdds[j]))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfInstanceOverlappingIPAddresses, allIpAdds[i], allIpAdds[j]));
                        break;
                    }
                }
            }

            // Checking if VLAN gets a different IP address in multiple instances
            foreach (Address vAddress in wizardDataHandler.InsertedVirtualLans)
            {
                IVrfEnabledInterface v = NetworkConfigurator.FindElement<IVrfEnabledInterface>(vAddress);
                List<IVirtualRouter> vrfInstances = v.GetVrfInstancesForVlan();
                // Indexing throws if an inserted VLAN has no entry in VirtualLanSettings; a parse
                // failure adds its errors and leaves ipHelper null, which skips the comparisons
                // below.
                IPAddressHelper ipHelper = IPAddressHelper.FromString(wizardDataHandler.VirtualLanSettings[vAddress], ref mRes);
                result.AddErrorCodes(mRes);
                mRes.Clear();

                foreach (var vrfInstance in vrfInstances)
                {
                    // The instance being created or edited is excluded so a VLAN is not compared
                    // with its own setting.
                    if (!vrfInstance.Address.Equals(wizardDataHandler.CreatedVRFInstance))
                    {
                        mRes = MethodResult.OK;
                        IPAddressHelper ipHelperTwo = IPAddressHelper.FromString(vrfInstance.VlanIPAddresses[v], ref mRes);
                        result.AddErrorCodes(mRes);

                        if (ipHelper != null && ipHelperTwo != null)
                        {
                            // The same VLAN may not carry the same IP in two instances.
                            if (ipHelperTwo.IP.Equals(ipHelper.IP))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.vrfDuplicateIPAddressesUsed, v.Address, ipHelper.IP));
                            }

                            if (ipHelperTwo.SubnetMask.Equals(ipHelper.SubnetMask) && !ipHelperTwo.NetworkAddress.Equals(ipHelper.NetworkAddress))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalNetworkAddress, v.Address, ipHelper.IP));
                            }
                        }
                    }
                }
            }
        }
    }
}
