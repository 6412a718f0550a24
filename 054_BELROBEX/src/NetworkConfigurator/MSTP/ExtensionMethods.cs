/*
 * Extension helpers for MSTP setup: one decides whether a service has any port that can carry
 * MSTP, one lists the VLAN services MSTP works on, and two answer L2CP questions for a service or
 * a port. Each helper reads only its argument and shares no state with the others, so they can be
 * called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    public static class ExtensionMethods
    {
        public static bool CanBeUsedForMstp(this IService service)
        {
            // Null services fail at once; child services qualify only if they are also parents.
            if (service != null && (service.IsParentService || !service.IsChildService))
            {
                var ports = service.InsertedPorts;
                foreach (var port in ports)
                {
                    var owner = port.LoadOwner;
                    // When the load owner is a node, the port's own parent is checked for MSTP
                    // participation instead of the owner.
                    INetworkElement portParent = owner is INode ? port.Parent : owner;
                    if (portParent is IMstpParticipatingElement)
                    {
                        if (port is IMstpPort)
                        {
                            // The first qualifying port is enough; the remaining ports are not
                            // examined.
                            return true;
                        }
                        else if (port is IRingProtectionPort)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static List<IVlanService> GetMstpVlanServices(this IService service)
        {
            List<IVlanService> mstp = new List<IVlanService>();
            if (!service.IsVlanBased)
            {
                // Non-VLAN services contribute their children, and Cast throws if any child is not
                // an IVlanService.
                mstp.AddRange(service.ChildServices.Cast<IVlanService>());
            }
            else
            {
                mstp.Add(service as IVlanService);
            }

            return mstp;
        }

        public static bool SupportsL2CP(this IService service)
        {
            return !service.IsVlanBased || service.IsChildService;
        }

        public static bool IsL2CPPortForOwner(this INCPort port, ILoadableElementNC loadOwner)
        {
            if (port.LoadOwner == null) return false;
            if (port.LoadOwner != loadOwner) return false;
            // A port counts as L2CP only for its own owner, and only when that owner does not list
            // MSTP among its ring protection types.
            return !port.LoadOwner.SupportedRingProtectionTypes.Contains(RingProtectionProtocolType.MSTP);
        }
    }
}
