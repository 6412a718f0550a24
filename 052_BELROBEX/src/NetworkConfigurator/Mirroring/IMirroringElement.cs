/*
 * Contract for a network element that can host mirroring sessions: its session id range, its
 * ports, reading its current sessions, and building the scenarios that enable, disable or modify a
 * session from an old and a new load configuration.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Mirroring.NetworkConfigurator.Mirroring;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Mirroring
{
	public interface IMirroringElement : INetworkElementElementNc, ICanBeMeasuredModel
	{
        /// <summary>
        /// Inclusive upper bound of the ids that GetLowestAvailableSessionId tries, starting at 1.
        /// </summary>
        int MaxSessionId { get; }
		int MaxSimultaneousSessions { get; }
        BELROBEX.Scenario EnableMirroring(MirroringLoadConfiguration loadConfigurationOld, MirroringLoadConfiguration loadConfigurationNew, int mirrorSession);
        BELROBEX.Scenario DisableMirroring(MirroringLoadConfiguration loadConfigurationOld, MirroringLoadConfiguration loadConfigurationNew, int mirrorSession);
        BELROBEX.Scenario ModifyMirroring(MirroringLoadConfiguration loadConfigurationOld, MirroringLoadConfiguration loadConfigurationNew, int mirrorSession);
		List<SessionObject> RetrieveMirroringTables(ref MethodResult result);
		ICollection<INCPort> PortList { get; }
	}
}
