/*
 * Turns the address lists of a SessionObject into resolved mirroring ports so a configuration can
 * be loaded. The destination and every source address are looked up through the network
 * configurator. Each source port that resolves is recorded with whether it mirrors ingress, egress
 * or both directions.
 */
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.Mirroring.NetworkConfigurator.Mirroring
{
	public class MirroringLoadConfiguration
	{
		public MirroringLoadConfiguration (INetworkConfigurator nc, SessionObject sessionObject)
		{
			SourcePorts = new Dictionary< IMirroringPort, MirroringSourcePortConfig >();

			DestinationPort = nc.FindPort( sessionObject.DestinationPort ) as IMirroringPort;

			// Union removes addresses that appear in both lists, so each address is handled once.
			// For ingress {A,B} and egress {B,C}, A maps to ingress, B to both and C to egress.
			foreach (var sourcePort in sessionObject.IngressPorts.Union( sessionObject.EgressPorts ).ToList())
			{
				var port = nc.FindPort( sourcePort ) as IMirroringPort;
				// An address that does not resolve to an IMirroringPort is left out of
				// SourcePorts.
				if (port != null)
				{
					if (sessionObject.IngressPorts.Contains( sourcePort ) && sessionObject.EgressPorts.Contains( sourcePort ))
					{
						SourcePorts.Add( port, MirroringSourcePortConfig.both );
					}
					else if (sessionObject.IngressPorts.Contains( sourcePort ))
					{
						SourcePorts.Add( port, MirroringSourcePortConfig.ingress );
					}
					else if (sessionObject.EgressPorts.Contains( sourcePort ))
					{
						SourcePorts.Add( port, MirroringSourcePortConfig.egress );
					}
				}
			}
		}

		public IMirroringPort DestinationPort { get; set; }
	
		public Dictionary< IMirroringPort, MirroringSourcePortConfig > SourcePorts { get; set; }
	}
}
