/*
 * Helpers for the mirroring wizard. GetMirroringPorts lists an element's mirroring ports without
 * duplicates. GetSessionLike and FindSessionLike pick a session by id and owner.
 * GetLowestAvailableSessionId picks the smallest free session id for an element. The wizard steps
 * use these to build port lists, to match retrieved sessions against locally edited ones, and to
 * number new sessions.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Mirroring.NetworkConfigurator.Mirroring;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Mirroring
{
    public static class ExtensionMethods
	{
		public static List<IMirroringPort> GetMirroringPorts(this IMirroringElement element)
		{
            var portList = new List<IMirroringPort>();
            foreach (var port in element.PortList.OfType<IMirroringPort>().OrderBy(p => ((IAddressable)p).Address.ToString()))
            {
                // Ports count as duplicates when hardware port number, port family and load owner
                // all match; ports are visited sorted by their address string, so the first one in
                // that order is kept.
                if (portList.SingleOrDefault(p =>
                        ((INCPort) p).HardwarePortNumber == ((INCPort) port).HardwarePortNumber
                        && p.PortFamily == port.PortFamily
                        && ((INetworkElementElementNc) p).LoadOwner == ((INetworkElementElementNc) port).LoadOwner)
                    == null)
                {
                    portList.Add(port);
                }
            }
			return portList;
        }

		public static SessionObject GetSessionLike(this IEnumerable<SessionObject> sessions,
			SessionObjectIdentifier identifier)
		{
		    // Single throws when no session, or more than one session, has this id and owner.
		    return sessions.Single(s => s.SessionId == identifier.SessionId && Equals(s.Owner, identifier.Owner));
		}

		public static SessionObject FindSessionLike(this IEnumerable<SessionObject> sessions,
			SessionObjectIdentifier identifier)
		{
            // Returns null when no session matches; several matches still throw.
            return sessions.SingleOrDefault(s => s.SessionId == identifier.SessionId && Equals(s.Owner, identifier.Owner));
        }

		public static int GetLowestAvailableSessionId(this IMirroringElement element,
			IEnumerable<SessionObject> currentSessions, ref MethodResult result)
		{
			var firstAvailable = -1;
			var idSet = currentSessions.Where(s => Equals(s.Owner, element.Address)).Select(s => s.SessionId).ToList();
			// Only ids of sessions owned by this element count. For example, owned ids {1, 2, 4}
			// with MaxSessionId 4 give 3, while {1, 2, 3, 4} give -1 and add the error below.
			for (var i = 1; i <= element.MaxSessionId; i++)
			{
				if (idSet.Contains(i))
				{
					continue;
				}
				firstAvailable = i;
				break;
			}
            if (firstAvailable == -1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noSessionsAvailableForPortMirroring,
                    element.MaxSessionId, element.Address));
            }
			return firstAvailable;
		}
	}
}
