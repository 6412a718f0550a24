/*
 * Extension helpers for virtual routers. One returns the router's enabled static routing protocol,
 * or null when none is enabled. The other tests whether a given address equals any of the router's
 * own IP addresses, comparing only the IP parts.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public static class ExtensionMethods
    {
        public static IStaticRouting GetStaticRoutingProtocol(this IVirtualRouter virtualRouter)
        {
            IStaticRouting staticRouting = null;
            var staticRoutings = virtualRouter.GetEnabledProtocols<IStaticRouting>(StaticRouting.ProtocolTypeName);
            if (staticRoutings.Count > 0)
            {
                //There should always only be one. If the wizard does not work this is a point of failure
                staticRouting = staticRoutings.First();
            }
            return staticRouting;
        }

        public static bool ContainsIPAddress(this IVirtualRouter virtualRouter, IPAddressHelper ipAddress)
        {
            bool isInNetwork = false;
            MethodResult result = MethodResult.OK;

            foreach (var ipString in virtualRouter.AllIPAddresses)
            {
                IPAddressHelper currentNetworkAddress = IPAddressHelper.FromStringNoSuffix(ipString, ref result);
                if (currentNetworkAddress.IP.Equals(ipAddress.IP))
                {
                    isInNetwork = true;
                    // The first match ends the scan, and an empty address list yields false.
                    break;
                }
            }

            return isInNetwork;
        }
    }
}
